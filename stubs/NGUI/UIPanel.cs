// NGUI stand-in: UIPanel, the depth, alpha and clip region of the widgets below it; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] protected float mAlpha = 1f;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] protected Vector2 mClipSoftness = new Vector2(4f, 4f);
	[SerializeField] protected Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp(value, 0f, 1f); }
	}

	public override float finalAlpha
	{
		get
		{
			UIPanel parent = parentPanel;
			return parent != null ? mAlpha * parent.finalAlpha : mAlpha;
		}
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>
	/// Clip rectangle as (centre x, centre y, width, height) in the panel's space, before the offset.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	public Vector2 clipSoftness
	{
		get { return mClipSoftness; }
		set { mClipSoftness = value; }
	}

	/// <summary>
	/// The clip rectangle moved by the clip offset; without clipping, the whole screen.
	/// </summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				Vector2 size = GetViewSize();
				return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	/// <summary>
	/// The nearest panel above this one.
	/// </summary>
	public UIPanel parentPanel
	{
		get
		{
			Transform parent = transform.parent;
			return parent != null ? NGUITools.FindInParents<UIPanel>(parent.gameObject) : null;
		}
	}

	public Vector2 GetViewSize()
	{
		if (mClipping != UIDrawCall.Clipping.None)
			return new Vector2(mClipRange.z, mClipRange.w);
		return NGUITools.screenSize;
	}

	/// <summary>
	/// Whether a world point falls inside the clip rectangle; unclipped panels show everything.
	/// </summary>
	public bool IsVisible(Vector3 worldPos)
	{
		if (mAlpha < 0.001f)
			return false;
		if (mClipping == UIDrawCall.Clipping.None || mClipping == UIDrawCall.Clipping.ConstrainButDontClip)
			return true;
		Vector3 local = transform.InverseTransformPoint(worldPos);
		Vector4 clip = finalClipRegion;
		return Mathf.Abs(local.x - clip.x) <= clip.z * 0.5f && Mathf.Abs(local.y - clip.y) <= clip.w * 0.5f;
	}
}
