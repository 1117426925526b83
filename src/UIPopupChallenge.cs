/*
 * Each Init refreshes the arena lock, the corps battle badge and the world boss badge and title
 * texture from the lobby data. Click handlers open the matching popups, and exit returns to the
 * city and refreshes its menu.
 */
using UnityEngine;
using System;
using masquerade.ingame;
using masquerade_netmodule;

/// <summary>
/// Challenge menu with corps battle, world boss, infinite tower and arena entries. The arena is gated by its
/// content-open state.
/// </summary>
public class UIPopupChallenge : BasePopup 
{
    #region SERIALIZE	
	[SerializeField]
	private NSUIBadgeButton _btnCorpsBattle;
	[SerializeField]
	private NSUIBadgeButton _btnWorldBoss;
	[SerializeField]
	private NSUIBadgeButton _btnArena;
    [SerializeField]
    private GameObject          _goLightEffectArena;
    [SerializeField]
    private NSUIBadgeButton _btnGuildBattle;

    [SerializeField] private UITexture          _textureWorldBoss;
    [SerializeField] private GameObject         _goArenaBtnLock;
    [SerializeField] private GameObject         _goGuildBattleBtnLock;
    [SerializeField] private NSLabel     		_lbArenaBtnLock;
    #endregion SERIALIZE

    /// <summary>
    /// Read from the content-lock formula on every refresh; OnClick_Arena does nothing while it is
    /// true.
    /// </summary>
    private bool                                _lockArena;

	#region MonoBehaviour
	private void OnDestroy()
	{

	}
	#endregion MonoBehaviour

	#region Base
	/// <summary> 초기화 </summary>
	public override bool Init( params object[] paramList )
	{
		base.Init( paramList );
		
		// UI 갱신
		onRefreshUI();
		
		return true;
	}
	
	public void onRefreshUI()
	{
        checkOpenContent();
		corpBattleBadgeCheck();
		WorldBossBadgeCheck();
	}

    private void checkOpenContent()
    {
        try
        {
            // The lock object and caption follow the lock state, and the light effect marks the
            // arena as newly opened; exceptions are logged.
            _lockArena          = GlobalFunction.IsLockContent(FORMULA.OPEN_ARENA);
            NGUITools.SetActive(_goArenaBtnLock,        _lockArena);
            _goLightEffectArena.SetActive(              Singleton<UIBadgeMgr>.Inst.CheckNewOpenContentID(FORMULA.OPEN_ARENA));
            if(_lockArena)          {   _lbArenaBtnLock.ChangeStringID(106045);     }
        }
        catch(Exception e)
        {
            CrashReportToolWrapper.LogHandledException(e);
        }
    }

    private void WorldBossBadgeCheck()
    {
        // The badge follows the lobby's world boss check, called with true.
        if (ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.IsNewWorldBossForLobby(true))
        {
            _btnWorldBoss.ShowBadegeNew(true);
        }
        else
        {
            _btnWorldBoss.ShowBadegeNew(false);
        }

        // The title texture is loaded from the UI npc texture folder by the boss resource name; an
        // unknown boss ID leaves the current texture.
        WorldBossData worldBossData = Singleton<DataMgr>.Inst.GetWorldBossData(LobbyInfo.General_CityInfo.mWorldBossID);
        if(worldBossData != null)
        {
            string texturePath = "UI/texture/npc/" + worldBossData.BossResourceName_title;
            _textureWorldBoss.mainTexture = AssetBundleMgr.LoadAssetUI<Texture2D>(texturePath, ".png");
        }
    }

    private void corpBattleBadgeCheck()
    {
        // The badge is decided by the badge manager from the lobby's corps battle list.
        _btnCorpsBattle.ShowBadegeNew(Singleton<UIBadgeMgr>.Inst.CheckCorpsBattle(LobbyInfo.ListCorpsBattle));
    }
	#endregion Base
	
	#region UI Event
    public void OnClick_WorldBoss()
    {     
        _btnWorldBoss.ShowBadegeNew(false);
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupWorldBoss");
    }

    public void OnClick_InfiniteTower()
    {
        MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIPopupInfiniteTower");
    }

	public void OnClick_CropsBattle()
	{
		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UICorpsBattle");
	}

	public void OnClick_Arena()
	{
        if(_lockArena == true)
            return;

		MonoBehaviourSingleton<LobbyMgr>.Inst.OpenUIPopup("UIArenaSingle");
        // Clears the new-content mark once the arena opens, so the light effect goes away on the
        // next refresh.
        Singleton<UIBadgeMgr>.Inst.RemoveOpenContent(FORMULA.OPEN_ARENA);
	}

	public void OnClick_GuildBattle()
	{

	}

	public override void OnClick_Exit()
	{
		base.OnClick_Exit();
		
		MonoBehaviourSingleton<LobbyMgr>.Inst.ShowCity();
		MonoBehaviourSingleton<LobbyMgr>.Inst.SendMessageToPage( "UICityMenu", "onRefreshUI" );   
	}
	#endregion UI Event
}
