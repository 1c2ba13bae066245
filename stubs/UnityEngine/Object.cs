// Stand-in for the Unity engine (Unity 4 API): Object, GameObject, Component, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_Id = ++s_NextId;
		string m_Name = "";
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal AssetBundle m_Bundle;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
			set { Component c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value; }
		}

		static bool P_Null(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = P_Null(a), bn = P_Null(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !P_Null(o); }
		public override bool Equals(object o) { return o == null ? P_Null(this) : o is Object u && this == u; }
		public override int GetHashCode() { return m_Id; }
		public override string ToString() { return P_Null(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		// a copy of an asset (mesh, material, texture...); GameObject/Component copy their hierarchy
		internal virtual Object P_Copy() { Object o = (Object)MemberwiseClone(); o.m_Id = ++s_NextId; return o; }

		public static Object Instantiate(Object original)
		{
			if (P_Null(original)) throw new ArgumentException("The thing you want to instantiate is null.");
			Component c = original as Component;
			GameObject go = c != null ? c.gameObject : original as GameObject;
			Object r;
			if (go != null)
			{
				var map = new Dictionary<object, object>();
				GameObject copy = Engine.P_CloneTree(go, map);
				copy.name = go.name + "(Clone)";
				r = c != null ? (Object)map[c] : copy;
				if (original.m_Bundle != null) original.m_Bundle.m_Instances.Add(copy);
			}
			else
			{
				r = original.P_Copy();
				r.name = original.name + "(Clone)";
			}
			return r;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object r = Instantiate(original);
			Transform t = r is GameObject g ? g.transform : (r as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return r;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj) { Engine.P_Destroy(obj); }
		public static void Destroy(Object obj, float t) { if (t <= 0f) Destroy(obj); else Engine.P_DestroyLater(obj, Time.time + t); }
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public sealed class GameObject : Object
	{
		internal List<Component> m_Comps = new List<Component>();
		internal bool m_Active = true, m_InScene = true;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params System.Type[] components)
		{
			this.name = name;
			m_Transform = (Transform)Engine.P_NewComponent(this, typeof(Transform));
			Engine.s_Objects.Add(this);
			foreach (System.Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy
		{
			get { return m_InScene && m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (m_Active == value) return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (was != activeInHierarchy) P_ActiveChanged(!was);
		}
		internal void P_ActiveChanged(bool on)
		{
			foreach (Component c in m_Comps.ToArray()) c.P_Activated(on);
			foreach (Transform t in m_Transform) if (t.gameObject.m_Active) t.gameObject.P_ActiveChanged(on);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in m_Comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponentInChildren(System.Type type)
		{
			if (!activeInHierarchy) return null;
			Component r = GetComponent(type);
			if (r != null) return r;
			foreach (Transform t in m_Transform) if ((r = t.gameObject.GetComponentInChildren(type)) != null) return r;
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive = false)
		{
			var r = new List<Component>();
			P_Collect(type, includeInactive, r);
			return r.ToArray();
		}
		void P_Collect(System.Type type, bool inactive, List<Component> r)
		{
			if (!inactive && !activeInHierarchy) return;
			r.AddRange(m_Comps.FindAll(c => type.IsInstanceOfType(c)));
			foreach (Transform t in m_Transform) t.gameObject.P_Collect(type, inactive, r);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return P_Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		static T[] P_Cast<T>(Component[] a) { T[] r = new T[a.Length]; for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i]; return r; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type componentType)
		{
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
			Component c = Engine.P_NewComponent(this, componentType);
			c.P_Added();
			return c;
		}

		// "/A/B" is an absolute path; "A/B" matches B under a parent A; "B" matches any active object named B
		public static GameObject Find(string name)
		{
			bool abs = name.StartsWith("/");
			string[] seg = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.s_Objects)
			{
				if (!go.activeInHierarchy || go.name != seg[seg.Length - 1]) continue;
				Transform t = go.transform.parent;
				int i = seg.Length - 2;
				for (; i >= 0 && t != null && t.name == seg[i]; i--) t = t.parent;
				if (i < 0 && (!abs || t == null)) return go;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Mesh mesh = Mesh.P_Primitive(type);
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>().sharedMaterial = Material.P_Default;
			switch (type)
			{
				case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
				// Capsule and Cylinder fall to this case and get a MeshCollider in this stub,
				// whereas Unity gives both a CapsuleCollider.
				default: go.AddComponent<MeshCollider>(); break;
			}
			return go;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }

		public Component GetComponent(System.Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(System.Type type) { return m_GameObject.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		// engine hooks (not Unity API)
		internal virtual void P_Added() { }
		internal virtual void P_Activated(bool on) { }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				// In this stub the setter only stores the flag. Unity also sends OnEnable or
				// OnDisable to a MonoBehaviour when enabled changes on an active object.
				if (m_Enabled == value) return;
				m_Enabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken, m_Started;
		public MonoBehaviour() { }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.P_StartCo(this, routine);
		}
		public void StopCoroutine(IEnumerator routine) { Engine.P_StopCo(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.P_StopCo(this, c => c == routine); }

		internal override void P_Added()
		{
			Engine.s_Behaviours.Add(this);
			if (gameObject.activeInHierarchy) P_Activated(true);
		}
		internal override void P_Activated(bool on)
		{
			// In this stub, activation sends only Awake, and only once, and deactivation sends
			// nothing. Unity also sends OnEnable on each activation and OnDisable on deactivation.
			if (on && !m_Awoken) { m_Awoken = true; Engine.P_Msg(this, "Awake"); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal Coroutine m_Wait, m_Waiter;
		internal float m_Until = -1f;
		internal int m_Frame;
		internal bool m_Done;
		internal Coroutine() { }
	}
	public class AsyncOperation : YieldInstruction { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal System.Type m_Type;
		public RequireComponent(System.Type requiredComponent) { m_Type = requiredComponent; }
	}
}
