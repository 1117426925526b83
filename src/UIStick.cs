/*
 * Turns touches and WASD keys into a movement direction for the in-game player and draws a virtual
 * stick with a direction arrow. Start caches transforms, waits for a UIRoot to size touch
 * coordinates in UI units, hides the sprites and builds a table of eight unit directions. Each
 * frame, Update clears the stick while the player cannot act; otherwise it sends touches to the
 * phase handlers, which let a single tracked finger drive _moveDir. Keys then override the
 * direction, and the result goes to the player and to InGameMain.InputStickDir. Double taps and
 * double key presses trigger a dash.
 */
using UnityEngine;
using System.Collections;

public class UIStick : MonoBehaviour
{
    public UISprite SpriteStick = null;
    public UISprite SpriteStickArrow = null;
    public float Radius = 100.0f;
    public float RadiusArrow = 100.0f;

    private Transform _transform = null;
    private Transform _stickTransform = null;
    private float _uiroot_width = 1.0f;
    private float _uiroot_height = 1.0f;

    /// <summary>
    /// Holds the finger id that owns the stick, or -1 when no finger is dragging it. Only one
    /// finger steers at a time.
    /// </summary>
    private int _fingerCurrentDragIndex = -1;

    private Vector3 _moveDir = Vector3.zero;
    private Vector2 _mousePos = Vector2.zero;
    private Vector3 _touchPos = Vector3.zero;

    /// <summary>
    /// Eight unit directions in stick space, with y as up on screen. Until Start fills the table,
    /// every entry is zero.
    /// </summary>
    private Vector3[] _arrMoveDir = new Vector3[8];
    private KeyCode _lastInputKey = KeyCode.None;
    private float _lastInputTime = 0.0f;
    /// <summary>
    /// Seconds allowed between two presses of the same key for the pair to count as a dash.
    /// </summary>
    private float _doubleInputTerm = 0.25f;

    private IEnumerator Start()
    {
        _transform = transform;

        _stickTransform = SpriteStick.transform;
        
        var uiroot = NGUITools.FindInParents<UIRoot>(gameObject);
        
        // Until a UIRoot is found, the width and height stay at 1.0 and the direction table stays
        // zero.
        while (uiroot == null)
        {
            uiroot = NGUITools.FindInParents<UIRoot>(gameObject);
            yield return null;
        }
        
        _uiroot_height = uiroot.activeHeight;
        // The width is derived from the root's fixed height and the screen aspect. For example,
        // 1920x1080 with an active height of 720 gives 1280 units.
        _uiroot_width = Screen.width * (_uiroot_height / Screen.height);

        SpriteStick.alpha = 0.0f;
        SpriteStickArrow.alpha = 0.0f;

        _arrMoveDir[0].x = 0.0f;		_arrMoveDir[0].y = 1.0f;
        _arrMoveDir[1].x = 1.0f;		_arrMoveDir[1].y = 1.0f;
        _arrMoveDir[2].x = 1.0f;		_arrMoveDir[2].y = 0.0f;
        _arrMoveDir[3].x = 1.0f;		_arrMoveDir[3].y = -1.0f;
        _arrMoveDir[4].x = 0.0f;		_arrMoveDir[4].y = -1.0f;
        _arrMoveDir[5].x = -1.0f;		_arrMoveDir[5].y = 1.0f;
        _arrMoveDir[6].x = -1.0f;		_arrMoveDir[6].y = 0.0f;
        _arrMoveDir[7].x = -1.0f;		_arrMoveDir[7].y = -1.0f;

        // After normalizing, the diagonal entries become about (0.707, 0.707), so each entry has
        // length 1.
        for (int i = 0; i < _arrMoveDir.Length; ++i)
            _arrMoveDir[i].Normalize();
    }

