// Game server stand-in: the game's own tables, read by the game's DataMgr from the data file the server hands out.
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GameServer
{
	/// <summary>DataMgr with the whole lists the server's answers walk through at hand.</summary>
	public class ServerTables : DataMgr
	{
		public List<ActiveSkillData> ActiveSkills { get { return _activeSkillDataTable; } }
		public List<PassiveSkillData> PassiveSkills { get { return _passiveSkillDataTable; } }
		public List<EXPData> Levels { get { return _expDataTable; } }
		public List<EventData> Events { get { return _eventDataTable; } }
		public List<EquipItemData> Equips { get { return _equipItemDataTable; } }
		public List<RandomOptionData> RandomOptions { get { return _randomOptionDataTable; } }
		public List<MerchantData> Merchants { get { return _merchantDataTable; } }
		public List<MineData> Mines { get { return _mineDataTable; } }

		public static ServerTables Read(string dataDir)
		{
			var tables = new ServerTables();
			byte[] bytes = File.ReadAllBytes(Path.Combine(dataDir, "GameData.bytes"));
			typeof(DataMgr).GetMethod("readGameData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tables, new object[] { bytes, null });
			return tables;
		}
	}

	public partial class GameHandlers
	{
		ServerTables _tables;

		/// <summary>The game's tables, read once from the data folder the server hands out.</summary>
		ServerTables Tables
		{
			get
			{
				if (_tables == null)
					_tables = ServerTables.Read(_host.DataDir);
				return _tables;
			}
		}
	}
}
