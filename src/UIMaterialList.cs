/*
 * Keeps the materials queued in this list and draws them as a stack. The newest material is on the
 * top icon, each earlier one is a background sprite, and a count is shown against the
 * ENHANCEMETERIALMAX formula value. Init must run before AddMaterial because it creates the list.
 * Adding and removing redraw the stack, and ReturnMaterialToInventory adds one back to the
 * inventory count of each non-equipment entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMaterialList : MonoBehaviour 
{
	[SerializeField]
	private UIBaseItemIconInfo _topItemIcon;
	[SerializeField]
	private UISprite _emptyBgSprite;
	[SerializeField]
	private UISprite[] _bgSprites;
	[SerializeField]
	private UILabel _lblMaterialCount;
	[SerializeField]
	private NSUIEffect _insertMaterialEff;

	/// <summary>
	/// The same item index can appear more than once, and GetMaterialCountByIdx counts those
	/// repeats.
	/// </summary>
	private List<BaseItem_Client> _materialList;

	public List<BaseItem_Client> MaterialList { get { return _materialList; } }

	/// <summary>
	/// Reuses an existing list, so a MaterialList reference held elsewhere sees it emptied rather
	/// than replaced.
	/// </summary>
	public void Init()
	{
		if(_materialList != null)
			_materialList.Clear();
		else
			_materialList = new List<BaseItem_Client>();

		refreshMaterialList();

		_insertMaterialEff.Stop();
	}

	/// <summary>
	/// 개별제조에 재료 추가.
	/// </summary>
	/// <param name="material"></param>
	public void AddMaterial(BaseItem_Client material)
	{
		// The count is not checked against the formula max here.
		_materialList.Add(material);

		refreshMaterialList();
		
		// The insert effect moves horizontally to the top icon's x and keeps its own y.
		_insertMaterialEff.transform.localPosition = new Vector3(_topItemIcon.transform.localPosition.x, _insertMaterialEff.transform.localPosition.y);
		_insertMaterialEff.Play();
	}

	/// <summary>
	/// 개별제조 재료 리스트에서 재료 삭제.
	/// </summary>
	/// <param name="material"></param>
	/// <returns></returns>
	public bool RemoveMaterial(BaseItem_Client material)
	{
		if(_materialList == null)
			return false;

		// Matches by ItemIdx, scanning from the newest entry; false means no entry has that index.
		for(int i = _materialList.Count - 1; i >= 0; i--)
		{
			if(_materialList[i].ItemIdx == material.ItemIdx)
			{
				_materialList.Remove(material);

				refreshMaterialList();

				return true;
			}
		}

		return false;
	}


	public bool IsAddedMaterial(long itemIdx)
	{
		if(_materialList == null)
			return false;

		// True when any entry has this item index.
		return _materialList.Find(item=> {return item.ItemIdx == itemIdx; }) == null ? false : true;
	}

	/// <summary>
	/// 아이템 창으로 아이템 되돌리기
	/// </summary>
	public void ReturnMaterialToInventory()
	{
		if(_materialList == null)
			return;

		BaseItem_Client baseItem = null;

		// One is added back per list entry, so an item added three times regains 3. Entries that
		// are not found in the inventory are skipped.
		for(int i = 0; i < _materialList.Count; i++)
		{
			// 장비 아이템의 경우 서버쪽에서 처리해준다
			if(_materialList[i].ItemType != ITEMTYPE.EQUIPMENT)
			{
				baseItem = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().GetBaseItemClientByItemIdx(_materialList[i].ItemIdx);

				if(baseItem != null)
					baseItem.ItemCnt++;
			}
		}
	}

	/// <summary>
	/// 현재 리스트에 들어간 총 재료 카운트.
	/// </summary>
	/// <returns></returns>
	public int GetMaterialCount()
	{
		if( _materialList == null)
			return 0;

		return _materialList.Count;
	}

	/// <summary>
	/// 특정 재료의 현재 들어간 카운트
	/// </summary>
	/// <param name="itemIdx"></param>
	/// <returns></returns>
	public int GetMaterialCountByIdx(long itemIdx)
	{
		if( _materialList == null)
			return 0;

		int count = 0;
		for(int i = 0; i < _materialList.Count; i++)
		{
			if(_materialList[i].ItemIdx == itemIdx)
				count++;
		}

		return count;
	}

	/// <summary>
	/// 리스트 갱신.
	/// </summary>
	private void refreshMaterialList()
	{
		// 재료가 없을 경우
		if(_materialList == null || _materialList.Count <= 0)
		{
			_emptyBgSprite.gameObject.SetActive(true);

			for(int i = 0; i < _bgSprites.Length; i++)
			{
				_bgSprites[i].gameObject.SetActive(false);
			}

			_topItemIcon.gameObject.SetActive(false);

			// The empty state shows 0 against the formula max.
			_lblMaterialCount.text = Text.Str(0, "/", Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCEMETERIALMAX));
			return;
		}

		_topItemIcon.gameObject.SetActive(true);

		// The top icon shows the newest entry, built from its instance index for equipment and
		// from its data id otherwise.
		if(_materialList[_materialList.Count - 1].ItemType == ITEMTYPE.EQUIPMENT)
		{
			// iidx를 이용한 icon 생성
			_topItemIcon.InitByIID(_materialList[_materialList.Count - 1].ItemIdx, false, true);
		}
		else
		{
			_topItemIcon.InitByDataID(_materialList[_materialList.Count - 1].ItemID, false, true);
		}
		
	
		// Background sprites stand for the entries under the top one; with 4 materials, sprites 0
		// to 2 show. Entries beyond the sprite array get no sprite.
		for(int i = 0; i < _bgSprites.Length; i++)
		{
			_bgSprites[i].gameObject.SetActive(i < _materialList.Count - 1);
		}

		_lblMaterialCount.text = Text.Str(_materialList.Count, "/", Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.ENHANCEMETERIALMAX));
	}
}
