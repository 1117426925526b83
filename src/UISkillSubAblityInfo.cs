/*
 * Fills one row of a skill's detail view: a sub-ability name, its current value and, below max
 * level, the next level's value with an arrow between them. Active skills read enhance info from
 * the active skill table and take the next value from the entry at SkillIndex + 1. Passive skills
 * read an ability group and take the next value from the entry at Index + 1. A row with no data
 * for its slot hides itself.
 */
using UnityEngine;
using Protocol;

/// <summary>
/// 상세 능력치 하나하나.
/// </summary>
public class UISkillSubAblityInfo : MonoBehaviour {

	[SerializeField] UILabel _labSubAblityName = default(UILabel);
	[SerializeField] UILabel _labSubAblityCurrValue = default(UILabel);
	[SerializeField] UILabel _labSubAblityNextValue = default(UILabel);
	[SerializeField] GameObject _sprArrow = default(GameObject);
	
	// power up을 하기 위적으로 필수 정보.
	SKILLTYPE	_type;
	/// <summary>
	/// InitActiveSkill stores this field and the next one along with the type; 9999 is their value
	/// before any call.
	/// </summary>
	int _subAblityIndex = 9999;
	int _skillIndex = 9999;

	/// <summary>
	/// Plain setter: NameIndex is a string table index, and the two values are shown exactly as
	/// given.
	/// </summary>
	public void Init(int NameIndex = 0, string currvalue = "", string nextvalue = "") {
		_labSubAblityName.text = Singleton<DataMgr>.Inst.GetStringNameData(NameIndex);
		_labSubAblityCurrValue.text = currvalue;
		_labSubAblityNextValue.text = nextvalue;
	}

	/// <summary>
	/// 액티브 스킬의 특수능력치를 세팅합니다.
	/// 
	/// SkillIndex = 게임 데이터 고유 인덱스.
	/// SubAblityIndex = 몇번쨰 특별 능력치인지.
	/// Type = 어떤 스킬인지.
	/// </summary>
	public void InitActiveSkill(int SkillIndex, int SubAblityIndex, SKILLTYPE Type, bool IsMaxLv = false) {
		_skillIndex = SkillIndex;
		_subAblityIndex = SubAblityIndex;
		_type = Type;

		ActiveSkillData data = Singleton<DataMgr>.Inst.GetActiveSkillData(SkillIndex);
		// Hides the row when the skill is missing or when this slot's text index is 0.
		if (null == data || 0 == data.StructENHANCEINFO[_subAblityIndex].EnhanceInfoStringIndex) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);

		if (IsMaxLv) {
			_sprArrow.SetActive(false);
			string stringdata = Singleton<DataMgr>.Inst.GetStringNameData(data.StructENHANCEINFO[_subAblityIndex].EnhanceInfoStringIndex);
			if (null == stringdata) {
				gameObject.SetActive(false);
				return;
			}
			// The text's {0} placeholder is filled with a single space.
			_labSubAblityName.text = string.Format(stringdata, ' ');
			_labSubAblityCurrValue.text = data.StructENHANCEINFO[_subAblityIndex].EnhanceInfoValue;
			_labSubAblityNextValue.text = string.Empty;
		}
		else {
			_sprArrow.SetActive(true);
			string stringdata = Singleton<DataMgr>.Inst.GetStringNameData(data.StructENHANCEINFO[_subAblityIndex].EnhanceInfoStringIndex);
			if (null == stringdata) {
				gameObject.SetActive(false);
				return;
			}
			_labSubAblityName.text = string.Format(stringdata, ' ');
			_labSubAblityCurrValue.text = data.StructENHANCEINFO[_subAblityIndex].EnhanceInfoValue;
			// The next value comes from the table entry directly after SkillIndex.
			_labSubAblityNextValue.text = Singleton<DataMgr>.Inst.GetActiveSkillData(SkillIndex + 1).StructENHANCEINFO[_subAblityIndex].EnhanceInfoValue;
		}
	}

	public void InitPassiveSkill(PassiveSkillData skill, int SubAblityIndex, bool IsMaxLv = false) {
		if (ABILITY.NONE == skill.StructABILITYGROUP[SubAblityIndex].Ability_Type) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		_sprArrow.SetActive(false);

		string col = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetTextColorBySpecialAbil();
		// The name is prefixed with the colour string for special abilities.
		_labSubAblityName.text = (Text.Str(col, Singleton<DataMgr>.Inst.GetStringNameData((int)skill.StructABILITYGROUP[SubAblityIndex].Ability_Type)));

		// Takes the first nonzero argument: args 0, 15, 3 give 15, and all zeros leave 0.
		float argvalue = 0;
		for (int i = 0; i < skill.StructABILITYGROUP[SubAblityIndex].Ability_Arg.Length; ++i) {
			if (0 != skill.StructABILITYGROUP[SubAblityIndex].Ability_Arg[i]) {
				argvalue = skill.StructABILITYGROUP[SubAblityIndex].Ability_Arg[i];
				break;
			}
		}
        _labSubAblityCurrValue.text                 = GlobalFunction.ChangeAbilityToString(skill.StructABILITYGROUP[SubAblityIndex].Ability_Type, argvalue);

		if (IsMaxLv) {
			_sprArrow.SetActive(false);
			_labSubAblityNextValue.text = string.Empty;
		}
		else {
			PassiveSkillData nextskill = Singleton<DataMgr>.Inst.GetPassiveSkillData(skill.Index + 1);
			// argvalue is not reset here, so it keeps the current level's value when every
			// next-level argument is zero.
			for (int i = 0; i < nextskill.StructABILITYGROUP[SubAblityIndex].Ability_Arg.Length; ++i) {
				if (0 != nextskill.StructABILITYGROUP[SubAblityIndex].Ability_Arg[i]) {
					argvalue = nextskill.StructABILITYGROUP[SubAblityIndex].Ability_Arg[i];
					break;
				}
			}
            _labSubAblityNextValue.text					= GlobalFunction.ChangeAbilityToString(nextskill.StructABILITYGROUP[SubAblityIndex].Ability_Type, argvalue);
            _sprArrow.SetActive(true);
		}
	}
}
