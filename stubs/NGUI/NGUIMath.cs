// NGUI stand-in: NGUIMath, the bounds of the widgets under a transform.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	/// <summary>
	/// Bounds, in the space of relativeTo, of the corners of the enabled widgets under content
	/// (inactive ones too when considerInactive); zero bounds when there are none.
	/// </summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (content == null || relativeTo == null)
			return new Bounds(Vector3.zero, Vector3.zero);

		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>(considerInactive);
		Matrix4x4 toLocal = relativeTo.worldToLocalMatrix;
		bool isSet = false;
		Vector3 vMin = Vector3.zero;
		Vector3 vMax = Vector3.zero;

		for (int i = 0; i < widgets.Length; ++i)
		{
			UIWidget w = widgets[i];
			if (!considerInactive && !w.enabled)
				continue;
			Vector3[] corners = w.worldCorners;
			for (int j = 0; j < 4; ++j)
			{
				Vector3 v = toLocal.MultiplyPoint3x4(corners[j]);
				if (!isSet)
				{
					vMin = v;
					vMax = v;
					isSet = true;
				}
				else
				{
					vMin = Vector3.Min(vMin, v);
					vMax = Vector3.Max(vMax, v);
				}
			}
		}

		if (!isSet)
			return new Bounds(Vector3.zero, Vector3.zero);
		Bounds b = new Bounds(vMin, Vector3.zero);
		b.Encapsulate(vMax);
		return b;
	}
}
