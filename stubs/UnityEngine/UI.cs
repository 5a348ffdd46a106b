// Stands in for UnityEngine.UI: uGUI components that keep their values and raise their events; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour {
		public Color color = Color.white;
		public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
		public virtual void SetAllDirty() { SetVerticesDirty(); }
		public virtual void SetVerticesDirty() {}
		public virtual void SetNativeSize() {}
		protected virtual void OnFillVBO(List<UIVertex> vbo) {}
	}

	public class Image : Graphic {
		public enum Type { Simple }
		public Sprite sprite;
		public Type type;
		float fill = 1;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic {
		public string text = "";
		public int fontSize = 14;
		// A plain estimate: half the font size per character, 1.2 font sizes per line.
		public float preferredWidth {
			get {
				int w = 0;
				foreach(string line in (text ?? "").Split('\n')) w = Mathf.Max(w, line.Length);
				return w * fontSize * 0.5f;
			}
		}
		public float preferredHeight { get { return (text ?? "").Split('\n').Length * fontSize * 1.2f; } }
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler {
		public bool interactable = true;
		public virtual void OnPointerDown(PointerEventData eventData) {}
		public virtual void OnPointerUp(PointerEventData eventData) {}
	}

	public class Button : Selectable, IPointerClickHandler {
		public class ButtonClickedEvent : UnityEvent {}
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
		public virtual void OnPointerClick(PointerEventData eventData) {
			if(isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler {
		public class ToggleEvent : UnityEvent<bool> {}
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		ToggleGroup toggleGroup;

		public bool isOn {
			get { return on; }
			set {
				if(on == value) return;
				if(!value && toggleGroup != null && !toggleGroup.OthersOn(this)) return;
				on = value;
				if(on && toggleGroup != null) toggleGroup.TurnOthersOff(this);
				onValueChanged.Invoke(on);
			}
		}

		public ToggleGroup group {
			get { return toggleGroup; }
			set {
				if(toggleGroup != null) toggleGroup.toggles.Remove(this);
				toggleGroup = value;
				if(value == null) return;
				value.toggles.Add(this);
				if(on) value.TurnOthersOff(this);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData) {
			if(isActiveAndEnabled && interactable) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour {
		internal readonly List<Toggle> toggles = new List<Toggle>();

		internal bool OthersOn(Toggle t) {
			foreach(Toggle o in toggles) if(o != t && o.isOn) return true;
			return false;
		}

		internal void TurnOthersOff(Toggle t) {
			foreach(Toggle o in toggles.ToArray()) if(o != t && o.isOn) o.isOn = false;
		}
	}

	// Unity's default range, 0 to 1, so the value is the normalized value.
	public class Slider : Selectable {
		public float value { get; private set; }
		public float normalizedValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
	}

	public class InputField : Selectable {
		public class SubmitEvent : UnityEvent<string> {}
		public class OnChangeEvent : UnityEvent<string> {}
		public string text = "";
		SubmitEvent endEdit = new SubmitEvent();
		OnChangeEvent change = new OnChangeEvent();
		public SubmitEvent onEndEdit { get { return endEdit; } set { endEdit = value; } }
		public OnChangeEvent onValueChange { get { return change; } set { change = value; } }

		/// The host's typing: sets the text, then raises onValueChange and onEndEdit as a player's edit would.
		public void SetTextAndSubmit(string value) {
			text = value;
			Engine.Handle(() => onValueChange.Invoke(value));
			Engine.Handle(() => onEndEdit.Invoke(value));
		}
	}

	public class ScrollRect : UIBehaviour {
		public RectTransform content;
		public float horizontalNormalizedPosition;
	}

	public class LayoutElement : UIBehaviour {
		public float minWidth = -1, minHeight = -1, preferredHeight = -1;
	}

	public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour {
		public float spacing;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup {}

	public class GridLayoutGroup : UIBehaviour {
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;

		/// The layout pass before drawing: the active children in rows of cells from the upper left of the rect.
		void Update() {
			Rect r = ((RectTransform)transform).rect;
			int n = 0, columns = Mathf.Max(1, Mathf.FloorToInt((r.width + spacing.x) / (cellSize.x + spacing.x) + 0.001f));
			foreach(Transform t in transform) {
				if(!(t is RectTransform c) || !c.gameObject.activeSelf) continue;
				c.anchorMin = c.anchorMax = new Vector2(0, 1);
				c.sizeDelta = cellSize;
				c.localPosition = new Vector3(r.xMin + n % columns * (cellSize.x + spacing.x) + cellSize.x * c.pivot.x,
					r.yMax - n / columns * (cellSize.y + spacing.y) - cellSize.y * (1 - c.pivot.y), c.localPosition.z);
				n++;
			}
		}
	}

	public class ContentSizeFitter : UIBehaviour {
		public void SetLayoutHorizontal() {}
	}
}
