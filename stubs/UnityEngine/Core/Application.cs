// Stand-in for UnityEngine.Application, Time, Screen, SystemInfo, Network, AsyncOperation and their enums (values set by the host; time is simulated).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		internal string level;
		internal int readyFrame;
	}

	public static class Application
	{
		static readonly List<AsyncOperation> pendingLoads = new List<AsyncOperation>();
		public static string persistentDataPath { get; internal set; } = System.IO.Path.GetTempPath();
		public static string streamingAssetsPath { get; internal set; } = "";
		public static string dataPath { get; internal set; } = "";
		public static string temporaryCachePath { get; internal set; } = System.IO.Path.GetTempPath();
		public static string loadedLevelName { get; private set; } = "";
		public static int loadedLevel { get { return EngineHost.Scenes.IndexOf(loadedLevelName); } }
		public static int levelCount { get { return EngineHost.Scenes.Count; } }
		public static bool isLoadingLevel { get { return pendingLoads.Count > 0; } }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		/// <summary>
		/// Fixed at false in this stub even if platform is set to an editor value, unlike Unity,
		/// which gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
		public static string version { get; set; } = "1.0.5";
		public static string bundleIdentifier { get; set; } = "com.obbenor.zapzombies";
		public static string companyName { get; set; } = "";
		public static string productName { get; set; } = "Zap Zombies";
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>Whether this machine has a network interface up (besides loopback).</summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				// Any non-loopback interface that is up counts as a local network here, so carrier
				// data is never reported, unlike Unity, which tells the two apart.
				try { return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback) ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
				catch (NetworkInformationException) { return NetworkReachability.NotReachable; }
			}
		}
		/// <summary>URLs opened, in order (nothing is opened; each is logged).</summary>
		public static readonly List<string> openedURLs = new List<string>();

		public static void Quit() { EngineHost.RequestQuit(); }
		public static void OpenURL(string url) { openedURLs.Add(url); Debug.Log("OpenURL: " + url); }

		public static void LoadLevel(string name)
		{
			foreach (var g in World.objects.ToArray())
				if (g.InScene && g.transform.parent == null && !g.dontDestroyOnLoad) World.DestroyNow(g);
			World.pendingDestroys.RemoveAll(d => d.Key.destroyed);
			loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			bool loading = EngineHost.loadingScene;
			EngineHost.loadingScene = true;
			try { if (EngineHost.SceneLoader != null) EngineHost.SceneLoader(name); }
			finally { EngineHost.loadingScene = loading; }
			World.Broadcast("OnLevelWasLoaded", loadedLevel);
		}
		public static void LoadLevel(int index) { LoadLevel(EngineHost.Scenes[index]); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { level = name, readyFrame = Time.frameCount + 1 };
			pendingLoads.Add(op);
			return op;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(EngineHost.Scenes[index]); }
		internal static void RunPendingLoads()
		{
			foreach (var op in pendingLoads.ToArray())
			{
				if (Time.frameCount < op.readyFrame) continue;
				if (!op.allowSceneActivation) { op.progress = 0.9f; continue; }
				pendingLoads.Remove(op);
				LoadLevel(op.level);
				op.progress = 1f;
				op.isDone = true;
			}
		}
		internal static void Reset() { pendingLoads.Clear(); loadedLevelName = ""; openedURLs.Clear(); targetFrameRate = -1; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float fixedTime { get { return World.fixedTime; } }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		/// <summary>
		/// Returns the frame's deltaTime unsmoothed in this stub, unlike Unity, which smooths it
		/// over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static int frameCount { get; internal set; }
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get; set; } = 320f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get; set; } = "PC";
		/// <summary>
		/// Here it is the lowercase hex MD5 of the machine name alone, so two machines with the
		/// same name get the same value, unlike Unity, which derives it from device identifiers.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var md5 = System.Security.Cryptography.MD5.Create())
					return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant();
			}
		}
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
	}

	public struct NetworkPlayer
	{
		/// <summary>This machine's first IPv4 address on an interface that is up, or 127.0.0.1.</summary>
		public string ipAddress
		{
			get
			{
				try
				{
					foreach (var n in NetworkInterface.GetAllNetworkInterfaces())
						if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
							foreach (var a in n.GetIPProperties().UnicastAddresses)
								if (a.Address.AddressFamily == AddressFamily.InterNetwork) return a.Address.ToString();
				}
				catch (NetworkInformationException) { }
				return "127.0.0.1";
			}
		}
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}
}
