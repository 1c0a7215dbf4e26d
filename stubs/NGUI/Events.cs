// Plain stand-in for NGUI 3 (event delegates, event listener, touch helper), written for this project.
// It keeps the behaviour the project's code relies on; nothing is drawn and there is no raycasting:
// tests and the start press widgets through NGUIStandIn.UIStandIn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	// Calls target's parameterless method of that name (any access), as a scene's inspector
	// wiring does.
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo mi = null;
		for (Type t = mTarget.GetType(); t != null && mi == null; t = t.BaseType)
			mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		if (mi == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
			return false;
		}
		mi.Invoke(mTarget, null);
		return true;
	}

	// Two delegates are equal when they call the same method on the same object.
	public override bool Equals(object obj)
	{
		Callback cb = obj as Callback;
		if (cb != null) return mCallback != null && mCallback.Equals(cb);
		EventDelegate del = obj as EventDelegate;
		if (del == null) return false;
		if (mCallback != null || del.mCallback != null) return mCallback != null && mCallback.Equals(del.mCallback);
		return ReferenceEquals(mTarget, del.mTarget) && mMethodName == del.mMethodName;
	}

	public override int GetHashCode()
	{
		string name = mCallback != null ? mCallback.Method.Name : mMethodName;
		return name == null ? 0 : name.GetHashCode();
	}

	// Runs every delegate of the list once. A delegate may change the list while it runs:
	// one that removes itself or another is not skipped over or run twice.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		int i = 0;
		while (i < list.Count)
		{
			EventDelegate del = list[i];
			if (del == null) { ++i; continue; }
			del.Execute();
			if (i >= list.Count) break;
			if (ReferenceEquals(list[i], del)) ++i;
		}
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		if (del != null) list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		list.Add(ev);
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public VoidDelegate onClick;
	public BoolDelegate onPress;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

namespace NGUIStandIn
{
	// What NGUI's camera does when a finger touches a widget: the touch messages go to the
	// touched object (SendMessage, so every script on it gets them: UIButton runs its onClick
	// delegates, UIEventListener its onClick/onPress). An inactive object, a disabled collider
	// or a disabled UIButton (isEnabled false) takes no touch; then nothing is sent and the
	// helpers return false.
	public static class UIStandIn
	{
		public static bool CanTouch(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			Collider col = go.GetComponent<Collider>();
			if (col != null) return col.enabled;
			UIButton btn = go.GetComponent<UIButton>();
			if (btn != null && !btn.isEnabled) return false;
			return true;
		}

		// OnClick, as NGUI sends it when a press is released on the same object.
		public static bool Click(GameObject go)
		{
			if (!CanTouch(go)) return false;
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return true;
		}

		public static bool Click(Component c) { return c != null && Click(c.gameObject); }

		// OnPress(true) when the finger goes down, OnPress(false) when it comes up.
		public static bool Press(GameObject go, bool pressed)
		{
			if (pressed && !CanTouch(go)) return false;
			if (go == null) return false;
			go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		public static bool Press(Component c, bool pressed) { return c != null && Press(c.gameObject, pressed); }

		// A whole tap: OnPress(true), OnPress(false), then OnClick unless the release
		// left the object unable to take it.
		public static bool Tap(GameObject go)
		{
			if (!Press(go, true)) return false;
			Press(go, false);
			Click(go);
			return true;
		}

		public static bool Tap(Component c) { return c != null && Tap(c.gameObject); }

		// OnHover(true/false), as a mouse entering and leaving the object.
		public static bool Hover(GameObject go, bool over)
		{
			if (over && !CanTouch(go)) return false;
			if (go == null) return false;
			go.SendMessage("OnHover", over, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		// A label's text as a user reads it: without NGUI's colour and style codes when the
		// label interprets them (supportEncoding).
		public static string ShownText(UILabel label) { return label == null ? null : label.shownText; }
	}
}
