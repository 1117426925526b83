/*
 * Drives the chest-box popup. Init asks the server for the chest status, totals the normal and
 * rare boxes the player owns, and fills the slots that already hold a box. It then sets each
 * remaining slot to empty or locked, based on the server's slot limit. OnClick_NormalBox and
 * OnClick_RareBox place one owned box in the first empty slot through the server, then refresh the
 * counts and the guide text. Slot items call back by SendMessage to onStartOpeningBox,
 * onUpdateGuideMsg and onCompleteOpeningBox, and pass the open result to ShowRewardPanel; the
 * counter those calls move blocks exit and new assignments while an opening is under way.
 */
using UnityEngine;
using System.Collections.Generic;
using masquerade_netmodule;


public class UIChestbox : BasePopup
{
	[SerializeField] private UILabel			_lblGuide			= null;

	[SerializeField] private UIChestboxItem[]	_chestBoxItems		= null;

	[SerializeField] private UILabel			_lblNormalBoxCount	= null;
	[SerializeField] private UILabel			_lblRareBoxCount	= null;

	/// <summary>
	/// The last status reply from the server; its slot and item lists are read only inside Init.
	/// </summary>
	private Res_Chestbox_ViewStatusInfo	_infoChestbox	= null;

	/// <summary>
	/// Owned boxes not yet placed in a slot. Init sums them from the server list, and the click
	/// handlers then lower them locally after each successful assignment instead of asking the
	/// server again.
	/// </summary>
	private int		_normalChestboxCount	= 0;
	private int		_rearChestboxCount		= 0;
	/// <summary>
	/// These item IDs are compared with mItemID and mChestboxItemID to tell normal boxes from rare
	/// ones; entries with any other ID add to neither count.
	/// </summary>
	private int		_normalChestboxID		= 900011000;
	private int		_rareChestboxID			= 900012000;
	/// <summary>
	/// Number of box openings in progress. It is raised by onStartOpeningBox and lowered by
	/// onCompleteOpeningBox, and any nonzero value blocks exit and both assign buttons.
	/// </summary>
	private byte	_isOpeningBox			= 0;
	/// <summary>
	/// Re-entry flags, so a second click during a server call returns at once.
	/// </summary>
	private bool	_isOnClick_NormalBox	= false;
	private bool	_isOnClick_RareBox		= false;

	[SerializeField] private GameObject	_goRewardPanel			= null;
	[SerializeField] private UILabel	_lblRewardTitle			= null;
	[SerializeField] private UIGrid		_gridParentRewardItem	= null;

	/// <summary>
	/// Passed by ref to GlobalFunction.ShowRewardItemList each time the reward panel is shown.
	/// </summary>
	private List<UIGameItemSimpleIconInfo>	_listRewardItem		= null;

	void OnDestroy()
	{
		_lblGuide			= null;

		if (_chestBoxItems != null)
		{
			for (int i = 0; i < _chestBoxItems.Length; i++ )
			{
				_chestBoxItems[i] = null;
			}
		}
		_chestBoxItems			= null;

		_lblNormalBoxCount		= null;
		_lblRareBoxCount		= null;

		_infoChestbox			= null;

		if (_listRewardItem != null)
		{
			for (int i = 0; i < _listRewardItem.Count; i++ )
			{
				_listRewardItem[i] = null;
			}
		}
		_listRewardItem			= null;
	}

	/// <summary>
	/// Returns false in three cases: the status reply is missing (a disconnect box is shown), the
	/// reply carries a server error (an error box is shown), or an exception is thrown while the
	/// slots are filled (the exception is logged).
	/// </summary>
	public override bool Init (params object[] paramList)
	{
		base.Init(paramList);

		try
		{
			/// 현재 상태
			_infoChestbox = NetModule.Chestbox_ViewStatusInfo();

			if (_infoChestbox == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return false;
			}
					
			if (_infoChestbox.mResult != (int)ERROR.SUCCESS)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_infoChestbox.mResult);
				return false;
			}

			_normalChestboxCount = 0;
			_rearChestboxCount = 0;

