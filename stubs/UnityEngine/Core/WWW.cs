// Stand-in for UnityEngine.WWW and WWWForm: file:// addresses and local paths are read from disk; any other address gets an error and no data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly byte[] data;
		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Always true, since the constructor reads the file at once; Unity's WWW loads in the
		/// background and is not done until it finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public int bytesDownloaded { get { return data == null ? 0 : data.Length; } }
		public int size { get { return bytesDownloaded; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string path = null;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = Uri.UnescapeDataString(url.Substring(7));
			else if (url != null && !url.Contains("://")) path = url;
			// No request is made here, unlike Unity, which fetches such addresses over the
			// network.
			if (path == null) { error = "Cannot connect to destination host (no network access): " + url; return; }
			try { data = File.ReadAllBytes(path); }
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException) { error = "Couldn't open file " + path; }
		}

		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd(); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D tex) { if (data != null) tex.LoadImage(data); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		/// <summary>
		/// The encoding argument is ignored and UTF-8 is always used.
		/// </summary>
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace("+", " ")); }
	}

	public class WWWForm
	{
		const string boundary = "WWWFormBoundary";
		internal readonly List<KeyValuePair<string, object>> fields = new List<KeyValuePair<string, object>>();
		bool multipart { get { foreach (var f in fields) if (f.Value is byte[]) return true; return false; } }
		// A form with binary data is sent as multipart/form-data, as Unity does; otherwise url-encoded.
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded" } }; } }
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, object>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		/// <summary>
		/// The file name and MIME type are dropped, unlike Unity, which writes them into the part's
		/// headers.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { fields.Add(new KeyValuePair<string, object>(fieldName, contents)); }
		public byte[] data
		{
			get
			{
				var body = new MemoryStream();
				Action<string> write = t => { var b = Encoding.UTF8.GetBytes(t); body.Write(b, 0, b.Length); };
				foreach (var f in fields)
				{
					if (!multipart) { if (body.Length > 0) write("&"); write(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL((string)f.Value)); continue; }
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n");
					if (f.Value is byte[] bytes) body.Write(bytes, 0, bytes.Length); else write((string)f.Value);
					write("\r\n");
				}
				if (multipart) write("--" + boundary + "--\r\n");
				return body.ToArray();
			}
		}
	}
}
