// What the scene builders use to make objects as a scene file would hold them: named objects in a
// hierarchy, blank placeholder art (renderers with named materials, sprites, texts, clips of a set
// length) and EZ GUI buttons wired to their methodToInvoke targets.
using UnityEngine;

namespace Host
{
	static class Kit
	{
		/// <summary>A named object under parent, at that local position.</summary>
		internal static GameObject Obj(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject g = new GameObject(name);
			if (parent != null) g.transform.SetParentKeepLocal(parent.transform);
			g.transform.localPosition = new Vector3(x, y, z);
			return g;
		}

		internal static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }

		/// <summary>A placeholder renderer with materials of those names.</summary>
		internal static Renderer Look(GameObject g, params string[] materials)
		{
			Renderer r = g.renderer ?? g.AddComponent<Renderer>();
			Material[] m = new Material[materials.Length];
			for (int i = 0; i < m.Length; i++) m[i] = new Material(materials[i]);
			r.sharedMaterials = m;
			return r;
		}

		internal static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger = false)
		{
			BoxCollider b = g.AddComponent<BoxCollider>();
			b.size = new Vector3(sx, sy, sz);
			b.isTrigger = trigger;
			return b;
		}

		internal static tk2dSprite Sprite(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject g = Obj(name, parent, x, y, z);
			Look(g, name);
			return g.AddComponent<tk2dSprite>();
		}

		internal static tk2dAnimatedSprite AnimSprite(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject g = Obj(name, parent, x, y, z);
			Look(g, name);
			return g.AddComponent<tk2dAnimatedSprite>();
		}

		internal static SysFontText Text(string name, GameObject parent, string text = "")
		{
			GameObject g = Obj(name, parent);
			Look(g, name);
			SysFontText t = g.AddComponent<SysFontText>();
			t.Text = text;
			return t;
		}

		internal static AudioClip Clip(string name, float length = 1f) { return new AudioClip(name, length); }

		/// <summary>An audio source with a placeholder clip of that length.</summary>
		internal static AudioSource Sound(string name, GameObject parent, float length = 0.5f)
		{
			AudioSource a = Obj(name, parent).AddComponent<AudioSource>();
			a.clip = Clip(name, length);
			return a;
		}

		internal static AudioSource SoundOn(GameObject g, string clipName, float length = 0.5f)
		{
			AudioSource a = g.AddComponent<AudioSource>();
			a.clip = Clip(clipName, length);
			return a;
		}

		/// <summary>An EZ GUI button with a sprite and a collider; a tap calls method on target.</summary>
		internal static T Button<T>(string name, GameObject parent, MonoBehaviour target, string method, float x = 0f, float y = 0f, float z = 0f) where T : UIButton, new()
		{
			GameObject g = Obj(name, parent, x, y, z);
			Look(g, name);
			Box(g, 1f, 1f, 0.1f);
			T b = g.AddComponent<T>();
			b.scriptWithMethodToInvoke = target;
			b.methodToInvoke = method;
			return b;
		}

		internal static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method, float x = 0f, float y = 0f, float z = 0f)
		{
			return Button<UIButton>(name, parent, target, method, x, y, z);
		}

		internal static AnimationEvent Event(string method, float time) { return new AnimationEvent(method, time); }

		internal static Animation Anim(GameObject g) { return g.GetComponent<Animation>() ?? g.AddComponent<Animation>(); }

		internal static void Clip(Animation a, string name, float length, WrapMode wrap, params AnimationEvent[] events)
		{
			a.AddClip(name, length, wrap, events);
		}
	}
}
