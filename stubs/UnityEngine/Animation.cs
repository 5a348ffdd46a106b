// Stands in for Unity's Animator: keeps the state last played or triggered and the parameters set; no clip runs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public struct AnimatorStateInfo {
		public int nameHash;
	}

	public class Animator : Behaviour {
		/// Animation events, "State:seconds:Method": playing State sends Method to this object that many seconds later.
		public string[] events = new string[0];
		/// The state entered each time the animator becomes active, as the controller's default state is.
		public string defaultState;
		string state;
		bool active;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		/// A stable hash of the name (FNV-1a over its UTF-16 code units).
		public static int StringToHash(string name) {
			unchecked {
				uint h = 2166136261;
				foreach(char c in name) h = (h ^ c) * 16777619;
				return (int) h;
			}
		}

		public void Play(string stateName) { Enter(stateName); }
		public void SetTrigger(string name) { Enter(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }

		/// nameHash is the hash of the full path ("Base Layer.<state>") of the state last entered; 0 before any.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			return new AnimatorStateInfo { nameHash = state == null ? 0 : StringToHash("Base Layer." + state) };
		}

		internal void Activate(bool on) {
			if(on && !active && defaultState != null) Enter(defaultState);
			active = on;
		}

		void Enter(string name) {
			state = name;
			MonoBehaviour host = GetComponent<MonoBehaviour>();
			if(host == null) return;
			foreach(string e in events) {
				string[] p = e.Split(':');
				if(p[0] == name) host.StartCoroutine(Fire(float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), p[2]));
			}
		}

		IEnumerator Fire(float seconds, string method) {
			yield return new WaitForSeconds(seconds);
			gameObject.SendMessage(method);
		}
	}
}
