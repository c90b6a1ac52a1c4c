// Stand-in for the game's server (game-server.example:8080, messages.example:8080, friends.game.example:8080),
// the banner mirrors (203.0.113.10/11) and Facebook's profile pictures (graph.facebook.com): a small HTTP server
// on 127.0.0.1 answering the routes the client calls from in-memory state (GameServerRoutes), and every
// ".../picture" with a blank picture. The hosts setting of the engine's stand-in (Engine.Hosts = HostsSetting(port))
// points those names and addresses at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GameServerStandIn
{
	/// <summary>
	/// Answers HTTP on the loopback address. Start seeds fresh in-memory route state from the file
	/// named by GAME_SERVER_SEED, opens the listener and hands each accepted connection to Serve on
	/// the thread pool. Serve reads one request, merges query fields over the form body, and writes
	/// a single response before closing the connection. Every path ending in /picture gets the same
	/// blank PNG, unlike the Graph API, which gives the profile's own picture.
	/// </summary>
	public static class GameServer
	{
		private static readonly string[] ServedHosts =
		{
			"game-server.example:8080", "messages.example:8080", "friends.game.example:8080", "203.0.113.10", "203.0.113.11", "graph.facebook.com"
		};

		/// <summary>A blank 1x1 PNG.</summary>
		private static readonly byte[] BlankPicture = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		private static TcpListener listener;

		public static int Port { get; private set; }

		public static GameServerRoutes Routes { get; private set; }

		/// <summary>
		/// Starts on 127.0.0.1 (port 0 picks a free one) with fresh state (the players that the file named by env
		/// GAME_SERVER_SEED lists) and returns the port. A running server is kept.
		/// </summary>
		public static int Start(int port = 0)
		{
			if (listener != null)
			{
				return Port;
			}
			Routes = new GameServerRoutes();
			string seed = Environment.GetEnvironmentVariable("GAME_SERVER_SEED");
			if (!string.IsNullOrEmpty(seed))
			{
				Routes.Seed(File.ReadAllText(seed));
			}
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			TcpListener current = listener;
			Task.Run(() => AcceptLoop(current));
			return Port;
		}

		public static void Stop()
		{
			if (listener != null)
			{
				listener.Stop();
				listener = null;
			}
		}

		/// <summary>
		/// The hosts setting: each name or address the code calls -> 127.0.0.1:port.
		/// </summary>
		public static Dictionary<string, string> HostsSetting(int port)
		{
			return ServedHosts.ToDictionary(h => h, h => "127.0.0.1:" + port);
		}

		private static async Task AcceptLoop(TcpListener current)
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await current.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		private static void Serve(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					string requestLine = ReadLine(stream);
					if (string.IsNullOrEmpty(requestLine))
					{
						return;
					}
					Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					string line;
					while (!string.IsNullOrEmpty(line = ReadLine(stream)))
					{
						int colon = line.IndexOf(':');
						if (colon > 0)
						{
							headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
						}
					}
					string lengthText;
					byte[] body = new byte[headers.TryGetValue("Content-Length", out lengthText) ? int.Parse(lengthText) : 0];
					for (int read = 0; read < body.Length;)
					{
						int n = stream.Read(body, read, body.Length - read);
						if (n <= 0)
						{
							break;
						}
						read += n;
					}
					string contentType;
					headers.TryGetValue("Content-Type", out contentType);
					string path = requestLine.Split(' ')[1];
					int query = path.IndexOf('?');
					Dictionary<string, string> form = ParseForm(contentType, body);
					if (query >= 0)
					{
						foreach (var pair in ParseUrlEncoded(path.Substring(query + 1)))
						{
							form[pair.Key] = pair.Value;
						}
						path = path.Substring(0, query);
					}

					bool picture = path.EndsWith("/picture");
					string answer = picture ? string.Empty : Routes.Answer(path, form);
					byte[] content = picture ? BlankPicture : Encoding.UTF8.GetBytes(answer ?? "not found");
					string head = "HTTP/1.1 " + (answer != null ? "200 OK" : "404 Not Found") + "\r\n" +
						"Content-Type: " + (picture ? "image/png" : (path.EndsWith(".txt") ? "text/plain" : "application/json") + "; charset=utf-8") + "\r\n" +
						"Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
					byte[] headBytes = Encoding.ASCII.GetBytes(head);
					stream.Write(headBytes, 0, headBytes.Length);
					stream.Write(content, 0, content.Length);
				}
				catch (IOException)
				{
				}
			}
		}

		private static string ReadLine(Stream stream)
		{
			StringBuilder text = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0 && b != '\n')
			{
				if (b != '\r')
				{
					text.Append((char)b);
				}
			}
			return text.ToString();
		}

		private static Dictionary<string, string> ParseForm(string contentType, byte[] body)
		{
			if (contentType != null && contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
			{
				return ParseMultipart(contentType, body);
			}
			return ParseUrlEncoded(Encoding.UTF8.GetString(body));
		}

		private static Dictionary<string, string> ParseUrlEncoded(string text)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
			}
			return form;
		}

		/// <summary>
		/// Each part's name and its content as text (a file part gives its size, as "bytes:N").
		/// </summary>
		private static Dictionary<string, string> ParseMultipart(string contentType, byte[] body)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			string boundary = contentType.Split(';').Select(s => s.Trim())
				.Where(s => s.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
				.Select(s => s.Substring(9).Trim('"')).FirstOrDefault();
			if (boundary == null)
			{
				return form;
			}
			string text = Encoding.UTF8.GetString(body);
			foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
			{
				int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0)
				{
					continue;
				}
				string partHead = part.Substring(0, split);
				string value = part.Substring(split + 4);
				if (value.EndsWith("\r\n"))
				{
					value = value.Substring(0, value.Length - 2);
				}
				int nameAt = partHead.IndexOf("name=", StringComparison.OrdinalIgnoreCase);
				if (nameAt < 0)
				{
					continue;
				}
				string name = partHead.Substring(nameAt + 5).Split(';', '\r', '\n')[0].Trim().Trim('"');
				form[name] = partHead.IndexOf("filename=", StringComparison.OrdinalIgnoreCase) >= 0 ? "bytes:" + Encoding.UTF8.GetByteCount(value) : value;
			}
			return form;
		}
	}
}
