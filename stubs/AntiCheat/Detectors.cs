// Stands in for Code Stage Anti-Cheat Toolkit's Detectors: they start and keep their callback; nothing here can cheat, so a callback runs only on ReportCheat().
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public abstract class ActDetectorBase
	{
		public bool keepAlive = true;
		public bool IsStarted { get; protected set; }
		protected Action detectionAction;

		internal void Start(Action callback)
		{
			detectionAction = callback;
			IsStarted = true;
		}

		internal void Stop()
		{
			detectionAction = null;
			IsStarted = false;
		}

		/// <summary>Reports a cheat found by the caller: runs the detection callback once and stops, as the toolkit's detectors do.</summary>
		public void ReportCheat()
		{
			if (!IsStarted) return;
			Action action = detectionAction;
			Stop();
			if (action != null) action();
		}
	}

	public class ObscuredCheatingDetector : ActDetectorBase
	{
		public static ObscuredCheatingDetector Instance { get; private set; }
		public static bool IsRunning { get { return Instance != null && Instance.IsStarted; } }
		public static void StartDetection(Action callback) { (Instance ?? (Instance = new ObscuredCheatingDetector())).Start(callback); }
	}

	public class SpeedHackDetector : ActDetectorBase
	{
		public static SpeedHackDetector Instance { get; private set; }
		public static bool IsRunning { get { return Instance != null && Instance.IsStarted; } }
		public static void StartDetection(Action callback) { (Instance ?? (Instance = new SpeedHackDetector())).Start(callback); }
	}

	public class InjectionDetector : ActDetectorBase
	{
		public static InjectionDetector Instance { get; private set; }
		public static bool IsRunning { get { return Instance != null && Instance.IsStarted; } }
		public static void StartDetection(Action callback) { (Instance ?? (Instance = new InjectionDetector())).Start(callback); }
	}
}
