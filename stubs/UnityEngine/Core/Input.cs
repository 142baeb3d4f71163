// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: touches, mouse and keys fed by the host (EngineHost.Tap/KeyDown).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
	}

	public static class Input
	{
		static readonly Queue<Vector2> taps = new Queue<Vector2>();
		static readonly Queue<KeyCode> keys = new Queue<KeyCode>();
		static Touch[] current = new Touch[0];
		static bool tapActive, mouseDown, mouseUp, mouseHeld;
		static KeyCode keyDown = KeyCode.None, keyUp = KeyCode.None;

		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static Touch GetTouch(int index) { return current[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && (mouseHeld || mouseDown); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
		/// <summary>
		/// True only in the frame the key goes down in this stub, unlike Unity, where it stays true
		/// for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && keyUp == key; }
		/// <summary>
		/// Always false in this stub and the axes always 0, unlike Unity, which reads its
		/// configured input axes and buttons.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		public static bool anyKeyDown { get { return keyDown != KeyCode.None || mouseDown; } }
		public static bool anyKey { get { return keyDown != KeyCode.None || mouseDown || mouseHeld; } }

		internal static void QueueTap(Vector2 p) { taps.Enqueue(p); }
		internal static void QueueKey(KeyCode k) { keys.Enqueue(k); }

		// Called at the start of each frame: a tap begins in one frame and ends in the next.
		internal static void BeginFrame()
		{
			mouseDown = mouseUp = false;
			keyUp = keyDown; keyDown = KeyCode.None;
			if (tapActive)
			{
				Touch t = current[0];
				t.phase = TouchPhase.Ended; t.deltaTime = Time.deltaTime;
				current = new[] { t };
				tapActive = false; mouseUp = true; mouseHeld = false;
			}
			else if (taps.Count > 0)
			{
				Vector2 p = taps.Dequeue();
				current = new[] { new Touch { fingerId = 0, position = p, rawPosition = p, tapCount = 1, phase = TouchPhase.Began } };
				mousePosition = new Vector3(p.x, p.y, 0);
				tapActive = true; mouseDown = true; mouseHeld = true;
			}
			else current = new Touch[0];
			if (keyUp == KeyCode.None && keys.Count > 0) keyDown = keys.Dequeue();
		}
		internal static void Reset()
		{
			taps.Clear(); keys.Clear(); current = new Touch[0];
			tapActive = mouseDown = mouseUp = mouseHeld = false; keyDown = keyUp = KeyCode.None; mousePosition = new Vector3(0, 0, 0);
		}
	}
}
