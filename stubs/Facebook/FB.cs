// Stands in for the Facebook SDK for Unity 7.x (Facebook.Unity): one local user; the Graph API, app requests and app events act on a small store under FB.StorageFolder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public partial interface IGraphResult : IResult { IList<object> ResultList { get; } }
	public interface IAppRequestResult : IResult { string RequestID { get; } IEnumerable<string> To { get; } }
	public interface IAppLinkResult : IResult { string Url { get; } IDictionary<string, object> Extras { get; } }

	class ResultBase : IResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public ResultBase(IDictionary<string, object> dict, string error = null)
		{
			ResultDictionary = dict ?? new Dictionary<string, object>();
			Error = error;
			RawResult = FBStore.ToJson(ResultDictionary).ToJsonString();
		}
	}
	class LoginResult : ResultBase, ILoginResult
	{
		public AccessToken AccessToken { get; set; }
		public LoginResult(AccessToken token) : base(new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } }) { AccessToken = token; }
	}
	partial class GraphResult : ResultBase, IGraphResult
	{
		public IList<object> ResultList { get; set; }
		public GraphResult(IDictionary<string, object> dict, string error = null) : base(dict, error) { }
	}
	class AppRequestResult : ResultBase, IAppRequestResult
	{
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
		public AppRequestResult(IDictionary<string, object> dict, string error = null) : base(dict, error) { }
	}
	class AppLinkResult : ResultBase, IAppLinkResult
	{
		public string Url { get; set; }
		public IDictionary<string, object> Extras { get; set; }
		public AppLinkResult() : base(null) { Extras = new Dictionary<string, object>(); }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		internal AccessToken(string token, string userId, IEnumerable<string> permissions)
		{
			TokenString = token; UserId = userId; Permissions = permissions.ToList(); ExpirationTime = DateTime.UtcNow.AddDays(60);
		}
	}

	public static partial class FB
	{
		/// <summary>Folder of the local Facebook store (set by the host when the app starts: the SDK starts uninitialized and logged out).</summary>
		public static string StorageFolder
		{
			get { return storageFolder; }
			set { storageFolder = value; IsInitialized = false; AccessToken.CurrentAccessToken = null; }
		}
		static string storageFolder = Path.Combine(Path.GetTempPath(), "ZapZombiesFacebook");
		/// <summary>The one local user that logging in signs in as.</summary>
		public const string LocalUserId = "10000000000001";

		public static string AppId { get; private set; }
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
		/// <summary>App events logged so far (name, valueToSum, parameters).</summary>
		public static readonly List<KeyValuePair<string, Dictionary<string, object>>> LoggedAppEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

		public static void Init(string appId, bool cookie, bool logging, bool status, bool xfbml, bool frictionlessRequests, string authResponse, HideUnityDelegate onHideUnity, InitDelegate onInitComplete)
		{
			AppId = appId;
			IsInitialized = true;
			// The SDK keeps the login across starts: it comes back from the store's session file.
			AccessToken.CurrentAccessToken = File.Exists(SessionPath) ? new AccessToken("local-token-" + LocalUserId, LocalUserId, File.ReadAllLines(SessionPath)) : null;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { LogAppEvent("fb_mobile_activate_app"); }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }

		/// <summary>
		/// Unlike the SDK, which opens a login dialog the player can cancel, this always succeeds
		/// at once as the one local user. It keeps permissions already held and adds the new ones,
		/// and the callback runs before this returns.
		/// </summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IEnumerable<string> had = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.Permissions : new string[0];
			AccessToken.CurrentAccessToken = new AccessToken("local-token-" + LocalUserId, LocalUserId, had.Union(permissions ?? new string[0]));
			Directory.CreateDirectory(StorageFolder);
			File.WriteAllLines(SessionPath, AccessToken.CurrentAccessToken.Permissions);
			if (callback != null) callback(new LoginResult(AccessToken.CurrentAccessToken));
		}

		public static void LogOut() { AccessToken.CurrentAccessToken = null; File.Delete(SessionPath); }
		static string SessionPath { get { return Path.Combine(StorageFolder, "session.txt"); } }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Dictionary<string, object> fields = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
			if (valueToSum.HasValue) fields["_valueToSum"] = valueToSum.Value;
			LoggedAppEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(logEvent, fields));
			UnityEngine.Debug.Log("[FB] app event " + logEvent + " " + FBStore.ToJson(fields).ToJsonString());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(query, method, callback, formData == null ? null : formData.ToDictionary(k => k.Key, k => (object)k.Value), null);
		}

		static void Answer(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, object> fields, byte[] image)
		{
			GraphResult result = FBStore.Graph(query, method, fields, image);
			if (callback != null) Later(() => callback(result));
		}

		/// <summary>
		/// The SDK opens a dialog where the player picks recipients and may cancel. Here the
		/// request is stored at once for exactly the given users, filters, excludeIds,
		/// maxRecipients and title are ignored, and the callback runs before this returns.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			AppRequestResult result;
			if (!IsLoggedIn) result = new AppRequestResult(null, "Not logged in");
			else
			{
				List<string> recipients = to == null ? new List<string>() : to.ToList();
				string id = FBStore.AddRequest(AccessToken.CurrentAccessToken.UserId, recipients, message, data);
				Dictionary<string, object> dict = new Dictionary<string, object> { { "request", id }, { "to", string.Join(",", recipients) } };
				result = new AppRequestResult(dict) { RequestID = id, To = recipients };
			}
			if (callback != null) callback(result);
		}

		/// <summary>Adds a friend (playing the game, or only invitable) to the store.</summary>
		public static void AddFriend(string id, string firstName, string lastName, bool invitable = false)
		{
			FBStore.AddFriend(id, firstName, lastName, invitable);
		}

		/// <summary>Adds an app request sent by fromUserId to the given users.</summary>
		public static string AddAppRequest(string fromUserId, IEnumerable<string> to, string message = "", string data = "")
		{
			return FBStore.AddRequest(fromUserId, to.ToList(), message, data);
		}

		public static class Mobile
		{
			/// <summary>
			/// Always answers with no Url and empty Extras, whatever deferred link the real SDK
			/// would return.
			/// </summary>
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				if (callback != null) callback(new AppLinkResult());
			}
		}
	}

	static partial class FBStore
	{
		static string StorePath { get { Directory.CreateDirectory(FB.StorageFolder); return Path.Combine(FB.StorageFolder, "store.json"); } }

		static Dictionary<string, object> Load()
		{
			string path = StorePath;
			Dictionary<string, object> store = File.Exists(path) ? (Dictionary<string, object>)FromJson(JsonNode.Parse(File.ReadAllText(path))) : new Dictionary<string, object>();
			foreach (string key in new[] { "users", "friends", "invitable_friends", "apprequests", "likes" })
				if (!store.ContainsKey(key)) store[key] = new List<object>();
			return store;
		}

		static void Save(Dictionary<string, object> store) { File.WriteAllText(StorePath, ToJson(store).ToJsonString()); }

		static List<object> L(Dictionary<string, object> store, string key) { return (List<object>)store[key]; }

		static Dictionary<string, object> User(string id, string first, string last)
		{
			return new Dictionary<string, object> {
				{ "id", id }, { "first_name", first }, { "last_name", last },
				{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "height", 64L }, { "width", 64L }, { "is_silhouette", true }, { "url", "" } } } } } };
		}

		internal static void AddFriend(string id, string first, string last, bool invitable)
		{
			Dictionary<string, object> store = Load();
			L(store, invitable ? "invitable_friends" : "friends").Add(User(id, first, last));
			L(store, "users").Add(User(id, first, last));
			Save(store);
		}

		internal static string AddRequest(string from, List<string> to, string message, string data)
		{
			Dictionary<string, object> store = Load();
			string id = Guid.NewGuid().ToString("N").Substring(0, 15);
			Dictionary<string, object> fromUser = FindUser(store, from) ?? new Dictionary<string, object> { { "id", from } };
			L(store, "apprequests").Add(new Dictionary<string, object> {
				{ "id", id }, { "from", new Dictionary<string, object> { { "id", from }, { "name", Name(fromUser) } } },
				{ "to", to.Cast<object>().ToList() }, { "message", message }, { "data", data ?? "" },
				{ "created_time", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssK") } });
			Save(store);
			return id;
		}

		static Dictionary<string, object> FindUser(Dictionary<string, object> store, string id)
		{
			return L(store, "users").Cast<Dictionary<string, object>>().FirstOrDefault(u => (string)u["id"] == id);
		}

		static string Name(Dictionary<string, object> user)
		{
			object f, l;
			user.TryGetValue("first_name", out f); user.TryGetValue("last_name", out l);
			return ((f ?? "") + " " + (l ?? "")).Trim();
		}

		internal static GraphResult Graph(string query, HttpMethod method, Dictionary<string, object> fields, byte[] image)
		{
			if (AccessToken.CurrentAccessToken == null) return new GraphResult(null, "An active access token must be used to query information about the current user.");
			string me = AccessToken.CurrentAccessToken.UserId;
			// Everything after '?' is dropped, so a fields= list is ignored: a user query returns
			// the whole stored user, while the Graph API returns only the fields asked for.
			string path = query.Split('?')[0].Trim('/');
			string[] parts = path.Split('/');
			if (parts[0] == "me") parts[0] = me;
			Dictionary<string, object> store = Load();
			string edge = parts.Length > 1 ? parts[1] : null;

			if (method == HttpMethod.POST && edge == "photos")
			{
				if (image == null) return new GraphResult(null, "(#324) Requires upload file");
				string dir = Path.Combine(FB.StorageFolder, "photos");
				Directory.CreateDirectory(dir);
				string id = Guid.NewGuid().ToString("N").Substring(0, 15);
				File.WriteAllBytes(Path.Combine(dir, id + ".png"), image);
				object message;
				if (fields != null && fields.TryGetValue("message", out message)) File.WriteAllText(Path.Combine(dir, id + ".txt"), message.ToString());
				return new GraphResult(new Dictionary<string, object> { { "id", id }, { "post_id", parts[0] + "_" + id } });
			}
			// Only app requests can be deleted here; the id of any other object gives the error
			// below.
			if (method == HttpMethod.DELETE && edge == null)
			{
				List<object> requests = L(store, "apprequests");
				int removed = requests.RemoveAll(r => (string)((Dictionary<string, object>)r)["id"] == parts[0]);
				if (removed == 0) return new GraphResult(null, "(#100) Unsupported delete request.");
				Save(store);
				return new GraphResult(new Dictionary<string, object> { { "success", true } });
			}
			if (method == HttpMethod.GET)
			{
				// These edges return the whole stored list whatever user the path names, with no
				// paging, while the Graph API returns that user's own list in pages.
				if (edge == "friends" || edge == "invitable_friends" || edge == "likes")
					return new GraphResult(new Dictionary<string, object> { { "data", L(store, edge).ToList() } });
				if (edge == "apprequests")
				{
					List<object> mine = L(store, "apprequests").Where(r => ((List<object>)((Dictionary<string, object>)r)["to"]).Contains(parts[0])).ToList();
					return new GraphResult(new Dictionary<string, object> { { "data", mine } });
				}
				if (edge == "picture") return PictureResult(parts[0]);
				if (edge == null)
				{
					Dictionary<string, object> user = FindUser(store, parts[0]);
					if (user == null && parts[0] == me) user = User(me, "Local", "Player");
					if (user != null) return new GraphResult(new Dictionary<string, object>(user));
				}
			}
			return new GraphResult(null, "(#803) Some of the aliases you requested do not exist: " + path);
		}

		static partial void Picture(string userId, GraphResult result);
		static GraphResult PictureResult(string userId)
		{
			GraphResult result = new GraphResult(new Dictionary<string, object>());
			Picture(userId, result);
			return result;
		}

		internal static JsonNode ToJson(object v)
		{
			if (v == null) return null;
			if (v is string) return JsonValue.Create((string)v);
			if (v is bool) return JsonValue.Create((bool)v);
			if (v is IDictionary<string, object>)
			{
				JsonObject o = new JsonObject();
				foreach (KeyValuePair<string, object> kv in (IDictionary<string, object>)v) o[kv.Key] = ToJson(kv.Value);
				return o;
			}
			if (v is System.Collections.IEnumerable)
			{
				JsonArray a = new JsonArray();
				foreach (object item in (System.Collections.IEnumerable)v) a.Add(ToJson(item));
				return a;
			}
			if (v is float || v is double) return JsonValue.Create(Convert.ToDouble(v));
			if (v is IConvertible) return JsonValue.Create(Convert.ToInt64(v));
			return JsonValue.Create(v.ToString());
		}

		static object FromJson(JsonNode n)
		{
			if (n == null) return null;
			if (n is JsonArray) return ((JsonArray)n).Select(FromJson).ToList();
			if (n is JsonObject) return ((JsonObject)n).ToDictionary(kv => kv.Key, kv => FromJson(kv.Value));
			JsonValue v = (JsonValue)n;
			switch (v.GetValueKind())
			{
				case JsonValueKind.String: return v.GetValue<string>();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: long l; if (v.TryGetValue(out l)) return l; return v.GetValue<double>();
			}
		}
	}
}
