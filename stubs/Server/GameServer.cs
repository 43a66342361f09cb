// Stand-in for the game's server (game-server.example and backup-server.example): not the real
// server. It answers HTTP on 127.0.0.1, taking requests in the form a client sends through an HTTP
// proxy, so pointing the HTTP proxy setting at it sends the game's requests here. It serves the
// files under Server/www/ by path (the query is left out), records every request and every POST with its
// form fields for the caller to read, and answers 404 for anything else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandIn.Server
{
	public sealed class GameServer : IDisposable
	{
		public static readonly string[] Hosts = { "game-server.example", "backup-server.example" };

		readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		readonly string root;
		readonly List<string> requests = new List<string>();
		readonly List<(string path, Dictionary<string, string> fields)> posts = new List<(string, Dictionary<string, string>)>();

		public GameServer()
		{
			root = Path.Combine(AppContext.BaseDirectory, "Server", "www");
			listener.Start();
			Task.Run(Accept);
		}

		public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

		/// <summary>The proxy setting that sends requests here.</summary>
		public IWebProxy Proxy { get { return new WebProxy("http://127.0.0.1:" + Port); } }

		/// <summary>While set, every request is answered 500.</summary>
		public bool Failing { get; set; }

		/// <summary>Every URL asked for, in order.</summary>
		public List<string> Requests
		{
			get { lock (requests) return requests.ToList(); }
		}

		/// <summary>Every POST: its path and its form fields.</summary>
		public List<(string path, Dictionary<string, string> fields)> Posts
		{
			get { lock (posts) return posts.ToList(); }
		}

		public void Dispose() { listener.Stop(); }

		async Task Accept()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return;
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			using (var stream = client.GetStream())
			{
				var head = new List<byte>();
				while (head.Count < 4 || !(head[head.Count - 4] == '\r' && head[head.Count - 3] == '\n' && head[head.Count - 2] == '\r' && head[head.Count - 1] == '\n'))
				{
					int b = stream.ReadByte();
					if (b < 0) return;
					head.Add((byte)b);
				}
				var lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
				var request = lines[0].Split(' ');
				var headers = lines.Skip(1).Where(l => l.Contains(':')).ToDictionary(l => l.Substring(0, l.IndexOf(':')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf(':') + 1).Trim());
				var body = new byte[headers.TryGetValue("content-length", out var length) ? int.Parse(length) : 0];
				for (int read = 0; read < body.Length;)
				{
					int n = stream.Read(body, read, body.Length - read);
					if (n <= 0) break;
					read += n;
				}
				Uri uri = request[1].StartsWith("/") ? new Uri("http://" + headers["host"] + request[1]) : new Uri(request[1]);
				lock (requests) requests.Add(uri.ToString());
				if (request[0] == "POST")
				{
					var fields = Encoding.UTF8.GetString(body).Split('&', StringSplitOptions.RemoveEmptyEntries)
						.Select(f => f.Split('=')).ToDictionary(f => WebUtility.UrlDecode(f[0]), f => f.Length > 1 ? WebUtility.UrlDecode(f[1]) : "");
					lock (posts) posts.Add((uri.AbsolutePath, fields));
				}
				string file = Path.Combine(root, string.Join("/", uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries)));
				if (Failing)
					Answer(stream, "500 Internal Server Error", new byte[0]);
				else if (Hosts.Contains(uri.Host) && File.Exists(file))
					Answer(stream, "200 OK", File.ReadAllBytes(file));
				else
					Answer(stream, "404 Not Found", new byte[0]);
			}
		}

		static void Answer(Stream stream, string status, byte[] content)
		{
			var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(head, 0, head.Length);
			stream.Write(content, 0, content.Length);
		}
	}
}
