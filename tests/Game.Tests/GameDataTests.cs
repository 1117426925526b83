using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The shipped data files, read as the game reads them, and the rules they rest on.</summary>
[Collection("Game")]
public class GameDataTests
{
	/// <summary>Resets the game's statics and the engine over a new empty persistent folder, so DataLoad finds no downloaded file there.</summary>
	static string FreshPersistentFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
		GameStatics.Reset();
		EngineHost.Reset();
		return dir;
	}

	[Fact]
	public void DataLoad_WithoutDownloadedFiles_ReadsTheShippedTablesFromResources()
	{
		FreshPersistentFolder();
		DataMgr data = Singleton<DataMgr>.Inst;
		data.DataLoad();

		Assert.Equal("Checking server info", data.GetStringNameData(100101));

		PCData pc = data.GetPCData(CHARACTERCLASS.LAMBAST);
		Assert.Equal(101, pc.Index);

		SpotData spot = data.GetSpotData(pc.StartSpotIndex);
		StageData stage = data.GetStageData(spot.MainStageIndex);
		Assert.Equal(10101, stage.Index);
		// Same, not Equal: the stage lookup must give back the very spot object that GetSpotData
		// gave.
		Assert.Same(spot, data.GetSpotDataByStage(stage.Index));

		EquipItemData sword = data.GetEquipItemData(110011000);
		Assert.Equal(CHARACTERCLASS.LAMBAST, sword.CharacterClass);
		Assert.Equal(ITEMTYPE.EQUIPMENT, sword.ItemType);

		Assert.Equal(100.0, data.GetFormulaValue(FORMULA.FACTOR_ARMOR));
		Assert.Equal(100f, data.Factor_Armor);
	}

	[Fact]
	public void DataLoad_PrefersTheDownloadedFile_AndKeepsWhatWasReadBeforeItBreaksOff()
	{
		string dir = FreshPersistentFolder();
		byte[] shipped = Resources.Load<TextAsset>("GameData/GameData").bytes;
		// Cut the downloaded copy in the middle of the Stage category's first row.
		int stageAt = IndexOf(shipped, Encoding.UTF8.GetBytes("\u0005Stage"));
		// DataLoad looks for a downloaded GameData.bytes under this path in the persistent folder.
		string gameData = Path.Combine(dir, "assetbundles/assets/resources/gamedata");
		Directory.CreateDirectory(gameData);
		// The test takes 20 bytes past the marker to fall inside the first Stage row.
		File.WriteAllBytes(Path.Combine(gameData, "GameData.bytes"), shipped[..(stageAt + 20)]);

		DataMgr data = Singleton<DataMgr>.Inst;
		data.DataLoad();

		// Rows read before the break stay loaded: the spot is there and the stage row is not.
		Assert.NotNull(data.GetSpotData(1301010000));
		Assert.Null(data.GetStageData(10101));
		Assert.Equal("Checking server info", data.GetStringNameData(100101));
	}

	[Fact]
	public void BannedWords_FindAWordInsideALongerName_AndPassACleanOne()
	{
		FreshPersistentFolder();
		BannedWords words = Singleton<DataMgr>.Inst.BannedWords;
		words.ReadAllFiles();

		Assert.True(words.IsBannedWordContain("xXBadWordXx"));
		Assert.False(words.IsBannedWordContain("GameMast3r"));
	}

	static int IndexOf(byte[] data, byte[] part)
	{
		// The bound keeps the last compared span inside the array; a missing marker throws rather
		// than letting the file be cut at a bad offset.
		for (int i = 0; i + part.Length <= data.Length; i++)
			if (data.AsSpan(i, part.Length).SequenceEqual(part))
				return i;
		throw new InvalidOperationException("not found");
	}
}
