/*
 * Shows floating damage numbers on the NGUI layer through a singleton. On first init it finds the
 * UIRoot, parents itself under the UI camera and instantiates one child copy of each assigned
 * prefab: normal, damage over time, critical and passive. Each Add call converts a world position
 * into UIRoot coordinates with get2DPosFrom3DPos and passes the damage, color and move factor to
 * that copy's Make. Types without an assigned prefab are silently skipped. DestroyInSingleton
 * destroys the copies and nulls their references, so later Add calls do nothing.
 */
using UnityEngine;

public class DamageTextMgr : MonoBehaviourSingleton<DamageTextMgr>
{
    // defines text
    public NormalDamageText NormalDamageText;
    public NormalDamageText DotDamageText;
    public CriticalDamageText CriticalDamageText;
    public PassiveDamageText PassiveDamageText;

    // instances
    private NormalDamageText			_normalDamageText;
    private NormalDamageText			_dotDamageText;
    private CriticalDamageText			_criticalDamageText;
    private PassiveDamageText			_passiveDamageText;


    // color from major character
    public Color NPCDamageColor = Color.yellow;
    public Color PCDamageColor = Color.red;
    public Color PCDotDamageColor = Color.magenta;

    private UIRoot						_uiroot;
    private float						_uiroot_width;

    public override void InitInAwake()
    {
        // isInited turns repeated calls into no-ops.
        if (isInited)  return;

        // A UIRoot must be in the scene before this runs, since it is used right away without a
        // null check.
        _uiroot = FindObjectOfType(typeof(UIRoot)) as UIRoot;
        // Example: with activeHeight 720 on a 1920x1080 screen, the UI width is 720 * 1920 / 1080
        // = 1280 units.
        _uiroot_width = _uiroot.activeHeight * Screen.width / (float)Screen.height;  // 2D text position factor

        // Putting the manager under the UI camera at unit scale lets the spawned texts be placed
        // in UIRoot units.
        transform.parent = _uiroot.GetComponentInChildren<UICamera>().transform;
        transform.localScale = Vector3.one;

        if (NormalDamageText != null)
        {
            _normalDamageText = (NormalDamageText)Instantiate(NormalDamageText);
            _normalDamageText.transform.parent = this.transform;
            _normalDamageText.transform.localScale = Vector3.one;
        }
        if (DotDamageText != null)
        {
            _dotDamageText = (NormalDamageText)Instantiate(DotDamageText);
            _dotDamageText.transform.parent = this.transform;
            _dotDamageText.transform.localScale = Vector3.one;
        }
        if (CriticalDamageText != null)
        {
            _criticalDamageText = (CriticalDamageText)Instantiate(CriticalDamageText);
            _criticalDamageText.transform.parent = this.transform;
            _criticalDamageText.transform.localScale = Vector3.one;
        }
        if (PassiveDamageText != null)
        {
            _passiveDamageText = (PassiveDamageText)Instantiate(PassiveDamageText);
            _passiveDamageText.transform.parent = this.transform;
            _passiveDamageText.transform.localScale = Vector3.one;
        }

        isInited = true;
    }

    public void AddNormalDamageText(int damage, Vector3 pos, Color cr, float moveFactor=1)
    {
        if(_normalDamageText != null)
            _normalDamageText.Make(damage, cr, get2DPosFrom3DPos(pos), moveFactor);
    }

    public void AddDotDamageText(int damage, Vector3 pos, Color cr, float moveFactor = 1)
    {
        if (_dotDamageText != null)
            _dotDamageText.Make(damage, cr, get2DPosFrom3DPos(pos), moveFactor, UIWidget.Pivot.Left);
    }

    public void AddCriticalDamageText(int damage, Vector3 pos, Color cr, float moveFactor = 1)
    {
        if (_criticalDamageText != null)
            _criticalDamageText.Make(damage, cr, get2DPosFrom3DPos(pos), moveFactor);
    }

    public void AddPassiveDamageText(int damage, Vector3 pos, Color cr, float moveFactor = 1)
    {
        if (_passiveDamageText != null)
            _passiveDamageText.Make(damage, cr, get2DPosFrom3DPos(pos), moveFactor);
    }

    /// <summary>
    /// Converts a world point to screen pixels, then to coordinates centred on the screen middle in
    /// UIRoot units. Example: with a 1280 by 720 root on a 1920x1080 screen, screen point (1440,
    /// 810) gives ((0.75 - 0.5) * 1280, (0.75 - 0.5) * 720) = (320, 180). With no enabled main
    /// camera or no UIRoot it returns zero, which is the screen centre.
    /// </summary>
    private Vector3 get2DPosFrom3DPos(Vector3 pos3D)
    {
        if (Camera.main == null || !Camera.main.enabled)
            return Vector3.zero;
        if (_uiroot == null)
            return Vector3.zero;

        Vector3 cameraPos = Camera.main.WorldToScreenPoint(pos3D);

        Vector3 posRet = Vector3.zero;
        posRet.x = _uiroot_width * (cameraPos.x / Screen.width - (float)0.5);
        posRet.y = _uiroot.activeHeight * (cameraPos.y / Screen.height - (float)0.5);

        return posRet;
    }

    protected override void DestroyInSingleton()
    {
        base.DestroyInSingleton();

        // Each reference is nulled after Destroy, so the null checks in the Add methods skip it
        // from then on.
        if (_normalDamageText != null)
        {
            Destroy(_normalDamageText);
            _normalDamageText = null;
        }

        if (_dotDamageText != null)
        {
            Destroy(_dotDamageText);
            _dotDamageText = null;
        }

        if (_criticalDamageText != null)
        {
            Destroy(_criticalDamageText);
            _criticalDamageText = null;
        }

        if (_passiveDamageText != null)
        {
            Destroy(_passiveDamageText);
            _passiveDamageText = null;
        }
    }
}