			// The counts are summed rather than assigned, so several entries with the same ID add
			// up; for example, normal entries of 3 and 2 show "x 5".
			for (int i = 0; i < _infoChestbox.mChestItemList.Count; i++)
			{
				if (_infoChestbox.mChestItemList[i].mItemID == _normalChestboxID)
				{
					_normalChestboxCount += _infoChestbox.mChestItemList[i].mItemCount;
				}

				if (_infoChestbox.mChestItemList[i].mItemID == _rareChestboxID)
				{
					_rearChestboxCount += _infoChestbox.mChestItemList[i].mItemCount;
				}
			}

			_lblNormalBoxCount.text	= "x " + _normalChestboxCount;
			_lblRareBoxCount.text	= "x " + _rearChestboxCount;

			/////////////////////////////////////////////////////////////////
			// 현재 소환 진행중
			byte boxType = 0;
			// boxType is declared outside the loop, so an assigned slot whose ID matches neither
			// box takes the previous entry's type, or 0 if it is the first entry. mSlotNo indexes
			// _chestBoxItems directly.
			for (int i = 0; i < _infoChestbox.mAssignChestboxList.Count; i++ )
			{
				if (_infoChestbox.mAssignChestboxList[i].mChestboxItemID == _normalChestboxID)
				{
					boxType = 1;
				}
				else if (_infoChestbox.mAssignChestboxList[i].mChestboxItemID == _rareChestboxID)
				{
					boxType = 2;
				}

				_chestBoxItems[ _infoChestbox.mAssignChestboxList[i].mSlotNo ].Init(	this, 
																						boxType, 
																						_infoChestbox.mAssignChestboxList[i].mSlotNo, 
																						_infoChestbox.mAssignChestboxList[i].mRemainTime, 
																						_infoChestbox.mAssignChestboxList[i].mOpenUsingRuby );
			}

			// Slots not filled above become empty (0) when their index is below mMaxChestBoxSlot
			// and locked (99) otherwise; with 4 slots and a limit of 3, slot 3 is locked.
			// Initialized is set only for real boxes, so empty and locked slots are set up again
			// on every Init.
			for (int i = 0; i < _chestBoxItems.Length; i++)
			{
				if (_chestBoxItems[i].Initialized == true)
					continue;

				_chestBoxItems[i].Init(this, ((i < _infoChestbox.mMaxChestBoxSlot)? (byte)0 : (byte) 99), 0, 0, 0);
			}

			onUpdateGuideMsg();

