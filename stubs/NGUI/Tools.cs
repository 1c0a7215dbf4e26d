// Plain stand-in for NGUI 3 (NGUITools, RealTime, Localization), written for this project.
using UnityEngine;

public static class NGUITools
{
	// A new empty child of parent, at the parent's origin and on its layer.
	public static GameObject AddChild(GameObject parent, bool undo)
	{
		GameObject go = new GameObject();
		Attach(parent, go);
		return go;
	}

	// A copy of prefab made a child of parent, at the parent's origin and on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null) Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		if (parent == null) return;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	// A new child "UISprite" of go showing spriteName from atlas, drawn above go's other widgets.
	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		int depth = -1;
		if (go != null)
			foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth);
		GameObject child = AddChild(go, false);
		child.name = "UISprite";
		UISprite sprite = child.AddComponent<UISprite>();
		sprite.depth = depth + 1;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	// NGUI rebuilds its draw calls here; the stand-in draws nothing.
	public static void ImmediatelyCreateDrawCalls(GameObject root) { }
}

// Time that ignores Time.timeScale.
public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

// The game's language. The known languages are the columns of the "Localization" text asset
// (a CSV whose first line is "KEY,Language1,Language2..."), when the game ships one.
public static class Localization
{
	static string[] mLanguages;
	static bool mLoaded;
	static string mLanguage;

	public static string[] knownLanguages
	{
		get
		{
			if (!mLoaded)
			{
				mLoaded = true;
				TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
				string text = asset != null ? asset.text : null;
				if (!string.IsNullOrEmpty(text))
				{
					string header = text.Split('\n')[0].Trim();
					string[] cols = header.Split(',');
					if (cols.Length > 1)
					{
						mLanguages = new string[cols.Length - 1];
						for (int i = 1; i < cols.Length; ++i) mLanguages[i - 1] = cols[i].Trim();
					}
				}
			}
			return mLanguages;
		}
	}

	public static string language
	{
		get
		{
			if (mLanguage == null)
			{
				string[] known = knownLanguages;
				mLanguage = PlayerPrefs.GetString("Language", known != null && known.Length > 0 ? known[0] : "English");
			}
			return mLanguage;
		}
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
		}
	}
}
