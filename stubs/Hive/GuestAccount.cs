// Stand-in for the Hive SDK's sign-in store: a local account whose ids are made on this machine and kept in a file.
using System;
using System.IO;
using Newtonsoft.Json;

namespace C2SModule
{
	/// <summary>
	/// Kept in hive_account.json in the persistent data folder, so a later start signs in as the
	/// same account. LoginType is "guest" or "platform" while signed in, null after a logout.
	/// </summary>
	internal class GuestAccount
	{
		public const string FileName = "hive_account.json";

		public string DID;
		public string VID;
		public string UID;
		public string LoginType;

		internal static string FilePath
		{
			get { return Path.Combine(PersistentFolder(), FileName); }
		}

		static string PersistentFolder()
		{
			string folder = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
			if (string.IsNullOrEmpty(folder))
				folder = Path.Combine(Path.GetTempPath(), "game-persistent");
			Directory.CreateDirectory(folder);
			return folder;
		}

		internal static GuestAccount Load()
		{
			GuestAccount account = null;
			if (File.Exists(FilePath))
				account = JsonConvert.DeserializeObject<GuestAccount>(File.ReadAllText(FilePath));
			if (account == null)
				account = new GuestAccount();
			if (string.IsNullOrEmpty(account.DID))
			{
				account.DID = NewId();
				account.Save();
			}
			return account;
		}

		internal void Save()
		{
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(this, Formatting.Indented));
		}

		/// <summary>A decimal id of 15 digits from a random number made on this machine.</summary>
		internal static string NewId()
		{
			return (100000000000000L + Random.Shared.NextInt64(900000000000000L)).ToString();
		}

		internal static string NewSessionToken()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
