/*
 * Shows the latest chat message in a single notice bar that stays opaque for a set time, fades out
 * through a TweenAlpha and then hides. Messages arrive through OnRefreshChatNotice. Type 302 is
 * diverted into a list of admin notices that a repeating invoke cycles through; other types are
 * formatted per type and shown at once. Each show cancels the pending fade and hide invokes, so
 * the newest message gets its full display time. Init clears the label and hides the bar.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Debug = UnityEngine.Debug;

public class UIChatNotice : MonoBehaviour
{
#region SERIALIZE_FIELD

    [SerializeField]
    private GameObject _goChatNotice = null;
    [SerializeField]
    private TweenAlpha _tweenAlphaChatNotice = null;
    [SerializeField]
    private UILabel _lblChatNotice = null;

#endregion

#region PRIVATE_FIELD

    /// <summary>
    /// Entries are only added, never removed here. Once the rotation has started, the repeating
    /// invoke keeps cycling through every admin notice received.
    /// </summary>
    private List<ChatDetailInfo> _adminChatInfoList = null;
    /// <summary>
    /// Incremented before use, so with three notices the rotation shows index 1, then 2, then 0.
    /// </summary>
    private int _curAdminChatInfoIndex = 0;

#endregion

#region PUBLIC_METHOD

    public void Init()
    {
        _lblChatNotice.text = string.Empty;

        hideChatNotice();
    }

    public void OnRefreshChatNotice(masquerade_netmodule.ChatInfo chatInfo)
    {
        if (checkAdminNotice(chatInfo) == true)
            return;

        if (IsInvoking("hideStartChatNotice") == true)
            CancelInvoke("hideStartChatNotice");

        if (IsInvoking("hideChatNotice") == true)
            CancelInvoke("hideChatNotice");

        ChatDetailInfo chatDetailInfo = null;

        // A type not listed here leaves chatDetailInfo null. The bar is still shown and timed, but
        // it keeps the previous label text.
        switch (chatInfo.mChatType)
        {
            case 1: // 주변채팅.
                chatDetailInfo = UIChat.CreateChatDetailInfo(111404, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNormal, Singleton<DataMgr>.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage), chatInfo.mUserName, chatInfo.mUserIdx);
                break;

            case 101: // 길드채팅.
                chatDetailInfo = UIChat.CreateChatDetailInfo(111405, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextGuild, Singleton<DataMgr>.Inst.BannedWords.CheckBannedWord(chatInfo.mMessage), chatInfo.mUserName, chatInfo.mUserIdx);
                break;

            case 202: // 귓속말.
                chatDetailInfo = UIChat.CreateChatDetailInfoForWhisper(chatInfo, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextWhisper);
                break;

            case 401: // 장비.
                chatDetailInfo = UIChat.CreateChatDetailInfoForEquipment(chatInfo, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextEquip);
                break;
        }

        showChatNotice(chatDetailInfo, (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.CHAT_REFRESH_TIME));
    }

#endregion

#region PRIVATE_METHOD

    /// <summary>
    /// Second stage of hiding: once the display time has passed, starts the fade from full alpha
    /// and hides the object after the tween duration.
    /// </summary>
    private void hideStartChatNotice()
    {
        _tweenAlphaChatNotice.value = 1f;
        _tweenAlphaChatNotice.enabled = true;

        Invoke("hideChatNotice", _tweenAlphaChatNotice.duration);
    }

    private void hideChatNotice()
    {
        _goChatNotice.SetActive(false);
    }

    private void showChatNotice(ChatDetailInfo chatDetailInfo, float showTime)
    {
        _goChatNotice.SetActive(true);

        // The tween is reset and disabled so the bar stays fully opaque until hideStartChatNotice
        // enables it again.
        _tweenAlphaChatNotice.ResetToForwardBeginning();
        _tweenAlphaChatNotice.value = 1f;
        _tweenAlphaChatNotice.enabled = false;

        if (chatDetailInfo != null)
            _lblChatNotice.text = chatDetailInfo.Content;

        Invoke("hideStartChatNotice", showTime);
    }

    private bool checkAdminNotice(masquerade_netmodule.ChatInfo chatInfo)
    {
        // 운영자 채팅 버블생성
        if (chatInfo.mChatType == 302)
        {
            ChatDetailInfo info = UIChat.CreateChatDetailInfo(111407, ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.UITextColorOption.ColorTextNotice, chatInfo.mMessage, chatInfo.mUserName, chatInfo.mUserIdx);
            if (info != null)
            {
                if (_adminChatInfoList == null)
                    _adminChatInfoList = new List<ChatDetailInfo>();

                // The first admin notice starts a repeating invoke with zero first delay, so it
                // shows at once; later notices only join the rotation.
                _adminChatInfoList.Add(info);

                // invoke 이미 돌아가는 중이면 통과.
                if (!IsInvoking("invokeAdminNotice"))
                    InvokeRepeating("invokeAdminNotice", 0, (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.NOTICE_REFRESH_TIME));
            }
            return true;
        }
        return false;
    }

    private void invokeAdminNotice()
    {
        if (_adminChatInfoList.Count == 0)
            return;

        if (IsInvoking("hideStartChatNotice") == true)
            CancelInvoke("hideStartChatNotice");

        if (IsInvoking("hideChatNotice") == true)
            CancelInvoke("hideChatNotice");

        ++_curAdminChatInfoIndex;
        if (_curAdminChatInfoIndex >= _adminChatInfoList.Count)
            _curAdminChatInfoIndex = 0;

        showChatNotice(_adminChatInfoList[_curAdminChatInfoIndex], (float)Singleton<DataMgr>.Inst.GetFormulaValue(FORMULA.NOTICE_DISPLAY_TIME));
    }
    
    public void OnClick_ChatNotice()
    {
        // Init empties the label, so a click before any message has arrived opens nothing.
        if(_lblChatNotice.text != string.Empty)
        {
            ImmortalMonoBehaviourSingleton<GameUIMgr>.Inst.ShowChat(null);
        }
    }

#endregion
}
