/*
 * Singleton that keeps one buff text UI per character, keyed by the character's instance ID. The
 * first AddBuffText for a character loads a UIBuffText from ResourceMgr and parents it here, and
 * later calls reuse it. It also maps world positions into the UIRoot's virtual coordinate space.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffTextMgr : MonoBehaviourSingleton<BuffTextMgr>
{
    Dictionary<int, UIBuffText> _buffTextDic;

    UIRoot _uiroot;
    float _uiroot_width;

    public override void InitInAwake()
    {
        _uiroot = GameObject.FindObjectOfType<UIRoot>();
        // The integer product is divided before conversion to float, which truncates. With
        // activeHeight 720 on a 1920x1080 screen, 720*1920/1080 gives 1280.
        _uiroot_width = (_uiroot.activeHeight * Screen.width / Screen.height);

        if (_buffTextDic == null)
            _buffTextDic = new Dictionary<int, UIBuffText>();
    }

    /// <summary>
    /// 버프텍스트를 캐릭터에게 추가함.
    /// </summary>
    /// <param name="targetChar"></param>
    /// <param name="buffName"></param>
    public void AddBuffText(CommonChar targetChar, string buffName)
    {
        // 해당 인스턴스가 이미 추가돼있는지 체크
        if (_buffTextDic.ContainsKey(targetChar.GetInstanceID()))
        {
            // 추가돼있으면 추가로 Text를 갱신
            _buffTextDic[targetChar.GetInstanceID()].ShowBuffText(targetChar, buffName);
        }
        else
        {
            // 버프텍스트 UI를 새로 생성
            UIBuffText _buffText = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadBuffText();
            _buffText.ShowBuffText(targetChar, buffName);
            _buffText.transform.parent = this.gameObject.transform;
            _buffText.transform.localScale = Vector3.one; // 매번 스케일이 1로 생성되어야 하는데 왜 이런지 모르겠음.. 그래서 강제로 똥싸놓음.
            // Entries are only ever added here, never removed.
            _buffTextDic.Add(targetChar.GetInstanceID(), _buffText);
        }
    }

    public Vector3 Get2DPosFrom3DPos(Vector3 pos3D)
    {
        if (Camera.main == null || !Camera.main.enabled)
            return Vector3.zero;

        Vector3 screenPoint = Camera.main.WorldToScreenPoint(pos3D);
        Vector3 uiPos2D = Vector3.zero;
        // Centred on the screen: with a UI width of 1280 and screen x 1440 of 1920,
        // 1280*(0.75-0.5) gives 320. Depth is dropped.
        uiPos2D.x = (_uiroot_width * (screenPoint.x / Screen.width - 0.5f));
        uiPos2D.y = (_uiroot.activeHeight * (screenPoint.y / Screen.height - 0.5f));

        return uiPos2D;
    }
}
