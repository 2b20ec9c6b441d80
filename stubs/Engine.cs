// Stand-in for the Unity engine, not the engine itself: the scene loop, scene loading, time,
// screen, touch input, quality and saved preferences, with only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// The host's side of the loop: it names the scenes, builds them, and plays frames.
	/// </summary>
	public static class Engine {
		public static string[] scenes = { };
		public static Action<int> build;
		public static readonly List<GameObject> objects = new List<GameObject>();
		static int loading = -1;

		/// <summary>
		/// The old scene's objects go, the scene is built anew, then Awake and Start run on its behaviours.
		/// </summary>
		public static void Load(int index) {
			loading = -1;
			objects.Clear();
			Application.loadedLevel = index;
			Time.timeSinceLevelLoad = 0;
			build(index);
			List<MonoBehaviour> all = Behaviours();
			all.ForEach(b => b.Send("Awake"));
			all.ForEach(b => b.Send("Start"));
		}

		public static void Frame(float dt) {
			Time.deltaTime = dt * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours()) {
				if (b.enabled && objects.Contains(b.gameObject)) {
					b.Send("Update");
				}
			}
			Serve();
		}

		/// <summary>
		/// Loads the scene that a script asked for, between frames.
		/// </summary>
		public static void Serve() {
			if (loading >= 0) {
				Load(loading);
			}
		}

		internal static void Request(int index) {
			loading = index;
		}

		internal static IEnumerable<T> All<T>() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>();
		}

		static List<MonoBehaviour> Behaviours() {
			return All<MonoBehaviour>().ToList();
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		public static float timeSinceLevelLoad;
	}

	public static class Screen {
		public static int width;
		public static int height;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Input {
		public static Vector3 mousePosition;
		public static Touch[] touches = { };
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Began, Moved }

	public enum QualityLevel { Fastest, Good, Beautiful }

	public static class QualitySettings {
		public static QualityLevel currentLevel;
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) {
			Engine.Request(index);
		}
	}

	/// <summary>
	/// Whole numbers kept in a file of key=value lines: read at first use, written by Save.
	/// </summary>
	public static class PlayerPrefs {
		static string mFile = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		/// <summary>
		/// Setting it drops what was read, so the next use reads that file anew.
		/// </summary>
		public static string file {
			get { return mFile; }
			set { mFile = value; values = null; }
		}

		static Dictionary<string, int> Values() {
			if (values == null) {
				values = new Dictionary<string, int>();
				if (File.Exists(mFile)) {
					foreach (string line in File.ReadAllLines(mFile)) {
						string[] pair = line.Split('=');
						values[pair[0]] = int.Parse(pair[1]);
					}
				}
			}
			return values;
		}

		public static int GetInt(string key, int defaultValue = 0) {
			int value;
			return Values().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Values()[key] = value;
		}

		public static void Save() {
			File.WriteAllLines(mFile, Values().Select(pair => pair.Key + "=" + pair.Value));
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(string name) {
			Application.LoadLevel(Array.IndexOf(Engine.scenes, name));
		}
	}
}
