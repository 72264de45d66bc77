// Stand-in for Unity's UnityEngine.Object: names, destroyed-is-null, Destroy at frame end, Find and Instantiate (tree copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public string name
		{
			get { Component c = this as Component; return c != null && c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else objName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = !a, bn = !b;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Player.pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Player.time + t));
		}

		public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			// Here a child marks its root's whole tree kept, while Unity's DontDestroyOnLoad works
			// only for root objects or components on them.
			if (g) g.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Player.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			// Only GameObjects and components can be copied here, and any other Object fails the
			// cast and throws, while Unity's Instantiate also copies assets such as materials.
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			return Instantiate(original, src.transform.position, src.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = Clone(src, null, map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			Player.Refresh(copy);
			return (Object)map[original];
		}

		// Copies a GameObject tree (not yet awake): components' fields copied, references inside the tree pointed at the copies.
		internal static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Copy(src, parent, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				foreach (FieldInfo f in Fields(p.Key.GetType()))
				{
					object v = CopyValue(f.GetValue(p.Key), map);
					if (v != Keep) f.SetValue(p.Value, v);
				}
				if (p.Key is Behaviour) ((Behaviour)p.Value).en = ((Behaviour)p.Key).en;
			}
			return root;
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject g = new GameObject(src.name, false);
			g.self = src.self;
			g.tag = src.tag;
			g.layer = src.layer;
			Transform st = src.transform, t = g.transform;
			map[src] = g;
			map[st] = t;
			if (parent != null) { t.p = parent; parent.kids.Add(t); }
			t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform k in st.kids) Copy(k.go, t, map, pairs);
			return g;
		}

		static readonly object Keep = new object();
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// Instance fields, private ones too, of the type and its bases below the engine's bookkeeping classes.
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fs;
			if (fieldCache.TryGetValue(type, out fs)) return fs;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)));
			return fieldCache[type] = list.ToArray();
		}

		// What Unity's serializer keeps: objects (mapped), values, arrays and lists, [Serializable] classes; else Keep (the copy's own value).
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			// A null value stays null in the copy, while Unity's serializer gives a null field of
			// a [Serializable] class a new instance.
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Delegate) return Keep;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				if (!t.GetElementType().IsValueType && t.GetElementType() != typeof(string))
					for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map); a.SetValue(e == Keep ? null : e, i); }
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = CopyValue(e, map); l.Add(c == Keep ? null : c); }
				return l;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in Fields(t))
				{
					object c = CopyValue(f.GetValue(v), map);
					if (c != Keep) f.SetValue(n, c);
				}
				return n;
			}
			return Keep;
		}
	}
}
