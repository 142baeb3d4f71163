using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Runs the game as the player program does: its boot, its scenes, its typed commands.
public static class Game
{
	// A first start on a fresh data folder, from the logo scene; returns the data folder.
	public static string Boot(string shippedData = null)
	{
		// Each boot gets its own random folder, so runs never share save files.
		string data = Path.Combine(Path.GetTempPath(), "zz-" + Path.GetRandomFileName());
		Restart(data, shippedData);
		return data;
	}

	// A start on the given data folder, its random draws the same each run. Each start stands for a new process: the static flag the game's object manager
	// clears when it is destroyed (by the previous run's end) is set again, as a fresh process has it.
	public static void Restart(string data, string shippedData = null)
	{
		ResetStaticCallbacks();
		// A fixed seed of 1 makes spawns and drops repeat from run to run.
		UnityEngine.Random.InitState(1);
		Program.Boot(data, shippedData ?? Program.ShippedData());
		typeof(BlMonoBehaviourObjectManager).GetField("valid", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, true);
	}

	// The static callbacks of the game and the SDK stand-ins (ad networks' events, BlAdvertiseInterface.systemMessageCallback)
	// go back to what a fresh process has, so that the previous run's subscribers don't answer twice.
	static System.Collections.Generic.List<Tuple<System.Reflection.FieldInfo, object>> initialCallbacks;
	static void ResetStaticCallbacks()
	{
		// The snapshot is taken once, on the first start, while the fields still hold a fresh
		// process's values. Every later start restores from it.
		if (initialCallbacks == null)
		{
			initialCallbacks = new System.Collections.Generic.List<Tuple<System.Reflection.FieldInfo, object>>();
			// Generic type definitions are skipped because their static fields can't be read
			// without type arguments.
			foreach (Type type in new[] { typeof(BlAdvertiseInterface), typeof(UnityEngine.Object) }.SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.IsGenericTypeDefinition))
				foreach (var field in type.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly) initialCallbacks.Add(Tuple.Create(field, field.GetValue(null)));
		}
		foreach (var callback in initialCallbacks) callback.Item1.SetValue(null, callback.Item2);
	}

	// A copy of the shipped data, for a test that changes a table.
	public static string DataCopy()
	{
		string copy = Path.Combine(Path.GetTempPath(), "zz-data-" + Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(Program.ShippedData(), "*", SearchOption.AllDirectories))
		{
			// The relative path keeps the shipped data's folder layout inside the copy.
			string to = Path.Combine(copy, Path.GetRelativePath(Program.ShippedData(), file));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(file, to);
		}
		return copy;
	}

	// A tap where the given point of the battle's world shows on screen.
	public static void Tap(Vector2 world)
	{
		// The tap command takes screen pixels, so the world point is converted first.
		Vector2 at = BlScreenCoordinate2D.WorldToScreenCoordinatePosition(world);
		// Invariant culture keeps the decimal point a dot whatever the machine's locale.
		Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0} {1}", at.x, at.y));
	}

	// Taps the zombie nearest the barricade, as a player clears a wave.
	public static void ShootNearest()
	{
		// Only zombies that can be attacked count, lowest y first. With none, FirstOrDefault gives
		// null and no tap is made.
		var zombie = TZSceneHelper.Scene().ZombieManager_Get().ZombieList().Where(z => z.AttackPossible()).OrderBy(z => z.zombieTransform.position.y).FirstOrDefault();
		if (zombie != null) Tap(zombie.zombieTransform.position);
		// The wait runs even without a tap, so a loop of these calls always moves time on.
		Run("wait 0.5");
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	// Boots, plays as a guest through the awaken intro into the battle scene, and taps through the battle tutorial's
	// pages until the first zombies come.
	public static string Play(string shippedData = null)
	{
		string data = Boot(shippedData);
		Run("wait 4", "press TZLoginProcess.OnGuestButtonDown", "wait 1", "press Canvas/UITwoButtonPopup(Clone)/m_leftButton");
		// At most 30 one-second waits. Not reaching the scene fails nothing here; callers check it
		// themselves.
		for (int i = 0; i < 30 && Application.loadedLevelName != "ScenePlay"; i++) Run("wait 1");
		Run("wait 3");
		// Taps at 320,480 page through the tutorial, up to 20 times, until a zombie exists.
		for (int i = 0; i < 20 && UnityEngine.Object.FindObjectsOfType<ZombieController>().Length == 0; i++) Run("tap 320 480", "wait 1");
		return data;
	}
}
