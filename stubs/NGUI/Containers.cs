// Plain stand-in for NGUI 3 (grid, scroll view, progress bar, scroll bar, popup list, input),
// written for this project. They hold their values and lay out or fire onChange as the game's
// code expects; there is no touch dragging or typing (tests set the values).
using System.Collections.Generic;
using UnityEngine;

// Lays its active children out in child order: in rows (Horizontal) or columns (Vertical) of
// maxPerLine cells (0: one line), cellWidth apart to the right and cellHeight apart downwards.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public void Reposition()
	{
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z)
				: new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Scrolled content: ResetPosition brings it back to where it started.
public class UIScrollView : MonoBehaviour
{
	bool mStartSet;
	Vector3 mStartPos;
	Vector2 mStartClip;

	void Awake() { Remember(); }

	void Remember()
	{
		if (mStartSet) return;
		mStartSet = true;
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		mStartClip = panel != null ? panel.clipOffset : Vector2.zero;
	}

	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = mStartClip;
	}
}

public class UIProgressBar : MonoBehaviour
{
	public int numberOfSteps = 0;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	// 0..1; with steps the value snaps to the nearest step.
	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before == this.value) return;
			ForceUpdate();
			EventDelegate.Execute(onChange);
		}
	}

	protected void Start()
	{
		OnStart();
		ForceUpdate();
	}

	protected virtual void OnStart() { }

	public virtual void ForceUpdate() { }
}

public class UIScrollBar : UIProgressBar
{
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}
}

// A text field. The shown text is its label's; savedAs names the PlayerPrefs key LoadValue reads.
public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string savedAs;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			EventDelegate.Execute(onChange);
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	public void LoadValue()
	{
		if (string.IsNullOrEmpty(savedAs) || !PlayerPrefs.HasKey(savedAs)) return;
		value = PlayerPrefs.GetString(savedAs);
	}
}
