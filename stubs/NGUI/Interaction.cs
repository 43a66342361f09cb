// Stand-in for NGUI's event system: not NGUI itself. EventDelegate runs a callback or a target's
// method by name (the form a scene wires); UICamera takes the frame's touch, finds the collider under
// it on its own layer and sends OnPress, OnSelect, OnDrag, OnDragEnd and OnClick to that object, where
// UIButton and UIEventTrigger run their lists and the game's own handlers receive them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.StandIn;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	public bool oneShot;
	[NonSerialized] Callback mCallback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Runs the callback, or the target's method of that name; false if there is neither.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo method = null;
		for (var t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
			method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
		if (method == null) return false;
		try
		{
			method.Invoke(mTarget, null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray())
		{
			if (d == null) continue;
			d.Execute();
			if (d.oneShot) list.Remove(d);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}
}

/// <summary>Runs its lists when UICamera presses, releases or drags its object.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }

	void OnDrag(Vector2 delta) { EventDelegate.Execute(onDrag); }

	void OnDragEnd() { EventDelegate.Execute(onDragEnd); }
}

public class UIButtonColor : MonoBehaviour
{
	public Color hover = Color.white;
	public Color pressed = Color.white;

	public Color defaultColor { get; set; } = Color.white;

	public virtual bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}

/// <summary>Runs onClick when UICamera clicks its object, while it is enabled.</summary>
public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool buttonEnabled = true;

	public override bool isEnabled
	{
		get { return buttonEnabled && enabled; }
		set { buttonEnabled = value; }
	}

	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Sends NGUI's touch messages to the collider under the touch, among the objects on the
/// layer of the camera's own object.</summary>
[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastTouchPosition;

	GameObject pressedObject;
	bool dragged;

	public static Camera mainCamera
	{
		get
		{
			var ui = UnityEngine.Object.FindObjectsOfType<UICamera>().FirstOrDefault();
			return ui == null ? null : ui.GetComponent<Camera>();
		}
	}

	GameObject Hit(Vector2 screen)
	{
		Vector2 p = GetComponent<Camera>().ScreenToWorldPoint(screen);
		int layer = gameObject.layer;
		return Engine.GameObjects.Where(g => g.activeInHierarchy && g.layer == layer && g != gameObject)
			.Where(g => g.GetComponents<Collider2D>().Any(c => c.enabled && c.bounds.Contains2D(p)) || g.GetComponents<Collider>().Any(c => c.enabled && c.bounds.Contains2D(p)))
			.Reverse().OrderBy(g => g.transform.position.z).FirstOrDefault();
	}

	void Update()
	{
		if (Input.touches.Length == 0) return;
		Touch touch = Input.GetTouch(0);
		Vector2 delta = touch.position - lastTouchPosition;
		currentCamera = GetComponent<Camera>();
		lastTouchPosition = touch.position;
		switch (touch.phase)
		{
			case TouchPhase.Began:
				pressedObject = Hit(touch.position);
				dragged = false;
				if (pressedObject == null) return;
				pressedObject.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
				pressedObject.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
				break;
			case TouchPhase.Moved:
				if (pressedObject == null) return;
				dragged = true;
				pressedObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
				break;
			case TouchPhase.Ended:
				if (pressedObject == null) return;
				var target = pressedObject;
				pressedObject = null;
				target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (dragged) target.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
				if (Hit(touch.position) == target) target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				break;
		}
	}
}