			_goRewardPanel.SetActive(false);

		}
		catch (System.Exception e)
		{
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
        
        return true;
	}

	/// <summary>
	/// Exit is refused while a box is opening. After closing, the city flag becomes 1 if at least
	/// one slot holds a box whose timer has not run out, and 0 otherwise.
	/// </summary>
	public override void OnClick_Exit()
	{
		if (_isOpeningBox > 0)
			return;

		LobbyMgr.Inst.SendMessageToPopup("UIPopupSearch", "onRefreshUI");

		base.OnClick_Exit();

		ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.CheckAutoEquipPopup();

		bool isInitOpeningBox = false;
		for (int i = 0; i < _chestBoxItems.Length; i++)
		{
			if (_chestBoxItems[i].IsEmpty == false &&
				_chestBoxItems[i].IsRemainTime == true)
			{
				isInitOpeningBox = true;
				break;
			}
		}

		LobbyInfo.General_CityInfo.mOpenChestCompleteCnt = (isInitOpeningBox)? (byte) 1: (byte) 0;
	}


	/// <summary>
	/// 일반상자 슬롯 배정
	/// </summary>
	public void OnClick_NormalBox()
	{
		// Only the first empty slot is used, and locked slots never count as empty. If no slot is
		// empty the loop does nothing and the flag is cleared at the end; every return path clears
		// it.
		if (_isOpeningBox > 0)
			return;

		if (_normalChestboxCount <= 0)
		{
			return;
		}

		if (_isOnClick_NormalBox == true)
			return;

		_isOnClick_NormalBox = true;

		for (int i = 0; i < _chestBoxItems.Length; i++ )
		{
			if (_chestBoxItems[i].IsEmpty == false)
				continue;

			Res_Chestbox_Assign res = NetModule.Chestbox_Assign((byte)i, _normalChestboxID);

			if (res == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				_isOnClick_NormalBox = false;
				return;
			}
			
			if (res.mResult != (int)ERROR.SUCCESS)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				_isOnClick_NormalBox = false;
				return;
			}
								
			// Type 1 marks a normal box, and the slot starts its own countdown from the remaining
			// time in the reply.
			_chestBoxItems[i].Init(this, 1, (byte)i, res.mChestboxInfo.mRemainTime, res.mChestboxInfo.mOpenUsingRuby );
			_normalChestboxCount--;
			
			_lblNormalBoxCount.text = "x " + _normalChestboxCount;

			onUpdateGuideMsg();

			_isOnClick_NormalBox = false;
			return;
		}

		_isOnClick_NormalBox = false;
	}
		
	
	/// <summary>
	/// 고급상자 슬롯 배정
	/// </summary>
	public void OnClick_RareBox()
	{
		// Same flow as the normal box, except the re-entry flag is checked only once an empty slot
		// is found, and it is set and cleared right around the server call.
		if (_isOpeningBox > 0)
			return;

		if (_rearChestboxCount <= 0)
		{
			return;
		}
		
		for (int i = 0; i < _chestBoxItems.Length; i++)
		{
			if (_chestBoxItems[i].IsEmpty == false)
				continue;

			if (_isOnClick_RareBox == true)
				return;

			_isOnClick_RareBox = true;

			Res_Chestbox_Assign res = NetModule.Chestbox_Assign((byte)i, _rareChestboxID);

			_isOnClick_RareBox = false;

			if (res == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				return;
			}
			
			if (res.mResult != (int)ERROR.SUCCESS)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				return;
			}
			
			_chestBoxItems[i].Init(this, 2, (byte)i, res.mChestboxInfo.mRemainTime, res.mChestboxInfo.mOpenUsingRuby );
			_rearChestboxCount--;			
			_lblRareBoxCount.text = "x " + _rearChestboxCount;
			
			onUpdateGuideMsg();
			return;
		}
	}

	/// <summary>
	/// Guide text appears only when at least one slot is empty: one string while unplaced boxes
	/// remain, another when none do. With no empty slot the text stays blank. Slot items also reach
	/// this method by SendMessage.
	/// </summary>
	private void onUpdateGuideMsg()
	{
		_lblGuide.text = string.Empty;
		for (int i = 0; i < _chestBoxItems.Length; i++)
		{
			if (_chestBoxItems[i].IsEmpty == true)
			{
				if ((_normalChestboxCount + _rearChestboxCount) > 0)
				{
					_lblGuide.text = Singleton<DataMgr>.Inst.GetStringNameData(112204);
				}
				else
				{
					_lblGuide.text = Singleton<DataMgr>.Inst.GetStringNameData(112209);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Reached from a slot item by SendMessage when an open succeeds; onCompleteOpeningBox balances
	/// it once the reward is shown.
	/// </summary>
	private void onStartOpeningBox()
	{
		_isOpeningBox++;
	}

	private void onCompleteOpeningBox()
	{
		_isOpeningBox--;
	}

	/// <summary>
	/// Type 1 gets the normal-box title and any other type gets the second title. Ruby and gold are
	/// overwritten with the server's remaining totals before the reward icons are built, and the
	/// grid is repositioned so the new icons are arranged.
	/// </summary>
	public void ShowRewardPanel(int boxType, Res_Chestbox_Open res)
	{
		_goRewardPanel.SetActive(true);
		_lblRewardTitle.text = (boxType == 1) ?
								  Singleton<DataMgr>.Inst.GetStringNameData(112207) : Singleton<DataMgr>.Inst.GetStringNameData(112208);

		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
		ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Gold = res.mRemainGold;
		
		GlobalFunction.ShowRewardItemList(	3,
											_gridParentRewardItem.transform,
											ref _listRewardItem,
											res.mItemVersion,
											res.mListAddItem_Equip,
											res.mListAddItem,
											res.mNewMask,
											res.mAddGold,
											res.mAddRuby);

		_gridParentRewardItem.Reposition();
	}

	public void OnClick_ConfirmReward()
	{
		_goRewardPanel.SetActive(false);
	}
}
