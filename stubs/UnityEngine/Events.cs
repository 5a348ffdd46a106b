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
		// Calls wired in the inspector (a target and a method name) belong to the event, so Instantiate's copy calls the copied target.
		internal List<PersistentCall> persistent = new List<PersistentCall>();
		public int GetPersistentEventCount() { return persistent.Count; }
		internal void AddPersistentListener(Object target, string method) { persistent.Add(new PersistentCall { target = target, method = method }); }
		protected void InvokePersistent(params object[] args) {
			foreach(PersistentCall c in persistent.ToArray()) {
				if(!c.target) continue;
				var m = c.target.GetType().GetMethod(c.method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				m.Invoke(c.target, m.GetParameters().Length == 0 ? null : args);
			}
		}
	}

	internal class PersistentCall {
		public Object target;
		public string method;
	}

	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() {
			InvokePersistent();
			foreach(UnityAction a in listeners.ToArray()) a();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void Invoke(T0 arg0) {
			InvokePersistent(arg0);
			foreach(UnityAction<T0> a in listeners.ToArray()) a(arg0);
		}
	}
}
