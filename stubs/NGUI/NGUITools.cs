// NGUI stand-in: NGUITools, hierarchy helpers (children, activation, parent search, depth) on the engine stand-in.
using UnityEngine;

public static class NGUITools
{
	public static Vector2 screenSize
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	/// <summary>
	/// Copies the prefab under the parent, on the parent's layer, with an identity local transform.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// Makes a new child object carrying a widget of type T drawn above the parent's other widgets.
	/// </summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		GameObject child = new GameObject(typeof(T).Name);
		child.layer = go.layer;
		Transform t = child.transform;
		t.parent = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		return widget;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// The component of type T on the object or on the nearest parent that has one.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
			return null;
		Transform t = go.transform;
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
				return comp;
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// The first enabled camera that renders the layer.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera[] cameras = Object.FindObjectsOfType<Camera>();
		for (int i = 0; i < cameras.Length; ++i)
		{
			if (cameras[i].enabled && (cameras[i].cullingMask & mask) != 0)
				return cameras[i];
		}
		return null;
	}

	/// <summary>
	/// One more than the highest depth among the widgets under the object.
	/// </summary>
	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			if (widgets[i].depth > depth)
				depth = widgets[i].depth;
		}
		return depth + 1;
	}

	/// <summary>
	/// Depth a raycast hit on the object sorts by: the lowest depth of its own widgets, else of the
	/// widgets below it; int.MaxValue when it has none.
	/// </summary>
	public static int CalculateRaycastDepth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null)
			return w.depth;

		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
			return int.MaxValue;

		int depth = int.MaxValue;
		for (int i = 0; i < widgets.Length; ++i)
		{
			if (widgets[i].enabled && widgets[i].depth < depth)
				depth = widgets[i].depth;
		}
		return depth;
	}
}
