/*
 * Shows one text message on a label, styled by the option entry for its type, and fades it out
 * after that option's delay. Show sets text, size and height and cancels any pending fade;
 * startTween waits Duration, plays the label's TweenAlpha, waits its length and deactivates the
 * object.
 */
using System;
using UnityEngine;
using System.Collections;

public class UISystemMessage : MonoBehaviour 
{
    public enum Types
    {
        Small,
        Normal,
        Max,
    }
    
    [SerializeField]
    private UILabel _lblMessage;
    [SerializeField]
    private SystemMsgOption[] Options;

    private TweenAlpha _tweenAlpha;
    private TweenAlpha TweenAlpha
    {
        get
        {
            if(_tweenAlpha == null)
            {
                _tweenAlpha = _lblMessage.gameObject.GetComponent<TweenAlpha>();
            }
            return _tweenAlpha;
        }
    }

    private Vector3 _pos = Vector3.zero;

    public void Show(Types type, string str)
    {
        gameObject.SetActive(true);

        // Options is indexed by the Types value, so it needs an entry for each type that Show is
        // called with.
        SystemMsgOption option = Options[(int) type];
        
        _lblMessage.text = str;
        _lblMessage.fontSize = option.FontSize;
        _lblMessage.alpha = 1;
        
        UIRoot root = GameObject.FindObjectOfType<UIRoot>();
        // PosY applies only when a UIRoot exists in the scene; otherwise the label sits at height
        // 0.
        _pos.y = root != null ? option.PosY : 0;
        _lblMessage.transform.localPosition = _pos;

        if(TweenAlpha == null)
        {
            return;
        }

        TweenAlpha.enabled = false;
        
        // A zero Duration leaves the message on screen with no fade, and a running fade coroutine
        // from an earlier message is stopped.
        if(option.Duration == 0)
        {
            StopAllCoroutines();
            return;
        }

        StopAllCoroutines();
        StartCoroutine(startTween(option.Duration));
    }

    private IEnumerator startTween(float duration)
    {
        yield return new WaitForSeconds(duration);
        TweenAlpha.enabled = true;
        // ResetToBeginning restarts the fade from its start so a reused label fades fully each
        // time.
        TweenAlpha.ResetToBeginning();

        yield return new WaitForSeconds(TweenAlpha.duration);
        gameObject.SetActive(false);
    }
    
}

[Serializable]
class SystemMsgOption
{
    public float PosY;
    public int FontSize = 30;
    public float Duration = 2.0f ;

}
