/*
 * Shows and runs one slot of the chest popup. The parent calls Init with a type: 0 shows an empty
 * slot, 99 a locked one, and 1 or 2 a box that counts down once a second from the server's
 * remaining time until it shows as ready. Selecting a ready box opens it. Selecting a box still
 * counting down asks the player to spend rubies, which completes it on the server before the open.
 * After a successful open the parent's opening counter is raised, a delayed coroutine shows the
 * opened look, and when the box effect finishes the reward panel opens and the slot returns to
 * empty.
 */
using UnityEngine;
using System.Collections;

using masquerade_netmodule;


public class UIChestboxItem : MonoBehaviour
{
	[SerializeField]	private GameObject	_grp_Empty			= null;
	
	[SerializeField]	private UISprite	_sprLock			= null;
	[SerializeField]	private UISprite	_sprBox				= null;

	[SerializeField]	private GameObject	_grpRemainTime		= null;
	[SerializeField]	private UILabel		_lblRemainTime		= null;

	[SerializeField]	private GameObject	_grp_Cost			= null;
	[SerializeField]	private UILabel		_cost				= null;
	
	[SerializeField]	private GameObject	_grp_Confirm		= null;

	[SerializeField]	private NSUIEffect	_goEffNormal		= null;
	[SerializeField]	private NSUIEffect	_goEffRare			= null;
	[SerializeField]	private GameObject	_goEffOpen			= null;

	/// <summary>
	/// Seconds between a successful open and the coroutine switching the slot to its opened look.
	/// </summary>
	[SerializeField]	private float		_delayBoxOpenTime	= 0.3f;

	/// <summary>
	/// Set only for types 1 and 2; the parent skips initialized slots when it fills the rest as
	/// empty or locked.
	/// </summary>
	private bool	_initialized		= false;

	private UIChestbox	_parentUI			= null;

	/// <summary>
	/// True while a countdown is shown. It gates each tick and decides whether selecting the box
	/// needs a ruby purchase.
	/// </summary>
	private bool	_showRemainTime		= false;
	/// <summary>
	/// The server's remaining seconds, paired with _saveRemainRealTime (the unscaled time the value
	/// arrived); Util.GetRemainTimeByRealTime combines the two into the time still left.
	/// </summary>
	private float	_remainTime			= 0f;
	
	/// <summary>
	/// Ruby cost to finish the box at once, shown in the cost label.
	/// </summary>
	private int		_ruby				= 0;

	private int		_boxType			= 0;
	private byte	_slotNum			= 0;

	private float	_saveRemainRealTime	= 0f;

	/// <summary>
	/// The open reply, kept until the effect callback hands it to the parent's reward panel.
	/// </summary>
	private Res_Chestbox_Open	_resBaseOpen = null;

	public bool Initialized
	{
		get { return _initialized; }
	}
	public bool IsEmpty
	{
		// Only type 0 counts as empty, so locked slots (99) are never chosen for a new box.
		get { return _boxType == 0; }
	}
	public bool IsRemainTime
	{
		get { return Util.GetRemainTimeByRealTime(_remainTime, _saveRemainRealTime) > 0f; }
	}

	void OnDestroy()
	{
		_grp_Empty	= null;
		
		_sprLock	= null;
		_sprBox		= null;

		_grpRemainTime	= null;
		_lblRemainTime	= null;

		_grp_Cost	= null;
		_cost		= null;
		
		_grp_Confirm	= null;

		_goEffNormal		= null;
		_goEffRare			= null;

		_parentUI			= null;
	}
	
