// Stand-in for the EZ GUI plug-in: the tweens (EZAnimation, AnimatePosition, AnimateRotation,
// AnimateScale, FadeSprite). They run over the engine's simulated time, advanced once a frame from
// Engine.FrameUpdate, on local values, and end by calling their completion delegate.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	/// <summary>
	/// This stub has only To and By, unlike EZ GUI, which also has FromTo, where the tween starts
	/// from a given value; here only FadeSprite takes a begin value, which it writes when the tween
	/// starts after its delay.
	/// </summary>
	public enum ANIM_MODE { To, By }

	public delegate float Interpolator(float time, float start, float delta, float duration);
	public delegate void CompletionDelegate(EZAnimation anim);

	/// <summary>Called when the tween reaches its end; not called by Stop().</summary>
	public CompletionDelegate CompletedDelegate;
	/// <summary>For a repeating tween (negative duration): go back and forth instead of restarting.</summary>
	public bool pingPong;

	internal UnityEngine.Object owner;
	internal GameObject key;
	internal bool running;

	ANIM_MODE mode;
	float[] goal, begin, start, delta;
	Interpolator interpolator;
	float duration, wait, time;
	bool loop, begun, backward;
	CompletionDelegate startDelegate;
	// slack for the float sum of frame steps, so a tween of d seconds ends on the frame d is reached
	const float Epsilon = 1e-4f;

	internal abstract float[] Read();
	internal abstract void Write(float[] v);

	/// <summary>Ends the tween where it is, without calling the completion delegate.</summary>
	public void Stop() { running = false; }

	/// <summary>Registers the tween; a running tween of the same kind on the same object is stopped.</summary>
	internal void Setup(UnityEngine.Object owner, GameObject key, ANIM_MODE mode, float[] begin, float[] goal, Interpolator interp,
		float duration, float delay, CompletionDelegate startDel, CompletionDelegate done)
	{
		this.owner = owner;
		this.key = key;
		this.mode = mode;
		this.begin = begin;
		this.goal = goal;
		interpolator = interp != null ? interp : new Interpolator(linear);
		loop = duration < 0f;
		this.duration = Math.Abs(duration);
		if (this.duration < 1e-3f) loop = false;
		wait = delay;
		startDelegate = startDel;
		CompletedDelegate = done;
		if (owner == null) return;
		running = true;
		EZTweens.Add(this);
		if (wait <= 0f) Begin();
	}

	void Begin()
	{
		begun = true;
		start = begin != null ? (float[])begin.Clone() : Read();
		delta = new float[start.Length];
		for (int i = 0; i < start.Length; i++) delta[i] = mode == ANIM_MODE.By ? goal[i] : goal[i] - start[i];
		if (begin != null) Write(start);
		Call(startDelegate);
		if (running && !loop && duration < 1e-6f) Finish();
	}

	internal void Advance(float dt)
	{
		if (!running) return;
		if (owner == null) { running = false; return; }
		if (!begun)
		{
			wait -= dt;
			if (wait > Epsilon) return;
			dt = Math.Max(0f, -wait);
			Begin();
			if (!running) return;
		}
		time += dt;
		if (!loop)
		{
			if (time >= duration - Epsilon) Finish();
			else Write(At(time));
			return;
		}
		while (time >= duration - Epsilon)
		{
			time = Math.Max(0f, time - duration);
			if (pingPong) backward = !backward;
			else
			{
				if (mode == ANIM_MODE.By && !backward) for (int i = 0; i < start.Length; i++) start[i] += delta[i];
				backward = false;
			}
		}
		Write(At(time));
	}

	float[] At(float t)
	{
		float[] v = new float[start.Length];
		for (int i = 0; i < v.Length; i++)
		{
			if (backward) v[i] = interpolator(t, start[i] + delta[i], -delta[i], duration);
			else v[i] = interpolator(t, start[i], delta[i], duration);
		}
		return v;
	}

	void Finish()
	{
		float[] end = new float[start.Length];
		for (int i = 0; i < end.Length; i++) end[i] = start[i] + delta[i];
		Write(end);
		running = false;
		Call(CompletedDelegate);
	}

	void Call(CompletionDelegate del)
	{
		if (del == null) return;
		try { del(this); }
		catch (Exception e) { Engine.Report(e); }
	}

	internal static float[] Floats(Vector3 v) { return new float[] { v.x, v.y, v.z }; }
	internal static Vector3 ToVector3(float[] f) { return new Vector3(f[0], f[1], f[2]); }

	// easing (time, start, delta, duration), Robert Penner's formulas
	public static float linear(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return c * t / d + b;
	}

	public static float quadraticOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		t /= d;
		return -c * t * (t - 2f) + b;
	}

	public static float quarticOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		t = t / d - 1f;
		return -c * (t * t * t * t - 1f) + b;
	}

	public static float quinticOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		t = t / d - 1f;
		return c * (t * t * t * t * t + 1f) + b;
	}

	public static float sinusIn(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return -c * (float)Math.Cos(t / d * (Math.PI / 2)) + c + b;
	}

	public static float sinusOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return c * (float)Math.Sin(t / d * (Math.PI / 2)) + b;
	}

	public static float sinusInOut(float t, float b, float c, float d)
	{
		if (d <= 0f) return b + c;
		return -c / 2f * ((float)Math.Cos(Math.PI * t / d) - 1f) + b;
	}
}

