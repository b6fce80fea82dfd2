// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, WaitForSeconds, Coroutine): the members the game's scripts call, written from their callers.
// Not Unity's code. PlayerLoop (Runtime.cs) holds the scene's objects and runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object tests false and equal to null, as in Unity.</summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>
		/// Clones the whole hierarchy of a GameObject (or of a component's object) with every component
		/// and its field values; references into the original hierarchy point at their clones. The clone's
		/// root is placed, its components woken, and the clone of the original is returned.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(source, null, map, pairs);
			foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			PlayerLoop.AwakeTree(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Copies every instance field not marked NonSerialized, private ones included,
					// whereas Unity's Instantiate copies only the fields it serializes, so there
					// private fields without SerializeField keep their defaults.
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			System.Array array = value as System.Array;
			if (array == null) return value;
			array = (System.Array)array.Clone();
			for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
			return array;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0); }

		/// <summary>Takes effect at the frame's end, or at the first frame's end after the delay.</summary>
		public static void Destroy(Object obj, float t) { PlayerLoop.ScheduleDestroy(obj, t); }

		/// <summary>The object (a root) is kept when a level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keptOnLoad = true;
		}

		/// <summary>The components of that type on active objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in PlayerLoop.objects)
				if (go.activeInHierarchy) foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keptOnLoad;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			PlayerLoop.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only sets the flag: Unity calls OnEnable or OnDisable and wakes the scripts at once,
		/// while this stub wakes a newly active object's scripts at the next frame.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>For the host that builds a scene.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		/// <summary>The object itself included, depth first.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}

		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components) if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in transform) child.gameObject.Collect(type, includeInactive, found);
		}

		public static GameObject Find(string name)
		{
			// Matches the name only, whereas Unity's Find also takes a path with slashes through
			// the hierarchy.
			foreach (GameObject go in PlayerLoop.objects) if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			// A tag that is not defined gives an empty array here, unlike Unity, which throws.
			foreach (GameObject go in PlayerLoop.objects) if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting it calls nothing here, unlike Unity, which sends OnEnable and OnDisable.
		/// </summary>
		public virtual bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>The routine runs to its first yield at once, then on as PlayerLoop resumes it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			if (c.Step()) PlayerLoop.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		readonly IEnumerator routine;
		internal readonly MonoBehaviour owner;
		double resumeAt;
		int resumeFrame;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal bool Ready { get { return Time.frameCount >= resumeFrame && Time.now >= resumeAt; } }

		/// <summary>Runs to the next yield; false once the routine has ended.</summary>
		internal bool Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { PlayerLoop.Report(e); more = false; }
			if (!more) { done = true; return false; }
			resumeFrame = Time.frameCount + 1;
			// Only WaitForSeconds delays beyond the next frame, and a yielded Coroutine is not
			// waited for, unlike Unity, which resumes after that coroutine ends.
			var wait = routine.Current as WaitForSeconds;
			resumeAt = wait == null ? 0 : Time.now + wait.seconds;
			return true;
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.Euler(0, 0, 0);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Keeps the local values, so the world position moves with the new parent, whereas
				// Unity's parent setter keeps the world position.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		/// <summary>World position: the parent's world position plus the local one (no parent scale or rotation).</summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>
		/// The local rotation with no parent's added, unlike Unity's world rotation; LookAt and
		/// forward work on the local rotation too.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } }

		public Vector3 forward
		{
			get
			{
				Vector3 e = localRotation.eulerAngles;
				double pitch = e.x * Math.PI / 180, yaw = e.y * Math.PI / 180;
				return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			double flat = Math.Sqrt(d.x * d.x + d.z * d.z);
			if (flat < 1e-6 && Math.Abs(d.y) < 1e-6) return;
			float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
			float pitch = (float)(-Math.Atan2(d.y, flat) * 180 / Math.PI);
			localRotation = Quaternion.Euler(pitch, yaw, 0);
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
