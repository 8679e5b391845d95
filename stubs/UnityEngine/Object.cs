// Stand-in for the Unity engine: objects, components, transforms and behaviours, with only what
// the game's scripts call. Not the engine; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Value is Component comp && !(comp is Transform)) Remap(comp, map);
			// Rotation is ignored here, unlike Unity, which applies it to the clone.
			clone.transform.localPosition = position;
			if (clone.activeInHierarchy) clone.AwakeTree();
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			map[source] = clone;
			map[source.transform] = clone.transform;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component comp in source.components)
			{
				if (comp is Transform) continue;
				// Copies every field, private and unserialized ones included. Unity's Instantiate
				// copies only serialized fields and leaves the rest at their initial values.
				var copy = (Component)comp.MemberwiseCloneInternal();
				copy.gameObject = clone;
				if (copy is MonoBehaviour mb) mb.ResetState();
				clone.components.Add(copy);
				map[comp] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, map).transform.SetParentRaw(clone.transform);
			return clone;
		}

		static void Remap(Component comp, Dictionary<Object, Object> map)
		{
			for (Type t = comp.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(comp);
					if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(comp, mapped);
					else if (value is Delegate) f.SetValue(comp, null);
					else if (value is IList list && f.FieldType.IsGenericType)
					{
						var copy = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object item in list) copy.Add(item is Object io && map.TryGetValue(io, out Object m) ? m : item);
						f.SetValue(comp, copy);
					}
				}
		}

		object MemberwiseCloneInternal() { return MemberwiseClone(); }

		public static void Destroy(Object obj)
		{
			// Takes effect at once and sends no OnDestroy or OnDisable here, unlike Unity, which
			// destroys after the current update loop and calls OnDestroy.
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && !c.destroyed)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
				c.gameObject.components.Remove(c);
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && (!(c is Behaviour b) || b.enabled)) return t;
			return null;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : (GameObject)obj;
			// Marks the root of whatever object it is given, while Unity acts only on root objects
			// and warns about others.
			go.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf_ = true;
		internal bool keep;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return activeSelf_; } internal set { activeSelf_ = value; } }
		public bool activeInHierarchy { get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			bool wasActive = activeInHierarchy;
			activeSelf_ = value;
			if (wasActive && !activeInHierarchy) StopTree(true);
			else if (!wasActive && activeInHierarchy && !Engine.building) AwakeTree();
		}

		// Deactivating (not destroying) also sends OnDisable.
		void StopTree(bool disable = false)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (disable && mb.awoken && mb.enabled) mb.Send("OnDisable");
				}
			foreach (Transform child in transform.children.ToArray()) child.gameObject.StopTree(disable);
		}

		internal void AwakeTree()
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) { mb.awoken = true; mb.Send("Awake"); }
			foreach (Transform child in transform.children.ToArray()) child.gameObject.AwakeTree();
		}

		internal void DestroyTree()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			StopTree();
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.objects.Remove(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb && !Engine.building && activeInHierarchy) { mb.awoken = true; mb.Send("Awake"); }
			return c;
		}

		public bool CompareTag(string value) { return tag == value; }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			// A message no behaviour has a method for is dropped silently here, where Unity's
			// default logs an error for a missing receiver.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) mb.Send(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public new string name { get { return gameObject.name; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string value) { return gameObject.tag == value; }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();

		internal Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(localScale, parent_.lossyScale); } }

		public Vector3 position
		{
			// Parent rotation plays no part here, as these transforms have none. Unity's world
			// position includes it.
			get { return parent_ == null ? localPosition : parent_.position + Vector3.Scale(localPosition, parent_.lossyScale); }
			set { localPosition = parent_ == null ? value : Vector3.Divide(value - parent_.position, parent_.lossyScale); }
		}

		public Transform parent
		{
			get { return parent_; }
			set
			{
				Vector3 world = position;
				bool wasActive = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = world;
				if (!wasActive && gameObject.activeInHierarchy && !Engine.building) gameObject.AwakeTree();
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = value;
			if (value != null) value.children.Add(this);
		}

		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public Transform GetChild(int index) { return children[index]; }
		public void Translate(Vector3 translation) { position = position + translation; }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		List<Coroutine> coroutines = new List<Coroutine>();

		internal void ResetState()
		{
			awoken = started = false;
			coroutines = new List<Coroutine>();
		}

		internal void Send(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) return;
			try { m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Engine.Report(e.InnerException); }
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var co = new Coroutine { owner = this, methodName = methodName, routine = routine };
			coroutines.Add(co);
			Engine.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.methodName == methodName) co.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) co.Stop();
		}

		internal void Forget(Coroutine co) { coroutines.Remove(co); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal double resumeAt;
		internal int resumeFrame;
		internal bool stopped;

		internal void Stop()
		{
			stopped = true;
			owner.Forget(this);
		}

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (!more) { Stop(); return; }
			if (routine.Current is WaitForSeconds w) resumeAt = Engine.scaledTime + w.seconds - 1e-6;
			else resumeAt = Engine.scaledTime;
			resumeFrame = Engine.frame + 1;
		}

		internal bool Ready { get { return Engine.frame >= resumeFrame && Engine.scaledTime >= resumeAt; } }
	}
}
