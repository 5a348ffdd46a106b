// Stand-in for Transform and RectTransform: hierarchy, sibling order, local/world position and scale (world ignores rotation).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		internal Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		internal Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
		public Vector3 position {
			get => _parent is null ? _localPosition : _parent.TransformPoint(_localPosition);
			set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
		}
		internal Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p) => Div(p - position, lossyScale);
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays) {
			if(parent == null) parent = null;
			if(parent == _parent) return;
			Vector3 p = position, s = lossyScale;
			if(_parent != null) _parent.children.Remove(this);
			else if(!go.limbo) Engine.roots.Remove(go);
			_parent = parent;
			if(parent != null) parent.children.Add(this);
			else if(!go.limbo) Engine.roots.Add(go);
			if(worldPositionStays) {
				position = p;
				_localScale = parent is null ? s : Div(s, parent.lossyScale);
			}
			Engine.Refresh(go);
		}

		public int childCount => children.Count;
		public int GetChildCount() => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string name) {
			Transform t = this;
			foreach(var part in name.Split('/'))
				if((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetSiblingIndex(int index) {
			var l = _parent?.children;
			if(l == null) return;
			l.Remove(this);
			l.Insert(Math.Clamp(index, 0, l.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		public void Rotate(Vector3 eulerAngles) => _localRotation *= Quaternion.Euler(eulerAngles);
		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
		public void Rotate(Vector3 axis, float angle) => _localRotation *= Quaternion.AngleAxis(angle, axis);
	}

	public class RectTransform : Transform {
		public enum Axis { Horizontal, Vertical }
		public Vector2 anchorMin = new Vector2(.5f, .5f), anchorMax = new Vector2(.5f, .5f), pivot = new Vector2(.5f, .5f), sizeDelta = new Vector2(100, 100);

		public Vector2 anchoredPosition {
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		public Vector2 offsetMin {
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax {
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}
		// A root (or a child of a plain Transform) stretches over the screen.
		Vector2 parentSize => _parent is RectTransform p ? p.size : new Vector2(Screen.width, Screen.height);
		Vector2 size => sizeDelta + Vector2.Scale(parentSize, anchorMax - anchorMin);
		public Rect rect {
			get { var s = size; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			var p = parentSize;
			if(axis == Axis.Horizontal) sizeDelta.x = size - p.x * (anchorMax.x - anchorMin.x);
			else sizeDelta.y = size - p.y * (anchorMax.y - anchorMin.y);
		}
	}
}
