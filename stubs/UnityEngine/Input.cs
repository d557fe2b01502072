// Stand-in for the Unity engine: the keys held in this frame and the last, as the engine's Step sets them.
namespace UnityEngine {
	public enum KeyCode {
		D, E, S, W, UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input {
		public static bool GetKey(KeyCode key){
			return Engine.held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key){
			return Engine.held.Contains(key) && !Engine.last.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key){
			return !Engine.held.Contains(key) && Engine.last.Contains(key);
		}
	}
}
