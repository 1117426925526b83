/*
 * Keeps a UI widget over a world-space transform, raised by a height offset. Init stores the
 * target, the height, the UIRoot and both cameras. Every Update then projects the target through
 * the game camera into the UI camera's screen space and converts that to UIRoot local units.
 * Nothing moves until Init has been called with a non-null target.
 */
using UnityEngine;

[AddComponentMenu("Dornetix/Follow Target")]
public class UIFollowTarget : MonoBehaviour
{
    private Camera _gameCamera = null;
    private Camera _uiCamera = null;

    private Transform _targetObj = null;
    private Transform _transform = null;
    private float _height;

    private UIRoot _uiroot;
    private float _uiroot_width;

    private Camera GameCamera
    {
        get
        {
            if (_gameCamera == null)
            {
                _gameCamera = Camera.main;
            }
            return _gameCamera;
        }
    }

    public void Init(Transform target, float height)
    {
        if (target == null)
        {
            return;
        }
        _transform = transform;
        _targetObj = target;
        _height = height;

        _uiroot = GameObject.FindObjectOfType<UIRoot>();
        // Virtual UI width follows the screen aspect. For example, an activeHeight of 720 on a
        // 1920x1080 screen gives 720 * 1920 / 1080 = 1280.
        _uiroot_width = _uiroot.activeHeight * Screen.width / Screen.height;
        if (_gameCamera == null)
        {
            _gameCamera = Camera.main;
        }
        if (_uiCamera == null)
        {
            _uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
    }

    void Update()
    {
        if (_targetObj)
        {
            TransformTo2DPosition(_targetObj.position);
        }
    }

    protected void TransformTo2DPosition(Vector3 pos3D)
    {
        // With no enabled main camera, the widget is parked at the world origin instead of being
        // projected.
        if (GameCamera == null || !GameCamera.enabled)
        {
            _transform.position = Vector3.zero;
            return;
        }

        pos3D.y += _height;

        var v = GameCamera.WorldToViewportPoint(pos3D);
        var pos = _uiCamera.ViewportToScreenPoint(v);

        Vector3 pos2D = Vector3.zero;
        // This centres the coordinates on the UIRoot. For example, pos.x 1440 on a 1920-wide
        // screen with a width of 1280 gives 1280 * (0.75 - 0.5) = 320.
        pos2D.x = _uiroot_width * (pos.x / Screen.width - 0.5f);
        pos2D.y = _uiroot.activeHeight * (pos.y / Screen.height - 0.5f);

        _transform.localPosition = pos2D;
    }
}
