// Stands in for the parts of the Facebook SDK for Unity that take or give engine types (WWWForm uploads, profile picture textures).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
	public partial interface IGraphResult { Texture2D Texture { get; } }

	partial class GraphResult { public Texture2D Texture { get; set; } }

	public static partial class FB
	{
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
		{
			Dictionary<string, object> fields = new Dictionary<string, object>();
			byte[] image = null;
			foreach (KeyValuePair<string, byte[]> part in MultipartParts(formData))
			{
				if (part.Key == "image" || part.Key == "source") image = part.Value;
				else fields[part.Key] = Encoding.UTF8.GetString(part.Value);
			}
			Answer(query, method, callback, fields, image);
		}

		// Graph API answers come back over the network: on a later frame, as the SDK delivers them.
		static FBCallbacks callbacks;
		static void Later(Action answer)
		{
			if (callbacks == null)
			{
				GameObject go = new GameObject("FacebookCallbacks");
				UnityEngine.Object.DontDestroyOnLoad(go);
				callbacks = go.AddComponent<FBCallbacks>();
			}
			callbacks.StartCoroutine(FBCallbacks.Next(answer));
		}

		// Splits a multipart/form-data body into its named parts.
		static IEnumerable<KeyValuePair<string, byte[]>> MultipartParts(WWWForm form)
		{
			string type;
			// Unity sends a WWWForm with no binary field as url-encoded, with no boundary, so such
			// a form yields no parts here and the query gets no fields, while the real SDK posts
			// them.
			if (form == null || !form.headers.TryGetValue("Content-Type", out type) || type.IndexOf("boundary=", StringComparison.Ordinal) < 0) yield break;
			string boundary = "--" + type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"');
			byte[] body = form.data;
			string latin = Encoding.GetEncoding("ISO-8859-1").GetString(body);
			int pos = latin.IndexOf(boundary, StringComparison.Ordinal);
			while (pos >= 0)
			{
				int start = pos + boundary.Length;
				int next = latin.IndexOf(boundary, start, StringComparison.Ordinal);
				if (next < 0) yield break;
				int headerEnd = latin.IndexOf("\r\n\r\n", start, StringComparison.Ordinal);
				if (headerEnd > 0 && headerEnd < next)
				{
					string headers = latin.Substring(start, headerEnd - start);
					int n = headers.IndexOf("name=\"", StringComparison.Ordinal);
					if (n >= 0)
					{
						string name = headers.Substring(n + 6, headers.IndexOf('"', n + 6) - n - 6);
						int dataStart = headerEnd + 4, dataEnd = next - 2;
						yield return new KeyValuePair<string, byte[]>(name, body.Skip(dataStart).Take(Math.Max(0, dataEnd - dataStart)).ToArray());
					}
				}
				pos = next;
			}
		}
	}

	class FBCallbacks : MonoBehaviour
	{
		internal static System.Collections.IEnumerator Next(Action answer) { yield return null; answer(); }
	}

	static partial class FBStore
	{
		static partial void Picture(string userId, GraphResult result)
		{
			// The picture comes from the store's pictures folder rather than a download, as the
			// SDK does; with no file the texture stays a new 64 by 64 one.
			string file = Path.Combine(FB.StorageFolder, "pictures", userId + ".png");
			Texture2D texture = new Texture2D(64, 64);
			if (File.Exists(file)) texture.LoadImage(File.ReadAllBytes(file));
			result.Texture = texture;
		}
	}
}
