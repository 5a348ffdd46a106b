// Stand-in for UnityEngine.GameObject: activity, components, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool active = true, limbo, keep;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		// A limbo object (a prefab template, or a clone being built) is outside the scene and gets no messages.
		internal GameObject(string name, bool limbo) {
			this.name = name;
			this.limbo = limbo;
			comps.Add(new Transform { go = this });
			if(!limbo) Engine.roots.Add(this);
		}

		public Transform transform => (Transform)comps[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		internal bool activeChain => active && (transform._parent is null || transform._parent.gameObject.activeChain);
		public bool activeInHierarchy => activeChain && !limbo && !dying && !destroyed;
		public Renderer renderer => GetComponent<Renderer>();

		public void SetActive(bool value) {
			if(active == value) return;
			active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			if(type == typeof(RectTransform) || UiType(type)) ToRect();
			if(typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if(!limbo && c is MonoBehaviour m) Engine.behaviours.Add(m);
			Engine.Refresh(c);
			return c;
		}

		internal static bool UiType(Type t) {
			for(var b = t; b != null; b = b.BaseType)
				if(b.Namespace == "UnityEngine.UI" || b.Name == "UIBehaviour" || b.Name == "Canvas") return true;
			return false;
		}

		internal RectTransform ToRect() {
			if(transform is RectTransform r) return r;
			var t = transform;
			r = new RectTransform { go = this, _parent = t._parent, children = t.children, localPosition = t.localPosition, localRotation = t.localRotation, localScale = t.localScale };
			if(t._parent != null) t._parent.children[t._parent.children.IndexOf(t)] = r;
			foreach(var c in r.children) c._parent = r;
			comps[0] = r;
			t.destroyed = true;
			return r;
		}

		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject g, bool all, List<T> found) {
			if(!all && !g.activeChain) return;
			found.AddRange(g.comps.OfType<T>());
			foreach(var t in g.transform.children) Collect(t.gameObject, all, found);
		}

		public void SendMessage(string methodName) => Send(methodName);
		public void SendMessage(string methodName, object value) => Send(methodName, value);
		void Send(string methodName, params object[] args) {
			bool heard = false;
			foreach(var m in comps.OfType<MonoBehaviour>().ToArray()) heard |= Engine.Call(m, methodName, args);
			if(!heard) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Matches the whole name only; Unity also reads a name containing '/' as a path through
		/// the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}
}
