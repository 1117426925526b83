// NGUI stand-in: UILabel, a widget holding text and its font settings; the printed size is estimated, nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
		Outline8,
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[SerializeField] protected string mText = "";
	[SerializeField] protected int mFontSize = 16;
	[SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;

	public Object ambigiousFont;
	public FontStyle fontStyle;
	public bool supportEncoding = true;
	public int maxLineCount = 0;
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			fitToText();
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			mFontSize = value;
			fitToText();
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			mOverflow = value;
			fitToText();
		}
	}

	/// <summary>
	/// Size the text takes when printed: half the font size for a narrow character, the full size
	/// for a wide one (Hangul, CJK), one font size per line. Lines wrap at the widget's width unless
	/// the label resizes freely; maxLineCount limits the lines.
	/// </summary>
	public Vector2 printedSize
	{
		get
		{
			string s = supportEncoding ? stripEncoding(mText) : mText;
			bool wrap = mOverflow != Overflow.ResizeFreely;
			float limit = mWidth;
			float widest = 0f;
			float lineWidth = 0f;
			int lines = s.Length > 0 ? 1 : 0;

			for (int i = 0; i < s.Length; ++i)
			{
				char ch = s[i];
				if (ch == '\n')
				{
					++lines;
					lineWidth = 0f;
					continue;
				}
				float w = ch < 0x1100 ? mFontSize * 0.5f : mFontSize;
				if (wrap && lineWidth > 0f && lineWidth + w > limit)
				{
					++lines;
					lineWidth = 0f;
				}
				lineWidth += w;
				if (lineWidth > widest)
					widest = lineWidth;
			}

			if (maxLineCount > 0 && lines > maxLineCount)
				lines = maxLineCount;
			return new Vector2(widest, lines * mFontSize);
		}
	}

	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mOverflow == Overflow.ResizeFreely)
			fitToText();
	}

	void fitToText()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight)
			return;
		Vector2 size = printedSize;
		if (mOverflow == Overflow.ResizeFreely)
			width = Mathf.RoundToInt(size.x);
		height = Mathf.RoundToInt(size.y);
	}

	/// <summary>
	/// Drops the colour and style codes ([ff0000], [-], [b], [/b], ...) that encoded text carries.
	/// </summary>
	static string stripEncoding(string s)
	{
		if (s.IndexOf('[') < 0)
			return s;
		System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
		for (int i = 0; i < s.Length; ++i)
		{
			if (s[i] == '[')
			{
				int end = s.IndexOf(']', i + 1);
				if (end > i && isCode(s.Substring(i + 1, end - i - 1)))
				{
					i = end;
					continue;
				}
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool isCode(string code)
	{
		if (code == "-" || code == "b" || code == "/b" || code == "i" || code == "/i" || code == "u" || code == "/u"
			|| code == "s" || code == "/s" || code == "sub" || code == "/sub" || code == "sup" || code == "/sup"
			|| code == "c" || code == "/c" || code == "/url")
			return true;
		if (code.Length != 6 && code.Length != 8)
			return false;
		for (int i = 0; i < code.Length; ++i)
		{
			if (!System.Uri.IsHexDigit(code[i]))
				return false;
		}
		return true;
	}
}
