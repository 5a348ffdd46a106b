// Stand-in for UnityEngine.Object: names, "destroyed equals null", Instantiate (clones a hierarchy, remapping its inner references) and Destroy.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		[NonSerialized] internal bool destroyed, dying;
		[NonSerialized] string _name;
		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) {
			bool x = a, y = b;
			return !x || !y ? x == y : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Clone(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, false, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, true, position, rotation);
		public static void Destroy(Object obj) { if(obj) Engine.doomed.Add(obj); }
		public static void DontDestroyOnLoad(Object target) {
			if(target is GameObject g) g.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach(var g in Engine.SceneObjects())
				if(g.activeInHierarchy) {
					if(type.IsInstanceOfType(g)) found.Add(g);
					foreach(var c in g.comps) if(type.IsInstanceOfType(c)) found.Add(c);
				}
			return found.ToArray();
		}

		static Object Clone(Object o, bool place, Vector3 position, Quaternion rotation) {
			if(!o) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = (GameObject)o;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(src, null, map);
			foreach(var kv in new List<KeyValuePair<object, object>>(map))
				if(kv.Key is Component from) CopyFields(from, (Component)kv.Value, map);
			root.name = src.name + "(Clone)";
			if(place) {
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			Engine.Enter(root);
			Engine.roots.Add(root);
			Engine.Refresh(root);
			return root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map) {
			var g = new GameObject(s.name, true) { layer = s.layer, active = s.active };
			if(s.transform is RectTransform) g.ToRect();
			map[s] = g;
			map[s.transform] = g.transform;
			for(int i = 1; i < s.comps.Count; i++) {
				var c = (Component)Activator.CreateInstance(s.comps[i].GetType(), true);
				c.go = g;
				g.comps.Add(c);
				map[s.comps[i]] = c;
			}
			if(parent != null) {
				g.transform._parent = parent;
				parent.children.Add(g.transform);
			}
			foreach(var t in s.transform.children) CloneTree(t.gameObject, g.transform, map);
			return g;
		}

		internal static bool EngineSide(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
		internal static bool Serialized(FieldInfo f) => !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

		// Serialized fields (and the stand-ins' own state) are copied; other fields keep the clone's own
		// initial value unless it is a plain value or an object reference, as Unity keeps no copy of them.
		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			for(var t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach(var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(f.IsNotSerialized) continue;
					var v = f.GetValue(from);
					if(EngineSide(t) || Serialized(f) || !f.IsInitOnly && (v == null || v is Object || v is string || v.GetType().IsValueType))
						f.SetValue(to, Copy(v, map, 0));
				}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth) {
			if(v == null || v is string || v is Delegate) return v;
			if(map.TryGetValue(v, out var m)) return m;
			var t = v.GetType();
			if(v is Object || t.IsValueType || depth > 7) return v;
			if(v is Array a) {
				var n = (Array)a.Clone();
				map[v] = n;
				if(a.Rank == 1 && !t.GetElementType().IsValueType)
					for(int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if(!t.IsSerializable && !EngineSide(t)) return v;
			var c = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = c;
			for(var b = t; b != null; b = b.BaseType)
				foreach(var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
			return c;
		}
	}
}
