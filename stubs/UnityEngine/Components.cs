// Stand-in for the engine's built-in components (UnityEngine): Renderer and Material, textures,
// Camera, Light, colliders and Rigidbody with the plain physics of the design (forces moved by an
// Euler step, trigger overlaps of box colliders, and as the only collision response a solid body
// that stops at solid boxes), AudioSource and the legacy Animation with clip events.
// Nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;
using SkiaSharp;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool enabledFlag = true;
		Material[] slots = new Material[0];

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

		/// <summary>The materials as the scene assigned them (no instances made).</summary>
		internal Material[] sharedMaterials { set { slots = value; } }

		/// <summary>Per-renderer instances, named "... (Instance)", made on first read.</summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < slots.Length; i++)
				{
					if (slots[i] != null && slots[i].owner != this) slots[i] = slots[i].InstanceFor(this);
				}
				return (Material[])slots.Clone();
			}
			set { slots = (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				if (slots.Length == 0) slots = new Material[] { new Material("Default-Diffuse") };
				return materials[0];
			}
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			Renderer r = (Renderer)clone;
			r.enabledFlag = enabledFlag;
			r.slots = new Material[slots.Length];
			for (int i = 0; i < slots.Length; i++) r.slots[i] = slots[i] != null && slots[i].owner == this ? slots[i].InstanceFor(r) : slots[i];
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		Color colorValue = new Color(1f, 1f, 1f, 1f);

		internal Material(string name) { this.name = name; }

		internal Material InstanceFor(Renderer renderer)
		{
			Material m = new Material(name.EndsWith(" (Instance)") ? name : name + " (Instance)");
			m.colorValue = colorValue;
			m.mainTexture = mainTexture;
			m.renderQueue = renderQueue;
			m.owner = renderer;
			return m;
		}

		public Color color { get { return colorValue; } }
		public Texture mainTexture;
		public int renderQueue = 2000;

		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color") colorValue = value;
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Keeps the picture's encoded bytes; decoding hands on to SkiaSharp.</summary>
	public class Texture2D : Texture
	{
		byte[] encoded;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			using (SKBitmap bitmap = SKBitmap.Decode(data))
			{
				if (bitmap == null) return false;
				width = bitmap.Width;
				height = bitmap.Height;
			}
			encoded = (byte[])data.Clone();
			return true;
		}

		public byte[] EncodeToPNG()
		{
			if (encoded == null)
			{
				using (SKBitmap blank = new SKBitmap(Math.Max(width, 1), Math.Max(height, 1)))
				using (SKData png = SKImage.FromBitmap(blank).Encode(SKEncodedImageFormat.Png, 100))
					return png.ToArray();
			}
			using (SKBitmap bitmap = SKBitmap.Decode(encoded))
			using (SKData png = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100))
				return png.ToArray();
		}
	}

	/// <summary>A perspective camera looking along its forward, field of view 60, aspect from Screen.</summary>
	public class Camera : Behaviour
	{
		internal float fieldOfView = 60f;

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		float HalfHeight { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		Vector3 ViewDirection(Vector3 screen)
		{
			float nx = 2f * screen.x / Screen.width - 1f;
			float ny = 2f * screen.y / Screen.height - 1f;
			return new Vector3(nx * HalfHeight * Aspect, ny * HalfHeight, 1f);
		}

		/// <summary>z is the depth in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (ViewDirection(position) * position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(local.z) < 1e-6f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
			float nx = local.x / (local.z * HalfHeight * Aspect);
			float ny = local.y / (local.z * HalfHeight);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position, transform.rotation * ViewDirection(position));
		}

		internal override void CopyTo(Component clone, Func<object, object> remap) { ((Camera)clone).fieldOfView = fieldOfView; }
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f, 1f);

		internal override void CopyTo(Component clone, Func<object, object> remap) { ((Light)clone).color = color; }
	}

	public class Collider : Component
	{
		static long nextId;
		internal readonly long id = ++nextId;
		bool enabledFlag = true;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger;

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			Collider c = (Collider)clone;
			c.enabledFlag = enabledFlag;
			c.isTrigger = isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the rotated, scaled collider.</summary>
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			Vector3 position = transform.position, scale = transform.lossyScale;
			Quaternion rotation = transform.rotation;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(
					center.x + size.x * ((i & 1) == 0 ? -0.5f : 0.5f),
					center.y + size.y * ((i & 2) == 0 ? -0.5f : 0.5f),
					center.z + size.z * ((i & 4) == 0 ? -0.5f : 0.5f));
				Vector3 w = position + rotation * Vector3.Scale(scale, corner);
				min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
				max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
			}
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			base.CopyTo(clone, remap);
			BoxCollider b = (BoxCollider)clone;
			b.center = center;
			b.size = size;
		}
	}

	public class Rigidbody : Component
	{
		bool kinematic;
		internal Vector3 velocity;
		Vector3 force;

		/// <summary>A kinematic body is moved only by code and keeps no velocity.</summary>
		public bool isKinematic
		{
			set { kinematic = value; if (value) velocity = Vector3.zero; }
		}
		public bool useGravity = true;

		public void AddForce(Vector3 f) { force = force + f; }

		internal void Integrate(float dt, List<BoxCollider> solid)
		{
			if (!kinematic)
			{
				Vector3 accel = force;
				if (useGravity) accel = accel + new Vector3(0f, -9.81f, 0f);
				velocity = velocity + accel * dt;
				BoxCollider own = GetComponent<BoxCollider>();
				if (own != null && own.enabled && !own.isTrigger) MoveAgainst(own, velocity * dt, solid);
				else transform.position = transform.position + velocity * dt;
			}
			force = Vector3.zero;
		}

		/// <summary>The walls' work: the step is taken an axis at a time, and an axis whose part would
		/// make the own box begin to overlap a solid box outside this object and its children is left
		/// out, with the velocity along it. A box already overlapping when the step begins does not hold.</summary>
		void MoveAgainst(BoxCollider own, Vector3 step, List<BoxCollider> solid)
		{
			Vector3 min, max;
			own.WorldBox(out min, out max);
			List<Vector3[]> walls = new List<Vector3[]>();
			foreach (BoxCollider b in solid)
			{
				if (Within(b.transform)) continue;
				Vector3 bMin, bMax;
				b.WorldBox(out bMin, out bMax);
				if (!PhysicsStep.Overlap(min, max, bMin, bMax)) walls.Add(new[] { bMin, bMax });
			}
			Vector3 moved = Vector3.zero;
			for (int k = 0; k < 3; k++)
			{
				Vector3 tried = moved + new Vector3(k == 0 ? step.x : 0f, k == 1 ? step.y : 0f, k == 2 ? step.z : 0f);
				if (walls.Exists(w => PhysicsStep.Overlap(min + tried, max + tried, w[0], w[1])))
					velocity = new Vector3(k == 0 ? 0f : velocity.x, k == 1 ? 0f : velocity.y, k == 2 ? 0f : velocity.z);
				else moved = tried;
			}
			transform.position = transform.position + moved;
		}

		/// <summary>Whether t is this body's transform or one below it.</summary>
		bool Within(Transform t)
		{
			for (; t != null; t = t.parent) if (t == transform) return true;
			return false;
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			Rigidbody r = (Rigidbody)clone;
			r.kinematic = kinematic;
			r.useGravity = useGravity;
		}
	}

	/// <summary>Never sent: the only collision response is that a solid body stops at solid boxes.</summary>
	public class Collision
	{
		public Vector3 relativeVelocity { get { return Vector3.zero; } }
	}

	/// <summary>The plain physics step: forces (solid bodies stopped by solid boxes), then trigger
	/// overlaps that begin.</summary>
	static class PhysicsStep
	{
		/// <summary>The pairs of colliders overlapping at the last step.</summary>
		internal static readonly HashSet<long> overlapping = new HashSet<long>();

		internal static void Step(float dt)
		{
			List<BoxCollider> boxes = Engine.AllOf<BoxCollider>().FindAll(b => b.enabled);
			List<BoxCollider> solid = boxes.FindAll(b => !b.isTrigger);
			foreach (Rigidbody r in Engine.AllOf<Rigidbody>()) r.Integrate(dt, solid);

			int n = boxes.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			for (int i = 0; i < n; i++) boxes[i].WorldBox(out min[i], out max[i]);
			HashSet<long> now = new HashSet<long>();
			List<KeyValuePair<BoxCollider, BoxCollider>> entered = new List<KeyValuePair<BoxCollider, BoxCollider>>();
			for (int i = 0; i < n; i++)
			{
				if (!boxes[i].isTrigger) continue;
				for (int j = 0; j < n; j++)
				{
					if (j == i || (boxes[j].isTrigger && j < i)) continue;
					if (boxes[i].gameObject == boxes[j].gameObject) continue;
					if (!Overlap(min[i], max[i], min[j], max[j])) continue;
					long a = Math.Min(boxes[i].id, boxes[j].id), b = Math.Max(boxes[i].id, boxes[j].id);
					long key = a * 1000003L + b;
					now.Add(key);
					if (!overlapping.Contains(key)) entered.Add(new KeyValuePair<BoxCollider, BoxCollider>(boxes[i], boxes[j]));
				}
			}
			overlapping.Clear();
			overlapping.UnionWith(now);
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in entered)
			{
				Engine.SendToObject(pair.Key.gameObject, "OnTriggerEnter", pair.Value);
				Engine.SendToObject(pair.Value.gameObject, "OnTriggerEnter", pair.Key);
			}
		}

		internal static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		internal AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Keeps what the game sets and whether a clip is still sounding; plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		float remaining;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			remaining = clip.length;
		}

		public void Stop() { playing = false; }

		internal void Advance(float dt)
		{
			if (!playing || loop) return;
			remaining -= dt * Math.Abs(pitch);
			if (remaining <= 0f) playing = false;
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			AudioSource a = (AudioSource)clone;
			a.clip = clip; a.volume = volume; a.pitch = pitch; a.loop = loop;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// <summary>An event on a clip: the method of that name is called on the behaviours of the
	/// Animation's GameObject when the clip's time passes it.</summary>
	public sealed class AnimationEvent
	{
		internal string functionName;
		internal float time;

		internal AnimationEvent(string functionName, float time) { this.functionName = functionName; this.time = time; }
	}

	public sealed class AnimationState
	{
		internal string name;
		internal float length;
		internal float time;
		internal bool playing;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float speed = 1f;
		public WrapMode wrapMode = WrapMode.Default;
	}

	/// <summary>The legacy Animation: one clip at a time; a clip that is playing is not rewound by
	/// Play or CrossFade; a negative speed plays it backwards from its end.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;

		/// <summary>How the scene gives the Animation a placeholder clip.</summary>
		internal void AddClip(string clipName, float length, WrapMode wrap, params AnimationEvent[] events)
		{
			AnimationState s = new AnimationState();
			s.name = clipName;
			s.length = length;
			s.wrapMode = wrap;
			s.events.AddRange(events);
			states[clipName] = s;
		}

		public AnimationState this[string clipName]
		{
			get
			{
				AnimationState s;
				states.TryGetValue(clipName, out s);
				return s;
			}
		}

		internal AnimationState Current { get { return current != null && current.playing ? current : null; } }

		public bool Play(string clipName)
		{
			AnimationState s = this[clipName];
			if (s == null)
			{
				Engine.WriteLog("The animation state " + clipName + " could not be played because it couldn't be found!");
				return false;
			}
			if (current != null && current != s) current.playing = false;
			current = s;
			if (!s.playing)
			{
				s.playing = true;
				s.time = s.speed < 0f ? s.length : 0f;
			}
			return true;
		}

		/// <summary>Plays the first clip the scene gave.</summary>
		public bool Play()
		{
			foreach (AnimationState s in states.Values) return Play(s.name);
			return false;
		}

		public void CrossFade(string clipName, float fadeLength) { Play(clipName); }

		public void Stop()
		{
			if (current != null) current.playing = false;
			current = null;
		}

		internal void Advance(float dt)
		{
			if (!enabled || current == null || !current.playing) return;
			AnimationState s = current;
			float before = s.time;
			float after = before + dt * s.speed;
			bool ended = false;
			if (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)
			{
				Fire(s, before, after);
				if (s.length > 0f)
				{
					while (after > s.length) { after -= s.length; Fire(s, -1e-6f, after); }
					while (after < 0f) { after += s.length; Fire(s, s.length + 1e-6f, after); }
				}
				s.time = after;
				return;
			}
			if (after >= s.length && s.speed > 0f) { after = s.length; ended = true; }
			if (after <= 0f && s.speed < 0f) { after = 0f; ended = true; }
			s.time = after;
			if (ended && s.wrapMode != WrapMode.ClampForever) s.playing = false;
			Fire(s, before, after);
		}

		void Fire(AnimationState s, float from, float to)
		{
			foreach (AnimationEvent e in s.events.ToArray())
			{
				bool passed = to > from ? (e.time > from && e.time <= to) : (to < from && e.time < from && e.time >= to);
				if (passed && !Engine.SendToObject(gameObject, e.functionName))
				{
					Engine.WriteLog("AnimationEvent '" + e.functionName + "' has no receiver!");
				}
			}
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			Animation a = (Animation)clone;
			foreach (AnimationState s in states.Values) a.AddClip(s.name, s.length, s.wrapMode, s.events.ToArray());
		}
	}
}
