// Stand-in for the EZ GUI plug-in: the controls (UIButton, UIListButton, UIListItem, UIScrollList,
// UISlider and its UIScrollKnob). Each passes a pointer event to its input delegates in the order
// added, then does its own work: a tap invokes methodToInvoke, a slider follows the pointer, a list
// scrolls under a drag.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>What the controls share: input delegates, the method a tap or change invokes, a size and
/// a colour (the sprite side, which FadeSprite changes).</summary>
public abstract class UIControl : MonoBehaviour, IUIObject
{
	public float width, height;
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Camera renderCamera;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	List<EZInputDelegate> inputDelegates = new List<EZInputDelegate>();

	public void AddInputDelegate(EZInputDelegate del) { inputDelegates.Add(del); }

	public void SetSize(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetColor(Color c) { color = c; }

	public void OnInput(POINTER_INFO ptr)
	{
		foreach (EZInputDelegate del in inputDelegates.ToArray())
		{
			try { del(ref ptr); }
			catch (Exception e) { Engine.Report(e); }
		}
		Handle(ptr);
	}

	/// <summary>The control's own reaction, after its delegates.</summary>
	internal virtual void Handle(POINTER_INFO ptr) { }

	/// <summary>Calls methodToInvoke on scriptWithMethodToInvoke by name, private methods too.</summary>
	internal void InvokeMethod()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
		MethodInfo m = Engine.FindMethod(scriptWithMethodToInvoke.GetType(), methodToInvoke, 0);
		if (m == null)
		{
			Debug.Log("EZ GUI: " + name + " can't find method '" + methodToInvoke + "' on " + scriptWithMethodToInvoke.GetType().Name);
			return;
		}
		try { m.Invoke(scriptWithMethodToInvoke, null); }
		catch (Exception e) { Engine.Report(e); }
	}
}

/// <summary>An item a UIScrollList can hold.</summary>
public interface IUIListObject
{
	GameObject gameObject { get; }
}

public class UIButton : UIControl
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	public AudioSource soundOnClick;

	[SerializeField] internal CONTROL_STATE controlState = CONTROL_STATE.NORMAL;

	public void SetControlState(CONTROL_STATE state) { controlState = state; }

	internal override void Handle(POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
			case POINTER_INFO.INPUT_EVENT.DRAG:
				controlState = CONTROL_STATE.ACTIVE;
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
				controlState = CONTROL_STATE.NORMAL;
				if (soundOnClick != null) soundOnClick.Play();
				InvokeMethod();
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			case POINTER_INFO.INPUT_EVENT.MOVE_OFF:
				controlState = CONTROL_STATE.NORMAL;
				break;
		}
	}
}

public class UIListButton : UIButton, IUIListObject { }

public class UIListItem : UIControl, IUIListObject
{
	internal override void Handle(POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) InvokeMethod();
	}
}

/// <summary>An ordered list of items; ScrollPosition runs 0..1 and a drag moves it by the pointer's
/// travel over dragLength screen pixels.</summary>
public class UIScrollList : UIControl
{
	[SerializeField] internal List<IUIListObject> items = new List<IUIListObject>();
	/// <summary>True for a list that scrolls along the screen's x (a finger moving left scrolls on).</summary>
	[SerializeField] internal bool horizontal;
	/// <summary>Screen pixels of drag that take ScrollPosition from 0 to 1; 0: the screen's height (width if horizontal).</summary>
	[SerializeField] internal float dragLength;

	float scrollPosition;
	bool pointerDown;
	Vector3 lastPointer;

	public float ScrollPosition
	{
		get { return scrollPosition; }
		set { scrollPosition = Mathf.Clamp01(value); }
	}

	/// <summary>Build time: appends an item.</summary>
	internal void AddItem(IUIListObject item) { InsertItem(item, Count); }

	/// <summary>The items still alive, in order.</summary>
	internal List<IUIListObject> Items { get { Purge(); return new List<IUIListObject>(items); } }

	internal int Count { get { Purge(); return items.Count; } }

	void Purge() { items.RemoveAll(i => (i as UnityEngine.Object) == null); }

	public void InsertItem(IUIListObject item, int index)
	{
		if ((item as UnityEngine.Object) == null) return;
		Purge();
		items.Remove(item);
		if (index < 0) index = 0;
		if (index > items.Count) index = items.Count;
		items.Insert(index, item);
	}

