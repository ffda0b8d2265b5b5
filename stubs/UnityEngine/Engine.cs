// Stand-in for the engine's player loop (UnityEngine): the one running world, its frame step over
// simulated time, the life-cycle messages, coroutines, scene loading by registered builders,
// Instantiate's cloning and the end-of-frame Destroy. The host and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives a headless world in simulated time. Step advances the clock by FrameLength, builds
	/// scenes queued by LoadLevelAdditiveAsync, runs pending Starts, and sends FixedUpdate, Update
	/// and LateUpdate by reflection to live behaviours. It then resumes coroutines and ends with
	/// the Destroys queued that frame. Build holds Awake and OnEnable until a builder returns.
	/// Cloner copies a hierarchy's serialized fields, with references inside the hierarchy remapped
	/// to the copies.
	/// </summary>
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;
		internal AsyncOperation waitOp;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
	}

	/// <summary>The running world. Not part of the engine's own surface: the host and tests call it.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, AsyncOperation>> pendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static int building;
		static readonly List<GameObject> built = new List<GameObject>();
		static readonly HashSet<GameObject> builtSet = new HashSet<GameObject>();

		/// <summary>Seconds a frame step advances.</summary>
		public static float FrameLength = 1f / 30f;
		internal static double time;
		internal static int frameCount;
		internal static float deltaTime;

		/// <summary>Every line Debug.Log printed, and the exceptions the messages threw.</summary>
		public static readonly List<string> Log = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool EchoLog = true;

		/// <summary>Per-frame work of the plug-in replacements (tweens and the like).</summary>
		internal static event Action FrameUpdate;

		// the device the host plays
		public static int ScreenWidth = 640, ScreenHeight = 1136;
		public static iPhoneGeneration Generation = iPhoneGeneration.iPhone5;
		public static Vector3 Acceleration = new Vector3(0f, 0f, -1f);
		public static string DataPath = ".";

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }

		/// <summary>Builds a scene now: every object is created and wired before any Awake runs.</summary>
		public static void LoadScene(string name)
		{
			Action builder;
			if (!sceneBuilders.TryGetValue(name, out builder)) throw new ArgumentException("No scene named " + name);
			Build(builder);
		}

		/// <summary>Runs a builder with Awake and OnEnable held until it has finished, as a scene file loads.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0)
			{
				List<GameObject> made = new List<GameObject>(built);
				built.Clear();
				builtSet.Clear();
				foreach (GameObject g in made) if (g.inScene && g.activeSelf && !g.destroyed) Activate(g);
			}
		}

		/// <summary>Takes a hierarchy out of the world: it becomes a prefab that only Instantiate copies.</summary>
		public static void MakePrefab(GameObject root)
		{
			root.inScene = false;
			foreach (Transform child in root.transform.children) MakePrefab(child.gameObject);
		}

		internal static AsyncOperation LoadAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		/// <summary>Ends every object, coroutine and pending load, and restarts time: a new world.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) ScheduleDestroy(g);
			ProcessDestroys();
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); pendingStart.Clear();
			pendingLoads.Clear(); PhysicsStep.overlapping.Clear(); built.Clear(); builtSet.Clear(); building = 0;
			time = 0; frameCount = 0; deltaTime = 0;
			Log.Clear(); Exceptions.Clear();
			Acceleration = new Vector3(0f, 0f, -1f);
		}

		internal static void Register(GameObject g)
		{
			objects.Add(g);
			if (building > 0) { built.Add(g); builtSet.Add(g); }
		}

		internal static void WriteLog(string line)
		{
			Log.Add(line);
			if (EchoLog) Console.WriteLine(line);
		}

		internal static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Exceptions.Add(e);
			WriteLog("EXCEPTION: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---------------------------------------------------------------- messages

		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			Dictionary<string, MethodInfo> ofType;
			if (!methodCache.TryGetValue(type, out ofType)) methodCache[type] = ofType = new Dictionary<string, MethodInfo>();
			string key = parameterCount == 0 ? name : name + "/" + parameterCount;
			MethodInfo found;
			if (ofType.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && m.GetParameters().Length == parameterCount) { found = m; break; }
				}
			}
			ofType[key] = found;
			return found;
		}

		/// <summary>Calls the named method if the behaviour has it; an exception is logged, as the engine does.</summary>
		internal static bool Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), message, args.Length);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result, null);
			}
			catch (Exception e) { Report(e); }
			return true;
		}

		/// <summary>Sends a message to every behaviour of a GameObject; true if one had it.</summary>
		internal static bool SendToObject(GameObject g, string message, params object[] args)
		{
			bool any = false;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && Send(b, message, args)) any = true;
			}
			return any;
		}

		// ---------------------------------------------------------------- life cycle

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			GameObject g = c.gameObject;
			if (g.inScene && g.activeSelf && !g.destroyed && !builtSet.Contains(g)) Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeSelf)
			{
				b.live = true;
				Send(b, "OnEnable");
				if (!b.started) pendingStart.Add(b);
			}
		}

		static void Activate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && g.activeSelf) Wake(b);
			}
		}

		static void Deactivate(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				StopCoroutines(b, null);
				if (b.live)
				{
					b.live = false;
					Send(b, "OnDisable");
				}
			}
		}

		internal static void SetActive(GameObject g, bool value)
		{
			if (g.activeSelf == value) return;
			g.activeSelf = value;
			if (!g.inScene || g.destroyed || builtSet.Contains(g)) return;
			if (value) Activate(g);
			else Deactivate(g);
		}

		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.awoken || !b.gameObject.activeSelf || !b.gameObject.inScene) return;
			if (b.enabled) Wake(b);
			else if (b.live)
			{
				b.live = false;
				Send(b, "OnDisable");
			}
		}

		static void Collect(GameObject g, List<GameObject> into)
		{
			into.Add(g);
			foreach (Transform child in g.transform.children) Collect(child.gameObject, into);
		}

		internal static void ScheduleDestroy(Object o)
		{
			if (!ReferenceEquals(o, null) && !pendingDestroy.Contains(o)) pendingDestroy.Add(o);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] now = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in now)
				{
					if (o.destroyed) continue;
					GameObject g = o as GameObject;
					if (g != null)
					{
						List<GameObject> all = new List<GameObject>();
						Collect(g, all);
						if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
						foreach (GameObject each in all) DestroyObject(each);
					}
					else if (o is Component)
					{
						Component c = (Component)o;
						DestroyComponent(c);
						c.gameObject.components.Remove(c);
					}
					else o.destroyed = true;
				}
			}
		}

		static void DestroyObject(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) DestroyComponent(c);
			g.destroyed = true;
			objects.Remove(g);
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				StopCoroutines(b, null);
				if (b.live) { b.live = false; Send(b, "OnDisable"); }
				if (b.awoken) Send(b, "OnDestroy");
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.activeSelf || owner.destroyed)
			{
				WriteLog("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.routine = routine;
			c.owner = owner;
			c.methodName = methodName;
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in coroutines)
			{
				if (c.owner == owner && (methodName == null || c.methodName == methodName)) c.done = true;
			}
		}

		static void Advance(Coroutine c)
		{
			c.waitFor = null;
			c.waitOp = null;
			c.resumeTime = 0;
			c.resumeFrame = 0;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e); more = false; }
			if (!more || c.done) { c.done = true; return; }
			object y = c.routine.Current;
			if (y is WaitForSeconds) c.resumeTime = time + ((WaitForSeconds)y).seconds;
			else if (y is Coroutine) c.waitFor = (Coroutine)y;
			else if (y is AsyncOperation) c.waitOp = (AsyncOperation)y;
			else c.resumeFrame = frameCount + 1;
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor != null) return c.waitFor.done;
			if (c.waitOp != null) return c.waitOp.done;
			if (c.resumeTime > 0) return time >= c.resumeTime - 1e-6;
			return frameCount >= c.resumeFrame;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeSelf) { c.done = true; continue; }
				if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---------------------------------------------------------------- the frame

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && b.started && !b.destroyed && b.gameObject.activeSelf) Send(b, message);
			}
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				MonoBehaviour[] now = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour b in now)
				{
					if (b.started || b.destroyed) continue;
					if (!b.live || !b.gameObject.activeSelf) continue;
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		/// <summary>One frame: time, scene loads, Starts, FixedUpdate and physics, Update, coroutines,
		/// tweens, animations, sounds, LateUpdate, then the frame's Destroys.</summary>
		public static void Step()
		{
			frameCount++;
			// Every step has the same deltaTime, FrameLength seconds, whereas Unity's
			// Time.deltaTime follows the real length of each frame.
			deltaTime = FrameLength;
			time += FrameLength;

			// A level queued by LoadLevelAdditiveAsync is built and marked done in a single step
			// here, whereas Unity loads it in the background and may take several frames.
			foreach (KeyValuePair<string, AsyncOperation> load in pendingLoads.ToArray())
			{
				pendingLoads.Remove(load);
				LoadScene(load.Key);
				load.Value.done = true;
			}

			RunStarts();
			// FixedUpdate and the physics step run exactly once per step here, whereas Unity runs
			// them on a fixed timestep, zero or several times in a frame.
			Broadcast("FixedUpdate");
			PhysicsStep.Step(deltaTime);
			RunStarts();
			Broadcast("Update");
			RunCoroutines();
			if (FrameUpdate != null) FrameUpdate();
			foreach (Animation a in AllOf<Animation>()) a.Advance(deltaTime);
			foreach (AudioSource s in AllOf<AudioSource>()) s.Advance(deltaTime);
			Broadcast("LateUpdate");
			ProcessDestroys();
		}

		/// <summary>The components of that kind on the world's active objects.</summary>
		internal static List<T> AllOf<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in objects)
			{
				if (!g.activeSelf || !g.inScene) continue;
				foreach (Component c in g.components) if (c is T && !c.destroyed) found.Add((T)c);
			}
			return found;
		}

	}

	/// <summary>Instantiate's copy of a hierarchy: serialized fields copied, references inside remapped.</summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			root.name = source.name + "(Clone)";
			Func<object, object> remap = null;
			remap = value => Remap(value, map, remap);
			foreach (KeyValuePair<object, object> pair in map)
			{
				Component from = pair.Key as Component;
				if (from == null) continue;
				Component to = (Component)pair.Value;
				from.CopyTo(to, remap);
				if (from is MonoBehaviour) CopyFields(from, to, remap);
				if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			}
			return root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.activeSelf = source.activeSelf;
			map[source] = g;
			map[source.transform] = g.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = g;
				g.components.Add(copy);
				if (copy is MonoBehaviour) Engine.ComponentAdded(copy);
				map[c] = copy;
			}
			g.transform.SetParentKeepLocal(parent);
			foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static object Remap(object value, Dictionary<object, object> map, Func<object, object> remap)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array)
			{
				Array source = (Array)value;
				Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(remap(source.GetValue(i)), i);
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) copy.Add(remap(item));
				return copy;
			}
			return value;
		}

		static void CopyFields(Component from, Component to, Func<object, object> remap)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
					if (!serialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, remap(f.GetValue(from)));
				}
			}
		}
	}
}
