// Stands in for UnityEngine.EventSystems: the event system that finds UI under a point and delivers the host's clicks.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler {}
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class BaseEventData {
		public BaseEventData(EventSystem eventSystem) {}
	}

	public class PointerEventData : BaseEventData {
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) {}
	}

	public enum EventTriggerType { PointerClick }

	/// Passes the pointer clicks that reach it to the callbacks its entries were given in the inspector.
	public class EventTrigger : MonoBehaviour, IPointerClickHandler {
		public class TriggerEvent : UnityEvent<BaseEventData> {}
		public class Entry {
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
		public virtual void OnPointerClick(PointerEventData eventData) {
			foreach(Entry e in triggers.ToArray()) if(e.eventID == EventTriggerType.PointerClick) e.callback.Invoke(eventData);
		}
	}

	public struct RaycastResult {}

	public abstract class UIBehaviour : MonoBehaviour {
		protected virtual void OnEnable() {}
		protected virtual void OnDestroy() {}
	}

	public class EventSystem : UIBehaviour {
		public static EventSystem current {
			get {
				foreach(EventSystem e in FindObjectsOfType(typeof(EventSystem))) {
					if(e.isActiveAndEnabled) return e;
				}
				return null;
			}
		}

		/// One result for each active Graphic whose screen rect holds the position.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) {
			foreach(GameObject root in Engine.RootObjects) {
				if(!root.activeInHierarchy) continue;
				foreach(Graphic g in root.GetComponentsInChildren<Graphic>()) {
					if(g.isActiveAndEnabled && Covers(g.rectTransform, eventData.position) && !Blocked(g.transform, false)) raycastResults.Add(new RaycastResult());
				}
			}
		}

		static bool Covers(RectTransform rt, Vector2 p) {
			if(rt == null) return false;
			Rect r = rt.rect;
			Vector3 s = rt.lossyScale, o = rt.position;
			float x0 = o.x + r.xMin * s.x, x1 = o.x + r.xMax * s.x, y0 = o.y + r.yMin * s.y, y1 = o.y + r.yMax * s.y;
			return x0 != x1 && y0 != y1 && p.x >= Math.Min(x0, x1) && p.x <= Math.Max(x0, x1) && p.y >= Math.Min(y0, y1) && p.y <= Math.Max(y0, y1);
		}

		/// True when a CanvasGroup on t or a parent blocks raycasts (or, when asked, is not interactable).
		static bool Blocked(Transform t, bool interaction) {
			for(; t != null; t = t.parent) {
				CanvasGroup cg = t.GetComponent<CanvasGroup>();
				if(cg != null && (!cg.blocksRaycasts || interaction && !cg.interactable)) return true;
			}
			return false;
		}

		/// The host's click: pointer down, up and click, each to the nearest object from go upward with a handler.
		public static bool Click(GameObject go) {
			if(go == null || !go.activeInHierarchy || Blocked(go.transform, true)) return false;
			var data = new PointerEventData(current) { position = go.transform.position };
			bool down = Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			bool up = Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			bool click = Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
			return down || up || click;
		}

		static bool Send<T>(GameObject go, Action<T> call) where T : class {
			for(Transform t = go.transform; t != null; t = t.parent) {
				bool any = false;
				foreach(MonoBehaviour b in t.gameObject.GetComponents<MonoBehaviour>()) {
					if(b is T h && b.isActiveAndEnabled) { Engine.Handle(() => call(h)); any = true; }
				}
				if(any) return true;
			}
			return false;
		}
	}
}
