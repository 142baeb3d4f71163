// The Zap Zombies player: plays the Unity player's part on the engine stand-in (stubs/). It loads the first scene,
// builds each scene's root objects when the scripts load it by name (Scenes.cs), runs the frame loop in simulated
// time and feeds the typed input commands below, one a line, from stdin or from a file named on the command line.
//   wait <seconds> | tap <x> <y> | press <Type.Method> [argument | object path] | press <object path> | key <KeyCode> | pause | resume
//   | show | cheat <detector> | filelist <folder> <list> [option] | quit
// Usage: dotnet run --project player [-- [script file] [--data <folder>]]
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string script = null, data = Path.Combine(Path.GetTempPath(), "ZapZombiesData");
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else script = args[i];
		}
		Boot(data, ShippedData());
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			try { Run(line.Trim()); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
		}
		if (!EngineHost.QuitRequested) Application.Quit();
		return 0;
	}

	// The data folder holds persistentDataPath, PlayerPrefs, the device clock and the Parse and Facebook stand-ins' stores; the shipped data is read where it ships.
	public static void Boot(string dataFolder, string shippedData)
	{
		EngineHost.Reset();
		EngineHost.SetPaths(dataFolder, shippedData);
		Parse.ParseClient.StorageFolder = Path.Combine(dataFolder, "Parse");
		Facebook.Unity.FB.StorageFolder = Path.Combine(dataFolder, "Facebook");
		EngineHost.Scenes.Clear();
		EngineHost.Scenes.AddRange(Scenes.Names);
		EngineHost.SceneLoader = Scenes.Build;
		Scenes.SynchronizePopup();
		Application.LoadLevel(Scenes.Names[0]);
	}

	// The game's data ships in data/ beside the game assembly's project (copied next to the program on build).
	public static string ShippedData()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (File.Exists(Path.Combine(dir.FullName, "ZapZombies.csproj"))) return Path.Combine(dir.FullName, "data");
		return Path.Combine(AppContext.BaseDirectory, "data");
	}

	public static void Run(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return;
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": EngineHost.Frames(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
			case "tap":
				var at = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
				EngineHost.Tap(at); EngineHost.Frame(); PointerDown(at); EngineHost.Frame(); break;
			case "press": Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); EngineHost.Frame(); break;
			case "key": EngineHost.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); EngineHost.Frame(); EngineHost.Frame(); break;
			case "pause": EngineHost.Pause(true); break;
			case "resume": EngineHost.Pause(false); EngineHost.Frame(); break;
			case "show": Console.Write(Show()); break;
			case "cheat":
				var detector = (CodeStage.AntiCheat.Detectors.ActDetectorBase)Scenes.FindType(w[1])?.GetProperty("Instance").GetValue(null);
				(detector ?? throw new ArgumentException("no " + w[1] + " running")).ReportCheat(); EngineHost.Frame(); break;
			case "filelist": FileList(w[1], w[2], w.Length > 3 ? (BlCsvFileListMaker.BlOption)Enum.Parse(typeof(BlCsvFileListMaker.BlOption), w[3]) : BlCsvFileListMaker.BlOption.Optimize_ResourcesFolder); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("! unknown command: " + w[0]); break;
		}
	}

	// The EventSystem's part of a touch that begins: the topmost (last made) object with a pointer-down handler (an event
	// trigger) whose rect holds the point gets the pointer-down event.
	static void PointerDown(Vector2 at)
	{
		var corners = new Vector3[4];
		var hit = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerDownHandler>().LastOrDefault(h =>
		{
			var rect = ((Component)h).transform as RectTransform;
			if (rect != null) rect.GetWorldCorners(corners);
			return rect != null && at.x >= corners[0].x && at.x <= corners[2].x && at.y >= corners[0].y && at.y <= corners[2].y;
		});
		if (hit != null) hit.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = at });
	}

	// The Unity Editor's menu of the file-list maker: the list of a folder's files into <list>.csv; prints the list made.
	static void FileList(string folder, string list, BlCsvFileListMaker.BlOption option)
	{
		new BlCsvFileListMaker().MakeFile(folder, list, option);
		Console.Write(File.Exists(list + ".csv") ? File.ReadAllText(list + ".csv") : "! no list made: no file in " + folder + "\n");
	}

	// Calls the handler a button's listener would call, on the active component of that type (or on the object whose path
	// `show` prints, given as the argument); or, given the path of a button's object, clicks that button.
	public static object Press(string handler, string argument)
	{
		if (handler.Contains("/"))
		{
			GameObject go = Find(handler) ?? throw new ArgumentException("no object " + handler);
			(go.GetComponentInChildren<UnityEngine.UI.Button>() ?? throw new ArgumentException("no button at " + handler)).onClick.Invoke();
			return null;
		}
		int dot = handler.LastIndexOf('.');
		string typeName = handler.Substring(0, dot), methodName = handler.Substring(dot + 1);
		Type type = Scenes.FindType(typeName) ?? throw new ArgumentException("no type " + typeName);
		GameObject cell = argument != null && argument.Contains("/") ? Find(argument) : null;
		UnityEngine.Object target = (cell != null ? cell.GetComponents(type).FirstOrDefault() : UnityEngine.Object.FindObjectOfType(type)) ?? throw new ArgumentException("no active " + typeName);
		if (cell != null) argument = null;
		MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1)).FirstOrDefault()
			?? throw new ArgumentException("no handler " + handler + (argument == null ? "" : " for " + argument));
		object[] args = argument == null ? new object[0] : new[] { Convert(argument, method.GetParameters()[0].ParameterType) };
		return method.Invoke(target, args);
	}

	static object Convert(string text, Type type)
	{
		if (type.IsEnum) return Enum.Parse(type, text);
		if (type == typeof(string)) return text;
		return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// What the screen holds: the loaded scene, then each active object that would be drawn.
	public static string Show()
	{
		var s = new System.Text.StringBuilder();
		s.AppendLine("scene " + Application.loadedLevelName);
		foreach (var go in UnityEngine.Object.FindObjectsOfType<GameObject>())
		{
			// (GetComponents, not GetComponent: looking must not give a blank placeholder the component looked for.)
			var text = go.GetComponents<UnityEngine.UI.Text>().FirstOrDefault(t => t.enabled && !string.IsNullOrEmpty(t.text));
			var counter = go.GetComponents<BlUISpriteStringPanel>().FirstOrDefault(p => !string.IsNullOrEmpty(p.data));
			if (text != null || counter != null)
			{
				string shown = text != null ? System.Text.RegularExpressions.Regex.Replace(text.text, "<[^>]*>", "") : counter.data;
				s.AppendLine("  text " + PathOf(go) + ": " + shown.Replace("\n", " / "));
			}
			else if (go.GetComponents<UnityEngine.UI.Image>().Any(i => i.enabled) || go.GetComponents<Renderer>().Any(r => r.enabled))
				s.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} at ({1:0.##}, {2:0.##})", PathOf(go), go.transform.position.x, go.transform.position.y));
		}
		// What would be heard: each playing audio source, by its object and its place among that object's sources (the sound manager's channel).
		foreach (var a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
			s.AppendLine(string.Format(CultureInfo.InvariantCulture, "  audio {0} #{1}: {2} volume {3:0.##}{4}", PathOf(a.gameObject),
				Array.IndexOf(a.GetComponents<AudioSource>(), a), a.clip != null ? a.clip.name : "-", a.volume, a.loop ? " loop" : ""));
		return s.ToString();
	}

	// An object's path: the name of an object that follows active siblings of the same name takes its place among them,
	// name[1], name[2]… (the first, which Find finds by the name alone, keeps it).
	static string PathOf(GameObject go)
	{
		int index = Named(go.transform.parent, go.name).IndexOf(go);
		string name = index > 0 ? go.name + "[" + index + "]" : go.name;
		return go.transform.parent == null ? name : PathOf(go.transform.parent.gameObject) + "/" + name;
	}

	// The active object at a path as `show` prints it (one without an index is found as GameObject.Find finds it), or null.
	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go != null) return go;
		foreach (string part in path.Split('/'))
		{
			var m = System.Text.RegularExpressions.Regex.Match(part, @"^(.*?)(?:\[(\d+)\])?$");
			go = Named(go?.transform, m.Groups[1].Value).ElementAtOrDefault(m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0);
			if (go == null) return null;
		}
		return go;
	}

	// The active children of a parent (or the roots) that have the given name.
	static System.Collections.Generic.List<GameObject> Named(Transform parent, string name)
	{
		return (parent == null ? UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null) : parent.Cast<Transform>().Select(t => t.gameObject))
			.Where(g => g.name == name && g.activeInHierarchy).ToList();
	}
}
