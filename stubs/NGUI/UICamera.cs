// NGUI stand-in: UICamera, finds the UI object under a screen point and holds the press and drag listeners; no input reaches it.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public static BoolDelegate onPress;
	public static VectorDelegate onDrag;

	/// <summary>
	/// The object the last successful Raycast found.
	/// </summary>
	public static GameObject hoveredObject;

	public LayerMask eventReceiverMask = -1;

	/// <summary>
	/// How far rays reach; zero or less means the camera's whole depth range.
	/// </summary>
	public float rangeDistance = -1f;

	public bool useMouse = true;
	public bool useTouch = true;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/// <summary>
	/// The enabled UI camera that renders the layer.
	/// </summary>
	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		UICamera[] cameras = Object.FindObjectsOfType<UICamera>();
		for (int i = 0; i < cameras.Length; ++i)
		{
			Camera cam = cameras[i].cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0)
				return cameras[i];
		}
		return null;
	}

	/// <summary>
	/// Casts a ray from the screen point through each UI camera and keeps the hit object of the
	/// highest widget depth in hoveredObject; false when nothing is hit.
	/// </summary>
	public static bool Raycast(Vector3 inPos)
	{
		UICamera[] cameras = Object.FindObjectsOfType<UICamera>();
		for (int i = 0; i < cameras.Length; ++i)
		{
			UICamera uiCam = cameras[i];
			Camera cam = uiCam.cachedCamera;
			if (!uiCam.enabled || cam == null || !cam.enabled)
				continue;

			Ray ray = cam.ScreenPointToRay(inPos);
			int mask = cam.cullingMask & uiCam.eventReceiverMask;
			float dist = uiCam.rangeDistance > 0f ? uiCam.rangeDistance : cam.farClipPlane - cam.nearClipPlane;
			RaycastHit[] hits = Physics.RaycastAll(ray, dist, mask);

			GameObject best = null;
			int bestDepth = int.MinValue;
			for (int j = 0; j < hits.Length; ++j)
			{
				GameObject go = hits[j].collider.gameObject;
				int depth = NGUITools.CalculateRaycastDepth(go);
				if (depth == int.MaxValue)
					continue;
				if (best == null || depth > bestDepth)
				{
					best = go;
					bestDepth = depth;
				}
			}

			if (best != null)
			{
				hoveredObject = best;
				return true;
			}
		}
		return false;
	}
}
