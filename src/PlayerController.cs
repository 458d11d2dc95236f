/*
 * Runs a three-lane player: while the state is Moving, Update eases the player's x toward the
 * lane's target and the camera toward half of it, then reads swipes. Mouse input uses a press,
 * move and release state machine; touch input tracks up to two fingers, each with its own
 * CustomTimer. Either path ends in ActionAfterSwipe, which turns a mostly horizontal swipe into a
 * one-lane step through JumpRight or JumpLeft. A first-run tutorial, gated by the HAND_ANIMATION
 * preference, restricts which swipes are accepted until it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ePlayerState
{
    Idle = 0,
    Moving,
    Ducking,
    Jumping,
    Dying,
    OutOfFoV
}
/// <summary>
/// Lanes map to x positions in PositionPlayerToPath: Left is -_HorizontalRangeToShift, Middle 0,
/// Right +_HorizontalRangeToShift.
/// </summary>
public enum ePlayerPathStatus
{
    Middle = 0,
    Left,
    Right
}
public enum eSwipeStatus
{
    None = 0,
    started,
    swiping,
    comple
}
public enum ePlayerActionState
{
    None = 0,
    Jumping
}
public enum eInputType
{
    normal = 0,
    Mobile
}
[System.Serializable]
public class PlayerMovementValues
{
    public float _PlayerSpeed = 30f;
    public int _SpeedToChangePath = 40;
    public int _NormalGravity = 10;
    public int _MaxVelocityChange  = 5;
    public float _JumpHeight = 3f;
    public float _SideHeight = 0.3f;
    /// <summary>
    /// With 7 the lanes sit at x -7, 0 and 7 and the camera aims for -3.5, 0 or 3.5.
    /// </summary>
    public float _HorizontalRangeToShift = 7f;
}
[System.Serializable]
public class AnimationHandler
{
    public string AnimationName;
    public float AnimationSpeed;
}
public class PlayerController : MonoBehaviour
{
    #region Data Declarations.
    public GameObject _PlayerFBX;
    public GameObject mg_handanim;
    public GameObject mg_pauseBtn;
    public Transform _CameraObject;
    public Transform _ShadowObject;

    public PlayerMovementValues _PlayerMovementValues;
    public ePlayerState _PlayerState;
    public ePlayerPathStatus _PlayerPathStatus;
    public eSwipeStatus _SwipeStatus;
    public ePlayerActionState _PlayerActionState;
    public eInputType _InputType;

    public AnimationHandler _RunningAnimation;
    public AnimationHandler _JumpingAnimation;
    public AnimationHandler _SlidingAnimation;
    public AnimationHandler _DyingAnimation;
    public AnimationHandler _RightJumpAnimation;
    public AnimationHandler _LeftJumpAnimation;

    public Transform _CreationPointForBullet;

   private Animator mPlayer;
   private Rigidbody mPlayerBody;
   private Transform mPlayerTransform;

    /// <summary>
    /// Seconds a press may last before it is acted on without waiting for release.
    /// </summary>
    public float _CheckingTimeForInput = 0.15f;
    /// <summary>
    /// Minimum swipe length in screen pixels for release-based swipes; at 0.2 almost any movement
    /// counts.
    /// </summary>
    public float _ThreshholdForSwipe = 0.2f;
    private CustomTimer mInputTimer = new CustomTimer();
    /// <summary>
    /// -1 marks a free finger slot; TouchSystemInput fills slot 1 first, then slot 2, and ignores
    /// further fingers.
    /// </summary>
    private int mInput1FingerID = -1;
    private Vector2 mInput1TouchRef = new Vector2();
    private Vector2 mInput1Delta = new Vector2();

    private int mInput2FingerID = -1;
    private Vector2 mInput2TouchRef = new Vector2();
    private Vector2 mInput2Delta = new Vector2();

    private CustomTimer mInput1Timer = new CustomTimer();
    private CustomTimer mInput2Timer = new CustomTimer();

    private Vector3 vswipeStartPos;
    private Vector3 vswipeEndPos;
    private Vector3 vswipeDelta;


    private Vector3 mvTargetPathPosition;
    private Vector3 mvShadowPosition;

    private Vector3 mJumpForce;
    private Vector3 mtargetVelocity;
    private Vector3 mVelocityChange;
    private Vector3 mCurrentVelocity;
    private Vector3 mvDownFromPlayer;

    /// <summary>
    /// Camera x changes by this much per frame, not per second, so reaching 3.5 from 0 takes 70
    /// frames.
    /// </summary>
    private float mSpeedToShiftCamera = 0.05f;
    /// <summary>
    /// Camera y and z come from here, not from the scene, because PositionPlayerToPath writes this
    /// whole vector to the camera each moving frame.
    /// </summary>
    private Vector3 mvTargetCameraPosition = new Vector3(0f, -1.65f, -150f);
    private bool mb_handAnimation;
    private int mi_handCounter;
    private float mCameraPosToShift;
    #endregion

    #region function Definitions.

    // Use this for initialization
    void Start()
    {
        mb_handAnimation = false;
        // Setup Player Stats.
        mPlayerBody = GetComponent<Rigidbody>();
        mPlayerTransform = transform;

        // The Animator lives on _PlayerFBX; StartStartingAnimation sets its State, so mPlayer must
        // be assigned first.
        mPlayer = _PlayerFBX.GetComponent<Animator>();
        StartStartingAnimation();

        // The shadow sits at a fixed height just behind the player; Update repeats this placement
        // every unpaused frame.
        mvShadowPosition.Set(mPlayerTransform.position.x, -5.14f, mPlayerTransform.position.z - 0.4f);
        _ShadowObject.position = mvShadowPosition;

        // GetInt returns 0 when the key is missing, so the tutorial runs until ActionAfterSwipe
        // stores 1.
        if (PlayerPrefs.GetInt("HAND_ANIMATION") == 0)
        {
            mb_handAnimation = true;
        }
    }

    void Update()
    {
        // Don't do anything while a popup is showing.
        if (GameObject.Find("Popup_Pause") || GameObject.Find("Popup_GAMEOVER")|| GameObject.Find("FreeContinue"))
            return;

        // Lane easing runs before the PopupHandler check, so a lane change in progress still
        // completes while that popup blocks input.
        if (_PlayerState == ePlayerState.Moving)
        {
            //Set Player Position to particular path
            PositionPlayerToPath();
            if (GameObject.Find("PopupHandler")) { return; }
            CheckForInput();
        }
        // The shadow follows even when the state is not Moving, but not while the named popups are
        // found.
        mvShadowPosition.Set(mPlayerTransform.position.x, -5.14f, mPlayerTransform.position.z - 0.4f);
        _ShadowObject.position = mvShadowPosition;
    }
    public void StartStartingAnimation()
    {
        StartGamePlay();
    }

    /// <summary>
    /// Needs a CollisionManager on this object with sPathPoolManager assigned.
    /// </summary>
    void StartGamePlay()
    { 		// Setting player into moving state as soon as game starts.  
        _PlayerState = ePlayerState.Moving;
        mPlayer.SetInteger("State", 0);    // Setting Animation accordingly.
        GetComponent<CollisionManager>().sPathPoolManager.enabled = true;
    }

    /// <summary>
    /// Does what StartGamePlay does after half of delayTime, e.g. 1 second for a delay of 2.
    /// </summary>
    IEnumerator StartRunningAnimation(float delayTime)
    {
        yield return new WaitForSeconds(delayTime / 2.0f);

        _PlayerState = ePlayerState.Moving;
        mPlayer.SetInteger("State", 0);    // Setting Animation accordingly.
        GetComponent<CollisionManager>().sPathPoolManager.enabled = true;
    }

    void CheckForInput()
    {
        if (_InputType == eInputType.Mobile)
            TouchSystemInput();
        else
            NormalSystemInput();
    }

    void NormalSystemInput()
    {
        // Mouse swipe states: None waits for a press, started waits for movement or release,
        // swiping waits for release. A release without movement returns to None with no action.
        if (_SwipeStatus == eSwipeStatus.None)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A fresh timer is armed on each press; replacing it with a new CustomTimer
                // elsewhere disarms it, since a new instance has isTimerRunning false.
                mInputTimer = new CustomTimer();
                mInputTimer.StartTimerWithValue = _CheckingTimeForInput;

                _SwipeStatus = eSwipeStatus.started;
                vswipeStartPos = Input.mousePosition;
            }
        }
        else if (_SwipeStatus == eSwipeStatus.started)
        {
            // Any mouse axis movement in a frame moves to swiping, however small.
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
            {
                _SwipeStatus = eSwipeStatus.swiping;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mInputTimer = new CustomTimer();
                _SwipeStatus = eSwipeStatus.None;
            }
        }
        else if (_SwipeStatus == eSwipeStatus.swiping)
        {
            if (Input.GetMouseButtonUp(0))
            {
                mInputTimer = new CustomTimer();
                _SwipeStatus = eSwipeStatus.None;

                vswipeEndPos = Input.mousePosition;
                vswipeDelta = vswipeEndPos - vswipeStartPos;

                // The delta is in screen pixels from mousePosition; shorter drags are dropped.
                if (vswipeDelta.magnitude >= _ThreshholdForSwipe)
                {
                    ActionAfterSwipe(vswipeDelta);
                }
            }
        }
        // If the press is held past _CheckingTimeForInput, the swipe fires from the current mouse
        // position without waiting for release; this also happens in the started state when the
        // mouse has not moved.
        if (mInputTimer.isTimerRunning)
        {
            if (!mInputTimer.RunTimer())
                ActionForSwipeWhileSwiping();
        }
    }

    void TouchSystemInput()
    {
        // Each finger keeps its own start point and timer, so two simultaneous swipes can each
        // move the player a lane.
        foreach (Touch touch in Input.touches)
        {
            // To initiate touch
            if (touch.phase == TouchPhase.Began)
            {
                // For the first finger
                if (mInput1FingerID == -1)
                {
                    mInput1Timer = new CustomTimer();
                    mInput1Timer.StartTimerWithValue = _CheckingTimeForInput;

                    mInput1FingerID = touch.fingerId;
                    mInput1TouchRef = touch.position;
                }
                // For the second finger
                else if (mInput2FingerID == -1)
                {
                    mInput2Timer = new CustomTimer();
                    mInput2Timer.StartTimerWithValue = _CheckingTimeForInput;

                    mInput2FingerID = touch.fingerId;
                    mInput2TouchRef = touch.position;
                }
            }

            // If the touch has to end
            if (touch.phase == TouchPhase.Ended)
            {
                // For the first finger
                if (touch.fingerId == mInput1FingerID)
                {
                    // Clearing the ID frees the slot for the next Began touch.
                    mInput1Timer = new CustomTimer();

                    mInput1Delta = touch.position - mInput1TouchRef;
                    mInput1FingerID = -1;

                    if (mInput1Delta.magnitude >= _ThreshholdForSwipe)
                    {
                        ActionAfterSwipe(mInput1Delta);
                    }
                }
                // For the second finger
                if (touch.fingerId == mInput2FingerID)
                {
                    mInput2Timer = new CustomTimer();

                    mInput2Delta = touch.position - mInput2TouchRef;
                    mInput2FingerID = -1;

                    if (mInput2Delta.magnitude >= _ThreshholdForSwipe)
                    {
                        ActionAfterSwipe(mInput2Delta);
                    }
                }
            }

            // A held finger is acted on once its timer runs out, using its current position, and
            // its slot is freed; its later Ended event then matches no slot, so it cannot act
            // twice.
            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                // For the first finger
                if (mInput1Timer.isTimerRunning)
                {
                    if (!mInput1Timer.RunTimer())
                    {
                        mInput1Timer = new CustomTimer();

                        mInput1Delta = touch.position - mInput1TouchRef;
                        mInput1FingerID = -1;

                        if (mInput1Delta.magnitude >= _ThreshholdForSwipe)
                        {
                            ActionAfterSwipe(mInput1Delta);
                        }
                    }
                }

                // For the second finger
                if (mInput2Timer.isTimerRunning)
                {
                    if (!mInput2Timer.RunTimer())
                    {
                        mInput2Timer = new CustomTimer();

                        mInput2Delta = touch.position - mInput2TouchRef;
                        mInput2FingerID = -1;

                        if (mInput2Delta.magnitude >= _ThreshholdForSwipe)
                        {
                            ActionAfterSwipe(mInput2Delta);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Timer-driven variant of the release path; it applies no threshold, but a zero or mostly
    /// vertical delta still does nothing in ActionAfterSwipe.
    /// </summary>
    void ActionForSwipeWhileSwiping()
    {
        _SwipeStatus = eSwipeStatus.None;

        vswipeEndPos = Input.mousePosition;
        vswipeDelta = vswipeEndPos - vswipeStartPos;

        ActionAfterSwipe(vswipeDelta);
    }

    /// <summary>
    /// Only swipes with more horizontal than vertical travel act; ties and vertical swipes are
    /// ignored. Positive x steps right, negative left.
    /// </summary>
    void ActionAfterSwipe(Vector3 vswipeDelta)
    {
        if(Mathf.Abs(vswipeDelta.y) < Mathf.Abs(vswipeDelta.x))
        {
            if (vswipeDelta.x > 0)
            {
                // During the tutorial only one right swipe is accepted: mi_handCounter becomes 1
                // and later right swipes return early.
                if (mb_handAnimation)
                {
                    if (mi_handCounter == 1)
                    {
                        return;
                    }
                    mi_handCounter = 1;
                }
                JumpRight();

                mg_handanim.SetActive(false);
                if (_PlayerMovementValues._HorizontalRangeToShift == mPlayerTransform.position.x)
                {
                    StartCoroutine(CarRightAnimation());
                }
            }
            else
            {
                // During the tutorial a left swipe is accepted only after a right one and while
                // mg_handanim is active; it then ends the tutorial and stores 1, so it does not
                // start on later runs.
                if (mb_handAnimation)
                {
                    if (mi_handCounter == 0 || !mg_handanim.activeInHierarchy)
                    {
                        return;
                    }
                    mb_handAnimation = false;
                    PlayerPrefs.SetInt("HAND_ANIMATION", 1);
                }

                JumpLeft();
                mg_handanim.SetActive(false);
                mg_pauseBtn.SetActive(true);
                if (-_PlayerMovementValues._HorizontalRangeToShift == mPlayerTransform.position.x)
                {
                    StartCoroutine(CarLeftAnimation());
                }
            }
        }  
    }

    /// <summary>
    /// Moves one lane right; from Right it stays put, though the sound still plays.
    /// </summary>
    void JumpRight()
    {
        ButtonSoundManagerCs.Instance.PlayEffectSound();
        if (_PlayerPathStatus == ePlayerPathStatus.Middle)
            _PlayerPathStatus = ePlayerPathStatus.Right;

        else if (_PlayerPathStatus == ePlayerPathStatus.Left)
            _PlayerPathStatus = ePlayerPathStatus.Middle;
    }

    void JumpLeft()
    {
        ButtonSoundManagerCs.Instance.PlayEffectSound();
        if (_PlayerPathStatus == ePlayerPathStatus.Middle)
            _PlayerPathStatus = ePlayerPathStatus.Left;

        else if (_PlayerPathStatus == ePlayerPathStatus.Right)
            _PlayerPathStatus = ePlayerPathStatus.Middle;
    }

    /// <summary>
    /// Each frame x moves toward the lane's x by _SpeedToChangePath * deltaTime; with 40 at 60
    /// frames per second that is about 0.67 per frame, so a 7-unit shift takes about 11 frames. y
    /// and z are left as they are.
    /// </summary>
    void PositionPlayerToPath()
    {
        switch (_PlayerPathStatus)
        {
            case ePlayerPathStatus.Left:
                // Move Left....
                mvTargetPathPosition.Set(Mathf.MoveTowards(mPlayerTransform.position.x, -_PlayerMovementValues._HorizontalRangeToShift,
                    _PlayerMovementValues._SpeedToChangePath * Time.deltaTime), mPlayerTransform.position.y, mPlayerTransform.position.z);
                mPlayerTransform.position = mvTargetPathPosition;
                mCameraPosToShift = -_PlayerMovementValues._HorizontalRangeToShift / 2.0f;
                break;
            case ePlayerPathStatus.Right:
                // Move Right....
                mvTargetPathPosition.Set(Mathf.MoveTowards(mPlayerTransform.position.x, _PlayerMovementValues._HorizontalRangeToShift,
                    _PlayerMovementValues._SpeedToChangePath * Time.deltaTime), mPlayerTransform.position.y, mPlayerTransform.position.z);
                mPlayerTransform.position = mvTargetPathPosition;
                mCameraPosToShift = _PlayerMovementValues._HorizontalRangeToShift / 2.0f;
                break;
            case ePlayerPathStatus.Middle:
                // Move At Center....
                mvTargetPathPosition.Set(Mathf.MoveTowards(mPlayerTransform.position.x, 0f,
                    _PlayerMovementValues._SpeedToChangePath * Time.deltaTime), mPlayerTransform.position.y, mPlayerTransform.position.z);
                mPlayerTransform.position = mvTargetPathPosition;
                mCameraPosToShift = 0;

                // Only the Middle lane resets the Animator State to 0 each frame.
                mPlayer.SetInteger("State", 0);    // Setting Animation accordingly.
                // Normal Animation Playing.
                break;
        }

        mvTargetCameraPosition.Set(Mathf.MoveTowards(mvTargetCameraPosition.x, mCameraPosToShift,
                    mSpeedToShiftCamera), mvTargetCameraPosition.y, mvTargetCameraPosition.z);
        _CameraObject.position = mvTargetCameraPosition;
    }

    IEnumerator CarLeftAnimation()
    {
        yield return new WaitForSeconds(0.5f);
    }
    IEnumerator CarRightAnimation()
    {
        yield return new WaitForSeconds(0.5f);
    }
    void CarIdleAnimation()
    {
        mPlayer.SetInteger("State", 0);
    }


    /// <summary>
    /// Sets the Animator's State integer; animatorTest forwards to this from another object.
    /// </summary>
    public void AnimationResetCall(int state)
    {
        mPlayer.SetInteger("State", state);
    }

    public void CollidedWithObstacle(Collider obstacle)
    {
    }

    #endregion
}
