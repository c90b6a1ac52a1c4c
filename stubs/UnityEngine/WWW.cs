// Stand-in for the Unity engine (WWW, WWWForm): a real HTTP request through HttpClient, started on construction, to the
// address after Engine.Hosts ("host[:port]" -> "host:port"; a mapped request carries the original name in
// X-Forwarded-Host; plain HTTP, as the local stand-ins speak). file:// URLs and plain paths read the file. Polling isDone (as a coroutine's yield does) waits for the answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		/// <summary>
		/// Each request gives up after 15 seconds and then reports "Request timeout" as its error,
		/// while Unity's WWW puts no such time limit on a request.
		/// </summary>
		private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(15) };
		private readonly CancellationTokenSource cancel = new CancellationTokenSource();
		private readonly Task task;
		private byte[] m_bytes = new byte[0];
		private string m_error;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Run(url, postData, headers);
		}

		public string url { get; private set; }

		private async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) || Path.IsPathRooted(url) && !url.Contains("://"))
				{
					var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
					m_bytes = await File.ReadAllBytesAsync(path, cancel.Token);
					return;
				}
				var uri = new Uri(url);
				var target = MapHost(uri);
				var msg = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
				if (target != uri) msg.Headers.TryAddWithoutValidation("X-Forwarded-Host", uri.Authority);
				string contentType = null;
				if (headers != null)
					foreach (var h in headers)
					{
						if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
						else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				if (postData != null)
				{
					msg.Content = new ByteArrayContent(postData);
					msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
				}
				using (var resp = await client.SendAsync(msg, cancel.Token))
				{
					m_bytes = await resp.Content.ReadAsByteArrayAsync();
					if (!resp.IsSuccessStatusCode) m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
			}
		}

		internal static Uri MapHost(Uri uri)
		{
			string to;
			if (!Engine.Hosts.TryGetValue(uri.Host + ":" + uri.Port, out to) && !Engine.Hosts.TryGetValue(uri.Host, out to)) return uri;
			// The stand-ins on this machine speak plain HTTP, also for an https address.
			var b = new UriBuilder(uri) { Scheme = Uri.UriSchemeHttp };
			int i = to.LastIndexOf(':');
			if (i > 0) { b.Host = to.Substring(0, i); b.Port = int.Parse(to.Substring(i + 1)); }
			else b.Host = to;
			return b.Uri;
		}

		private void Wait()
		{
			try { task.Wait(); } catch (Exception) { }
		}

		public bool isDone { get { Wait(); return task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		public string error { get { Wait(); return m_error; } }
		public byte[] bytes { get { Wait(); return m_bytes; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(m_bytes); } }
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// This gives the same texture as texture does, whereas Unity's textureNonReadable gives a
		/// texture that cannot be read back.
		/// </summary>
		public Texture2D textureNonReadable { get { return texture; } }
		public AssetBundle assetBundle { get { return m_error == null && bytes.Length > 0 ? AssetBundle.LoadFromMemory(m_bytes) : null; } }

		public void Dispose() { cancel.Cancel(); }
	}

	public class WWWForm
	{
		private readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		private readonly List<string[]> files = new List<string[]>();
		private readonly List<byte[]> fileData = new List<byte[]>();
		private readonly string boundary = "----form" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value))); }

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(new[] { fieldName, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
			fileData.Add(contents ?? new byte[0]);
		}

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string> { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"" } };
			}
		}

		public byte[] data
		{
			get
			{
				if (files.Count == 0)
					return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)))));
				var ms = new MemoryStream();
				Action<string> w = s => { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
				foreach (var f in fields)
				{
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
					ms.Write(f.Value, 0, f.Value.Length);
					w("\r\n");
				}
				for (int i = 0; i < files.Count; i++)
				{
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + files[i][0] + "\"; filename=\"" + files[i][1] + "\"\r\nContent-Type: " + files[i][2] + "\r\n\r\n");
					ms.Write(fileData[i], 0, fileData[i].Length);
					w("\r\n");
				}
				w("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
