// Stand-in for the EZ GUI plug-in: the pointer record its controls take, the input delegate, and the
// host's door for device input (EZInput.Deliver), which plays the part of EZ GUI's touch manager.
using UnityEngine;

public struct POINTER_INFO
{
	public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

	public INPUT_EVENT evt;
	public Vector3 devicePos;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

/// <summary>Anything that takes a pointer event: every EZ GUI control of this stand-in.</summary>
public interface IUIObject
{
	void OnInput(POINTER_INFO ptr);
}

/// <summary>The host's entry for touches: one pointer event on the control of one object.</summary>
internal static class EZInput
{
	internal static bool Deliver(GameObject target, POINTER_INFO.INPUT_EVENT evt, Vector3 screenPoint, out string refusal)
	{
		refusal = null;
		if (target == null) { refusal = "no such object"; return false; }
		if (!target.active) { refusal = target.name + " is inactive"; return false; }
		IUIObject control = target.GetComponent<IUIObject>();
		if (control == null) { refusal = target.name + " has no EZ GUI control"; return false; }
		Behaviour behaviour = control as Behaviour;
		if (behaviour != null && !behaviour.enabled) { refusal = target.name + "'s control is disabled"; return false; }
		Collider collider = target.collider;
		if (collider != null && !collider.enabled) { refusal = target.name + "'s collider is disabled"; return false; }
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.devicePos = screenPoint;
		control.OnInput(ptr);
		return true;
	}
}
