using UnityEngine;

/// <summary>
/// The cinematic camera shot played for one stage action (-1: none).
/// </summary>
[System.Serializable]
public class CinematicStuffStageType
{
	public STAGE_ACTION_CAMERA_TYPE StageActionCameraType;
	public int CinematicCameraIndex = -1;
}
