// Game server stand-in: the region check, the CDN version list and the patch files over HTTP/1.1 on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// A small HTTP/1.1 server (GET only, one request per connection) for what GameLaunchTool and
	/// PatchMgr fetch: mcc/mcc_check_v2.php, version/version.gvs and the files under PatchPath.
	/// </summary>
	public class CdnServer
	{
		/// <summary>The patch folder, given to the client as version.gvs cdn_url (PatchURL ends with it).</summary>
		public const string PatchPath = "/patch/";

		readonly GameServerHost _host;
		TcpListener _listener;
		Thread _thread;
		volatile bool _running;

		public int Port { get; private set; }

		public CdnServer(GameServerHost host)
		{
			_host = host;
		}

		public void Start(int port)
		{
			_listener = new TcpListener(IPAddress.Loopback, port);
			_listener.Start();
			Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_running = true;
			_thread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.Http" };
			_thread.Start();
		}

		public void Stop()
		{
			_running = false;
			try { _listener?.Stop(); } catch (Exception) { }
		}

		void AcceptLoop()
		{
			while (_running)
			{
				TcpClient client;
				try { client = _listener.AcceptTcpClient(); }
				catch (Exception) { break; }
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					client.ReceiveTimeout = 10000;
					NetworkStream stream = client.GetStream();
					string head = ReadHead(stream);
					if (head == null)
						return;
					string[] requestLine = head.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
					if (requestLine.Length < 2)
					{
						Write(stream, 400, "Bad Request", "text/plain", Encoding.UTF8.GetBytes("bad request"));
						return;
					}
					string method = requestLine[0];
					string target = requestLine[1];
					string path = target;
					int q = target.IndexOf('?');
					if (q >= 0)
						path = target.Substring(0, q);

					string contentType = null;
					byte[] body = method == "GET" || method == "HEAD" ? Route(Uri.UnescapeDataString(path), out contentType) : null;
					if (body == null)
					{
						_host.Log("http " + method + " " + target + " -> 404");
						Write(stream, 404, "Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
						return;
					}
					_host.Log("http " + method + " " + target + " -> 200 (" + body.Length + " bytes)");
					Write(stream, 200, "OK", contentType, method == "HEAD" ? null : body, body.Length);
				}
				catch (Exception e)
				{
					_host.Log("http error: " + e.Message);
				}
			}
		}

		byte[] Route(string path, out string contentType)
		{
			contentType = "application/octet-stream";
			if (path == "/mcc/mcc_check_v2.php")
			{
				contentType = "text/xml; charset=utf-8";
				return Encoding.UTF8.GetBytes(_host.Branch.RegionCheckXml());
			}
			if (path == "/version/version.gvs")
			{
				contentType = "application/json; charset=utf-8";
				return Encoding.UTF8.GetBytes(_host.Branch.VersionGvsJson());
			}
			if (path.StartsWith(PatchPath, StringComparison.Ordinal))
			{
				string name = path.Substring(PatchPath.Length);
				if (name == "AssetList.json")
				{
					contentType = "application/json; charset=utf-8";
					return Encoding.UTF8.GetBytes(_host.Branch.AssetListJson());
				}
				if (name == "gamedata_version.json")
				{
					contentType = "application/json; charset=utf-8";
					return Encoding.UTF8.GetBytes(_host.Branch.GameDataVersionJson());
				}
				return _host.Branch.ReadPatchFile(name);
			}
			return null;
		}

		static string ReadHead(NetworkStream stream)
		{
			var sb = new StringBuilder();
			byte[] one = new byte[1];
			while (sb.Length < 16384)
			{
				int n = stream.Read(one, 0, 1);
				if (n <= 0)
					return null;
				sb.Append((char)one[0]);
				if (sb.Length >= 4 && sb[sb.Length - 1] == '\n' && sb[sb.Length - 2] == '\r' && sb[sb.Length - 3] == '\n' && sb[sb.Length - 4] == '\r')
					return sb.ToString();
			}
			return null;
		}

		static void Write(NetworkStream stream, int status, string reason, string contentType, byte[] body, int length = -1)
		{
			if (length < 0)
				length = body == null ? 0 : body.Length;
			string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
				+ "Content-Type: " + contentType + "\r\n"
				+ "Content-Length: " + length + "\r\n"
				+ "Connection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			stream.Write(h, 0, h.Length);
			if (body != null)
				stream.Write(body, 0, body.Length);
			stream.Flush();
		}
	}
}
