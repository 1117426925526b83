using UnityEngine;
using System.Collections.Generic;
using ForDev;

/// <summary>
/// Popup naming a mask and showing one reward icon per item id.
/// </summary>
public class UIMaskPartsSimpleInfo : MonoBehaviour
{
	[SerializeField] UILabel _maskNameLabel = null;
	[SerializeField] UIBaseItemIconInfo[] _rewardItems = null;
	UIBaseItemIconInfo _maskItemIcon = null;

	void OnDestroy()
	{
		if (_rewardItems != null) {
			for (int i = 0; i < _rewardItems.Length; ++i) {
				_rewardItems[i] = null;
			}
		}
		_rewardItems = null;
	}

	// xml의 함수에서 원클릭으로 바로 호출 할 수 있게 하거나 각 스크립트에서 상황에 맞게 호출 할 수 있도록 셋팅
	public void Show(GameObject parent, int maskStringIndex, List<int> itemIdList, UIBaseItemIconInfo maskItemIcon)
	{
		gameObject.SetActive(true);
		_maskItemIcon = maskItemIcon;
		if (_maskItemIcon != null)
			_maskItemIcon.SetItemSelected(true);

		_maskNameLabel.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(103106), Singleton<DataMgr>.Inst.GetStringNameData(maskStringIndex));

		// One icon per item id; the icons past the list are hidden.
		for (int i = 0; i < _rewardItems.Length; ++i) {
			if (i < itemIdList.Count) {
				_rewardItems[i].gameObject.SetActive(true);
				_rewardItems[i].InitByDataID(itemIdList[i]);
			} else {
				_rewardItems[i].gameObject.SetActive(false);
			}
		}
	}

	public void OnClick_Background()
	{
		if (_maskItemIcon != null)
			_maskItemIcon.SetItemSelected(false);

		gameObject.SetActive(false);
	}
}
