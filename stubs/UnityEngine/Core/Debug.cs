// Stand-in for UnityEngine.Debug: log lines go to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Time
	{
		public static float deltaTime { get; set; } = 1f / 60f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get; set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; set; }
	}
}
