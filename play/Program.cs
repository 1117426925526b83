// The start: does the engine's part (first scene, frames) with the server stand-ins on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using GameServer;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int frames = 3000;
			for (int i = 0; i + 1 < args.Length; i++)
				if (args[i] == "--frames")
					frames = int.Parse(args[i + 1]);

			// the server's accounts are kept beside the game's own files, so the next start finds the same account
			string state = System.IO.Path.Combine(Application.persistentDataPath, "gameserver-accounts.json");
			using (var server = new GameServerHost(stateFile: state))
			{
				server.Start();
				Boot(server);
				var driver = new Driver();
				int n = 0;
				while (n < frames)
				{
					n++;
					bool running = EngineHost.Frame();
					driver.Update();
					if (!running)
						break;
				}
				Console.WriteLine("[Play] stopped after " + n + " frames in scene " + Application.loadedLevelName);
			}
			return 0;
		}

		static bool _attached;

		/// <summary>Writes the settings the game reads, hands the engine its scenes and loads the first one.</summary>
		public static void Boot(GameServerHost server)
		{
			PlayerPrefs.SetString("GameServer_IP", GameServerHost.Address);
			PlayerPrefs.SetInt("GameServer_Port", server.TcpPort);
			PlayerPrefs.SetString("CDNServer_URL", server.CdnRoot);
			PlayerPrefs.Save();

			var scenes = EngineHost.Scenes;
			scenes["Start"] = new[] { typeof(Logo), typeof(GameLaunchTool) };
			scenes["Title"] = new[] { typeof(UITitle) };
			scenes["loading"] = Type.EmptyTypes;
			foreach (string lobby in new[] { "Lobby_forest", "Lobby_stone", "Lobby_ruined", "Lobby_lava", "Lobby_desert" })
				scenes[lobby] = new[] { typeof(LobbyMgr) };
			ScreenLog.Shown.Clear();
			if (!_attached)
			{
				_attached = true;
				ScreenLog.Attach();
				EngineHost.SceneLoaded += name =>
				{
					Console.WriteLine("[Play] scene " + name);
					AddStageScenes();
				};
			}
			EngineHost.LoadScene("Start");
		}

		/// <summary>Stage scenes are named by the data (BackGroundScene_Name of the stage, dungeon, tower and world boss rows): each holds InGameMain.</summary>
		static void AddStageScenes()
		{
			foreach (string table in new[] { "_stageDataTable", "_dungeonDataTable", "_infiniteTowerDataTable", "_worldBossDataTable" })
			{
				var rows = (System.Collections.IEnumerable)typeof(DataMgr).GetField(table, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Singleton<DataMgr>.Inst);
				foreach (object row in rows)
					EngineHost.Scenes[(string)row.GetType().GetField("BackGroundScene_Name").GetValue(row)] = new[] { typeof(InGameMain) };
			}
		}
	}

	/// <summary>Logs each page and popup as it comes into view.</summary>
	public static class ScreenLog
	{
		public static readonly List<string> Shown = new List<string>();

		public static void Attach()
		{
			EngineHost.Enabled += behaviour =>
			{
				if (behaviour is BasePage || behaviour is BasePopup)
				{
					Shown.Add(behaviour.GetType().Name);
					Console.WriteLine("[Play] screen " + behaviour.GetType().Name);
				}
			};
		}
	}
}