	/// <summary>
	/// Both effects are stopped first so a re-initialized slot does not keep playing. Empty and
	/// locked slots return before the timer starts and leave _initialized as it was. For boxes, any
	/// earlier countdown is cancelled before the new one, so a single invoke runs, and its first
	/// tick fires at once. A remaining time of 0 or less goes straight to the ready look.
	/// </summary>
	public void Init(UIChestbox parent, int boxType, byte slotNum, int remainTime, int ruby)
	{
		_parentUI	= parent;
		_boxType	= boxType;
		_slotNum	= slotNum;

		_remainTime	= remainTime;
		_ruby		= ruby;
		
		if (_goEffNormal != null)
		{
			_goEffNormal.Stop();
		}

		if (_goEffRare != null)
		{
			_goEffRare.Stop();
		}

		if (_boxType == 0)
		{
			showEmptySlot();
			return;
		}

		if (_boxType == 99)
		{
			showLockSlot();
			return;
		}


		_saveRemainRealTime = Time.unscaledTime;
		
		if (IsInvoking("invokeTimeCountDown"))
			CancelInvoke("invokeTimeCountDown");

		InvokeRepeating( "invokeTimeCountDown", 0.0f, 1.0f);

		if (_remainTime > 0f)
		{
			showOpeningSlot();
		}
		else
		{
			showCompleteSlot();
		}
		
		_initialized = true;
	}

	private void showEmptySlot()
	{
		_grp_Empty.SetActive(true);

		_sprLock.gameObject.SetActive(false);
		_sprBox.gameObject.SetActive(false);
		_grpRemainTime.SetActive(false);

		_grp_Cost.SetActive(false);

		_grp_Confirm.SetActive(false);
		_goEffOpen.SetActive(false);
	}

	private void showLockSlot()
	{
		_grp_Empty.SetActive(true);

		_sprLock.gameObject.SetActive(true);
		_sprBox.gameObject.SetActive(false);
		_sprBox.spriteName = "lock";
		_grpRemainTime.SetActive(false);

		_grp_Cost.SetActive(false);
		_grp_Confirm.SetActive(false);
		_goEffOpen.SetActive(false);
	}

	private void showOpeningSlot()
	{
		_grp_Empty.SetActive(false);

		_sprLock.gameObject.SetActive(false);
		_sprBox.gameObject.SetActive(true);
		_sprBox.spriteName = (_boxType == 1) ? "chest_bad": "chest_good";
		_grpRemainTime.SetActive(true);
		_showRemainTime = true;

		_grp_Cost.SetActive(true);
		// "#,0" adds group separators, so 1500 shows as 1,500 under an English culture.
		_cost.text = _ruby.ToString("#,0");

		_grp_Confirm.SetActive(false);
		_goEffOpen.SetActive(false);
	}

	private void showCompleteSlot()
	{
		_grp_Empty.SetActive(false);

		_sprLock.gameObject.SetActive(false);
		_sprBox.gameObject.SetActive(true);
		_sprBox.spriteName = (_boxType == 1) ? "chest_open_bad" : "chest_open";
		_grpRemainTime.SetActive(false);
		_showRemainTime = false;

		_grp_Cost.SetActive(false);
		
		_grp_Confirm.SetActive(true);
		_goEffOpen.SetActive(true);
	}

	/// <summary>
	/// The countdown stops when the slot is disabled and restarts only on the next Init.
	/// </summary>
	private void OnDisable()
	{
		if (IsInvoking("invokeTimeCountDown"))
		{
			CancelInvoke("invokeTimeCountDown");
		}
	}
	
	/// <summary>
	/// When time runs out the slot switches itself to the ready look. Clearing the flag makes later
	/// ticks return at once, while the invoke keeps repeating.
	/// </summary>
	void invokeTimeCountDown()
	{
		if (_showRemainTime == false)
			return;

		float remainTime = Util.GetRemainTimeByRealTime(_remainTime, _saveRemainRealTime);

		if (remainTime > 0f)
		{
			_lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
		}
		else
		{
			_lblRemainTime.text = string.Empty;
			_showRemainTime = false;
			showCompleteSlot();
		}
	}

	/// <summary>
	/// Static, so one open in progress blocks every slot, not just this one. It is set in
	/// netModuleChestboxOpen and cleared on each failure and in onResultEffect.
	/// </summary>
	private static bool _onClick_select = false;

