/*
 * Shows one item set's bonus block. The set name is shown, plus one label per set ability whose
 * type is not NONE. Each label is formatted from a template string with the required piece count,
 * the ability name and the value, and is colored green when that bonus is active.
 */
using UnityEngine;

public class UIGameSetItemAbilityInfo : MonoBehaviour
{
	[SerializeField]
	private UILabel _setName;

	[SerializeField]
	private UILabel[] _values;

	public void Init( int setIndex, int pieceCount, bool equipped )
	{
		SetData pSetData = Singleton<DataMgr>.Inst.GetSetData(setIndex);
		_setName.gameObject.SetActive( pSetData != null );		
		// All value labels are hidden first, so labels left from an earlier set or skipped
		// abilities stay off. A missing set also hides the name.
		for(int j = 0; j < _values.Length; j++)
		{
			_values[j].gameObject.SetActive( false );			
		}
		if(pSetData != null)
		{
			_setName.text = Singleton<DataMgr>.Inst.GetStringNameData(pSetData.StringIndex);
			// resultLabelIndex packs the shown abilities into consecutive labels. It never passes
			// i, so bounding the loop by i keeps it inside both the label and the ability arrays.
			int resultLabelIndex = 0;
			for(int i = 0; i < _values.Length && i < pSetData.StructSETABILITY.Length; i++)
			{
				if(pSetData.StructSETABILITY[i].SetAbility_Type == ABILITY.NONE)
					continue;

				_values[resultLabelIndex].gameObject.SetActive(true);
				//세트옵션 출력 수정:특정 세트옵션값 추가						
				_values[resultLabelIndex].text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(109054)
				                                       , pSetData.StructSETABILITY[i].EquipAmount
				                                       , Singleton<DataMgr>.Inst.GetStringNameData((int)pSetData.StructSETABILITY[i].SetAbility_Type)
				                                       , GlobalFunction.ChangeAbilityToString(pSetData.StructSETABILITY[i].SetAbility_Type, pSetData.StructSETABILITY[i].SetAbility_Value)
				                                       );
				// Green needs the set to be equipped and pieceCount to reach EquipAmount. For
				// example, 3 pieces against an amount of 2 is green, while 1 piece is gray.
				_values[resultLabelIndex].color = ( pieceCount >= pSetData.StructSETABILITY[i].EquipAmount) && equipped ? Color.green : Color.gray;
				resultLabelIndex++;
			}
		}
	}
}
