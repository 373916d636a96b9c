// Stand-in for the game's media server and its backend server (outside services, not here): a tiny HTTP/1.1 server on
// 127.0.0.1 serving one folder. GET/HEAD answer the file at the path. POST answers the backend's paths from files it serves:
//   .../data/select          (directory, file)   -> FOLDER/.../data/DIRECTORY/FILE
//   .../localization/select  (locale)            -> FOLDER/.../localization/LOCALE.json
//   .../support/mail         (name, emailaddress, message, gamestate) -> logged, answers {"sent":true}
// any other POST answers the file at its path; a folder's path answers its index.html. A missing file is 404. Every request is logged and kept in Requests.
// Use: MediaServer.Start(folder) -> port (free port), Stop(); or `dotnet run --project stubs/MediaServer -- FOLDER PORT`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class MediaServer
{
	public sealed class Request
	{
		public string Method, Path;
		public Dictionary<string, string> Form;
		public int Status;
		public override string ToString() => Method + " " + Path + " " + Status;
	}

	private static TcpListener listener;
	private static string root;
	private static readonly List<Request> requests = new List<Request>();

	public static bool Log = true;

	public static Request[] Requests { get { lock (requests) return requests.ToArray(); } }

	public static int Start(string folder, int port = 0)
	{
		Stop();
		root = Path.GetFullPath(folder);
		lock (requests) requests.Clear();
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		var l = listener;
		Task.Run(() => Accept(l));
		return ((IPEndPoint)l.LocalEndpoint).Port;
	}

	public static void Stop()
	{
		listener?.Stop();
		listener = null;
	}

	public static void Main(string[] args)
	{
		if (args.Length < 1) { Console.Error.WriteLine("usage: MediaServer FOLDER [PORT]"); Environment.Exit(2); }
		int port = Start(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
		Console.WriteLine("MediaServer serving " + root + " on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	private static async Task Accept(TcpListener l)
	{
		while (true)
		{
			TcpClient c;
			try { c = await l.AcceptTcpClientAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(() => Serve(c));
		}
	}

	private static void Serve(TcpClient c)
	{
		using (c)
		using (var s = c.GetStream())
		{
			try
			{
				string head = ReadHead(s);
				if (head == null) return;
				string[] lines = head.Split("\r\n");
				string[] first = lines[0].Split(' ');
				var headers = lines.Skip(1).Where(x => x.Contains(':'))
					.ToDictionary(x => x.Substring(0, x.IndexOf(':')).Trim(), x => x.Substring(x.IndexOf(':') + 1).Trim(), StringComparer.OrdinalIgnoreCase);
				int len = headers.TryGetValue("Content-Length", out var cl) ? int.Parse(cl) : 0;
				var body = new byte[len];
				for (int got = 0; got < len;)
				{
					int n = s.Read(body, got, len - got);
					if (n <= 0) break;
					got += n;
				}
				var req = new Request { Method = first[0], Path = Uri.UnescapeDataString(first[1].Split('?')[0]), Form = ParseForm(Encoding.UTF8.GetString(body)) };
				byte[] answer = Answer(req);
				if (Log) Console.WriteLine("MediaServer: " + req + (req.Form.Count > 0 ? " " + string.Join("&", req.Form.Select(f => f.Key + "=" + f.Value)) : ""));
				lock (requests) requests.Add(req);
				string reason = req.Status == 200 ? "OK" : req.Status == 404 ? "Not Found" : "Bad Request";
				string h = "HTTP/1.1 " + req.Status + " " + reason + "\r\nContent-Length: " + answer.Length
					+ "\r\nContent-Type: " + ContentType(req.Path) + "\r\nConnection: close\r\n\r\n";
				s.Write(Encoding.ASCII.GetBytes(h));
				if (req.Method != "HEAD") s.Write(answer);
			}
			catch (Exception) { }
		}
	}

	private static byte[] Answer(Request req)
	{
		string p = req.Path, file = p;
		string F(string k) => req.Form.TryGetValue(k, out var v) ? v : string.Empty;
		if (req.Method == "POST")
		{
			if (p.EndsWith("/data/select")) file = Combine(p.Substring(0, p.Length - "/select".Length), F("directory"), F("file"));
			else if (p.EndsWith("/localization/select")) file = Combine(p.Substring(0, p.Length - "/select".Length), F("locale") + ".json");
			else if (p.EndsWith("/support/mail")) { req.Status = 200; return Encoding.UTF8.GetBytes("{\"sent\":true}"); }
		}
		string full = Path.GetFullPath(Path.Combine(root, file.TrimStart('/')));
		if (Directory.Exists(full)) full = Path.Combine(full, "index.html");
		if ((full == root || full.StartsWith(root + Path.DirectorySeparatorChar)) && File.Exists(full))
		{
			req.Status = 200;
			return File.ReadAllBytes(full);
		}
		req.Status = 404;
		return Encoding.UTF8.GetBytes("Not Found");
	}

	private static string Combine(params string[] parts) => string.Join("/", parts.Where(x => x.Length > 0));

	private static string ReadHead(Stream s)
	{
		var sb = new StringBuilder();
		int b;
		while ((b = s.ReadByte()) >= 0)
		{
			sb.Append((char)b);
			if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n")
				return sb.ToString(0, sb.Length - 4);
		}
		return null;
	}

	private static Dictionary<string, string> ParseForm(string body)
	{
		var form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int eq = pair.IndexOf('=');
			string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? string.Empty : pair.Substring(eq + 1);
			form[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
		}
		return form;
	}

	private static string ContentType(string path)
	{
		switch (Path.GetExtension(path).ToLowerInvariant())
		{
			case ".json": return "application/json";
			case ".mp4": return "video/mp4";
			case ".mp3": return "audio/mpeg";
			case ".wav": return "audio/wav";
			case ".png": return "image/png";
			case ".jpg": return "image/jpeg";
			case ".txt": return "text/plain";
			default: return "application/octet-stream";
		}
	}
}