	/// <summary>
	/// A box still counting down needs enough rubies and a yes on the confirm box. A ready box goes
	/// straight to the confirm handler as if yes had been pressed.
	/// </summary>
	public void OnClick_Select()
	{
		switch (_boxType)
		{
		case 0:
			_onClick_select = false;
			break;

		case 99:
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(112210, MODAL_TYPE.OK, null, false);
			_onClick_select = false;
			break;

		case 1:	/// 일반(낮은 확률)
		case 2: /// 고급(높은 확률)
			if (_showRemainTime == true)
			{
				/// 아직 남은시간이 존재할 경우 보석 요구함
				if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby < _ruby)
				{
					ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMsgBoxRubyInSufficient();
					_onClick_select = false;
					return;
				}

				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowMessageBox(Singleton<DataMgr>.Inst.GetStringNameData(112205), MODAL_TYPE.YESNO, onConfirmBuyResult, false);
			}
			else
			{
				onConfirmBuyResult(MSGBOX_RESULT.YES);
			}
			break;
		}
	}

	/// <summary>
	/// 재화 소모 이벤트
	/// </summary>
	/// <param name="result"></param>
	private void onConfirmBuyResult(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			if (ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.GetItemMgr().CheckInventoryFull())
			{
				return;
			}

			if (GlobalFunction.CheckFullGoodsByContentAction(new DelegateMsgBoxResult(deleCheckFullGoods),
													 REWARDTYPE.GOLD, REWARDTYPE.RUBY ))
			{
				return;
			}

			netModuleChestboxOpen();
		}
	}

	private void deleCheckFullGoods(MSGBOX_RESULT result)
	{
		if (result == MSGBOX_RESULT.YES)
		{
			netModuleChestboxOpen();
		}
	}

	/// <summary>
	/// A box with time left takes two server calls: finish at once, which updates the player's
	/// rubies, then open. A ready box only opens. A null or failed reply clears the guard and
	/// stops.
	/// </summary>
	private void netModuleChestboxOpen()
	{ 
		if (_onClick_select == true)
			return;

		_onClick_select = true;


		/////////////////////////
		/// 박스 열기 요청
		if (_showRemainTime == true)
		{
			Res_Chestbox_CompleteImmediately res = NetModule.Chestbox_CompleteImmediately(_slotNum);

			if (res == null)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
				_onClick_select = false;
				return;
			}


			if (res.mResult != (int)ERROR.SUCCESS)
			{
				ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(res.mResult);
				_onClick_select = false;
				return;
			}

			ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.Ruby = res.mRemainRuby;
		}


		_resBaseOpen = NetModule.Chestbox_Open(_slotNum);

		if (_resBaseOpen == null)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowAlertDisconnectedMsgbox();
			_onClick_select = false;
			return;
		}


		if (_resBaseOpen.mResult != (int)ERROR.SUCCESS)
		{
			ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowServerErrorMessageBox(_resBaseOpen.mResult);
			_onClick_select = false;
			return;
		}


		// The parent's counter is raised before the effect plays, so exit and assignment stay
		// blocked until onResultEffect lowers it.
		_parentUI.gameObject.SendMessage("onStartOpeningBox", SendMessageOptions.DontRequireReceiver);

		StartCoroutine(processBoxOpen(_delayBoxOpenTime));


		// The effect for the box type calls onResultEffect when it finishes; if there is no
		// effect, the result is shown at once.
		if (_boxType == 1 && _goEffNormal != null)
		{
			_goEffNormal.Play(onResultEffect);
		}
		else if (_boxType == 2 && _goEffRare != null)
		{
			_goEffRare.Play(onResultEffect);
		}
		else
		{
			onResultEffect();
		}
	}

	private IEnumerator processBoxOpen(float duration)
	{
		yield return new WaitForSeconds(duration);

		showCompleteSlot();
	}

	/// <summary>
	/// Sends the saved reply to the reward panel and empties the slot, then asks the parent to redo
	/// the guide text, which now sees this slot as empty, and to lower its opening counter.
	/// </summary>
	private void onResultEffect()
	{
		_parentUI.ShowRewardPanel(_boxType, _resBaseOpen);
		
		_boxType = 0;
		
		showEmptySlot();

		_onClick_select = false;

		if (_parentUI != null)
		{
			_parentUI.gameObject.SendMessage("onUpdateGuideMsg", SendMessageOptions.DontRequireReceiver);
			_parentUI.gameObject.SendMessage("onCompleteOpeningBox", SendMessageOptions.DontRequireReceiver);
		}
	}
}
