// Stand-in for Component, Behaviour, MonoBehaviour and coroutines; the messages themselves are sent by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get => _enabled;
			set { if(_enabled != value) { _enabled = value; Engine.Refresh(this); } }
		}
		public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, on, started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			if(!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.Start(this, routine, null);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Start(this, Invoker(methodName, time, repeatRate), methodName);
		IEnumerator Invoker(string methodName, float time, float repeatRate) {
			yield return new WaitForSeconds(time);
			while(true) {
				Engine.Call(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal string invoke;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float due;
		internal int frame;
		internal bool done;
	}
	internal sealed class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame { }
}
