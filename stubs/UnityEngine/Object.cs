// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Objects belong to the one running world kept by Engine; a destroyed
// object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>Removes the object at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj); }

		/// <summary>Clones a GameObject's hierarchy with its components and remaps references inside the clone.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			// Only a GameObject or a Component can be cloned here; the engine's Instantiate also
			// copies other kinds of Object, such as a ScriptableObject, where this stub throws.
			if (source == null) throw new ArgumentException("Instantiate needs a GameObject or a Component");
			GameObject clone = null;
			Engine.Build(() =>
			{
				clone = Cloner.Clone(source);
				clone.transform.position = position;
				clone.transform.rotation = rotation;
			});
			if (original is Component) return clone.GetComponent(original.GetType());
			return clone;
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return this == (other as Object); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>This object's own flag, as in the engine's 3.x series: children keep theirs.</summary>
		public bool active
		{
			get { return activeSelf && !destroyed; }
			set { Engine.SetActive(this, value); }
		}

		public void SetActiveRecursively(bool state)
		{
			Engine.SetActive(this, state);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		/// <summary>Matches the name of the component's class, a base class or an interface.</summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.destroyed) continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
				foreach (Type i in c.GetType().GetInterfaces()) if (i.Name == type) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public static GameObject Find(string name)
		{
			// The name is compared whole, so a path such as "Parent/Child" matches only an object
			// with exactly that name here, while the engine reads the slashes as steps down the
			// hierarchy.
			foreach (GameObject g in Engine.objects) if (g.active && g.inScene && g.name == name) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			// A tag that is not defined gives an empty array here, unlike the engine, which
			// throws.
			foreach (GameObject g in Engine.objects) if (g.active && g.inScene && g.tag == tag) found.Add(g);
			return found.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }

		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		/// <summary>Copies this built-in component's state into a clone made by Instantiate.</summary>
		internal virtual void CopyTo(Component clone, Func<object, object> remap) { }
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		/// <summary>Stops only the coroutines started by that name on this behaviour, as the engine does: one
		/// started from an IEnumerator, as every coroutine here is, goes on.</summary>
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public sealed class Transform : Component
	{
		Vector3 localPositionValue = Vector3.zero;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Internal here, while the engine's lossyScale is a public read-only property.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentValue == null ? localScaleValue : Vector3.Scale(parentValue.lossyScale, localScaleValue); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Keeps the world position, rotation and scale, as the engine's parent setter does.</summary>
		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 worldPos = position;
				Quaternion worldRot = rotation;
				Vector3 worldScale = lossyScale;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = worldPos;
				rotation = worldRot;
				if (value == null) localScaleValue = worldScale;
				else
				{
					Vector3 p = value.lossyScale;
					localScaleValue = new Vector3(Div(worldScale.x, p.x), Div(worldScale.y, p.y), Div(worldScale.z, p.z));
				}
			}
		}

		/// <summary>Sets the parent without moving the local values (how a scene file nests objects).</summary>
		internal void SetParentKeepLocal(Transform newParent)
		{
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		static float Div(float a, float b) { return Math.Abs(b) < 1e-8f ? a : a / b; }

		/// <summary>
		/// Internal here, while the engine's TransformPoint is public.
		/// </summary>
		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Vector3 n = axis.normalized;
			double half = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			Quaternion turn = new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
			if (relativeTo == Space.World) rotation = turn * rotation;
			else localRotation = localRotation * turn;
		}

		internal override void CopyTo(Component clone, Func<object, object> remap)
		{
			Transform t = (Transform)clone;
			t.localPositionValue = localPositionValue;
			t.localRotationValue = localRotationValue;
			t.localScaleValue = localScaleValue;
		}
	}

	public enum Space { World, Self }
}
