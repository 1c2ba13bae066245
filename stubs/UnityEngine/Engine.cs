// Stand-in for the Unity engine: the engine's own loop and bookkeeping.
// Engine is NOT a Unity API: it is the engine's loop that a host or a test drives (Frame, Clear, PressButton).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
#pragma warning disable SYSLIB0050 // NonSerialized/Serializable mark what Instantiate copies, as in Unity

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> s_Later = new List<KeyValuePair<Object, float>>();
		static List<string> s_PressNext = new List<string>(), s_PressNow = new List<string>();
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		// One frame: Start (not yet started), Update, due coroutines, OnGUI; then time advances by 1/30 s.
		public static void Frame()
		{
			s_PressNow = s_PressNext;
			s_PressNext = new List<string>();
			MonoBehaviour[] all = s_Behaviours.ToArray();
			foreach (MonoBehaviour b in all)
				if (!b.m_Started && P_Live(b)) { b.m_Started = true; P_Msg(b, "Start"); }
			// Only Update and OnGUI are sent, each once per frame. Unity also sends FixedUpdate
			// and LateUpdate and may call OnGUI several times a frame; this stub does neither.
			P_Pass(all, "Update");
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed || !c.m_Owner.gameObject.activeInHierarchy) { P_End(c, false); continue; }
				bool due = c.m_Wait != null ? c.m_Wait.m_Done : c.m_Until >= 0f ? Time.time >= c.m_Until : Time.frameCount > c.m_Frame;
				if (due) P_Step(c);
			}
			P_Pass(all, "OnGUI");
			foreach (var kv in s_Later.ToArray())
				if (Time.time >= kv.Value) { s_Later.Remove(kv); P_Destroy(kv.Key); }
			s_PressNow.Clear();
			Time.P_Advance();
		}

		// Destroys every scene object; clears coroutines, pending GUI presses, PlayerPrefs, loaded resources and the
		// layer names read from the settings file; time to 0.
		public static void Clear()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.parent == null) P_Destroy(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Later.Clear();
			s_PressNext.Clear();
			s_PressNow.Clear();
			PlayerPrefs.DeleteAll();
			Resources.P_Clear();
			LayerMask.P_Clear();
			RenderTexture.active = null;
			Time.P_Reset();
		}

		// The next frame, GUI.Button / GUILayout.Button with this text returns true once.
		public static void PressButton(string label) { s_PressNext.Add(label); }
		internal static bool P_Pressed(string label) { return label != null && s_PressNow.Remove(label); }

		static bool P_Live(MonoBehaviour b) { return !b.m_Destroyed && b.m_Awoken && b.enabled && b.gameObject.activeInHierarchy; }
		static void P_Pass(MonoBehaviour[] all, string msg)
		{
			foreach (MonoBehaviour b in all) if (b.m_Started && P_Live(b)) P_Msg(b, msg);
		}

		// Unity messages: the method of that name declared nearest to the object's own type, private or not
		static MethodInfo P_Find(System.Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (System.Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == 0 && !mi.ContainsGenericParameters) { m = mi; break; }
			return s_Methods[key] = m;
		}
		internal static void P_Msg(MonoBehaviour b, string name)
		{
			MethodInfo m = P_Find(b.GetType(), name);
			if (m == null) return;
			try
			{
				// Start may be a coroutine
				if (m.Invoke(b, null) is IEnumerator e && b.gameObject.activeInHierarchy) P_StartCo(b, e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static Component P_NewComponent(GameObject go, System.Type type)
		{
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			c.m_GameObject = go;
			go.m_Comps.Add(c);
			type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null).Invoke(c, null);
			return c;
		}

		// coroutines
		internal static Coroutine P_StartCo(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			s_Coroutines.Add(c);
			P_Step(c);
			return c;
		}
		static void P_Step(Coroutine c)
		{
			try
			{
				if (!c.m_Routine.MoveNext()) { P_End(c, true); return; }
			}
			catch (Exception e) { Debug.LogException(e); P_End(c, true); return; }
			if (c.m_Done) return;
			object y = c.m_Routine.Current;
			c.m_Wait = null;
			c.m_Until = -1f;
			c.m_Frame = Time.frameCount;
			if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
			else if (y is IEnumerator e) c.m_Wait = P_StartCo(c.m_Owner, e);
			else if (y is Coroutine sub && sub != null) c.m_Wait = sub;
			if (c.m_Wait != null && !c.m_Wait.m_Done) c.m_Wait.m_Waiter = c;
		}
		static void P_End(Coroutine c, bool resumeWaiter)
		{
			c.m_Done = true;
			s_Coroutines.Remove(c);
			Coroutine w = c.m_Waiter;
			if (resumeWaiter && w != null && !w.m_Done && w.m_Wait == c) P_Step(w);
		}
		internal static void P_StopCo(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.m_Owner == (object)owner && match(c)) P_End(c, false);
		}

		// destruction is immediate: the object compares equal to null at once
		internal static void P_DestroyLater(Object obj, float time) { s_Later.Add(new KeyValuePair<Object, float>(obj, time)); }
		internal static void P_Destroy(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform t in go.transform) P_Destroy(t.gameObject);
				foreach (Component c in go.m_Comps.ToArray()) P_DestroyComponent(c);
				go.m_Destroyed = true;
				go.transform.SetParent(null, false);
				s_Objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (comp != null) { P_DestroyComponent(comp); comp.gameObject.m_Comps.Remove(comp); return; }
			obj.m_Destroyed = true;
		}
		static void P_DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				P_StopCo(b, x => true);
				s_Behaviours.Remove(b);
			}
			c.m_Destroyed = true;
		}

		// Object.Instantiate of a GameObject: copy the hierarchy, then the component fields (references into the
		// copied hierarchy point at the copies), then Awake on the active copies
		internal static GameObject P_CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = P_CloneGO(src, null, map, pairs);
			foreach (var kv in pairs) P_CopyFields(kv.Key, kv.Value, map);
			foreach (var kv in pairs)
			{
				if (kv.Value is MonoBehaviour b) s_Behaviours.Add(b);
				if (kv.Value.gameObject.activeInHierarchy) kv.Value.P_Activated(true);
			}
			return root;
		}
		static GameObject P_CloneGO(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.layer = src.layer;
			go.m_Active = src.m_Active;
			Transform st = src.transform, t = go.transform;
			map[src] = go;
			map[st] = t;
			t.SetParent(parent, false);
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.m_Comps)
			{
				if (c is Transform) continue;
				Component n = P_NewComponent(go, c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in st) P_CloneGO(child.gameObject, t, map, pairs);
			return go;
		}
		static void P_CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
		{
			for (System.Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Private fields of user types are never copied, even with SerializeField,
					// unlike Unity, which serialises such fields when it instantiates. Only public
					// fields of user types reach the copy.
					if (!engine && !f.IsPublic) continue;
					object v = f.GetValue(from);
					if (v is IDictionary) continue;
					f.SetValue(to, P_CopyValue(v, map, depth));
				}
			}
		}
		static object P_Remap(object v, Dictionary<object, object> map)
		{
			object r;
			return v is Object && map.TryGetValue(v, out r) ? r : v;
		}
		// serialised user data is copied by value (arrays, lists, [Serializable] classes); Objects are remapped
		static object P_CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is Object || v is string || v.GetType().IsValueType || depth > 7) return P_Remap(v, map);
			if (v is Array a)
			{
				Array r = (Array)a.Clone();
				for (int i = 0; i < r.Length && r.Rank == 1; i++) r.SetValue(P_CopyValue(a.GetValue(i), map, depth + 1), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) r.Add(P_CopyValue(o, map, depth + 1));
				return r;
			}
			if (v.GetType().IsSerializable && v.GetType().Assembly != typeof(object).Assembly && !(v is Delegate))
			{
				object r = RuntimeHelpers.GetUninitializedObject(v.GetType());
				P_CopyFields(v, r, map, depth + 1);
				return r;
			}
			return v;
		}
	}

	public static class Time
	{
		const float c_Step = 1f / 30f;
		public static float time { get; private set; }
		/// <summary>
		/// deltaTime is fixed at 1/30 s, and time moves only when Engine.Frame runs. In Unity,
		/// deltaTime is the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return c_Step; } }
		/// <summary>
		/// frameCount is internal here, while Unity's Time.frameCount is public.
		/// </summary>
		internal static int frameCount { get; private set; }
		internal static void P_Advance() { time += deltaTime; frameCount++; }
		internal static void P_Reset() { time = 0f; frameCount = 0; }
	}
}
