/*
 * Drives a ball through repeated laps along a spline, then hands it over to a target transform.
 * StartMovement records the target and starts a one-lap spline tween, and its OnDone callback
 * counts the lap, slows the lap speed and starts the next lap. Once the lap count reaches
 * maxLoopsAllowed, Update watches the angle between ball and target around the parent's position.
 * Inside the threshold window it stops the tween and switches to follow mode. Follow mode steers
 * straight at the target each frame until within followThreshold, then parents the ball to the
 * target and raises onMovementCompletedEvent.
 */
using Pixelplacement;
using Pixelplacement.TweenSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using Logger = Pelrevel.Utils.Logging.Logger;

public class BallControl : MonoBehaviour
{
    [SerializeField]
    private Spline spline;

    [SerializeField]
    private int maxLoopsAllowed = 6;

    [SerializeField]
    private float maxLoopSpeed = 5f;

    [SerializeField]
    private float loopDrag = 5f;

    [SerializeField]
    private float maxThresholdAngle = 30f;

    [SerializeField]
    private float minThresholdAngle;

    [SerializeField]
    private float maxFollowSpeed = 5f;

    [SerializeField]
    private float minFollowSpeed = 5f;

    [SerializeField]
    private float followDrag = 1f;

    [SerializeField]
    private float followThreshold = .1f;

    [FormerlySerializedAs("OnMovementCompletedEvent")]
    public UnityEvent onMovementCompletedEvent = new UnityEvent();

    /// <summary>
    /// Laps finished since StartMovement; Update only runs the angle test once this reaches
    /// maxLoopsAllowed.
    /// </summary>
    private int _loops;
    /// <summary>
    /// Laps per second; each lap tween lasts 1 / _loopSpeed seconds.
    /// </summary>
    private float _loopSpeed;
    private Transform _target;

    private TweenBase _tweenBase;

    private bool _moving;
    private bool _follow;
    private float _followSpeed;
    private float _currentTime;
    private Vector3 _currentDir;
    /// <summary>
    /// Parent captured in Awake; it is the pivot for the angle test, and StartMovement restores it
    /// after a previous run parented the ball to its target.
    /// </summary>
    private Transform _parent;

    private void Awake()
    {
        if (spline == null)
        {
            Logger.LogError(this, "spline not set.");
        }

        _parent = transform.parent;
    }

    private void Update()
    {
        if (_follow)
        {
            _currentTime += Time.deltaTime;
            // Moves along the direction computed in the previous frame before re-aiming, so the
            // first step uses the direction set when follow mode began.
            transform.Translate(_currentDir * (_followSpeed * Time.deltaTime), Space.World);
            if (Vector3.Distance(transform.position, _target.position) > followThreshold)
            {
                _currentDir = (_target.position - transform.position).normalized;
                // Decelerates by followDrag per second but stops reducing once at or below
                // minFollowSpeed; with the defaults (both 5) the speed stays constant.
                if (_followSpeed > minFollowSpeed)
                {
                    _followSpeed -= followDrag * Time.deltaTime;
                }

                _currentTime = 0f;
            }
            else
            {
                _follow = false;
                // Parenting to the target makes the ball move with it from now on; StartMovement
                // undoes this for the next run.
                transform.SetParent(_target);
                onMovementCompletedEvent.Invoke();
            }
        }

        // The angle test runs only while laps are active and the required count is reached;
        // _moving is cleared below, so this block fires once per StartMovement.
        if (!_moving || _loops < maxLoopsAllowed)
        {
            return;
        }

        Vector3 pivot = _parent.position;
        Vector3 ballDirection = (transform.position - pivot).normalized;
        Vector3 targetDirection = (_target.position - pivot).normalized;

        // Both vectors are unit length, so the dot product is the cosine of the angle around the
        // pivot; ball and target at right angles gives 0 and 90 degrees, outside the default 0 to
        // 30 window.
        float angle = Mathf.Acos(Vector3.Dot(ballDirection, targetDirection)) * Mathf.Rad2Deg;
        if (angle < maxThresholdAngle && angle > minThresholdAngle)
        {
            _moving = false;
            Logger.Log(this, $"{{{angle}}} angle ");

            // Stops the running lap tween so it no longer moves the ball while follow mode takes
            // over.
            _tweenBase.Stop();
            _follow = true;
            _followSpeed = maxFollowSpeed;
            _currentTime = 0f;

            _currentDir = (_target.position - transform.position).normalized;
        }
    }

    public void StartMovement(Transform target)
    {
        // Detaches from a previous target, since a finished run leaves the ball parented to it.
        transform.SetParent(_parent);
        _loops = 0;
        _moving = true;
        _target = target;
        _loopSpeed = maxLoopSpeed;
        Logger.Log(this, "target set to: " + target.gameObject.name);
        // Runs one full pass from 0 to 1 over 1 / _loopSpeed seconds with no looping, and calls
        // OnDone when it completes.
        _tweenBase = Tween.Spline(spline, transform, 0f, 1f, false, 1f / _loopSpeed, 0f, null,
            Tween.LoopType.None, null, OnDone);
    }

    private void OnDone()
    {
        // With maxLoopSpeed 5 and loopDrag 2, laps run at 5, 3, then 1 laps per second (0.2 s,
        // 0.33 s, 1 s) and stay at 1; with the default loopDrag of 5 the speed stays 5.
        _loops++;
        // Slows down only while the speed stays above zero, so the next lap keeps a finite duration.
        if (_loopSpeed > loopDrag)
        {
            _loopSpeed -= loopDrag;
        }

        _tweenBase = Tween.Spline(spline, transform, 0f, 1f, false, 1f / _loopSpeed, 0f, null,
            Tween.LoopType.None, null, OnDone);
    }

    private void OnTweenReached()
    {
        float distance = Vector3.Distance(transform.position, _target.position);
        if (distance > followThreshold)
        {
            Tween.Position(transform, _target.position, distance / maxFollowSpeed, 0f, Tween.EaseOutStrong,
                Tween.LoopType.None, null, OnTweenReached);
        }
        else
        {
            transform.SetParent(_target);
            onMovementCompletedEvent.Invoke();
        }
    }
}