    private void Update()
    {
        // While the game has not started, is paused or lulled, or the player is dead, spawning,
        // rushing or under crowd control, the stick is reset every frame and no input is read.
        if (MonoBehaviourSingleton<InGameMain>.Inst.IsGameStart == false ||
            MonoBehaviourSingleton<InGameMain>.Inst.IsPaused ||
            MonoBehaviourSingleton<InGameMain>.Inst.IsLull || 
            MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.IsDead() ||
            GlobalFunction.IsStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.SPAWN) ||
            GlobalFunction.IsStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.RUSH) ||
            GlobalFunction.IsInCCStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus))
        {
            TouchClear();
            return;
        }
        // The direction is rebuilt from scratch each frame, so movement stops as soon as no finger
        // or key sets it.
        _moveDir = Vector3.zero;
        _touchPos = Vector3.zero;

        for (int i = 0; i < Input.touches.Length; ++i)
        {
            var touch = Input.touches[i];
            _touchPos = convertToSceenPos(touch.position);
            
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    touchBegan(touch.fingerId, _touchPos, touch.tapCount);
                    break;
                case TouchPhase.Stationary:
                    touchStationary(touch.fingerId, _touchPos);
                    break;
                case TouchPhase.Moved:
                    touchMove(touch.fingerId, _touchPos);
                    break;
                case TouchPhase.Ended:
                    touchEnded(touch.fingerId, _touchPos);
                    break;
                case TouchPhase.Canceled:
                    touchCanceled(touch.fingerId, _touchPos);
                    break;
            }
        }

        // A second D press within _doubleInputTerm dashes right. The return on any key-down frame
        // skips that frame's move and InputStickDir update, and the key checks that follow it.
        if (Input.GetKeyDown(KeyCode.D))
        {
            if (_lastInputKey == KeyCode.D && Time.time - _lastInputTime <= _doubleInputTerm)
            {
                _lastInputTime = 0.0f;
                _lastInputKey = KeyCode.None;
                onDashGamePlayer(Vector3.right);
            }
            else
            {
                _lastInputKey = KeyCode.D;
                _lastInputTime = Time.time;
            }
            return;
        }
        // Held keys are applied after touches, so a key overrides the touch direction on its axis.
        // Later keys in the order D, A, W, S win.
        if (Input.GetKey(KeyCode.D))
            _moveDir.x = 1.0f;

        if (Input.GetKeyDown(KeyCode.A))
        {
            if (_lastInputKey == KeyCode.A && Time.time - _lastInputTime <= _doubleInputTerm)
            {
                _lastInputTime = 0.0f;
                _lastInputKey = KeyCode.None;
                onDashGamePlayer(Vector3.left);
            }
            else
            {
                _lastInputKey = KeyCode.A;
                _lastInputTime = Time.time;
            }
            return;
        }
        if (Input.GetKey(KeyCode.A))
            _moveDir.x = -1.0f;

        if (Input.GetKeyDown(KeyCode.W))
        {
            if (_lastInputKey == KeyCode.W && Time.time - _lastInputTime <= _doubleInputTerm)
            {
                _lastInputTime = 0.0f;
                _lastInputKey = KeyCode.None;
                onDashGamePlayer(Vector3.up);
            }
            else
            {
                _lastInputKey = KeyCode.W;
                _lastInputTime = Time.time;
            }
            return;
        }
        // Screen up maps to world z, so W and S set z rather than y.
        if (Input.GetKey(KeyCode.W))
            _moveDir.z = 1.0f;

        if (Input.GetKeyDown(KeyCode.S))
        {
            if (_lastInputKey == KeyCode.S && Time.time - _lastInputTime <= _doubleInputTerm)
            {
                _lastInputTime = 0.0f;
                _lastInputKey = KeyCode.None;
                onDashGamePlayer(Vector3.down);
            }
            else
            {
                _lastInputKey = KeyCode.S;
                _lastInputTime = Time.time;
            }
            return;
        }
        if (Input.GetKey(KeyCode.S))
            _moveDir.z = -1.0f;

        onMoveGamePlayer(_moveDir);
        MonoBehaviourSingleton<InGameMain>.Inst.InputStickDir = _moveDir;
    }

    /// <summary>
    /// Hides the stick, drops the tracked finger and zeroes the direction published to InGameMain.
    /// The zero-length TweenAlpha calls replace any fade still running so it cannot bring the
    /// sprites back.
    /// </summary>
    public void TouchClear()
    {
        SpriteStick.alpha = 0.0f;
        SpriteStickArrow.alpha = 0.0f;

        _fingerCurrentDragIndex = -1;
        _stickTransform.localPosition = Vector3.zero;
        _moveDir = Vector3.zero;

        MonoBehaviourSingleton<InGameMain>.Inst.InputStickDir = _moveDir;


        TweenAlpha.Begin(SpriteStick.gameObject, 0.0f, 0.0f);
        TweenAlpha.Begin(SpriteStickArrow.gameObject, 0.0f, 0.0f);
    }

    /// <summary>
    /// A new touch is ignored while another finger already owns the stick.
    /// </summary>
    private void touchBegan(int fingerId, Vector3 touchPos, int touchCount)
    {
        if (_fingerCurrentDragIndex != -1)
            return;

        // A double tap is accepted in a circle 1.5 times larger than a single touch. For example,
        // with a Radius of 100, a double tap at distance 140 still dashes.
        float radius = (touchCount == 2) ? (Radius * 1.5f) : Radius;

        if (touchPos.magnitude <= radius)
        {
            if (touchCount == 2)
            {
                // A double tap dashes toward the tap and does not capture the finger for dragging.
                onDashGamePlayer(touchPos);
            }
            else
            {
                _fingerCurrentDragIndex = fingerId;

                _stickTransform.localPosition = touchPos;

                TweenAlpha.Begin(SpriteStick.gameObject, 0.30f, 1.0f);
                TweenAlpha.Begin(SpriteStickArrow.gameObject, 0.30f, 1.0f);
            }
        }
    }

    /// <summary>
    /// A resting finger can claim a free stick as if it had just touched down, or keeps steering if
    /// it already owns the stick.
    /// </summary>
    private void touchStationary(int fingerId, Vector3 touchPos)
    {
        if (_fingerCurrentDragIndex == -1)
            touchBegan(fingerId, touchPos, 1);
        else
            touchMove(fingerId, touchPos);
    }

    private void touchMove(int fingerId, Vector3 touchPos)
    {
        if (_fingerCurrentDragIndex != fingerId)
            return;

        // The knob is clamped to the rim. For example, with a Radius of 100, a touch at (300, 400)
        // becomes (60, 80).
        if (touchPos.magnitude > Radius)
            touchPos = touchPos.normalized * Radius;
        _stickTransform.localPosition = touchPos;
        
        // The direction snaps to the nearest of eight directions. The normalized raw vector is
        // used only when no table entry matches.
        Vector3 moveDir = convertTouchPosTo8Dir(touchPos);
        if (moveDir != Vector3.zero)
        {
            _moveDir.x = moveDir.x;
            _moveDir.y = 0.0f;
            _moveDir.z = moveDir.y;
        }
        else
        {
            _moveDir.x = touchPos.x;
            _moveDir.y = 0.0f;
            _moveDir.z = touchPos.y;
            _moveDir.Normalize();
        }

        SpriteStickArrow.alpha = 1.0f;
        Vector3 arrowPos = moveDir * RadiusArrow;
        SpriteStickArrow.transform.localPosition = arrowPos;
        
        SpriteStickArrow.transform.localRotation = Quaternion.identity;
        // The arrow starts pointing up and turns by its angle from up, clockwise when it leans
        // right. For example, a right-hand direction turns it 90 degrees to point right.
        SpriteStickArrow.transform.Rotate(new Vector3(0.0f,0.0f, (moveDir.x > 0.0f) ? -1.0f : 1.0f), Vector3.Angle(_arrMoveDir[0], moveDir));
      }

    /// <summary>
    /// Only the owning finger's release resets the stick; fading out over 0.3 s mirrors the
    /// fade-in.
    /// </summary>
    private void touchEnded(int fingerId, Vector3 touchPos)
    {
        if (_fingerCurrentDragIndex != fingerId)
            return;
        
        _fingerCurrentDragIndex = -1;

        _stickTransform.localPosition = Vector3.zero;
        _moveDir = Vector3.zero;
        
        TweenAlpha.Begin(SpriteStick.gameObject, 0.30f, 0.0f);
        TweenAlpha.Begin(SpriteStickArrow.gameObject, 0.30f, 0.0f);
    }

    private void touchCanceled(int fingerId, Vector2 touchPos)
    {
        if (_fingerCurrentDragIndex != fingerId)
            return;

        _fingerCurrentDragIndex = -1;

        _stickTransform.localPosition = Vector3.zero;
        _moveDir = Vector3.zero;

        TweenAlpha.Begin(SpriteStick.gameObject, 0.30f, 0.0f);
        TweenAlpha.Begin(SpriteStickArrow.gameObject, 0.30f, 0.0f);
    }

    private Vector3 convertToSceenPos(Vector2 pos)
    {
        Vector3 screenPos = Vector3.zero;
        // Pixels are scaled into UI units and made relative to this object's local position, so a
        // touch at the stick's centre gives about zero.
        screenPos.x = _uiroot_width / Screen.width * pos.x - _transform.localPosition.x;
        screenPos.y = _uiroot_height / Screen.height * pos.y - _transform.localPosition.y;
        return screenPos;
    }

    private Vector3 convertTouchPosTo8Dir(Vector3 touchPos)
    {
        for (int i = 0; i < _arrMoveDir.Length; ++i)
        {
            // Each entry covers 22.5 degrees on either side, so the eight entries together cover
            // the full circle. The first entry within range wins.
            if (Vector3.Angle(_arrMoveDir[i], touchPos.normalized) <= 22.5f)
                return _arrMoveDir[i];
        }

        return Vector3.zero;
    }

    private void onMoveGamePlayer(Vector3 moveDir)
    {
        if (MonoBehaviourSingleton<InGameMain>.Inst == null ||
            MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null)
            return;

        // With auto battle on, a zero direction is not sent, so idle input does not override the
        // automatic movement.
        if (ImmortalMonoBehaviourSingleton<StageMgr>.Inst.IsAutoBattleOn == true && _moveDir == Vector3.zero)
            return;

        // Move receives the forward component z first and the side component x second.
        MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.Move(moveDir.z, moveDir.x);
    }

    private void onDashGamePlayer(Vector3 touchPos)
    {
        // No dash while the player is missing, dead, spawning or under crowd control.
        if (MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer == null ||
            MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.IsDead() ||
            GlobalFunction.IsStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus, STATUS.SPAWN) ||
            GlobalFunction.IsInCCStatus(MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.CurStatus))
            return;
        
        Vector3 moveDir = convertTouchPosTo8Dir(touchPos);
        // The dash direction is snapped to eight directions and published as InputStickDir before
        // UseDashSkill is called.
        if (moveDir != Vector3.zero)
        {
            _moveDir.x = moveDir.x;
            _moveDir.y = 0.0f;
            _moveDir.z = moveDir.y;
        }
        else
        {
            _moveDir.x = touchPos.x;
            _moveDir.y = 0.0f;
            _moveDir.z = touchPos.y;
            _moveDir.Normalize();
        }
        MonoBehaviourSingleton<InGameMain>.Inst.InputStickDir = _moveDir;
        MonoBehaviourSingleton<InGameMain>.Inst.GamePlayer.UseDashSkill();
    }
}
