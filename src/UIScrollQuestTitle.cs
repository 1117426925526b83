/*
 * Fills one quest row in a scroll list with a grade icon, a localized title, a new badge and a
 * remaining-time label. Init stores the quest and the parent UI, then starts a once-per-second
 * refresh of the time label, and OnDisable stops it. A click on the row sends the row's list index
 * to the parent UI by message.
 */
using UnityEngine;

public class UIScrollQuestTitle : UIScrollListBase
{
	[UnityEngine.SerializeField]
	private UISprite _sprQuestGrade;
	[UnityEngine.SerializeField]
	private UILabel _lblTitle;
	[UnityEngine.SerializeField]
	private UILabel _lblRemainTime;
	[UnityEngine.SerializeField]
	private UISprite _select;
	[UnityEngine.SerializeField]
	private GameObject _newBadge;
	
	private QuestInfo_Client 	_questinfoclient;
	private GameObject			_parentUI;

	public bool Init(GameObject parentUI, QuestInfo_Client questinfoclient, bool select = false)
	{
		try
		{
			_parentUI 			= parentUI;
			_questinfoclient	= questinfoclient;
			// Grades other than the three listed leave the icon sprite unchanged.
			switch(questinfoclient.Data.QuestGrade)
			{
				case QUESTGRADE.MAIN:
					_sprQuestGrade.spriteName = "icon_quest_main";
				break;
				case QUESTGRADE.SUB:
					_sprQuestGrade.spriteName = "icon_quest_sub";
				break;
				case QUESTGRADE.SEARCH:
					_sprQuestGrade.spriteName = "icon_quest_search";
				break;
			}

			_lblTitle.text			= Singleton<DataMgr>.Inst.GetStringNameData(questinfoclient.Data.StringIndex);
			_newBadge.SetActive(questinfoclient.IsNew);
			// A negative open time hides the label, and the countdown then returns early on every
			// tick.
			_lblRemainTime.gameObject.SetActive(questinfoclient.Info.mRemainOpenTime >= 0);
			if (null != _select)
			{
				_select.gameObject.SetActive(select);
			}
			// Cancelling first keeps a second Init on the same row from starting a second
			// repeating timer.
			if (IsInvoking("invokeTimeCountDown"))
			{
		        CancelInvoke("invokeTimeCountDown");
		    }
			InvokeRepeating("invokeTimeCountDown", 0, 1.0f);

			return true;
		}
		catch(System.Exception e)
		{
			// Any exception during setup is logged and reported as false instead of being thrown.
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}
	
	void OnDisable ()
	{
		if (IsInvoking("invokeTimeCountDown"))
		{
	        CancelInvoke("invokeTimeCountDown");
	    }
	}

	void invokeTimeCountDown()
	{
		if(_questinfoclient == null)
		{
			return;
		}

		if(_questinfoclient.Info == null)
		{
			return;
		}

		if(!_lblRemainTime.gameObject.activeInHierarchy)
		{
			return;
		}
	
		float remainTime = Util.GetRemainTimeByRealTime(_questinfoclient.CloseTime, _questinfoclient.SaveRealTime);

		if(remainTime > 0.0f)
		{
			_lblRemainTime.text = ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.GetStringRemainTime(remainTime);
		}
		else
		{
			// Once the time has run out, a fixed entry from the name table replaces the countdown.
			_lblRemainTime.text = Singleton<DataMgr>.Inst.GetStringNameData(107017);
		}
	}
	///////////////////////////
	#region button callback
	public void OnClick_QuestSimpleInfo()
    {
        if(_parentUI == null)
        {
            return;
        }
        // DontRequireReceiver keeps the message from failing when the parent has no handler.
        _parentUI.SendMessage("onClickQuestSimpleInfo", ListItem.Index, SendMessageOptions.DontRequireReceiver);
    }
	#endregion
}
