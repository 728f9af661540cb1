// Stand-in for the Unity engine, written from the game's calls: time, input, preferences, level
// loading (recorded, there are no scenes) and the host side's frame loop.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public static class Random {
		internal static System.Random generator = new System.Random(1);

		// The maximum is excluded.
		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}

		public static float Range(float min, float max) {
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		// The host puts the touches on the screen.
		public static List<Touch> touches = new List<Touch>();

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}
	}

	public static class Application {
		public static string loadedLevelName;

		public static void LoadLevel(string name) {
			loadedLevelName = name;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return values.TryGetValue(key, out object value) ? (int)value : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object value) ? (float)value : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	// The host's side: an empty scene and the frame loop.
	public static class Engine {
		public static void NewScene() {
			GameObject.scene.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Random.generator = new System.Random(1);
			Input.touches.Clear();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = null;
		}

		// Time advances by seconds x timeScale. Each running behaviour gets Start once before its
		// first Update, then Update; one added or woken during the frame starts on the next.
		public static void Frame(float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject gameObject in GameObject.scene.ToArray()) {
				foreach (Component component in gameObject.components.ToArray()) {
					if (component is MonoBehaviour behaviour && behaviour.runs) {
						behaviours.Add(behaviour);
					}
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (!behaviour.started && behaviour.runs) {
					behaviour.started = true;
					behaviour.call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				if (behaviour.started && behaviour.runs) {
					behaviour.call("Update");
				}
			}
		}
	}
}
