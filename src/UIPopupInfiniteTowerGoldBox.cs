/*
 * Gold reward popup shown after the tower's gold chest opens: Init hides the box, writes the first
 * parameter (the gold gained) to the label and starts processOpen, which plays the effect and
 * reveals the box after _boxOpenDelay seconds. Any exception in Init is logged and returns false.
 */
using UnityEngine;
using System.Collections;

public class UIPopupInfiniteTowerGoldBox : BasePopup
{
    [SerializeField]
    private GameObject _goldBox;

    [SerializeField]
    private UILabel _goldLabel;

    [SerializeField]
    private NSUIEffect _effects;

    [SerializeField]
    private float _boxOpenDelay;

    void OnDestroy()
    {
        _goldBox = null;
        _goldLabel = null;
        _effects = null;
    }

    public override bool Init(params object[] paramList)
    {
        base.Init(paramList);

        try
        {
            _isFakePage = false;
            _goldBox.SetActive(false);
            _goldLabel.text = paramList[0].ToString(); // 획득한 골드

            StartCoroutine(processOpen());
            return true;
        }
        catch (System.Exception ex)
        {
            CrashReportToolWrapper.LogHandledException(ex);
            return false;
        }
    }

    IEnumerator processOpen()
    {
        _effects.Play();
        yield return new WaitForSeconds(_boxOpenDelay);

        _goldBox.SetActive(true);
    }
}
