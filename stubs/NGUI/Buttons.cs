// Plain stand-in for NGUI 3 (button colour states, button), written for this project.
// A button tints its target widget by state and swaps the target sprite; OnClick (the message
// sent to the object, see NGUIStandIn.UIStandIn) runs the onClick delegates while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;

	protected Color mDefaultColor = Color.white;
	protected bool mInitDone;
	protected State mState = State.Normal;
	protected UIWidget mWidget;

	// Captures the target and its colour; the game's subclasses call it themselves too.
	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		mWidget = tweenTarget.GetComponent<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Start() { if (!mInitDone) OnInit(); }

	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state) return;
		mState = state;
		ApplyColor(instant);
	}

	void ApplyColor(bool instant)
	{
		if (tweenTarget == null) return;
		Color c = mState == State.Disabled ? disabledColor : mDefaultColor;
		if (instant || duration <= 0f)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();
			if (tc != null) { tc.value = c; tc.to = c; tc.enabled = false; }
			else if (mWidget != null) mWidget.color = c;
		}
		else TweenColor.Begin(tweenTarget, duration, c);
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[System.NonSerialized] UISprite mSprite;

	// The sprite shown in the Normal state; by default the target sprite's own.
	public string normalSprite
	{
		get { if (!mInitDone) OnInit(); return mNormalSprite; }
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mSprite != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	// A button with a collider is enabled when that collider is; one without, when the
	// component is.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override void OnInit()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (mSprite != null && state == State.Normal && !string.IsNullOrEmpty(mNormalSprite)) mSprite.spriteName = mNormalSprite;
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

// Sends functionName (with this object as the argument) to target, or to this object when target
// is empty, when the trigger happens; the game's scenes wire their menu buttons this way
// (e.g. TopViewModel.ButtonClickMessageUI).
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void OnHover(bool isOver)
	{
		if (enabled && (isOver ? trigger == Trigger.OnMouseOver : trigger == Trigger.OnMouseOut)) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && (isPressed ? trigger == Trigger.OnPress : trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		if (!includeChildren)
		{
			to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		}
		foreach (Transform t in to.GetComponentsInChildren<Transform>(true))
			t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
