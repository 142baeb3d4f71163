// Stand-in for UnityEngine.Resources, TextAsset and PlayerPrefs: text assets from the shipped Resources folder, blank placeholders for the rest, prefs kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data = new byte[0];
		public TextAsset() { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static string root = "";
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(root)) return null;
			string full = Path.Combine(root, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir, stem + ".*").Where(f => Path.GetFileNameWithoutExtension(f) == stem && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
		}

		// The asset a shipped blank placeholder file stands for, by its extension (sounds, animator controllers, materials).
		static Type AssetType(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".wav": case ".ogg": case ".mp3": return typeof(AudioClip);
				case ".controller": return typeof(RuntimeAnimatorController);
				case ".mat": return typeof(Material);
				default: return null;
			}
		}

		// A TextAsset when a file of that path (any extension) ships under Resources, a prefab the host registered, else a blank placeholder of the asked type.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			string shortName = path.Substring(path.LastIndexOf('/') + 1);
			Object prefab;
			string file = FindFile(path);
			// When neither a shipped file nor a registered prefab matches, later branches make and
			// cache a blank placeholder, where Unity's Resources.Load returns null.
			if (EngineHost.Prefabs.TryGetValue(path, out prefab) && systemTypeInstance.IsInstanceOfType(prefab)) o = prefab;
			else if (file != null && AssetType(file) != null && systemTypeInstance.IsAssignableFrom(AssetType(file))) { o = (Object)Activator.CreateInstance(AssetType(file), true); o.name = shortName; }
			else if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) o = new TextAsset(shortName, File.ReadAllBytes(file));
			else if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) o = new GameObject(shortName, true) { blank = true };
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract) o = new GameObject(shortName, true) { blank = true }.AddComponent(systemTypeInstance);
			else if (!systemTypeInstance.IsAbstract && systemTypeInstance.GetConstructor(Type.EmptyTypes) != null) { o = (Object)Activator.CreateInstance(systemTypeInstance); o.name = shortName; }
			else return null;
			cache[key] = o;
			return o;
		}
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = string.IsNullOrEmpty(root) ? null : Path.Combine(root, path);
			if (dir == null || !Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f)
				.Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), systemTypeInstance)).Where(o => o != null).ToArray();
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		/// <summary>
		/// Empty body in this stub; Unity unloads the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
		/// <summary>
		/// Returns an operation that is already finished; Unity does the unloading asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string file;

		internal static void Load(string path)
		{
			file = path;
			values.Clear();
			if (!File.Exists(path)) return;
			foreach (var line in File.ReadAllLines(path))
			{
				int i = line.IndexOf('\t');
				if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
			}
		}
		internal static void Clear() { values.Clear(); file = null; }

		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { int v; string s; return values.TryGetValue(key, out s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; string s; return values.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string s; return values.TryGetValue(key, out s) ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}
}
