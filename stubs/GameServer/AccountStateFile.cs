// Game server stand-in: the accounts kept across runs in a readable JSON file (GameServerHost.StateFile).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
	/// <summary>
	/// The state file: every account with its login id, user idx and data (the seed's layout).
	/// Sessions are not kept: a login after a restart starts a new one.
	/// </summary>
	public class AccountStateFile
	{
		public class Entry
		{
			public string LoginId { get; set; }
			public long UserIdx { get; set; }
			public AccountSeed Data { get; set; }
		}

		public List<Entry> Accounts { get; set; } = new List<Entry>();

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			PropertyNameCaseInsensitive = true,
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
			WriteIndented = true,
		};

		/// <summary>The accounts in the file; none when it doesn't exist yet.</summary>
		public static AccountStateFile Load(string path)
		{
			if (!File.Exists(path))
				return new AccountStateFile();
			return JsonSerializer.Deserialize<AccountStateFile>(File.ReadAllText(path), Options) ?? new AccountStateFile();
		}

		public string ToJson()
		{
			return JsonSerializer.Serialize(this, Options);
		}

		/// <summary>Writes the text through a temporary file, so a stopped process leaves the old or the new file whole.</summary>
		public static void Write(string path, string json)
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, json);
			File.Move(tmp, path, true);
		}
	}
}
