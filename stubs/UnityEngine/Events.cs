// Stands in for UnityEngine.Events: delegates and events that keep runtime listeners and call them in order.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		// Runtime listeners live outside the event, so Instantiate's copy of a component starts without them, as in Unity.
		static readonly ConditionalWeakTable<UnityEventBase, List<System.Delegate>> all = new ConditionalWeakTable<UnityEventBase, List<System.Delegate>>();
		protected List<System.Delegate> listeners { get { return all.GetValue(this, e => new List<System.Delegate>()); } }
		public void RemoveAllListeners() { listeners.Clear(); }
		public int GetPersistentEventCount() { return 0; }
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void Invoke() {
			foreach(UnityAction a in listeners.ToArray()) a();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void Invoke(T0 arg0) {
			foreach(UnityAction<T0> a in listeners.ToArray()) a(arg0);
		}
	}
}