	public void RemoveItem(int index, bool destroy)
	{
		Purge();
		if (index < 0 || index >= items.Count)
		{
			Debug.Log("EZ GUI: " + name + " has no item at index " + index);
			return;
		}
		IUIListObject item = items[index];
		items.RemoveAt(index);
		if (destroy) UnityEngine.Object.Destroy(item.gameObject);
	}

	public void RemoveItem(IUIListObject item, bool destroy)
	{
		Purge();
		int index = items.IndexOf(item);
		if (index >= 0) RemoveItem(index, destroy);
	}

	/// <summary>Scrolls so the item is in view: position index/(count-1), reached linearly over time seconds.</summary>
	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		Purge();
		int index = items.IndexOf(item);
		if (index < 0) return;
		float target = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
		if (scrollTime <= 0f) { ScrollPosition = target; return; }
		new ScrollListAnimation().Start(this, target, scrollTime);
	}

	internal override void Handle(POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
				pointerDown = true;
				lastPointer = ptr.devicePos;
				break;
			case POINTER_INFO.INPUT_EVENT.DRAG:
				if (pointerDown)
				{
					float length = dragLength > 0f ? dragLength : (horizontal ? Screen.width : Screen.height);
					float moved = horizontal ? lastPointer.x - ptr.devicePos.x : ptr.devicePos.y - lastPointer.y;
					if (length > 0f) ScrollPosition = scrollPosition + moved / length;
				}
				pointerDown = true;
				lastPointer = ptr.devicePos;
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
			case POINTER_INFO.INPUT_EVENT.TAP:
				pointerDown = false;
				break;
		}
	}
}

/// <summary>A slider: Value 0..1 moves the knob's local x between knobXAtZero and knobXAtOne; a press
/// or drag on the slider or its knob sets the value from x / Screen.width. Each change moves the knob
/// first, then invokes methodToInvoke (the game's IncrementSlider reads the knob's x).</summary>
public class UISlider : UIControl
{
	public int knobDiscreteStepCount;

	[SerializeField] internal UIScrollKnob knob;
	[SerializeField] internal float knobXAtZero, knobXAtOne = 1f;
	[SerializeField] internal float current;

	/// <summary>Build time: gives the slider its knob (on a child object) and the knob's local x at both ends.</summary>
	internal void SetKnob(UIScrollKnob knob, float xAtZero, float xAtOne)
	{
		this.knob = knob;
		knob.slider = this;
		knobXAtZero = xAtZero;
		knobXAtOne = xAtOne;
		PlaceKnob();
	}

	public UIScrollKnob GetKnob()
	{
		if (knob == null)
		{
			foreach (Transform child in transform.children)
			{
				UIScrollKnob found = child.gameObject.GetComponent<UIScrollKnob>();
				if (found != null) { knob = found; knob.slider = this; break; }
			}
		}
		return knob;
	}

	public float Value
	{
		set { SetValue(value); }
	}

	int Steps
	{
		get
		{
			if (knobDiscreteStepCount > 0) return knobDiscreteStepCount;
			UIScrollKnob k = GetKnob();
			return k != null ? k.stepCount : 0;
		}
	}

	void SetValue(float v)
	{
		v = Mathf.Clamp01(v);
		int steps = Steps;
		if (steps > 0) v = (1f / steps) * (float)Math.Floor(v * steps + 0.5f);
		bool changed = v != current;
		current = v;
		PlaceKnob();
		if (changed) InvokeMethod();
	}

	void PlaceKnob()
	{
		UIScrollKnob k = GetKnob();
		if (k == null) return;
		Vector3 p = k.transform.localPosition;
		p.x = knobXAtZero + (knobXAtOne - knobXAtZero) * current;
		k.transform.localPosition = p;
	}

	/// <summary>A press or drag on the slider or its knob.</summary>
	internal void Track(POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS && ptr.evt != POINTER_INFO.INPUT_EVENT.DRAG) return;
		if (Screen.width <= 0) return;
		SetValue(ptr.devicePos.x / Screen.width);
	}

	internal override void Handle(POINTER_INFO ptr) { Track(ptr); }
}

public class UIScrollKnob : UIControl
{
	[SerializeField] internal UISlider slider;
	[SerializeField] internal int stepCount;

	public void SetDiscreteStepCount(int count) { stepCount = count; }

	internal override void Handle(POINTER_INFO ptr)
	{
		UISlider s = slider;
		if (s == null && transform.parent != null) s = transform.parent.gameObject.GetComponent<UISlider>();
		if (s != null) s.Track(ptr);
	}
}
