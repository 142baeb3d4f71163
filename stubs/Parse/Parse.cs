// Stands in for the Parse .NET/Unity SDK 1.x client: the backend is kept on this machine, as JSON files under ParseClient.StorageFolder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseException : Exception
	{
		public enum ErrorCode
		{
			OtherCause = -1, InternalServerError = 1, ConnectionFailed = 100, ObjectNotFound = 101, InvalidQuery = 102,
			InvalidClassName = 103, MissingObjectId = 104, InvalidKeyName = 105, InvalidPointer = 106, InvalidJSON = 107,
			CommandUnavailable = 108, NotInitialized = 109, ScriptFailed = 141, ValidationFailed = 142
		}
		public ErrorCode Code { get; private set; }
		public ParseException(ErrorCode code, string message, Exception cause = null) : base(message, cause) { Code = code; }
	}

	public static class ParseClient
	{
		/// <summary>Folder that holds the local backend's data (set by the host).</summary>
		public static string StorageFolder = Path.Combine(Path.GetTempPath(), "ZapZombiesParse");
		public static string ApplicationId { get; private set; }
		public static string DotNetKey { get; private set; }

		public static void Initialize(string applicationId, string dotNetKey)
		{
			ApplicationId = applicationId;
			DotNetKey = dotNetKey;
		}

		internal static string ClassFolder(string className)
		{
			string dir = Path.Combine(StorageFolder, className);
			Directory.CreateDirectory(dir);
			return dir;
		}
	}

	public class ParseObject : IEnumerable<KeyValuePair<string, object>>
	{
		readonly Dictionary<string, object> data = new Dictionary<string, object>();
		public string ClassName { get; private set; }
		public string ObjectId { get; set; }
		public DateTime? CreatedAt { get; private set; }
		public DateTime? UpdatedAt { get; private set; }
		public IEnumerable<string> Keys { get { return data.Keys; } }

		public ParseObject(string className) { ClassName = className; }

		public static ParseObject Create(string className) { return new ParseObject(className); }

		public static ParseObject CreateWithoutData(string className, string objectId)
		{
			ParseObject obj = new ParseObject(className);
			obj.ObjectId = objectId;
			return obj;
		}

		public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className); }

		public virtual object this[string key]
		{
			get
			{
				object value;
				if (!data.TryGetValue(key, out value)) throw new KeyNotFoundException("Key '" + key + "' not found in " + ClassName);
				return value;
			}
			set { data[key] = value; }
		}

		public bool ContainsKey(string key) { return data.ContainsKey(key); }

		public T Get<T>(string key) { return (T)ParseCodec.ConvertTo(this[key], typeof(T)); }

		public bool TryGetValue<T>(string key, out T result)
		{
			object value;
			if (data.TryGetValue(key, out value))
			{
				try { result = (T)ParseCodec.ConvertTo(value, typeof(T)); return true; }
				catch (InvalidCastException) { }
			}
			result = default(T);
			return false;
		}

		internal string FilePath { get { return Path.Combine(ParseClient.ClassFolder(ClassName), ObjectId + ".json"); } }

		/// <summary>
		/// The work is done synchronously, so the returned task is already finished or faulted,
		/// where the SDK completes it after a round trip to the server.
		/// </summary>
		public Task SaveAsync()
		{
			try
			{
				DateTime now = DateTime.UtcNow;
				if (ObjectId != null && !(this is ParseInstallation) && !File.Exists(FilePath))
					return Task.FromException(new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found for update: " + ClassName + " " + ObjectId));
				if (ObjectId == null) ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
				// Like the server, a save updates the stored object with the keys this one holds.
				if (File.Exists(FilePath))
				{
					ParseObject stored = new ParseObject(ClassName);
					stored.LoadFrom(FilePath);
					if (CreatedAt == null) CreatedAt = stored.CreatedAt;
					foreach (KeyValuePair<string, object> kv in stored.data) if (!data.ContainsKey(kv.Key)) data[kv.Key] = kv.Value;
				}
				if (CreatedAt == null) CreatedAt = now;
				UpdatedAt = now;
				JsonObject json = new JsonObject();
				json["objectId"] = ObjectId;
				json["createdAt"] = ParseCodec.Encode(CreatedAt.Value);
				json["updatedAt"] = ParseCodec.Encode(UpdatedAt.Value);
				JsonObject fields = new JsonObject();
				foreach (KeyValuePair<string, object> kv in data) fields[kv.Key] = ParseCodec.Encode(kv.Value);
				json["data"] = fields;
				File.WriteAllText(FilePath, json.ToJsonString());
				return Task.CompletedTask;
			}
			catch (Exception e) { return Task.FromException(new ParseException(ParseException.ErrorCode.OtherCause, e.Message, e)); }
		}

		public Task DeleteAsync()
		{
			if (ObjectId == null) return Task.FromException(new ParseException(ParseException.ErrorCode.MissingObjectId, "objectId is missing"));
			string path = FilePath;
			// Deleting an object with no stored file succeeds silently here, while a Parse server
			// answers with an object-not-found error.
			if (File.Exists(path)) File.Delete(path);
			return Task.CompletedTask;
		}

		internal void LoadFrom(string path)
		{
			JsonObject json = JsonNode.Parse(File.ReadAllText(path)).AsObject();
			ObjectId = (string)json["objectId"];
			CreatedAt = (DateTime)ParseCodec.Decode(json["createdAt"]);
			UpdatedAt = (DateTime)ParseCodec.Decode(json["updatedAt"]);
			data.Clear();
			foreach (KeyValuePair<string, JsonNode> kv in json["data"].AsObject()) data[kv.Key] = ParseCodec.Decode(kv.Value);
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() { return data.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return data.GetEnumerator(); }
	}

	/// <summary>
	/// Only equality constraints are kept, while the SDK's query also offers ranges, ordering,
	/// limits, skipping and more.
	/// </summary>
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<KeyValuePair<string, object>> equals = new List<KeyValuePair<string, object>>();

		public ParseQuery(string className) { this.className = className; }

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			ParseQuery<T> q = new ParseQuery<T>(className);
			q.equals.AddRange(equals);
			q.equals.Add(new KeyValuePair<string, object>(key, value));
			return q;
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			try
			{
				List<T> found = new List<T>();
				// Every matching file comes back, in object-id order, while a Parse server returns
				// at most 100 results by default.
				foreach (string file in Directory.GetFiles(ParseClient.ClassFolder(className), "*.json").OrderBy(f => f, StringComparer.Ordinal))
				{
					ParseObject obj = new ParseObject(className);
					obj.LoadFrom(file);
					if (equals.All(c => Matches(obj, c.Key, c.Value))) found.Add((T)obj);
				}
				return Task.FromResult<IEnumerable<T>>(found);
			}
			catch (Exception e) { return Task.FromException<IEnumerable<T>>(new ParseException(ParseException.ErrorCode.OtherCause, e.Message, e)); }
		}

		public Task<T> FirstAsync()
		{
			IEnumerable<T> all = FindAsync().Result;
			T first = all.FirstOrDefault();
			if (first == null) return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));
			return Task.FromResult(first);
		}

		static bool Matches(ParseObject obj, string key, object value)
		{
			if (key == "objectId") return Equals(obj.ObjectId, value);
			if (!obj.ContainsKey(key)) return false;
			object have = obj[key];
			if (have == null || value == null) return have == value;
			if (value is string || have is string) return Equals(have.ToString(), value.ToString()) && (have is string) == (value is string);
			if (ParseCodec.IsNumber(have) && ParseCodec.IsNumber(value)) return Convert.ToDouble(have) == Convert.ToDouble(value);
			return Equals(have, value);
		}
	}

	public class ParseFile
	{
		byte[] bytes;
		public string Name { get; private set; }
		public Uri Url { get; private set; }

		public ParseFile(string name, byte[] data) { Name = name; bytes = data; }
		public ParseFile(string name, Stream data)
		{
			Name = name;
			MemoryStream copy = new MemoryStream();
			data.CopyTo(copy);
			bytes = copy.ToArray();
		}
		internal ParseFile(string name, Uri url) { Name = name; Url = url; }

		public Task SaveAsync()
		{
			try
			{
				string dir = Path.Combine(ParseClient.StorageFolder, "_Files");
				Directory.CreateDirectory(dir);
				string stored = Guid.NewGuid().ToString("N") + "-" + Path.GetFileName(Name);
				string path = Path.Combine(dir, stored);
				File.WriteAllBytes(path, bytes);
				Name = stored;
				// Url becomes a file URI on this machine, where the SDK gets a web address from
				// the server.
				Url = new Uri(Path.GetFullPath(path));
				return Task.CompletedTask;
			}
			catch (Exception e) { return Task.FromException(new ParseException(ParseException.ErrorCode.OtherCause, e.Message, e)); }
		}
	}

	public static class ParseCloud
	{
		public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
		{
			// Only a function named getTime answers here, with the host's clock, and any other
			// name fails with code 141, whereas the SDK runs whatever function the server defines.
			if (name == "getTime") return Task.FromResult((T)ParseCodec.ConvertTo(UnityEngine.EngineHost.UtcNow, typeof(T)));
			return Task.FromException<T>(new ParseException(ParseException.ErrorCode.ScriptFailed, "Cloud function '" + name + "' is not defined."));
		}
	}

	public class ParseInstallation : ParseObject
	{
		static ParseInstallation current;
		ParseInstallation() : base("_Installation") { }

		public static ParseInstallation CurrentInstallation
		{
			get
			{
				if (current == null)
				{
					current = new ParseInstallation();
					// The installation here has the fixed id "current" and is read back from its
					// local file, while in the SDK the server assigns the object id on first save.
					current.ObjectId = "current";
					if (File.Exists(current.FilePath)) current.LoadFrom(current.FilePath);
				}
				return current;
			}
		}

		public IEnumerable<string> Channels
		{
			get { IList<string> list; return TryGetValue("channels", out list) ? list : new List<string>(); }
			set { this["channels"] = value == null ? null : new List<string>(value); }
		}
	}

	public class ParsePushNotificationEventArgs : EventArgs
	{
		public ParsePushNotificationEventArgs(string payload) { StringPayload = payload; }
		public string StringPayload { get; private set; }
	}

	public static class ParsePush
	{
		public static event EventHandler<ParsePushNotificationEventArgs> ParsePushNotificationReceived;

		public static Task SubscribeAsync(string channel)
		{
			ParseInstallation inst = ParseInstallation.CurrentInstallation;
			List<string> channels = new List<string>(inst.Channels);
			if (!channels.Contains(channel)) channels.Add(channel);
			inst.Channels = channels;
			return inst.SaveAsync();
		}

		public static Task UnsubscribeAsync(string channel)
		{
			ParseInstallation inst = ParseInstallation.CurrentInstallation;
			List<string> channels = new List<string>(inst.Channels);
			channels.Remove(channel);
			inst.Channels = channels;
			return inst.SaveAsync();
		}

		/// <summary>Delivers a push to this installation's subscribers (a host/test sends one).</summary>
		public static void Deliver(string payload)
		{
			EventHandler<ParsePushNotificationEventArgs> handler = ParsePushNotificationReceived;
			if (handler != null) handler(null, new ParsePushNotificationEventArgs(payload));
		}
	}

	static class ParseCodec
	{
		internal static bool IsNumber(object v)
		{
			return v is int || v is long || v is short || v is byte || v is sbyte || v is uint || v is ulong || v is ushort || v is float || v is double || v is decimal;
		}

		internal static JsonNode Encode(object v)
		{
			if (v == null) return null;
			if (v is string) return JsonValue.Create((string)v);
			if (v is bool) return JsonValue.Create((bool)v);
			if (v is float || v is double || v is decimal) return JsonValue.Create(Convert.ToDouble(v));
			if (IsNumber(v)) return JsonValue.Create(Convert.ToInt64(v));
			if (v is Enum) return JsonValue.Create(Convert.ToInt64(v));
			if (v is DateTime)
				return new JsonObject { ["__type"] = "Date", ["iso"] = ((DateTime)v).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffffffZ") };
			if (v is byte[]) return new JsonObject { ["__type"] = "Bytes", ["base64"] = Convert.ToBase64String((byte[])v) };
			if (v is ParseFile)
			{
				ParseFile f = (ParseFile)v;
				return new JsonObject { ["__type"] = "File", ["name"] = f.Name, ["url"] = f.Url == null ? null : f.Url.AbsoluteUri };
			}
			// A referenced object is written only as a pointer and is not saved with this one,
			// unlike the SDK, which saves unsaved children first.
			if (v is ParseObject)
			{
				ParseObject o = (ParseObject)v;
				return new JsonObject { ["__type"] = "Pointer", ["className"] = o.ClassName, ["objectId"] = o.ObjectId };
			}
			if (v is IDictionary)
			{
				JsonObject o = new JsonObject();
				foreach (DictionaryEntry e in (IDictionary)v) o[e.Key.ToString()] = Encode(e.Value);
				return o;
			}
			if (v is IEnumerable)
			{
				JsonArray a = new JsonArray();
				foreach (object item in (IEnumerable)v) a.Add(Encode(item));
				return a;
			}
			throw new ArgumentException("Parse can't store a value of type " + v.GetType());
		}

		internal static object Decode(JsonNode n)
		{
			if (n == null) return null;
			if (n is JsonArray) return ((JsonArray)n).Select(Decode).ToList();
			if (n is JsonObject)
			{
				JsonObject o = (JsonObject)n;
				string type = o.ContainsKey("__type") ? (string)o["__type"] : null;
				if (type == "Date") return DateTime.Parse((string)o["iso"], null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal);
				if (type == "Bytes") return Convert.FromBase64String((string)o["base64"]);
				if (type == "File") { string url = (string)o["url"]; return new ParseFile((string)o["name"], url == null ? null : new Uri(url)); }
				if (type == "Pointer") return ParseObject.CreateWithoutData((string)o["className"], (string)o["objectId"]);
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (KeyValuePair<string, JsonNode> kv in o) d[kv.Key] = Decode(kv.Value);
				return d;
			}
			JsonValue v = (JsonValue)n;
			switch (v.GetValueKind())
			{
				case JsonValueKind.String: return v.GetValue<string>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default:
					long l;
					if (v.TryGetValue(out l)) return l;
					return v.GetValue<double>();
			}
		}

		internal static object ConvertTo(object value, Type t)
		{
			if (value == null)
			{
				if (t.IsValueType && Nullable.GetUnderlyingType(t) == null) throw new InvalidCastException("null can't be read as " + t);
				return null;
			}
			if (t.IsInstanceOfType(value)) return value;
			Type under = Nullable.GetUnderlyingType(t) ?? t;
			if (under.IsEnum && IsNumber(value)) return Enum.ToObject(under, Convert.ToInt64(value));
			if ((under.IsPrimitive || under == typeof(decimal)) && (IsNumber(value) || value is bool)) return Convert.ChangeType(value, under);
			if (under == typeof(DateTime) && value is string) return DateTime.Parse((string)value, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
			if (value is IEnumerable && !(value is string) && !(value is IDictionary))
			{
				Type elem = null;
				if (t.IsArray) elem = t.GetElementType();
				else if (t.IsGenericType)
				{
					Type def = t.GetGenericTypeDefinition();
					if (def == typeof(IList<>) || def == typeof(List<>) || def == typeof(IEnumerable<>) || def == typeof(ICollection<>) || def == typeof(IReadOnlyList<>))
						elem = t.GetGenericArguments()[0];
				}
				if (elem != null)
				{
					IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
					foreach (object item in (IEnumerable)value) list.Add(ConvertTo(item, elem));
					if (t.IsArray)
					{
						Array arr = Array.CreateInstance(elem, list.Count);
						list.CopyTo(arr, 0);
						return arr;
					}
					return list;
				}
			}
			throw new InvalidCastException("A " + value.GetType() + " can't be read as " + t);
		}
	}
}
