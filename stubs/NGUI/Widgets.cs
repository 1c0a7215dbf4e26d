// Plain stand-in for NGUI 3 (widgets, atlas, font, panel, root), written for this project.
// Widgets only hold their state (text, sprite, atlas, colour, alpha, depth, size) so that tests
// can read what a user would see; nothing is drawn.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// The nearest UIRect above this one.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Vector2 localSize { get { return new Vector2(width, height); } }

	public virtual void MakePixelPerfect() { }
}

public class UISpriteData
{
	public string name = "Sprite";
	public int width;
	public int height;
}

// An atlas lives on a GameObject of its own (a prefab in the game); its sprites are listed by name.
public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
	public float pixelSize = 1f;

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sd in spriteList) if (sd != null && sd.name == name) return sd;
		return null;
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

	// Sizes the sprite to its atlas picture.
	public override void MakePixelPerfect()
	{
		UISpriteData sd = GetAtlasSprite();
		if (sd == null || sd.width <= 0 || sd.height <= 0) return;
		float ps = mAtlas.pixelSize;
		mWidth = Mathf.Max(2, Mathf.RoundToInt(sd.width * ps));
		mHeight = Mathf.Max(2, Mathf.RoundToInt(sd.height * ps));
	}
}

// A bitmap font asset; the stand-in needs nothing from it but its identity.
public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mFontSize = 16;
	[SerializeField] Overflow mOverflow = Overflow.ShrinkContent;

	public bool supportEncoding = true;
	public Effect effectStyle = Effect.None;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = Vector2.one;

	public string text { get { return mText; } set { mText = value ?? ""; Resize(); } }
	public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
	public int fontSize { get { return mFontSize; } set { mFontSize = Mathf.Max(1, value); Resize(); } }
	public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Resize(); } }

	public override int width { get { return mWidth; } set { mWidth = value; Resize(); } }

	internal string shownText { get { return supportEncoding ? StripCodes(mText) : mText; } }

	// With ResizeFreely or ResizeHeight NGUI sizes the label to its text; the stand-in measures
	// a character as half the font size wide (a full size for wide, e.g. CJK, characters) and a
	// line as one font size high.
	void Resize()
	{
		if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
		string[] lines = shownText.Split('\n');
		float widest = 0f;
		int rows = 0;
		foreach (string line in lines)
		{
			float w = 0f;
			foreach (char ch in line) w += ch > 0x2E7F ? mFontSize : mFontSize * 0.5f;
			if (mOverflow == Overflow.ResizeHeight && mWidth > 0) rows += Mathf.Max(1, Mathf.CeilToInt(w / mWidth));
			else rows += 1;
			if (w > widest) widest = w;
		}
		if (mOverflow == Overflow.ResizeFreely) mWidth = Mathf.Max(2, Mathf.CeilToInt(widest));
		mHeight = Mathf.Max(2, rows * mFontSize);
	}

	// With supportEncoding the colour codes ([RRGGBB], [-]) and style codes ([b], [i], [u], [s]
	// and their closing forms) are not shown.
	static string StripCodes(string s)
	{
		if (s.IndexOf('[') < 0) return s;
		StringBuilder sb = new StringBuilder(s.Length);
		int i = 0;
		while (i < s.Length)
		{
			if (s[i] == '[')
			{
				int end = s.IndexOf(']', i);
				if (end > i && IsCode(s.Substring(i + 1, end - i - 1))) { i = end + 1; continue; }
			}
			sb.Append(s[i++]);
		}
		return sb.ToString();
	}

	static bool IsCode(string c)
	{
		switch (c)
		{
			case "-": case "b": case "/b": case "i": case "/i": case "u": case "/u": case "s": case "/s":
			case "sub": case "/sub": case "sup": case "/sup": case "/url":
				return true;
		}
		if (c.Length != 6 && c.Length != 8) return false;
		foreach (char ch in c) if (!System.Uri.IsHexDigit(ch)) return false;
		return true;
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Shader mShader;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
	public Shader shader { get { return mShader; } set { mShader = value; } }
	public Rect uvRect { get { return mRect; } set { mRect = value; } }

	// Sizes the widget to its texture.
	public override void MakePixelPerfect()
	{
		if (mTexture == null || mTexture.width <= 0 || mTexture.height <= 0) return;
		mWidth = Mathf.Max(2, Mathf.RoundToInt(mTexture.width * mRect.width));
		mHeight = Mathf.Max(2, Mathf.RoundToInt(mTexture.height * mRect.height));
	}
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
}

public class UIRoot : MonoBehaviour
{
}
