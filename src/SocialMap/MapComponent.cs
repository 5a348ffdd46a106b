/*
 * Base for the vertical map segments. Each segment has an index, a height and a world y centred on
 * its transform, and is parented to the map's container. Its top and bottom edges are compared
 * with the camera's visible world range, widened by a one-unit margin. This decides whether the
 * segment is visible and whether another segment is needed above or below. Move shifts the segment
 * vertically, then calls the subclass's OnMove hook.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SocialMap {
	abstract class MapComponent : MonoBehaviour {
		private const float LOADMARGIN = 1f;
		
		Map mapBase;
		protected int index;
		protected float height;
		
		public abstract void OnMove(float amount);
		
		public void Init(Map mapBase, float position) {
			gameObject.transform.parent = mapBase.GetContainer().transform;
			this.mapBase = mapBase;
			gameObject.transform.position = new Vector3(0, position, 0);
		}
		
		private static float getScreenBottom() {
			// Converting pixel row 0 to world space gives the world y of the screen's bottom edge.
			return Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		}
		
		private static float getScreenTop() {
			return Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
		}
		
		public bool IsVisible() {
			// A segment counts as visible unless it lies wholly more than LOADMARGIN below or
			// above the screen. For example, if the screen spans y -5 to 5, a segment from 5.5 to
			// 7 is visible, but one from 6.5 to 8 is not.
			if(GetTop() < getScreenBottom() - LOADMARGIN || GetBottom() > getScreenTop() + LOADMARGIN) {
				return false;
			}
			
			return true;
		}
		
		public float GetBotMargin() {
			return GetBottom() - getScreenBottom();
		}
		
		public float GetTopMargin() {
			return GetTop() - getScreenTop();
		}
		
		/// <summary>
		/// Finds the child with the highest top. If that top is below screen top plus the margin,
		/// it requests the next key up at that edge. With no children, it returns index 0 at
		/// float.MinValue.
		/// </summary>
		public static MapRequired IsTopRequired(Dictionary<int, MapComponent> children) {
			int ind = -1;
			float pos = float.MinValue;
			foreach(var c in children) {
				if(c.Value.GetTop() > pos) {
					pos = c.Value.GetTop();
					ind = c.Key;
				}
			}
			if(pos < getScreenTop() + LOADMARGIN) {
				return new MapRequired(ind + 1, pos, false);
			}
			return null;
		}
		
		/// <summary>
		/// Mirrors IsTopRequired using the lowest bottom. With no children, it returns index -2 at
		/// float.MaxValue.
		/// </summary>
		public static MapRequired IsBottomRequired(Dictionary<int, MapComponent> children) {
			int ind = -1;
			float pos = float.MaxValue;
			foreach(var c in children) {
				if(c.Value.GetBottom() < pos) {
					pos = c.Value.GetBottom();
					ind = c.Key;
				}
			}
			if(pos > getScreenBottom() - LOADMARGIN) {
				return new MapRequired(ind - 1, pos, true);
			}
			return null;
		}
		
		public float GetTop() {
			return gameObject.transform.position.y + GetHeight() / 2f;
		}
		
		public float GetBottom() {
			return gameObject.transform.position.y - GetHeight() / 2f;
		}
		
		public int GetIndex() {
			return index;
		}
		
		public void Move(float amount) {
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + amount, gameObject.transform.position.z);
			OnMove(amount);
		}
		
		public float GetHeight() {
			return height;
		}
		
		/// <summary>
		/// Destroys the whole GameObject, not only this component.
		/// </summary>
		public void Destroy() {
			Destroy(gameObject);
		}
		
		public class MapRequired {
			public int Index;
			public float Position;
			
			public bool IsBottom;
			
			public MapRequired(int ind, float pos, bool isBot) {
				Index = ind;
				Position = pos;
				IsBottom = isBot;
			}
		}
	}
}
