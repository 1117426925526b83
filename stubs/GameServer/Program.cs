// Game server stand-in: the console program (ports from the command line or the environment).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		const string Usage =
			"GameServer (stand-in for the game's servers, 127.0.0.1 only)\n" +
			"  --http-port N   HTTP branch/CDN port     (env GAMESERVER_HTTP_PORT, default 0 = free port)\n" +
			"  --tcp-port N    TCP lobby port            (env GAMESERVER_TCP_PORT, default 0 = free port)\n" +
			"  --game-port N   TCP game server port <= 32767 (env GAMESERVER_GAME_PORT, default 0 = free port)\n" +
			"  --account FILE  seed account              (env GAMESERVER_ACCOUNT, default account.json beside the program)\n" +
			"  --data DIR      GameData.bytes/StringData.bytes folder (env GAMESERVER_DATA_DIR)\n" +
			"  --state FILE    keep the accounts in this JSON file across runs (env GAMESERVER_STATE, default none)\n" +
			"  --exit-on-stdin-close  also stop when standard input closes (for a parent process)\n" +
			"Runs until Ctrl+C (or SIGTERM).";

		public static int Main(string[] args)
		{
			int httpPort = EnvInt("GAMESERVER_HTTP_PORT");
			int tcpPort = EnvInt("GAMESERVER_TCP_PORT");
			int gamePort = EnvInt("GAMESERVER_GAME_PORT");
			string account = Environment.GetEnvironmentVariable("GAMESERVER_ACCOUNT");
			string data = Environment.GetEnvironmentVariable("GAMESERVER_DATA_DIR");
			string state = Environment.GetEnvironmentVariable("GAMESERVER_STATE");
			bool stdinWatch = false;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--http-port": httpPort = int.Parse(value); i++; break;
					case "--tcp-port": tcpPort = int.Parse(value); i++; break;
					case "--game-port": gamePort = int.Parse(value); i++; break;
					case "--account": account = value; i++; break;
					case "--data": data = value; i++; break;
					case "--state": state = value; i++; break;
					case "--exit-on-stdin-close": stdinWatch = true; break;
					default:
						Console.Error.WriteLine(Usage);
						return args[i] == "--help" || args[i] == "-h" ? 0 : 2;
				}
			}

			var host = new GameServerHost(httpPort, tcpPort, gamePort, string.IsNullOrEmpty(account) ? null : account, string.IsNullOrEmpty(data) ? null : data, string.IsNullOrEmpty(state) ? null : state);
			host.Start();
			// One line a parent process can read the ports from.
			Console.WriteLine("READY http=" + host.HttpPort + " tcp=" + host.TcpPort + " game=" + host.GamePort);
			Console.Out.Flush();

			var done = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
			if (stdinWatch)
			{
				var stdin = new Thread(() =>
				{
					try { while (Console.In.ReadLine() != null) { } }
					catch (Exception) { }
					done.Set();
				}) { IsBackground = true };
				stdin.Start();
			}

			done.Wait();
			host.Stop();
			return 0;
		}

		static int EnvInt(string name)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? 0 : int.Parse(v);
		}
	}
}
