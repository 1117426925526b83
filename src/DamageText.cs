/*
 * Pools NGUI labels that show numeric damage values. Make asks createTextInfo for a label, then
 * sets its colour, pivot, position and text. createTextInfo first reuses the last unused label; if
 * there is none, it recycles the oldest used label once the used count exceeds MaxTextCount;
 * otherwise it builds a new label from the inspector font settings. deleteTextInfo moves a label
 * back to the unused list and deactivates it. Update runs the virtual updateTextInfo each frame so
 * subclasses can animate used labels.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("SMUtil/NGUI/Damage Text/Damage Text")]
public abstract class DamageText : MonoBehaviour
{
	#region INSPECTOR FIELDS
	// Bitmap font.
	public UIFont	BitmapFont;
	// True-Type font.
	public Font		TrueTypeFont;
	public FontStyle FontStyle;
	public int		FontSize = 15;

	// Gradient.
	public bool			IsApplyGradient;
	public Color		GradientTop = Color.white;
	public Color		GradientBottom = new Color(0.7f, 0.7f, 0.7f);

	// Effect-Shadow.
	public UILabel.Effect	EffectStyle;
	public Color		EffectColor = Color.black;
	#endregion

	#region FIELDS PRIVATE
	/// <summary>
	/// Recycling starts only when the used count is strictly greater than this. With 20, a new
	/// label is built at 20 used, giving 21, and from then on the oldest one is reused.
	/// </summary>
	protected int		MaxTextCount = 20;
	protected List<TextInfo>	_usedTextInfoList = new List<TextInfo>();
	protected List<TextInfo>	_unusedTextInfoList = new List<TextInfo>();
	/// <summary>
	/// One pooled label with its animation state; AddedTime is stamped and Offset reset to 0 each
	/// time the entry is handed out.
	/// </summary>
	protected class TextInfo
	{
		public UILabel	Text;
		public float	MoveFactor = 1.0f;
		public float	AddedTime;
		public Vector3	StartPos;
		public float	Offset;
	}

	/// <summary>
	/// Incremented only for newly built labels, so each label GameObject gets a distinct numeric
	/// name.
	/// </summary>
	private int			_namecount = 0;
	#endregion FIELDS PRIVATE
	#region PROPERTY
	/// <summary>
	/// The getter prefers TrueTypeFont when both are set. The setter clears the other font field; a
	/// null or other type leaves both fields unchanged.
	/// </summary>
	public Object AmbigiousFont
	{
		get
		{
			if (TrueTypeFont != null)
			{
				return TrueTypeFont;
			}
			if (BitmapFont != null)
			{
				return BitmapFont;
			}
			return null;
		}
		set
		{
			if (value is Font)
			{
				TrueTypeFont = value as Font;
				BitmapFont = null;
			}
			else if (value is UIFont)
			{
				BitmapFont = value as UIFont;
				TrueTypeFont = null;
			}
		}
	}
	#endregion PROPERTY

	private void OnDisable()
	{
		// Hides every used label and empties the used list; these entries are not added to the
		// unused list.
		foreach (TextInfo ent in _usedTextInfoList)
		{
			if (ent.Text != null) ent.Text.enabled = false;
		}
		_usedTextInfoList.Clear();
	}

	/// Used by CAC::StateCharacterView::updateCharacter() - CALL
	/// Used by FairyDamageText::Make() - CALL 
	public void Make(int value, Color c, Vector3 pos, float moveFactor, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
	{
		// A disabled component shows nothing and takes no label from the pool.
		if (!enabled)
		{
			return;
		}

		TextInfo t = createTextInfo();

		t.StartPos		= pos;
		t.Text.color	= c;
		t.Text.pivot	= pivot;

		t.Text.cachedTransform.localPosition = t.StartPos;
		t.MoveFactor = moveFactor;

		t.Text.text		= value.ToString();
	}
	//End Function

	/// FUNCTION delete text info. remove used list, fill unused.
	protected void deleteTextInfo(TextInfo ent)
	{
		// Remove does nothing if the entry is not in the used list, but Add still runs, so calling
		// this twice puts the entry in the unused list twice.
		_usedTextInfoList.Remove(ent);
		_unusedTextInfoList.Add(ent);
		NGUITools.SetActive(ent.Text.gameObject, false);
	}

	/// FUNCTION add textInfo to list, and return.
	protected TextInfo createTextInfo(bool forced = false)
	{
		// forced skips both reuse paths and always builds a new label.
		if (!forced)
		{
			//if unused list count more than 0, get at over.
			if (_unusedTextInfoList.Count > 0)
			{
				// Takes from the end, so the most recently returned label is reused first.
				TextInfo ent = _unusedTextInfoList[_unusedTextInfoList.Count - 1];
				_unusedTextInfoList.RemoveAt(_unusedTextInfoList.Count - 1);
				ent.AddedTime = Time.realtimeSinceStartup;
				ent.Offset = 0;
				// Places the reused label above the widgets already under this object, so the
				// newest number draws on top.
				ent.Text.depth = NGUITools.CalculateNextDepth(gameObject);
				// The label starts with zero scale and stays invisible until something scales it
				// up.
				ent.Text.cachedTransform.localScale = Vector3.zero;
				NGUITools.SetActive(ent.Text.gameObject, true);
				_usedTextInfoList.Add(ent);
				return ent;
			}
			else if (_usedTextInfoList.Count > MaxTextCount)
			{
				// Index 0 is the oldest entry because entries are always appended. It is still
				// active, so SetActive is not called again.
				TextInfo ent = _usedTextInfoList[0];
				_usedTextInfoList.RemoveAt(0);
				ent.AddedTime = Time.realtimeSinceStartup;
				ent.Offset = 0;
				ent.Text.depth = NGUITools.CalculateNextDepth(gameObject);
				ent.Text.cachedTransform.localScale = Vector3.zero;
				_usedTextInfoList.Add(ent);
				return ent;
			}
		}

		TextInfo t = new TextInfo();
		t.AddedTime = Time.realtimeSinceStartup;
		// Adds a new UILabel as a child widget of this GameObject.
		t.Text = NGUITools.AddWidget<UILabel>(gameObject);
		t.Text.name = _namecount.ToString();
		//added for 3.5 ver
		t.Text.ambigiousFont = AmbigiousFont;
		t.Text.fontSize = FontSize;
		t.Text.fontStyle = FontStyle;

		t.Text.applyGradient = IsApplyGradient;
		t.Text.gradientTop = GradientTop;
		t.Text.gradientBottom = GradientBottom;

		t.Text.effectStyle = EffectStyle;
		t.Text.effectColor = EffectColor;
		t.Text.overflowMethod = UILabel.Overflow.ResizeFreely;
		t.Text.cachedTransform.localScale = Vector3.zero;
		// New labels go straight into the used list; a prewarm must call deleteTextInfo to move
		// them into the pool.
		_usedTextInfoList.Add(t);
		++_namecount;
		return t;
	}

	private void Update()
	{
		updateTextInfo();
	}

	/// <summary>
	/// The base version only logs; subclasses override it to move and fade the used labels.
	/// </summary>
	protected virtual void updateTextInfo()
	{
		Debug.Log("##[Info]update TextInfo");
	}
}
