/*
 * Loads banned-word lists into one shared character tree, then checks or masks text against it.
 * ReadAllFiles must run first, because _bannedWordsTable is null until it builds the tree.
 * IsBannedWordContain reports a match anywhere in the text, while CheckBannedWord stars out each
 * matched range. Both lowercase the input; when isLikeType holds they strip spaces and allow
 * matches at any position, and otherwise CheckBannedWord only masks whole space-delimited words.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class BannedWords
{
	/// <summary>
	/// Each key maps a character to a list of child nodes. A child whose Dic is null marks the end
	/// of a word and is only ever placed at index 0; every other child has its own dictionary. For
	/// example, the words "ab" and "ac" give root['a'] = [node{b}, node{c}].
	/// </summary>
	public class BannedWord
	{
		public Dictionary<char, List<BannedWord>> Dic;
	}

	private const string _basePath = "GameData/BannedWords/";
	private BannedWord _bannedWordsTable;
	private List<SystemLanguage> _multiLangList = new List<SystemLanguage>();

	public BannedWords()
	{
	}

	/// <summary>
	/// The existing root is reused but cleared, so a second call rebuilds the tree instead of
	/// adding duplicates. Every language file merges into the same tree, and any asset that fails
	/// to load is logged and skipped.
	/// </summary>
	public void ReadAllFiles()
	{
		if (_bannedWordsTable == null)
		{
			_bannedWordsTable = new BannedWord();
		}
		if (_bannedWordsTable.Dic == null)
		{
			_bannedWordsTable.Dic = new Dictionary<char, List<BannedWord>>();
		}
		else
		{
			_bannedWordsTable.Dic.Clear();
		}
		readMultiLangInfo();
		string encodingPath = "assets/resources/gamedata/bannedwords";
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_eng"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_cn"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_ct"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_de"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_es"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_fr"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_id"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_jp"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_kor"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_pt"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_ru"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_th"), ".txt", false, AssetBundleGroup.Normal));
		addBannedWordsToDic(AssetBundleMgr.LoadAsset<TextAsset>(encodingPath, Text.Str(_basePath, "ban_vn"), ".txt", false, AssetBundleGroup.Normal));
	}

	private void readMultiLangInfo()
	{
		if (_multiLangList == null)
		{
			_multiLangList = new List<SystemLanguage>();
		}
		else
		{
			_multiLangList.Clear();
		}
		string tempString = PlayerPrefs.GetString("Key_Multi_Language");
		if (string.IsNullOrEmpty(tempString))
		{
			return;
		}
		string[] langArray = tempString.Split(new char[]
		{
			','
		});
		for (int i = 0; i < langArray.Length; i++)
		{
			if (!string.IsNullOrEmpty(langArray[i]))
			{
				_multiLangList.Add(Util.ParseEnum<SystemLanguage>(langArray[i]));
			}
		}
	}

	private void addBannedWordsToDic(TextAsset textAsset)
	{
		if (textAsset == null)
		{
			Debug.Log("##[Info] Fail addBannedWordsToDic");
			return;
		}
		// Splitting on both '\r' and '\n' turns each CRLF into an empty entry, which is skipped
		// below. Words are stored lowercased to match the lowercased input.
		string[] array = textAsset.text.Split(new char[]
		{
			'\r',
			'\n'
		});
		for (int i = 0; i < array.Length; i++)
		{
			if (!string.IsNullOrEmpty(array[i]))
			{
				createBannedWordDic(_bannedWordsTable, array[i].ToLower());
			}
		}
	}

	private string setBannedWord(string str, bool isTypeLike)
	{
		str = str.ToLower();
		if (isTypeLike)
		{
			str = str.Replace(" ", string.Empty);
		}
		return str;
	}

	/// <summary>
	/// Inserts str one character per tree level, recursing on the rest; str must be non-empty. A
	/// last character gets a terminal only when its key is new, which keeps terminals at index 0.
	/// For example, inserting "a" and then "ab" gives root['a'] = [terminal, node{b: [terminal]}].
	/// </summary>
	private void createBannedWordDic(BannedWord bannedWord, string str)
	{
		if (str.Length <= 1)
		{
			if (!bannedWord.Dic.ContainsKey(str[0]))
			{
				List<BannedWord> newList = new List<BannedWord>();
				bannedWord.Dic.Add(str[0], newList);
				bannedWord.Dic[str[0]].Add(new BannedWord());
				bannedWord.Dic[str[0]][0].Dic = null;
			}
			return;
		}
		int dicDicFirstIndex = 0;
		if (!bannedWord.Dic.ContainsKey(str[0]))
		{
			List<BannedWord> list = new List<BannedWord>();
			bannedWord.Dic.Add(str[0], list);
			bannedWord.Dic[str[0]].Add(new BannedWord());
			bannedWord.Dic[str[0]][0].Dic = new Dictionary<char, List<BannedWord>>();
		}
		else if (bannedWord.Dic[str[0]][0].Dic == null)
		{
			// The terminal at index 0 has no dictionary, hence the null guard. In the else branch
			// below, every sibling has a dictionary.
			dicDicFirstIndex = bannedWord.Dic[str[0]].FindIndex((BannedWord data) => data.Dic != null && data.Dic.ContainsKey(str[1]));
			if (dicDicFirstIndex == -1)
			{
				dicDicFirstIndex = bannedWord.Dic[str[0]].Count;
				bannedWord.Dic[str[0]].Add(new BannedWord());
				bannedWord.Dic[str[0]][dicDicFirstIndex].Dic = new Dictionary<char, List<BannedWord>>();
			}
		}
		else
		{
			dicDicFirstIndex = bannedWord.Dic[str[0]].FindIndex((BannedWord data) => data.Dic.ContainsKey(str[1]));
			if (dicDicFirstIndex == -1)
			{
				dicDicFirstIndex = bannedWord.Dic[str[0]].Count;
				bannedWord.Dic[str[0]].Add(new BannedWord());
				bannedWord.Dic[str[0]][dicDicFirstIndex].Dic = new Dictionary<char, List<BannedWord>>();
			}
		}
		createBannedWordDic(bannedWord.Dic[str[0]][dicDicFirstIndex], str.Substring(1));
	}

	/// <summary>
	/// Tests whether a banned word starts at str[0], descending one character per level. It returns
	/// true as soon as a list begins with a terminal, whatever follows. For example, with "ab"
	/// banned, "aby" goes through root['a'] and then node['b'] and returns true.
	/// </summary>
	private bool isBannedWordContain(BannedWord bannedWord, string str)
	{
		if (str.Length <= 0)
		{
			return false;
		}
		if (!bannedWord.Dic.ContainsKey(str[0]))
		{
			return false;
		}
		if (bannedWord.Dic[str[0]][0].Dic == null)
		{
			return true;
		}
		if (str.Length <= 1)
		{
			return false;
		}
		int dicDicFirstIndex = bannedWord.Dic[str[0]].FindIndex((BannedWord data) => data.Dic.ContainsKey(str[1]));
		return -1 != dicDicFirstIndex && isBannedWordContain(bannedWord.Dic[str[0]][dicDicFirstIndex], str.Substring(1));
	}

	/// <summary>
	/// Tries every suffix of the normalized text, so a match may start mid-word in both modes. For
	/// example, "xaby" is tried as "xaby", "aby", "by" and "y".
	/// </summary>
	public bool IsBannedWordContain(string str)
	{
		bool isTypeLike = isLikeType();
		str = setBannedWord(str, isTypeLike);
		for (; str.Length > 0; str = str.Substring(1))
		{
			if (isBannedWordContain(_bannedWordsTable, str))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the index of a banned word's last character, or -1 if none matches here. In
	/// like-type mode a terminal ends the match at once. Otherwise the match must end at the end of
	/// the text or before a space, or else the walk continues into a sibling carrying the next
	/// character.
	/// </summary>
	private int getIndexNumBannedWordContain(BannedWord bannedWord, string str, int index, bool isTypeLike)
	{
		if (str.Length <= index)
		{
			return -1;
		}
		if (!bannedWord.Dic.ContainsKey(str[index]))
		{
			return -1;
		}
		if (bannedWord.Dic[str[index]][0].Dic == null)
		{
			if (isTypeLike)
			{
				return index;
			}
			if (str.Length == index + 1)
			{
				return index;
			}
			if (str.Length > index + 1 && str[index + 1] == ' ')
			{
				return index;
			}
			int nextIndex = bannedWord.Dic[str[index]].FindIndex((BannedWord data) => data.Dic != null && data.Dic.ContainsKey(str[index + 1]));
			return nextIndex == -1 ? -1 : getIndexNumBannedWordContain(bannedWord.Dic[str[index]][nextIndex], str, index + 1, isTypeLike);
		}
		else
		{
			if (str.Length <= index + 1)
			{
				return -1;
			}
			int dicDicFirstIndex = bannedWord.Dic[str[index]].FindIndex((BannedWord data) => data.Dic.ContainsKey(str[index + 1]));
			if (dicDicFirstIndex == -1)
			{
				return -1;
			}
			return getIndexNumBannedWordContain(bannedWord.Dic[str[index]][dicDicFirstIndex], str, index + 1, isTypeLike);
		}
	}

	/// <summary>
	/// Returns inclusive "start,end" ranges in the normalized text, or null if there are none.
	/// After a miss, like-type mode moves one character forward, while normal mode jumps past the
	/// next space. For example, with "ab" banned, "ab cab" yields only "0,1", while the
	/// space-stripped "abcab" yields "0,1" and "3,4".
	/// </summary>
	private List<string> getListBannedWordContain(BannedWord bannedWord, string str, bool isTypeLike)
	{
		str = setBannedWord(str, isTypeLike);
		int idx = 0;
		List<string> result = null;
		while (str.Length > idx)
		{
			int endIndex = getIndexNumBannedWordContain(bannedWord, str, idx, isTypeLike);
			if (endIndex == -1)
			{
				if (isTypeLike)
				{
					idx++;
				}
				else
				{
					for (int i = idx; i < str.Length; i++)
					{
						if (str[i] == ' ')
						{
							idx = i + 1;
							break;
						}
						else
						{
							if (str.Length == i + 1)
							{
								idx = str.Length;
								break;
							}
							idx = i;
						}
					}
				}
			}
			else
			{
				if (result == null)
				{
					result = new List<string>();
				}
				result.Add(Text.Str(idx, ",", endIndex));
				idx = endIndex + 1;
			}
		}
		return result;
	}

	/// <summary>
	/// Maps each range back onto the original text by counting its characters, skipping spaces when
	/// they were stripped. For example, in like-type mode "a b" normalizes to "ab" with range
	/// "0,1", so 'a' and 'b' are starred and the space is kept, giving "* *". With no matches, str
	/// is returned unchanged.
	/// </summary>
	public string CheckBannedWord(string str)
	{
		bool isTypeLike = isLikeType();
		List<string> listNumber = getListBannedWordContain(_bannedWordsTable, str, isTypeLike);
		if (listNumber == null)
		{
			return str;
		}
		char[] charString = str.ToCharArray();
		for (int i = 0; i < listNumber.Count; i++)
		{
			string[] splitArray = listNumber[i].Split(new char[]
			{
				','
			});
			int start = int.Parse(splitArray[0]);
			int end = int.Parse(splitArray[1]);
			int charIndex = 0;
			for (int j = 0; j < charString.Length; j++)
			{
				if (!isTypeLike || charString[j] != ' ')
				{
					if (start <= charIndex && charIndex <= end)
					{
						charString[j] = '*';
					}
					charIndex++;
				}
			}
		}
		return new StringBuilder().Append(charString).ToString();
	}

	/// <summary>
	/// Both branches require the Korean chat-language check and together cover either
	/// LocalizeLanguage result, so the return equals that one call.
	/// </summary>
	private bool isLikeType()
	{
		bool isChatTypeLangConstant = Singleton<LocalizeMgr>.Inst.LocalizeLanguage == SystemLanguage.Korean;
		bool isContainChat = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsContainChatLanguage(SystemLanguage.Korean.ToString());
		return (isChatTypeLangConstant && isContainChat) || (!isChatTypeLangConstant && isContainChat);
	}
}
