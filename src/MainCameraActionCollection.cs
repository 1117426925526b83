using UnityEngine;

/// <summary>
/// Main-camera actions per stage type (asset Camera/MainCameraActionCollection): the camera
/// animation played while the stage runs and the cinematic shots of its stage actions.
/// </summary>
public class MainCameraActionCollection : ScriptableObject
{
	[System.Serializable]
	public class CameraStuff
	{
		public STAGE_TYPE STAGE_TYPE;
		public AnimationClip StageProcessAnimClip;
		public CinematicStuffStageType[] CinematicStuffStageType = new CinematicStuffStageType[0];
	}

	public CameraStuff[] CameraStuffByStageType = new CameraStuff[0];
}
