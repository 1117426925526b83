/*
 * Shows the end-of-fight result for a world boss: the boss picture, the boss name and a ranker row
 * for the local player. Init builds that row from the active character plus the given rank and
 * score, and returns false instead of throwing when any step fails.
 */
using System;
using UnityEngine;
using masquerade;

public class UITooltipWorldBossEnd : MonoBehaviour
{
    [SerializeField]
    private UITexture _textureBoss;
    [SerializeField]
    private UILabel _lblBossName;
    [SerializeField]
    private UIScrollWorldBossRanker _userInfo;

    void OnDestroy()
    {
        _textureBoss = null;
        _lblBossName = null;
        _userInfo = null;
    }


    #region PUBLIC FUNCTION
    public bool Init( string resourceName, string bossName, long score, int rank)
    {
        try
        {
            Texture2D texture = AssetBundleMgr.LoadAssetUI<Texture2D>("UI/texture/npc/" + resourceName, ".png");
            // A missing texture leaves whatever texture the UITexture already had.
            if (texture != null)
            {
                _textureBoss.mainTexture = texture;
            }
            _lblBossName.text = string.Format(Singleton<DataMgr>.Inst.GetStringNameData(160019), bossName);

            masquerade_netmodule.WorldBoss_UserInfo info = new masquerade_netmodule.WorldBoss_UserInfo();
            info.mBadgeID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.Info.mBadgeID;
            info.mCharID = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.ID;
            info.mRank = rank;
            info.mTotalDamage = score;
            info.mLevel = (Int16)ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.ActiveCharacterSlot.CharProp.Level;
            info.mUserName = ImmortalMonoBehaviourSingleton<GameMgr>.Inst.UserInfo.BaseInfo.mName;
            // The row gets only the built info; the other two arguments are null and 0.
            _userInfo.Init(null, 0, info);

            return true;
        }
        catch (Exception ex)
        {
            // Any exception is logged as handled and reported as false, so the caller decides what
            // to do next.
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    #endregion //PUBLIC FUNCTION

    #region EVENT
    public void OnClick_Confirm()
    {
        // Only hides the result; this tooltip has no pooled background to recycle.
        gameObject.SetActive(false);
    }
    #endregion
}
