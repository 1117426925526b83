/*
 * Keeps a character's skill components keyed by skill ID, sorts them into dash, rush, combo, swipe
 * and special slots, and picks which one to fire for each input. The Add and Set methods register
 * IDs through AddActiveSkill, which loads a SkillComp and first registers that skill's follow-up
 * and fury alternative. Each slot keeps only IDs that were newly loaded. The Use methods choose an
 * ID by the owner's air state, the statuses of found targets and fury, then route it through
 * UseActiveSkillByID into fireSkill. fireSkill applies the readiness, confusion, priority and
 * air-combo rules and then makes the skill current. Hits turn into skill energy for the special
 * slots, and cooldown start times can be exported and re-applied across a time gap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

/// <summary>
/// SkillMgr is a plain class, not a MonoBehaviour, so Unity never calls its Update. The rush
/// coroutine is therefore started on the owner through StartCoroutine.
/// </summary>
public class SkillMgr {

	private	int			_dashSkillID;			///<<	대쉬시 사용될 스킬
	private int			_backDashSkillID;		///<<	백대쉬시 사용될 스킬
	private int			_rushSkillID;			///<< 러쉬 스킬 ID

	private List<int>	_listGroundComboSkillID;	///<<	지상에서 콤보 리스트
	private List<int>	_listAirborneComboSkillID;	///<<	상대방이 공중에 뜬 상태때 콤보 리스트
	private List<int>	_listMountComboSkillID;		///<<	상대방을 눕히고 올라탔을때 콤보 리스트
	private List<int>	_listRangeComboSkillID;		///<<	리치상태에서 콤보 리스트
	private List<int>	_listAirComboSkillID;		///<<	공중에서 콤보 리스트
	
	private int			_swipeUpGroundSkillID;		///<<	<기본공격> 디버프 상태가 아닌적에게 스와이프 업시 사용되는 스킬 ID
	private int			_swipeUpAirborneSkillID;	///<<	<기본공격> 디버프 상태의 적에게 스와이프 업시 사용되는 스킬 ID
	private int			_swipeUpAirSkillID;			///<<	<기본공격> 공중에 있을때 스와이프 업시 사용되는 스킬 ID
	private int			_swipeDownGroundSkillID;	///<<	<기본공격> 디버프 상태가 아닌적에게 스와이프 다운시 사용되는 스킬 ID
	private int			_swipeDownAirborneSkillID;	///<<	<기본공격> 디버프 상태의 적에게 스와이프 다운시 사용되는 스킬 ID
	private int			_swipeDownAirSkillID;		///<<	<기본공격> 공중에서 스와이프 다운시 사용되는 스킬 ID

	/// <summary>
	/// Like the two dash IDs, this skill is exempt from the confusion block in fireSkill.
	/// AddDashSkill sets it only for the LAMBAST class, taking it from the dash skill's fury
	/// alternative.
	/// </summary>
	private int			_lambastFuryDashID;			///<< Lambast의 전용조건

	private List<int>				_specialSkillList = new List<int>();					///<<	스페셜 스킬리스트(액티브스킬만 )
	private Dictionary<int, int>	_tableActiveSkillIndex = new Dictionary<int, int>();		///<<	<SkillID, SkillIndex> 사용에 의한 Ui에서 스킬 표시에 사용
	private DarkSoulStorage			_darkSoulStorage;										///<<	Sword Barrier의 "Absorption Symbol"을 붙여서 타격한 적들을 흡수하고, 피격시 데미지를 흡수
	/// <summary>
	/// Holds every loaded SkillComp. The ContainsKey check in AddActiveSkill stops an ID from being
	/// loaded twice. Slot IDs enter their slots only after they are inserted here, which is why the
	/// combo and swipe code can index this table directly.
	/// </summary>
	private Dictionary<int, SkillComp>	_tableActiveSkillComp = new Dictionary<int, SkillComp>();

	private SkillComp	_curSkillComp;						///<<	현재 사용중인 스킬
	/// <summary>
	/// Zero means a skill was fired and has not finished since. fireSkill resets it to 0 and
	/// onFinishSkill stamps Time.time, so IsWaitingNextSkill can only be true after a finish.
	/// </summary>
	private float		_finishedSkillTime	= 0f;			///<<	스킬 사용이 끝낫을때 시간
	private int			_curComboSkillIndex = 0;			///<<	콤보 공격시 현재 어떤 콤보 스킬인지 사용하는 인덱스( 같은 리스트를 참조하는지 memoryref를 이용하여 비교함 )
	private List<int>	_oldComboSkillList;					///<<	이전에 리스트를 기억하여 같은 콤보리스트를 사용중인지 체크
	/// <summary>
	/// Shared scratch buffer that each target check clears and refills. UseRushSkill reads entry 0
	/// right after CheckRushSkill has sorted it by distance, so nothing may refill the list between
	/// those two steps.
	/// </summary>
	private List<TargetInfo> _targetList = new List<TargetInfo>();				///<<	타겟들의 리스트( 콤보스킬, 스와이프 ? )
	/// <summary>
	/// Any value other than -1, including 0, makes IsReservedSkill true. fireSkill sets it back to
	/// -1 on every attempt that gets past its checks.
	/// </summary>
	private int	_reservedSkillID		= -1;												///<<	예약된 스킬 ID   

	private CommonChar _owner;															///<<	주인

	/// <summary>
	/// fireSkill sets this to false when the last ID of the air combo list fires, and fireSkill
	/// then refuses every air-combo ID. Nothing in this class sets it back to true.
	/// </summary>
	public bool	IsUseAirCombo = true;													///<<	공중콤보를 쓸것인가?
	/// <summary>
	/// Remembers fury from the previous status change, so the special-skill UI refreshes while fury
	/// holds and once more on the first change after it ends.
	/// </summary>
	private bool _prevFury = false;


	private SkillEnergyMgr     _skillEnergyMgr = new SkillEnergyMgr();					///<<	스킬 에네지 매니저
	public delegate void	DelegateOnUpdateSkillEnergy();
	/// <summary>
	/// Invoked once at the end of AddSkillEnergy, after every special slot has been updated. A null
	/// callback is skipped.
	/// </summary>
	public DelegateOnUpdateSkillEnergy	CallbackUpdateSkillEnergy;						///<<	스킬에네지가 갱신되면 불리는 콜백

	/// <summary>
	/// WriteTime records when CoolStartTime was captured, so ApplyCoolStartTimeTable can shift it
	/// by the time that has passed since.
	/// </summary>
	public struct RestoreCoolStartTimeData
	{
		public float CoolStartTime;
		public float WriteTime;
	}

	public SkillMgr (CommonChar parent)
	{
		_owner		= parent;
		// SkillObjectMgr's Init runs again for every SkillMgr that is constructed, once per
		// character.
		MonoBehaviourSingleton<SkillObjectMgr>.Inst.Init();
	}

	#region getter/setter
	/// <summary>
	/// Requires a current skill: _curSkillComp is read here without the null test the neighbouring
	/// getters use.
	/// </summary>
	public int		CurSkillId	
	{
		get
		{
			return _curSkillComp.SkillID;
		}
	}

	public float FiringTime 
	{
		get
		{
			if (_curSkillComp) {
				return _curSkillComp.FiringTime;
			} 
			return 0f;
		}
		private set
		{
		}
	}

	public float CoolTime 
	{
		get
		{
			if (_curSkillComp) {
				return _curSkillComp.CoolTime;
			} 
			return 0f;
		}
		private set
		{
		}
	}

	public bool IsFiringTime 
	{
		get
		{
			if (_curSkillComp) {
				return _curSkillComp.IsFiringTime;
			}
			return false;
		}
		private set
		{
		}
	}
	
	public bool IsWaitingNextSkill 
	{
		get
		{
			// True only when the current skill has finished, so onFinishSkill has stamped a time,
			// and the component reports that it is waiting for a follow-up. UseComboSkill uses
			// this window to keep the combo index.
			if (_finishedSkillTime != 0 && _curSkillComp != null && _curSkillComp.IsWaitingNextSkill) 	///<< 아이들
			{
				return true;
			}
			return false;
		}
	}

	public bool IsSkillProcessing 
	{
		get
		{
			if (_curSkillComp) {
				return _curSkillComp.IsProcessing;
			}
			return false;
		}
		private set
		{
		}
	}

	public bool IsMeleeSkillProcessing 
	{
		get
		{
			if(_curSkillComp && _curSkillComp.IsProcessing && _curSkillComp.RangeType == RANGETYPE.MELEE)
			{
				return true;
			}
			return false;
		}
		private set
		{
		}
	}

	public bool IsPlayingSkillAnimation 
	{
		get
		{
			if (_curSkillComp) {
				return _curSkillComp.IsPlayingSkillAnimation;
			}
			return false;
		}
		private set
		{
		}
	}

	public bool IsReservedSkill
	{
		get
		{
			return !(_reservedSkillID==-1);
		}
	}

	public int ReservedSkillID
	{
		set
		{
			_reservedSkillID = value;	
		}
	}
	#endregion
	/// <summary>
	/// Retries the reserved skill each frame once the current skill is out of its firing time. The
	/// reservation is cleared only when fireSkill gets past its readiness, confusion, priority and
	/// air-combo checks, so a skill that keeps failing them is retried every frame.
	/// </summary>
	public void	Update() 
	{
		if(IsReservedSkill == true && !IsFiringTime)
		{
			UseActiveSkillByID(_reservedSkillID);
		}
	}

	public void AddDashSkill( int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] Dash Skill ID is 0 !!");
			return;
		}

		// AddActiveSkill returns false for an ID that is already registered, for example by
		// another slot, so that ID does not fill this slot.
		if(AddActiveSkill(skillID))
		{
			_dashSkillID = skillID;
		}
		// This lookup reads _dashSkillID, which changes only when registration succeeded, so a
		// rejected ID leaves the earlier dash ID (or 0) as the source.
		if (this._owner.CharProp.CharClass == CHARACTERCLASS.LAMBAST) 
		{
			ActiveSkillData d_data = Singleton<DataMgr>.Inst.GetActiveSkillData(this._dashSkillID);
			if (d_data != null) 
			{
				this._lambastFuryDashID = d_data.AlternativeSkillInFury;	
			}
		}
	}

	public void AddBackDashSkill( int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] Back Dash Skill ID is 0 !!");
			return;
		}

		if(AddActiveSkill(skillID))
		{
			_backDashSkillID = skillID;
		}
	}

	public void AddRushSkill(int rushSkillID)
	{
		// Unlike the other adders, this one tests for data in the table rather than for ID 0.
		ActiveSkillData skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(rushSkillID);
		if(skillData == null)
		{
			Debug.LogWarning("##[Warning] [AddRushSkill] Not Find ActiveSkillData : " + rushSkillID );
			return;
		}

		if(AddActiveSkill(rushSkillID))
		{
			_rushSkillID = rushSkillID;
		}
	}

	public void AddGroundComboSkill( int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning Ground Skill ID is 0 !!");
			return;
		}
		// The order of successful calls sets the combo order. An ID that is already in
		// _tableActiveSkillComp is not added to the list. The list is created on first use, so
		// null means no combo of this kind.
		if(AddActiveSkill(skillID))
		{	
			if(_listGroundComboSkillID == null)
			{
				_listGroundComboSkillID = new List<int>();		
			}
			_listGroundComboSkillID.Add(skillID);
		}
	}

	public void AddAirborneComboSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] Airborne Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			if(_listAirborneComboSkillID == null)
			{
				_listAirborneComboSkillID = new List<int>();
			}
			_listAirborneComboSkillID.Add(skillID);
		}
	}

	public void AddMountComboSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] Mount Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			if(_listMountComboSkillID == null)
			{
				_listMountComboSkillID = new List<int>();
			}
			_listMountComboSkillID.Add(skillID);	
		}
	}

	public void AddRangeComboSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] Range Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			if(_listRangeComboSkillID == null)
			{
				_listRangeComboSkillID = new List<int>();	
			}
			_listRangeComboSkillID.Add(skillID);		
		}
	}
	
	public void AddAirComboSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] AirCombo Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			if(_listAirComboSkillID == null)
			{
				_listAirComboSkillID = new List<int>();
			}
			_listAirComboSkillID.Add(skillID);	
		}
	}

	public void SetSwipeUpGroundSkill(int skillID)
	{	
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] SwipeUpGround Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			_swipeUpGroundSkillID = skillID;
		}
	}

	public void SetSwipeUpAirborneSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] SwipeUp Airborne Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{	
			_swipeUpAirborneSkillID = skillID;
		}
	}

	public void SetSwipeUpAirSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] SwipeUpAir Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			_swipeUpAirSkillID = skillID;
		}
	}

	public void SetSwipeDownGroundSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] SwipeDownGround Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			_swipeDownGroundSkillID = skillID;
		}
	}

	public void SetSwipeDownAirborneSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] SwipeDownAirborne Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			_swipeDownAirborneSkillID = skillID;
		}
	}

	public void SetSwipeDownAirSkill(int skillID)
	{
		if(skillID == 0)
		{
			Debug.LogWarning("##[Warning] SwipeDownAir Skill ID is 0 !!");
			return;
		}
		if(AddActiveSkill(skillID))
		{
			_swipeDownAirSkillID = skillID;
		}
	}

	public void AddSpecialSkill(int skillID, int skillIndex, bool isContinueSkill = false)
	{
		try {
			// The level gate applies only when the owner is InGameMain's GamePlayer, and only to
			// slot index 1. Other owners and other slots are never gated.
			if (this._owner == MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer) 
			{
				int required_level = (int)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.OPEN_ACTIVESKILLSLOT2ND);
				if (skillIndex == 1 && MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CharProp.Level < required_level) 
				{
					return;
				}
			}
			
			if(skillID == 0)
			{
				Debug.LogWarning("##[Warning]## Skill ID is 0 !!");
				return;
			}

			ActiveSkillData skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);
			if(skillData == null)	{ return; }

			// In a PVP stage both the ID and its data are replaced by the PVP alternative before
			// the thousands digit is normalized.
			if ( 	ImmortalMonoBehaviourSingleton<GameMgr>.Inst.IsStageOfPVP() && 
					skillData.AlternativeSkillInPVP != 0)
			{
				skillID = skillData.AlternativeSkillInPVP;
				skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);
				if(skillData == null)	{ return; }
			}
			// The skill ID encodes a variant in its thousands digit: for 1002003, 1002003 % 10000
			// = 2003, so 2003 / 1000 = 2 thousands are subtracted, giving 1000003. The result is looked up
			// again below, and if no data exists for it nothing is registered.
			int levelRemainder = skillID % 10000;

			if(levelRemainder >= 1000)
			{
				levelRemainder /= 1000;
				skillID -= levelRemainder * 1000;

			}
			skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(skillID);
			if(skillData != null)
			{
				//연계 스킬의 경우 스킬 리스트에는 추가하지 않고, 스킬ID와 스킬Index만 저장한다.
				//스킬리스트에 추가하면, 스킬ID만 저장하기때문에 연계순서에 맞게 나오지 않는다.
				//연계순서에 맞게 나오게 하려면 연계된 스킬만 검색해서 넣어야 하는데,구조상 연계되 스킬은 3개까지 가므로 로직상 추가하지 않는 방식으로 함
				if(isContinueSkill == false)
				{
					// Nothing checks for duplicates here, so registering the same original ID
					// twice gives it two list positions.
					_specialSkillList.Add(skillID);
				}

				// The first slot index stored for an ID is kept; later calls with the same ID do
				// not overwrite it. Continuation skills are found through this table even though
				// they are not in _specialSkillList.
				if(_tableActiveSkillIndex.ContainsKey(skillID) == false)
				{
					_tableActiveSkillIndex.Add(skillID, skillIndex);
				}

				//연계스킬과 변신이나 분노상태 스킬도 스킬 쿨타임을 체크해야 되므로  결국 SKillComp 생성함
				for(int i = 0; i < 4; ++i)
				{
					levelRemainder = skillID + (1000 * i);
					AddActiveSkill(levelRemainder);

				}

				// The next skill in the chain is registered under the same slot index with
				// isContinueSkill set. The recursion stops when NextSkill_Index is 0 or the next
				// ID has no data.
				if(skillData.NextSkill_Index != 0)
				{
					AddSpecialSkill(skillData.NextSkill_Index, skillIndex, true);
				}

				if(skillData.SkillObjectIndex != 0)
				{
					SkillObjectData skillObjectData = Singleton<DataMgr>.Inst.GetSkillObjectData(skillData.SkillObjectIndex);
					if(skillObjectData != null && skillObjectData.SkillObjectType == SKILLOBJECTTYPE.DARKSOUL)
					{
						// Each call replaces _darkSoulStorage with a newly loaded storage.
						CreateDarkSoulStorage();
					}
				}
			}
		} catch (System.Exception e) {
			// The exception is reported and swallowed, so whatever was registered before the throw
			// stays registered.
			CrashReportToolWrapper.LogHandledException(e);
		}
	}

	/// <summary>
	/// Returns true only when the ID is newly loaded and inserted. It returns false for 0, for an
	/// existing key, for a failed load and on an exception. loadSkillComp registers the follow-up
	/// and fury IDs before this ID itself is inserted.
	/// </summary>
	public bool AddActiveSkill(int skillID)
	{
		try {
			if(skillID == 0)
			{
				return false;
			}
			
			if(_tableActiveSkillComp.ContainsKey(skillID))
				return false;
			
			SkillComp skillComp = loadSkillComp(skillID, _owner.CharTransform);
			if(skillComp == null)
				return false;
			
			_tableActiveSkillComp.Add(skillID, skillComp);
			return true;
		} catch (System.Exception e) {
			CrashReportToolWrapper.LogHandledException(e);
			return false;
		}
	}

	/// <summary>
	/// Validates that data exists, loads a fresh component, initialises it against the parent's
	/// GameObject and wires its events. It returns null at the first step that fails.
	/// </summary>
	private SkillComp loadSkillComp( int skillID, Transform parent)
	{
		try {
			if(Singleton<DataMgr>.Inst.IsActiveSkillData(skillID) == false)
			{
				Debug.Log("##[Info]### Invalid Skill ID : " + skillID);
				return null;
			}

			SkillComp skillComp = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadSkillComp();
			if(skillComp == null)
			{
				Debug.Log("##[Info]### Not Exist SkillComp : " + skillID);
				return null;
			}

			if(skillComp.Init(skillID, parent.gameObject) == false)
			{
				Debug.Log("##[Info]### Failed init skillComp : " + skillID);
				return null;
			}
			// Every registered component reports its finish here, not only the current one.
			skillComp.OnFinishSkill += onFinishSkill;
			// NPC owners get no hit handlers, so they never gain skill energy. The UI combo
			// counter is wired only when the owner is the game player.
			if(_owner.CharProp.CharClass != CHARACTERCLASS.NPC)
			{
				if(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == _owner as PC)
				{
					skillComp.OnHit += MonoBehaviourSingleton<InGameUIHandler>.Inst.OnComboHit;
				}
				skillComp.OnHit += OnHit;
			}

			//연계 스킬 추가
			AddActiveSkill(skillComp.NextSkillID);
			// Follow-up and fury IDs of 0 are ignored by AddActiveSkill, and IDs already
			// registered are not loaded again.
			AddActiveSkill(skillComp.AlternativeSkillIDInFury);
			return skillComp;
		} catch (System.Exception e) {
			CrashReportToolWrapper.LogHandledException(e);
			return null;
		}
	}

	void onFinishSkill()
	{
		_finishedSkillTime = Time.time;
	}

	/// <summary>
	/// Stops the current skill only while it is in its firing time, and then also drops it as
	/// current. The combo index goes back to 0 in every case.
	/// </summary>
	public void Cancel()
	{
		if(_curSkillComp != null && _curSkillComp.IsFiringTime)
		{
			_curSkillComp.Cancel();
			_curSkillComp = null;
		}
		_curComboSkillIndex = 0;
	}

	public void UseDashSkill()
	{
		if(IsReservedSkill == true)
		{
			return;
		}
		if( _owner.IsAir )
		{
			return;
		}
		if(_owner.IsBattleActionBlock)
		{
			return;
		}
		// Turns the owner toward the input stick before firing, so the dash goes in that
		// direction.
		_owner.ViewQuarterDirection(MonoBehaviourSingleton<InGameMain>.Inst.InputStickDir);
		UseActiveSkillByID(_dashSkillID);
	}

	public void UseBackDashSkill()
	{
		if(IsReservedSkill == true)
		{
			return;
		}
		if( _owner.IsAir )
		{
			return;
		}
		if(_owner.IsBattleActionBlock)
		{
			return;
		}
		_owner.ViewHorizontal();
		UseActiveSkillByID(_backDashSkillID);
	}

	public bool IsDashSkillProcessing()
	{
		return IsActiveSkillProcessingByID(_dashSkillID) || IsActiveSkillProcessingByID(_backDashSkillID);
	}

	/// <summary>
	/// Returns the follow-up attack of the rush skill, not the rush itself, when the nearest target
	/// is farther away than the rush skill's Arg. Otherwise it returns null.
	/// </summary>
	public SkillComp CheckRushSkill()
	{
		if( IsReservedSkill == true)
		{
			return null;
		}

		if( _owner.IsDead() )
		{
			return null;
		}

		if( _owner.IsAir )
		{
			return null;
		}
		
		if(_owner.IsBattleActionBlock)
		{
			return null;
		}
		
		if( GlobalFunction.IsStatus( _owner.CurStatus, STATUS.CONFUSION ) )
		{
			return null;
		}

		if(IsFiringTime)
		{
			return null;
		}

		if(_tableActiveSkillComp.ContainsKey(_rushSkillID) == false)
		{
			return null;
		}
		
		SkillComp rush_attack_skill = _tableActiveSkillComp[_rushSkillID];
		
		if(rush_attack_skill == null)
		{
			return null;
		}
								
		SkillComp after_rush_attack_skill = null;

		if(_tableActiveSkillComp.ContainsKey(rush_attack_skill.NextSkillID))
		{
			after_rush_attack_skill = _tableActiveSkillComp[rush_attack_skill.NextSkillID] as SkillComp;
		}

		if(after_rush_attack_skill== null)
		{
			return null;
		}

		// Arg acts as the minimum gap for a rush. A target closer than this gives null, so
		// UseComboSkillBegin falls through to a normal combo.
		float arg = rush_attack_skill.Arg;

		_targetList.Clear();
		rush_attack_skill.FindEnemyTarget(ref _targetList);

		if(_targetList.Count <= 0)
		{
			return null;
		}
	
		//러쉬 스킬의 기능이 발사 범위 인식이었지만, 루트노드에서 타겟을 찾도록 바꾸어 가장 가까운 놈으로 고정시켜서 루프적으로 찾도록 함
		_targetList.Sort(delegate(TargetInfo data1, TargetInfo data2) 
		{
			return (_owner.CharTransform.position - data1.Pos).magnitude.CompareTo((_owner.CharTransform.position - data2.Pos).magnitude);	
		});

		// Gap is the distance between collider centres, with the target's centre lowered by its
		// Pos.y, minus both half-widths on x. Example: centres 5 apart and extents 0.5 each give a
		// gap of 4. With Arg 3 the rush proceeds; with Arg 5 the result is null.
		float dis = Vector3.Distance((_targetList[0].Obj.CharCollider.bounds.center - Vector3.up * _targetList[0].Pos.y), _owner.CharCollider.bounds.center ) - 
			(_targetList[0].Obj.CharCollider.bounds.extents.x + _owner.CharCollider.bounds.extents.x);
		if(dis < arg){
			return null;	
		}

		return after_rush_attack_skill;
	}

	public bool UseRushSkill()
	{		
		// If the owner is already rushing, the input counts as handled and no new check runs.
		if(GlobalFunction.IsStatus(_owner.CurStatus, STATUS.RUSH))
		{
			return true;
		}
		
		SkillComp after_rush_attack_skill = CheckRushSkill();
		
		if(after_rush_attack_skill == null)
		{
			return false;
		}

		// Any skill still in its firing time is cancelled before the rush animation and the
		// coroutine start.
		Cancel();
		
		_owner.GetActionMgr().PlayRush();
		
		_owner.StartCoroutine(processRush(this._targetList[0].Obj, after_rush_attack_skill));
		
		return true;
	}

	//러쉬
	protected IEnumerator processRush(CommonChar target, SkillComp afterRushAttackSkill)
	{
		//세팅
		_owner.SetStatusSpecialNonDuration(STATUS.SUPERARMOR);
		_owner.SetCommonStatus(STATUS.RUSH);
		
		// originDiff is the squared starting distance including y. The loop feeds GetRushSpeed the
		// closed fraction 1 − current/original. Example: 4 units away at the start (16) and 2
		// units now (4) gives 1 − 4/16 = 0.75.
		Vector3 vDiff	= target.CharTransform.position - _owner.CharTransform.position;
		float   originDiff	= vDiff.sqrMagnitude;
		Vector3 moveDir = Vector3.zero;
		
		// Facing is chosen once, from the sign of x; a difference of exactly 0 faces left.
		if( vDiff.x > 0) 
		{
			_owner.ViewRight();
		}else {
			_owner.ViewLeft();
		}

		// The owner keeps moving on the ground plane until the target dies, the follow-up's
		// collider overlaps the target, or some other code removes RUSH.
		while( 	target.IsDead() == false && 
				afterRushAttackSkill.Collider.bounds.Intersects(target.CharCollider.bounds) == false &&
				GlobalFunction.IsStatus(_owner.CurStatus, STATUS.RUSH) == true)
		{
			//벡터
			vDiff 	= target.CharTransform.position - _owner.CharTransform.position;
			vDiff.y = 0;
			
			moveDir = vDiff.normalized;

			float speed = _owner.GetActionMgr().GetRushSpeed( 1.0F - vDiff.sqrMagnitude / originDiff );
			_owner.CharTransform.position += moveDir * speed * Time.deltaTime;
			
			yield return null;
		}
		
		//리셋		
		_owner.RemoveStatusSpecialNonDuration(STATUS.SUPERARMOR);
		
		// SUPERARMOR is always removed. The follow-up fires only if RUSH is still set, so not
		// after RUSH was removed elsewhere. With skipNextSkill set it is refused while another
		// skill is reserved.
		if(GlobalFunction.IsStatus(_owner.CurStatus, STATUS.RUSH))
		{
			_owner.RemoveCommonStatus(STATUS.RUSH);
			
			UseActiveSkillByID(afterRushAttackSkill.SkillID, true);
		}
	}

	public void UseComboSkill()
	{
		if(IsReservedSkill == true)
		{
			return;
		}

		if(_curSkillComp != null && _curSkillComp.IsFiringTime)
		{
			return;
		}

		// The previous skill has finished and its follow-up window has closed, so the combo starts
		// over.
		if(_curSkillComp != null && !_curSkillComp.IsFiringTime && !_curSkillComp.IsWaitingNextSkill)
		{
			_curComboSkillIndex = 0;
		}

		//<여기는 Ground가 Mount type의 콤보리스트를 참조하는지 조건 체크>
		if(!_owner.IsAir)
		{
			// On the ground the mount list is tried first, and only when every found target is
			// DOWNED. The ground list comes next and needs at least one target. An airborne owner
			// only ever uses the air list.
			if(checkMountComboSkillWithCondition(_curComboSkillIndex))
			{
				useComboSkill(_listMountComboSkillID, ref _curComboSkillIndex);
				return;
			}
			else if(checkGroundComboSkillWithCondition(_curComboSkillIndex))
			{
				useComboSkill(_listGroundComboSkillID, ref _curComboSkillIndex);
				return;
			}
		}
		else
		{
			useComboSkill(_listAirComboSkillID, ref _curComboSkillIndex);
			return;
		}

		// With no qualifying target, the range list is used if it has entries, and otherwise the
		// ground list is used without a target check.
		if(_listRangeComboSkillID != null && _listRangeComboSkillID.Count > 0)
		{
			if(useComboSkill(_listRangeComboSkillID, ref _curComboSkillIndex)) return;
		}
		else
		{
			if(useComboSkill(_listGroundComboSkillID, ref _curComboSkillIndex)) return;
		}
	}

	public void UseComboSkillBegin()
	{	
		// Only the first input of a combo tries a rush, and it tries it on InGameMain's GamePlayer
		// rather than on _owner.
		if(_curComboSkillIndex == 0 && MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseRushSkill())
		{
			return;
		}

		UseComboSkill();
	}

	public void UseComboSkillEnd()
	{
		_curComboSkillIndex = 0;
	}

	bool checkGroundComboSkillWithCondition(int skillIndex)
	{
		//체크 1. 리스트 유효성
		if(_listGroundComboSkillID == null)
		{
			return false;
		}

		//체크 2. skillIndex 유효성
		if(0 > skillIndex)
		{
			return false;
		}	
		
		// Wrapping to 0 applies only to this check; the caller's index is not changed here.
		if(skillIndex >= _listGroundComboSkillID.Count)
		{
			skillIndex = 0;
		}

		//체크 3. 타겟잡히는지 확인
		_targetList.Clear();
		// List entries always exist in the table, because IDs are added to the list only after
		// AddActiveSkill succeeds.
		SkillComp skillComp = _tableActiveSkillComp[_listGroundComboSkillID[skillIndex]];
		skillComp.FindEnemyTarget(ref _targetList);
		
		if(_targetList.Count <= 0)
		{
			return false;
		}
		
		return true;
	}

	bool checkMountComboSkillWithCondition(int skillIndex)
	{
		//체크 1. 리스트 유효성
		if(_listMountComboSkillID == null)
		{
			return false;
		}
		
		//체크 2. skillIndex 유효성
		if(0 > skillIndex)
		{
			return false;
		}	
		
		if(skillIndex >= _listMountComboSkillID.Count)
		{
			skillIndex = 0;
		}
		
		//체크 3. 타겟잡히는지 확인
		_targetList.Clear();
		SkillComp skillComp = _tableActiveSkillComp[_listMountComboSkillID[skillIndex]];
		skillComp.FindEnemyTarget(ref _targetList);
		
		if(_targetList.Count <= 0)
		{
			return false;
		}

		//체크 4. 조건을 체크하여 true인 경우만 들어옴
		for(int i=0;i<_targetList.Count;++i)
		{
			if(!GlobalFunction.IsStatus(_targetList[i].Obj.CurStatus, STATUS.DOWNED))
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the combo skill.
	/// </summary>
	/// <returns><c>true</c>, if combo skill was used, <c>false</c> otherwise.</returns>
	/// <param name="listComboSkillID">List combo skillI.</param>
	/// <param name="skillIndex">Skill index.</param>
	bool useComboSkill(List<int> listComboSkillID, ref int skillIndex)
	{
		if(_owner.IsBattleActionBlock)
		{
			return false;
		}

		if(listComboSkillID == null)
		{
			return false;
		}

		// check if it's the same reference
		if(_oldComboSkillList != listComboSkillID)
		{
			// Switching lists restarts at the first entry. For example, index 2 left over from the
			// ground list becomes 0 for the mount list.
			skillIndex = 0;
		}

		if(skillIndex < 0 || skillIndex >= listComboSkillID.Count)
		{
			return false;
		}

		SkillComp skillComp = _tableActiveSkillComp[listComboSkillID[skillIndex]];

		// 이미 선딜 중이면 초기화
		if(_curSkillComp == skillComp && !skillComp.IsFiringTime)
		{
			skillComp.Cancel();
		}

		// The index advances only on a successful fire and wraps around: with 3 entries, firing
		// index 2 makes it 3 and then 0. The list reference is also recorded only on success, so a
		// failed attempt on a new list resets the index again the next time.
		if(fireSkill(skillComp))
		{
			if(++skillIndex >= listComboSkillID.Count)
			{
				skillIndex = 0;
			}

			_oldComboSkillList = listComboSkillID;

			return true;
		}
		return false;
	}

	public void UseSwipeUpSkill()
	{
		if(IsReservedSkill == true)
		{
			return;
		}
		if( _owner.IsAir )
		{
			UseActiveSkillByID(_swipeUpAirSkillID);
		}
		else
		{
			_targetList.Clear();
			// On the ground the airborne variant is tried for each found target that is AIRBORNE.
			// It counts only if it returns a positive cooldown, and a fire with zero CoolTime
			// falls through. Failing that, the ground skill is used.
			if(_swipeUpAirborneSkillID != 0)
			{
				SkillComp skillCommp = _tableActiveSkillComp[_swipeUpAirborneSkillID];
				if(skillCommp != null)
				{
					skillCommp.FindEnemyTarget(ref _targetList);
					for(int i=0;i<_targetList.Count;++i)
					{
						if(GlobalFunction.IsStatus(_targetList[i].Obj.CurStatus, STATUS.AIRBORNE ) 
						&& UseActiveSkillByID(_swipeUpAirborneSkillID) > 0)
						{
							return;
						}
					}
				}
			}
			UseActiveSkillByID(_swipeUpGroundSkillID);
		}
	}

	public void UseSwipeDownSkill()
	{
		if(IsReservedSkill == true)
		{
			return;
		}
		if( _owner.IsAir )
		{
			if(_swipeDownAirSkillID != 0)
			{
				UseActiveSkillByID(_swipeDownAirSkillID);
			}
		}
		else
		{
			_targetList.Clear();
			if(_swipeDownAirborneSkillID != 0)
			{
				SkillComp skillCommp = _tableActiveSkillComp[_swipeDownAirborneSkillID];
				if(skillCommp != null)
				{
						skillCommp.FindEnemyTarget(ref _targetList);
					for(int i=0;i<_targetList.Count;++i)
					{
						if(GlobalFunction.IsStatus(_targetList[i].Obj.CurStatus, STATUS.AIRBORNE ) 
						&& UseActiveSkillByID(_swipeDownAirborneSkillID) > 0)
						{
							return;
						}
					}
				}
			}
			if(_swipeDownGroundSkillID != 0)
			{
				UseActiveSkillByID(_swipeDownGroundSkillID);	
			}
		}
	}

	public SkillComp GetSpecialSkillByIndex(int skillIndex)
	{
		if (_tableActiveSkillComp == null) 
		{
			return null;
		}
		return GetActiveSkillByID(GetSpecialSkillID(skillIndex));
	}

	public SkillComp GetActiveSkillByID(int skillID)
	{
		if(_tableActiveSkillComp.ContainsKey(skillID) == false)
		{
			return null;
		}
		return _tableActiveSkillComp[skillID];
	}

	public int GetSpecialSkillID(int skillIndex)
	{
		if(_specialSkillList == null || skillIndex < 0 || skillIndex >= _specialSkillList.Count)
		{
			return 0;
		}

		// During fury the registered slot ID is swapped for its component's fury alternative, if
		// that is non-zero.
		if(GlobalFunction.IsStatus(_owner.CurStatus, STATUS.FURY) == true )
		{
			SkillComp skillComp = _tableActiveSkillComp[_specialSkillList[skillIndex]] as SkillComp;
			if(skillComp != null &&	skillComp.AlternativeSkillIDInFury != 0)
			{
				return skillComp.AlternativeSkillIDInFury;
			}
		}
		
		return _specialSkillList[skillIndex];
	}

	public int GetSpecialIndexBySkillID(int skillID)
	{
		// Matches only original slot IDs and returns -1 when there is no match; fury alternatives
		// are not found.
		return _specialSkillList.IndexOf(skillID);
	}

	public SKILLOBJECTTYPE GetSkillObjectType( int skillIndex )
	{
		if(_specialSkillList == null || skillIndex < 0 || skillIndex >= _specialSkillList.Count)
		{
			return SKILLOBJECTTYPE.NONE;
		}

		// Uses the original slot ID, so fury does not affect the object type.
		if(_tableActiveSkillComp.ContainsKey(_specialSkillList[skillIndex]) == false ) { return SKILLOBJECTTYPE.NONE; }

		return _tableActiveSkillComp[_specialSkillList[skillIndex]].GetSkillObjectType();

	}

	public int GetSpecialSkillOriginID(int skillIndex)
	{
		if(_specialSkillList == null || skillIndex < 0 || skillIndex >= _specialSkillList.Count)
		{
			return 0;
		}
		return _specialSkillList[skillIndex];
	}
	
	public int GetSpecialSkillIndex(int skillID)
	{
		// Returns the slot index given at registration, which also covers continuation skills.
		// Returns -1 when the ID is unknown.
		if(_tableActiveSkillIndex.ContainsKey(skillID))
		{
			return _tableActiveSkillIndex[skillID];
		}

		return -1;
	}

	public float UseSpecialSkillByIndex(int skillIndex)
	{
		if(_owner.IsAir)
		{
			return 0;
		}

		if(IsReservedSkill == true)
		{
			return 0f;
		}
		
		// The ID is already fury-resolved here, so the energy cleared below belongs to the skill
		// that actually fired.
		int			skill_ID	= GetSpecialSkillID(skillIndex);
		float		result		= UseActiveSkillByID(skill_ID);
		
		// A failed fire and a skill with zero cooldown both return 0, and in both cases the energy
		// is kept.
		if (result <= 0)
		{
			return result;
		}

		GetSkillEnergyMgr().Clear(skill_ID); 
		
		return result;
	}

	public bool IsSelectedActiveSkill( int skillID)
	{
		if ( _specialSkillList.Contains(skillID) == true )
		{
			return true;
		}

		// Also accepts an ID that is the data-table fury alternative of any slot.
		for ( int i=0 ; i<_specialSkillList.Count ; ++i)
		{
			ActiveSkillData skillData = Singleton<DataMgr>.Inst.GetActiveSkillData(_specialSkillList[i]);
			if(skillData == null)	
			{ 
				continue;		
			}

			if ( skillData.AlternativeSkillInFury == skillID )
			{
				return true;	
			}
		}

		return false;
	}

	public bool IsIntersectByID(int skillID, Bounds targetBounds)
	{
		if(_tableActiveSkillComp.ContainsKey(skillID) == false) { return false; }
		
		return _tableActiveSkillComp[skillID].Collider.bounds.Intersects(targetBounds);
	}

	public bool IsActiveSkillFiringTimeByID(int skillID)
	{
		if(_tableActiveSkillComp.ContainsKey(skillID) == false)
		{
			return false;
		}

		return _tableActiveSkillComp[skillID].IsFiringTime;
	}

	public bool IsActiveSkillReady(int skillID)
	{
		if(_tableActiveSkillComp.ContainsKey(skillID) == false) { return false; }

		return _tableActiveSkillComp[skillID].IsReady;
	}

	public bool IsActiveSkillProcessingByID(int skillID)
	{
		if(_tableActiveSkillComp.ContainsKey(skillID) == false) { return false; }

		return _tableActiveSkillComp[skillID].IsProcessing;
	}

	/// <summary>
	/// Returns the CoolTime of the skill that fired, or 0. skipNextSkill refuses the fire while a
	/// reservation is pending.
	/// </summary>
	public float UseActiveSkillByID(int skillID, bool skipNextSkill = false)
	{
		if(_owner.IsDead()) 
		{
			return 0f;
		}	

		if(skillID == 0) 
		{ 
			return 0f;
		}

		if(skipNextSkill && IsReservedSkill)
		{
			return 0f;
		}

		if(_owner.IsBattleActionBlock)
		{
			return 0f;		
		}

		if(_tableActiveSkillComp.ContainsKey(skillID) == false)
		{
			return 0f;
		}

		SkillComp skillComp = _tableActiveSkillComp[skillID];
		if(skillComp == null) 
		{ 
			return 0f;
		}
		
		//분노상태의 스킬 교체
		if ( GlobalFunction.IsStatus( _owner.CurStatus, STATUS.FURY ) == true &&
			skillComp.AlternativeSkillIDInFury != 0 )
		{
			// The redirected call drops skipNextSkill. If the alternative has a fury alternative
			// of its own, the redirection continues.
			return UseActiveSkillByID(skillComp.AlternativeSkillIDInFury);
		}

		if(fireSkill(skillComp))
		{
			return skillComp.CoolTime;
		}

		return 0f;
	}

	bool fireSkill(SkillComp skillComp)
	{
		if(skillComp == null ||	skillComp.IsReady == false)
		{
			return false;
		}
		// Confusion blocks a skill whose priority is at least ConfusionPriority; the dash,
		// back-dash and LAMBAST fury dash IDs are exempt.
		if(GlobalFunction.IsStatus(_owner.CurStatus, STATUS.CONFUSION)
		   && _owner.ConfusionPriority <= skillComp.SkillPriority
		   && skillComp.SkillID != _dashSkillID
		   && skillComp.SkillID != _backDashSkillID
		   && skillComp.SkillID != _lambastFuryDashID)
		{
			return false;
		}

		// A current skill still in its firing time wins on equal or higher priority. A strictly
		// higher new priority, for example 3 against 2, stops only the current skill's effect.
		if( _curSkillComp != null && _curSkillComp.IsFiringTime==true ){
			if(_curSkillComp.SkillPriority >= skillComp.SkillPriority){
				return false;
			}else{
				_curSkillComp.CancelEffect();
			}
		}
		
		//지상콤보인데, 공중에 띄운스킬 때문에 공중콤보를 발동한 상황에서 지상콤보가 끊길시 대처.
		if (_listAirComboSkillID != null && _listAirComboSkillID.Contains(skillComp.SkillID) 
		    && IsUseAirCombo == false)
		{
			return false;
		}
		
		// These run before GO, so the reservation and the finish stamp are cleared even if GO then
		// fails, and in that case no skill is current.
		ReservedSkillID				= -1;
		_finishedSkillTime			= 0f;
		
		_curSkillComp				= null;
		if(skillComp.GO() == true) 
		{
			_curSkillComp			= skillComp;
			// A non-null air list is never empty, because it is created only to add an entry, so
			// Count-1 is valid.
			if (_listAirComboSkillID != null && _listAirComboSkillID[_listAirComboSkillID.Count-1] == _curSkillComp.SkillID)
			{
				IsUseAirCombo = false;
			}
			return true;	
		}
		return false;
	}

	public void OnHit(int hitCount)
	{
		if(_curSkillComp == null || _curSkillComp.SkillEneryValue == 0)
		{
			return;
		}
		// Example: 3 hits with SkillEneryValue 5 give 15 energy to every special slot.
		int enery = hitCount * _curSkillComp.SkillEneryValue;
		AddSkillEnergy(enery);
	}

	public void OnHitBySkillObject( int hitCount, ActiveSkillData skillData)
	{
		if ( 0 == skillData.StackAcquire )
		{
			return;
		}
		// skillData must be non-null. The energy is hits times StackAcquire.
		int enery = hitCount * skillData.StackAcquire * 1;
		AddSkillEnergy(enery);
	}

	public void OnChangeStatus(STATUS curStatus)
	{
		if ( GlobalFunction.IsStatus( curStatus, STATUS.FURY ) == true )
		{
			_prevFury = true; 
			MonoBehaviourSingleton<InGameUIHandler>.Inst.RefreshSpecialSkillUI();
		} else if ( _prevFury == true )
		{
			_prevFury = false;
			MonoBehaviourSingleton<InGameUIHandler>.Inst.RefreshSpecialSkillUI();
		}
	}

	public SkillEnergyMgr GetSkillEnergyMgr()
	{
		return _skillEnergyMgr;
	}
	/// <summary>
	/// Energy goes to each slot's fury alternative while fury holds, and the resulting grade is
	/// written onto that component. The alternative is in the table because loadSkillComp
	/// registered it.
	/// </summary>
	public void AddSkillEnergy(int energy)
	{
		int skill_ID = 0;
		
		for (int i = 0; i < _specialSkillList.Count; ++i)
		{
			if ( GlobalFunction.IsStatus( _owner.CurStatus, STATUS.FURY ) == false )
			{
				skill_ID = _specialSkillList[i];
			} else 
			{
				skill_ID = _tableActiveSkillComp[_specialSkillList[i]].AlternativeSkillIDInFury;
				if (skill_ID == 0)
				{
					skill_ID = _specialSkillList[i];
				}
			}
			int grade = GetSkillEnergyMgr().Add(skill_ID, energy);
			_tableActiveSkillComp[skill_ID].Grade = grade;
		}
		
		if (CallbackUpdateSkillEnergy != null)
		{
			CallbackUpdateSkillEnergy();
		}
	}

	/// <summary>
	/// Keyed by original slot IDs only, so fury alternatives' cooldowns are not captured. Entries
	/// with the same ID would make Add throw.
	/// </summary>
	public Dictionary<int, RestoreCoolStartTimeData> GetCoolStartTimeTable()
	{
		Dictionary<int, RestoreCoolStartTimeData> result = new Dictionary<int, RestoreCoolStartTimeData>();

		for(int i=0;i<_specialSkillList.Count;++i)
		{
			if(_tableActiveSkillComp.ContainsKey(_specialSkillList[i]))
			{
				RestoreCoolStartTimeData data;
				data.CoolStartTime = _tableActiveSkillComp[_specialSkillList[i]].CoolStartTime;
				data.WriteTime = Time.time;
				
				result.Add(_specialSkillList[i], data);
			}
		}

		return result;
	}

	/// <summary>
	/// Shifts each start by the time elapsed since the snapshot. Example: start 10, written at 12,
	/// applied at 20 gives 18, so 2 seconds of cooldown stay elapsed. Unknown IDs are skipped, and
	/// the caller's dictionary is emptied.
	/// </summary>
	public void ApplyCoolStartTimeTable(Dictionary<int, RestoreCoolStartTimeData> skillCoolStartTimeTable)
	{
		foreach(KeyValuePair<int, RestoreCoolStartTimeData> data in skillCoolStartTimeTable)
		{
			if(_tableActiveSkillComp.ContainsKey(data.Key))
			{
				Debug.Log ("ApplyCoolStartTimeTable " + data.Key + " " + data.Value.CoolStartTime + " + " + (Time.time - data.Value.WriteTime));
				//<< 스킬 대기 시간
				_tableActiveSkillComp[data.Key].CoolStartTime = data.Value.CoolStartTime + Time.time - data.Value.WriteTime;
			}
		}

		skillCoolStartTimeTable.Clear();
	}

	#region Sword Barrier 
	/// <summary>
	/// The storage is attached at the owner's origin with identity transform and stays inactive
	/// until SpawnComplete.
	/// </summary>
	public void CreateDarkSoulStorage()
	{
		_darkSoulStorage = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadDarkSoulStorage();
		
		if(_darkSoulStorage != null)
		{
			_darkSoulStorage.transform.parent = _owner.CharTransform;
			_darkSoulStorage.transform.localPosition = Vector3.zero;
			_darkSoulStorage.transform.localScale = Vector3.one;
			_darkSoulStorage.transform.localRotation = Quaternion.identity;
			_darkSoulStorage.gameObject.SetActive(false);
		}
	}

	public DarkSoulStorage GetDarkSoulStorage()
	{
		return _darkSoulStorage;
	}

	public void SpawnComplete()
	{
		// Does nothing when no dark-soul skill created a storage.
		if(_darkSoulStorage != null)
		{
			_darkSoulStorage.gameObject.SetActive(true);
		}
	}
	#endregion
}
