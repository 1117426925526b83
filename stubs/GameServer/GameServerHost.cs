// Game server stand-in: starts the HTTP branch/CDN server, the TCP lobby and the TCP game server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	/// <summary>
	/// The servers the game talks to, for tests (in-process) and for Program (as a console program):
	/// <code>
	/// var s = new GameServerHost(httpPort: 0, tcpPort: 0);   // 0 = pick a free port
	/// s.Start();
	/// // PlayerPrefs GameServer_IP = "127.0.0.1", GameServer_Port = s.TcpPort, CDNServer_URL = s.CdnRoot
	/// s.Stop();
	/// </code>
	/// With StateFile set (before Start) the accounts are read from that file at Start and written
	/// back after each request that changed one, so a later run knows the same logins.
	/// TcpPort is the "lobby" the client is configured with (NetModule.ServerPort); it answers the
	/// version check with GamePort, where the game server answers everything else.
	/// </summary>
	public class GameServerHost : IDisposable
	{
		/// <summary>The only address listened on and handed out.</summary>
		public const string Address = "127.0.0.1";

		readonly int _httpPort;
		readonly int _tcpPort;
		readonly int _gamePort;
		readonly string _accountFile;
		CdnServer _http;
		PacketServer _lobby;
		PacketServer _game;
		AccountSeed _seed;
		readonly Dictionary<string, Account> _byLoginId = new Dictionary<string, Account>();
		readonly Dictionary<long, Account> _byUserIdx = new Dictionary<long, Account>();
		/// <summary>Players are numbered above the ids the client gives others: system senders (100 or less, UIPopupPost) and the player's own characters as searchers (101-103, UISearchMap).</summary>
		long _nextUserIdx = 1001;
		string _savedState;

		/// <summary>Held while a request is answered; take it to look at accounts from a test.</summary>
		public readonly object Sync = new object();
		/// <summary>Chat lines Chat_GetMessage hands out (oldest first).</summary>
		public readonly List<ChatMessage> Chat = new List<ChatMessage>();
		public readonly BranchFiles Branch;
		/// <summary>Where log lines go (the console by default).</summary>
		public Action<string> Logger = line => Console.WriteLine(line);

		/// <summary>
		/// Optional JSON file that keeps the accounts across runs (null: accounts live in memory only).
		/// Read at Start (a missing file is an empty one), written after each request that changed an
		/// account and at Stop. Set it before Start.
		/// </summary>
		public string StateFile { get; set; }

		/// <summary>The folder GameData.bytes and StringData.bytes are served from.</summary>
		public string DataDir { get; private set; }
		public int HttpPort { get { return _http != null ? _http.Port : 0; } }
		public int TcpPort { get { return _lobby != null ? _lobby.Port : 0; } }
		public int GamePort { get { return _game != null ? _game.Port : 0; } }
		/// <summary>"127.0.0.1:&lt;HttpPort&gt;", the value of PlayerPrefs CDNServer_URL.</summary>
		public string CdnRoot { get { return Branch.CdnRoot; } }
		/// <summary>The patch URL the client ends up with (GlobalConst.PatchURL).</summary>
		public string PatchUrl { get { return "http://" + CdnRoot + CdnServer.PatchPath; } }

		/// <param name="httpPort">HTTP port (0: any free port).</param>
		/// <param name="tcpPort">lobby port (0: any free port).</param>
		/// <param name="gamePort">game server port, at most 32767 (0: a free one in 20000-32767).</param>
		/// <param name="accountFile">the seed account (default: account.json beside the program).</param>
		/// <param name="dataDir">the game data folder (default: the game's Resources/GameData).</param>
		/// <param name="stateFile">the accounts' state file (StateFile; default none).</param>
		public GameServerHost(int httpPort = 0, int tcpPort = 0, int gamePort = 0, string accountFile = null, string dataDir = null, string stateFile = null)
		{
			StateFile = stateFile;
			_httpPort = httpPort;
			_tcpPort = tcpPort;
			_gamePort = gamePort;
			_accountFile = accountFile ?? Path.Combine(AppContext.BaseDirectory, "account.json");
			DataDir = dataDir ?? FindDataDir();
			Branch = new BranchFiles(this);
		}

		public void Start()
		{
			_seed = AccountSeed.Load(_accountFile);
			LoadState();
			var handlers = new GameHandlers(this);
			_game = new PacketServer(this, "game");
			handlers.RegisterGame(_game);
			_game.Start(_gamePort, true);
			_lobby = new PacketServer(this, "lobby");
			handlers.RegisterLobby(_lobby);
			_lobby.Start(_tcpPort, false);
			_http = new CdnServer(this);
			_http.Start(_httpPort);
			Log("game server stand-in: http " + Address + ":" + HttpPort + ", lobby tcp " + TcpPort + ", game tcp " + GamePort + ", data " + DataDir);
		}

		public void Stop()
		{
			_http?.Stop();
			_lobby?.Stop();
			_game?.Stop();
			lock (Sync)
				SaveState();
		}

		public void Dispose()
		{
			Stop();
		}

		public void Log(string line)
		{
			Action<string> logger = Logger;
			if (logger != null)
				logger("[GameServer] " + line);
		}

		// ---- accounts (callers hold Sync) ----

		/// <summary>The account of this login id, made from the seed on its first login, with a new session.</summary>
		public Account Login(string loginId, out bool isNew)
		{
			Account a;
			isNew = !_byLoginId.TryGetValue(loginId, out a);
			if (isNew)
			{
				a = new Account(loginId, _nextUserIdx++, _seed);
				_byLoginId[loginId] = a;
				_byUserIdx[a.UserIdx] = a;
			}
			// A new login replaces the session: the one before it is no longer valid.
			a.SessionKey = Guid.NewGuid().ToString("N");
			a.NextRequestSeq = 1;
			a.ResponseSeq = 1;
			return a;
		}

		public Account FindAccount(long userIdx)
		{
			Account a;
			return _byUserIdx.TryGetValue(userIdx, out a) ? a : null;
		}

		/// <summary>Every account.</summary>
		public IEnumerable<Account> Accounts { get { return _byUserIdx.Values; } }

		public Account FindAccountByLoginId(string loginId)
		{
			Account a;
			return loginId != null && _byLoginId.TryGetValue(loginId, out a) ? a : null;
		}

		public bool IsNameTaken(string name, Account except)
		{
			foreach (Account a in _byUserIdx.Values)
				if (a != except && a.Data.Name == name)
					return true;
			return false;
		}

		// ---- state file (callers hold Sync) ----

		void LoadState()
		{
			if (string.IsNullOrEmpty(StateFile))
				return;
			AccountStateFile state = AccountStateFile.Load(StateFile);
			foreach (AccountStateFile.Entry e in state.Accounts)
			{
				var a = new Account(e.LoginId, e.UserIdx, e.Data);
				_byLoginId[a.LoginId] = a;
				_byUserIdx[a.UserIdx] = a;
				_nextUserIdx = Math.Max(_nextUserIdx, a.UserIdx + 1);
			}
			_savedState = state.ToJson();
			Log("accounts: " + state.Accounts.Count + " read from " + StateFile);
		}

		/// <summary>Writes the accounts to StateFile when they differ from what was last written.</summary>
		public void SaveState()
		{
			if (string.IsNullOrEmpty(StateFile) || _savedState == null) // not started: nothing read, nothing to write
				return;
			var state = new AccountStateFile();
			foreach (Account a in _byUserIdx.Values)
				state.Accounts.Add(new AccountStateFile.Entry { LoginId = a.LoginId, UserIdx = a.UserIdx, Data = a.Data });
			string json = state.ToJson();
			if (json == _savedState)
				return;
			AccountStateFile.Write(StateFile, json);
			_savedState = json;
		}

		static string FindDataDir()
		{
			string env = Environment.GetEnvironmentVariable("GAMESERVER_DATA_DIR");
			if (!string.IsNullOrEmpty(env))
				return env;
			string copied = Path.Combine(AppContext.BaseDirectory, "Resources", "GameData");
			if (Directory.Exists(copied))
				return copied;
			// Run from the source tree: look for src/Resources/GameData above the program.
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			{
				string src = Path.Combine(d.FullName, "src", "Resources", "GameData");
				if (Directory.Exists(src))
					return src;
			}
			return copied;
		}
	}
}