/// <summary>Moves a GameObject's localPosition.</summary>
public class AnimatePosition : EZAnimation
{
	Transform target;

	internal override float[] Read() { return Floats(target.localPosition); }
	internal override void Write(float[] v) { target.localPosition = ToVector3(v); }

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration)
	{
		return Do(sub, mode, dest, interp, duration, 0f, null, null);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay)
	{
		return Do(sub, mode, dest, interp, duration, delay, null, null);
	}

	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay,
		CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimatePosition a = new AnimatePosition();
		if (sub != null) a.target = sub.transform;
		a.Setup(sub, sub, mode, null, Floats(dest), interp, duration, delay, startDel, del);
		return a;
	}
}

/// <summary>Turns a GameObject's localEulerAngles (component by component, from the angles read back).</summary>
public class AnimateRotation : EZAnimation
{
	Transform target;

	internal override float[] Read() { return Floats(target.localEulerAngles); }
	internal override void Write(float[] v) { target.localEulerAngles = ToVector3(v); }

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration)
	{
		return Do(sub, mode, dest, interp, duration, 0f, null, null);
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay)
	{
		return Do(sub, mode, dest, interp, duration, delay, null, null);
	}

	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay,
		CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateRotation a = new AnimateRotation();
		if (sub != null) a.target = sub.transform;
		a.Setup(sub, sub, mode, null, Floats(dest), interp, duration, delay, startDel, del);
		return a;
	}
}

/// <summary>Scales a GameObject's localScale.</summary>
public class AnimateScale : EZAnimation
{
	Transform target;

	internal override float[] Read() { return Floats(target.localScale); }
	internal override void Write(float[] v) { target.localScale = ToVector3(v); }

	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay,
		CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateScale a = new AnimateScale();
		if (sub != null) a.target = sub.transform;
		a.Setup(sub, sub, mode, null, Floats(dest), interp, duration, delay, startDel, del);
		return a;
	}
}

/// <summary>Fades a control's colour: it takes the begin colour when it starts (after the delay), then
/// goes to dest (By: begin plus dest).</summary>
public class FadeSprite : EZAnimation
{
	UIControl target;

	internal override float[] Read() { Color c = target.color; return new float[] { c.r, c.g, c.b, c.a }; }
	internal override void Write(float[] v) { target.SetColor(new Color(v[0], v[1], v[2], v[3])); }

	public static FadeSprite Do(UIControl sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float duration, float delay,
		CompletionDelegate startDel, CompletionDelegate del)
	{
		FadeSprite a = new FadeSprite();
		a.target = sprite;
		a.Setup(sprite, sprite != null ? sprite.gameObject : null, mode, new float[] { begin.r, begin.g, begin.b, begin.a },
			new float[] { dest.r, dest.g, dest.b, dest.a }, interp, duration, delay, startDel, del);
		return a;
	}
}

/// <summary>UIScrollList.ScrollToItem's glide of ScrollPosition.</summary>
internal class ScrollListAnimation : EZAnimation
{
	UIScrollList list;

	internal override float[] Read() { return new float[] { list.ScrollPosition }; }
	internal override void Write(float[] v) { list.ScrollPosition = v[0]; }

	internal void Start(UIScrollList list, float position, float scrollTime)
	{
		this.list = list;
		Setup(list, list.gameObject, ANIM_MODE.To, null, new float[] { position }, linear, scrollTime, 0f, null, null);
	}
}

/// <summary>The running tweens, advanced once a frame by Time.deltaTime.</summary>
internal static class EZTweens
{
	static readonly List<EZAnimation> running = new List<EZAnimation>();
	static bool hooked;

	internal static void Add(EZAnimation anim)
	{
		if (!hooked)
		{
			hooked = true;
			Engine.FrameUpdate += Step;
		}
		foreach (EZAnimation other in running)
		{
			if (other.running && other.GetType() == anim.GetType() && ReferenceEquals(other.key, anim.key)) other.Stop();
		}
		running.RemoveAll(a => !a.running);
		running.Add(anim);
	}

	static void Step()
	{
		float dt = Time.deltaTime;
		foreach (EZAnimation a in running.ToArray()) a.Advance(dt);
		running.RemoveAll(a => !a.running);
	}
}
