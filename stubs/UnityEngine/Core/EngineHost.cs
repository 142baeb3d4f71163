// Stand-in for the Unity player itself: the entry points a host program (or a test) uses to drive the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static bool inFrame, loadingScene;

		/// <summary>Loads a scene's content by name; called by Application.LoadLevel(Async) after the old scene is destroyed.</summary>
		public static Action<string> SceneLoader;
		/// <summary>Scene names in build order (Application.loadedLevel and LoadLevel(int) index into it).</summary>
		public static List<string> Scenes = new List<string>();
		/// <summary>Prefabs the host registers by Resources path (without extension); Resources.Load returns them instead of a blank placeholder.</summary>
		public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();
		/// <summary>Exceptions thrown by scripts' messages and coroutines (Unity logs them and goes on); they are also logged.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>A blank placeholder asset of the given type, as a scene's serialized reference would hold: a prefab (a GameObject outside the scene that takes the components asked of it), a component on such a prefab, or a blank asset (sprite, clip, material…).</summary>
		public static Object Placeholder(Type type, string name)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return new GameObject(name, true) { blank = true };
			if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name, true) { blank = true }.AddComponent(type);
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		/// <summary>A scene object standing for scene content that is not written here: asked for a component it lacks, it gets one (as a blank placeholder does).</summary>
		public static GameObject Blank(string name) { return new GameObject(name) { blank = true }; }
		/// <summary>The device's clock, which the game's server answers too (the Parse stand-in's getTime): this machine's UTC time, but never behind
		/// the simulated time that the frames have run, so that the game's play time, counted in frames, doesn't pass its server's clock. Kept in
		/// the data folder at pause and quit, when the game saves its last play time.</summary>
		public static DateTime UtcNow { get { if (clock < DateTime.UtcNow) clock = DateTime.UtcNow; return clock; } }
		static DateTime clock;
		static string clockFile;
		/// <summary>Set by Application.Quit: the host ends its loop.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Runs one frame in simulated time: deltaTime = 1/targetFrameRate (30 when unset) × timeScale; Start, FixedUpdate, Update, Invokes, coroutines, engine ticks, LateUpdate, end of frame, destroys.</summary>
		public static void Frame()
		{
			float unscaled = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			Time.frameCount++;
			Time.unscaledDeltaTime = unscaled;
			Time.deltaTime = unscaled * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += unscaled;
			Time.realtimeSinceStartup += unscaled;
			clock = UtcNow.AddSeconds(unscaled);
			Time.timeSinceLevelLoad += Time.deltaTime;
			Input.BeginFrame();
			World.RunFrame();
		}
		/// <summary>Runs frames until the given simulated (unscaled) seconds have passed.</summary>
		public static void Frames(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds - 1e-4f;
			do Frame(); while (Time.realtimeSinceStartup < end && !QuitRequested);
		}
		/// <summary>A tap at a screen point: a touch (and mouse button 0) that begins in the next frame and ends in the one after.</summary>
		public static void Tap(Vector2 screenPos) { Input.QueueTap(screenPos); }
		/// <summary>A key pressed in the next frame and released in the one after.</summary>
		public static void KeyDown(KeyCode key) { Input.QueueKey(key); }
		/// <summary>Sends OnApplicationFocus(!paused) and OnApplicationPause(paused) to every active script.</summary>
		public static void Pause(bool paused)
		{
			World.Broadcast("OnApplicationFocus", !paused);
			World.Broadcast("OnApplicationPause", paused);
			if (paused) KeepClock();
		}
		/// <summary>Sets the folders: persistentDataPath, temporaryCachePath, the PlayerPrefs file and the device clock's under dataFolder; streamingAssetsPath = shippedDataFolder, Resources under shippedDataFolder/Resources.</summary>
		public static void SetPaths(string dataFolder, string shippedDataFolder)
		{
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = dataFolder;
			Application.temporaryCachePath = Path.Combine(dataFolder, "Cache");
			Application.streamingAssetsPath = shippedDataFolder;
			Application.dataPath = shippedDataFolder;
			Resources.root = Path.Combine(shippedDataFolder, "Resources");
			PlayerPrefs.Load(Path.Combine(dataFolder, "PlayerPrefs.txt"));
			clockFile = Path.Combine(dataFolder, "Clock.txt");
			if (File.Exists(clockFile)) clock = DateTime.FromBinary(long.Parse(File.ReadAllText(clockFile)));
		}
		static void KeepClock() { if (clockFile != null) File.WriteAllText(clockFile, UtcNow.ToBinary().ToString()); }
		/// <summary>For tests: destroys every object and clears time, input, in-memory prefs, loaded assets, the scenes and their loader, the scene name and the quit flag.</summary>
		public static void Reset()
		{
			World.Clear();
			Time.Reset();
			clock = default(DateTime);
			clockFile = null;
			Input.Reset();
			PlayerPrefs.Clear();
			Resources.cache.Clear();
			Prefabs.Clear();
			Scenes.Clear();
			SceneLoader = null;
			Exceptions.Clear();
			Application.Reset();
			QuitRequested = false;
		}

		internal static void Report(Exception e) { Exceptions.Add(e); Debug.LogException(e); }
		internal static void RequestQuit() { if (!QuitRequested) { QuitRequested = true; World.Broadcast("OnApplicationQuit", null); KeepClock(); } }
	}
}
