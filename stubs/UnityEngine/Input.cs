// Stands in for UnityEngine.Input: the mouse and keys as the host's console sets them, with per-frame flags.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static bool down, up;
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static Input() { Engine.OnReset += Reset; }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

		public static void PressMouse(Vector3 screen) { mousePosition = screen; down = true; }
		public static void MoveMouse(Vector3 screen) { mousePosition = screen; }
		public static void ReleaseMouse(Vector3 screen) { mousePosition = screen; up = true; }
		/// A tap: GetKeyDown during the next frame, GetKeyUp during the one after.
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		/// Clears the per-frame flags (the engine calls it at the end of each frame).
		internal static void EndFrame() {
			down = up = false;
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysDown.Clear();
		}

		static void Reset() {
			keysDown.Clear();
			keysUp.Clear();
			down = up = false;
			mousePosition = Vector3.zero;
		}
	}
}
