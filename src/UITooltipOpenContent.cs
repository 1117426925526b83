/*
 * Shows a content-unlock notice with a title and a message, plays its effect once on Init and
 * places a pooled popup background 10 depth units under its own panel. OnClick_Close recycles that
 * background, hides the notice and then runs the optional callback given to Init.
 */
using UnityEngine;
using masquerade;

public class UITooltipOpenContent : MonoBehaviour
{
	[SerializeField]  
	private UILabel _lblMsgTitle;
    [SerializeField]
    private UILabel _lblMsg;
    [SerializeField]
    private NSUIEffect _effObj;

    private UIPanel _myself = null;
    private UIPanel _backPanel = null;

	private DefaultDelegate _delegateConfirmFunc;

	public void Init( string title, string content,DefaultDelegate delegateConfirm = null)
	{
		_delegateConfirmFunc = delegateConfirm;
        
		_lblMsgTitle.text = title;
		_lblMsg.text = content;
		_myself = gameObject.GetComponent<UIPanel>();
        loadBackground(_myself.depth - 10);
        _effObj.Play(null);
    }

    //-----------------------------------------------------------------
    // Private : 
    //-----------------------------------------------------------------
    private void loadBackground(int depth)
    {
        // Recycling an earlier background first keeps repeated Init calls from stacking them.
        if (_backPanel != null)
        {
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
        }
        _backPanel = MonoBehaviourSingleton<ResourceMgr>.Inst.LoadPopupBackground();
        _backPanel.depth = depth;
    }

	#region Event
	public void OnClick_Close()
	{
        if (_backPanel != null)
        {
            ObjectPoolExtensions.Recycle(_backPanel.gameObject);
            _backPanel = null;
        }

        // The callback runs directly, after this object is
        // deactivated.
        gameObject.SetActive(false);
        invokeDelegateConfirmFunc();
    }
    /// <summary>
    /// A null callback, which is the default, is skipped.
    /// </summary>
    private void invokeDelegateConfirmFunc()
    {
        if (_delegateConfirmFunc != null)
        {
            _delegateConfirmFunc();
        }
    }
    #endregion
}
