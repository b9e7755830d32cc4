/*
 * Moves the maze character by setting its Rigidbody2D velocity and keeps its look in step: each
 * Update sets the sort order from the tile under it, and each LateUpdate gives the animator the
 * velocity from before the latest move plus the speed factor. Player input goes through Move(dir),
 * which is ignored while moves are blocked; Move(dir, duration) sets that block, drives the
 * character through a coroutine and lifts the block at its end. SetWalkMode tweens the speed
 * factor between full speed and tiptoe.
 */
using UnityEngine;
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;

public class STRE_InsideChu : MonoBehaviour
{
    public enum WalkMode
    {
        Normal,
        Tiptoe
    }

    [Header("References")]
    [SerializeField]
    Animator _animator = default;
    [SerializeField]
    Transform _parent = default;
    [SerializeField]
    Rigidbody2D _body = default;
    [SerializeField]
    SpriteRenderer _shadow = default;
    [SerializeField]
    UnityEngine.Rendering.SortingGroup _spriteSortGroup = default;
    [SerializeField]
    StepParticleController _stepParticlesController = default;

    [Header("Speed")]
    [SerializeField]
    float _speed = 0.5f;
    [SerializeField]
    float _tiptoeSpeedFactor = 0.25f;
    
    readonly static int kLookLeftTriggerHash = Animator.StringToHash("IsLookingLeft");

    readonly static int kSpeedFactorFloatHash = Animator.StringToHash("SpeedFactor");
    readonly static int kSpeedXIntHash = Animator.StringToHash("SpeedX");
    readonly static int kSpeedYIntHash = Animator.StringToHash("SpeedY");
    /// <summary>
    /// Only groups the two animator parameter hashes; it is not a position.
    /// </summary>
    readonly static Vector2i kSpeedVectorHash = new Vector2i(kSpeedXIntHash, kSpeedYIntHash);

    Vector2 _prevVelocity = Vector2.zero;
    float _speedFactor = 1f;
    bool _isMoveAllowed = true;

    Coroutine _moveCoroutine;

    public Transform chuTransform
    {
        get
        {
            return _parent;
        }
    }

    public bool isMusicPlayerGrabbed { get; set; }

    void Awake()
    {
        SetStepParticlesLocation();
    }

    void Update()
    {
        UpdateOrder();
    }

    private void LateUpdate()
    {
        UpdateAnimator();
    }

	public virtual void SetPosition(Vector3 pos)
	{
        _parent.localPosition = pos;
	}

    void SetStepParticlesLocation()
    {
        _stepParticlesController.SetColor(StepLocation.STE_Maze);
    }

    public void SetWalkMode(WalkMode mode)
    {
        switch(mode)
        {
            case WalkMode.Normal: DOTween.To(() => _speedFactor, x => _speedFactor = x, 1f, 1f); break;
            // Slowing to tiptoe takes 0.1 s, while returning to normal speed takes 1 s.
            case WalkMode.Tiptoe: DOTween.To(() => _speedFactor, x => _speedFactor = x, _tiptoeSpeedFactor, 0.1f); break;
        }
    }

	void UpdateOrder()
	{
        int order = (STRE_Helper.GetTileOrder(GetTilePos()) + 10); 
        _spriteSortGroup.sortingOrder = order;
    }

	public Vector2i GetTilePos()
	{
		Vector2 localPosition = _parent.localPosition;
		// Adding 0.5 before the int cast rounds positive positions to the nearest tile, e.g. 2.6
		// tiles gives 3; the cast truncates toward zero, so -0.7 tiles gives 0.
		int x = (int)(localPosition.x / STRE_Helper.tileSize.x + 0.5f);
		int y = (int)(localPosition.y / STRE_Helper.tileSize.y + 0.5f);

		return new Vector2i(x, y);
	}

    public void Move(Vector2i dir)
	{
		if (_isMoveAllowed)
		{
			MoveInternal(dir);
		}
	}

	public void Move(Vector2i dir, float duration)
	{
		// Stops any earlier push first so two coroutines never set the velocity at once.
		CoroutineUtility.StopCoroutineSafe(this, ref _moveCoroutine);
		UpdateMoveState(false);

		System.Action startAction = () => MoveInternal(dir);
		System.Action endAction = () => UpdateMoveState(true);
		_moveCoroutine = StartCoroutine(CoroutineUtility.RepeatedAction(startAction, endAction, duration));
	}

	public void UpdateMoveState(bool isAllowed)
	{
		_isMoveAllowed = isAllowed;
		_prevVelocity = _body.velocity = Vector2.zero;
	}

	void MoveInternal(Vector2i dir)
	{
        // Normalizing makes diagonal input as fast as straight input, and a zero direction stops
        // the body; with speed 0.5 and tiptoe factor 0.25 the speed is 0.125.
        _prevVelocity = _body.velocity;

		Vector2 velocity = (Vector2)dir;
		velocity.Normalize();
		velocity *= (_speed * _speedFactor);

        _body.velocity = velocity;
	}

    void UpdateAnimator()
    {
        _animator.SetFloat(kSpeedVectorHash.x, _prevVelocity.x);
        _animator.SetFloat(kSpeedVectorHash.y, _prevVelocity.y);

        _animator.SetFloat(kSpeedFactorFloatHash, _speedFactor);
    }

    public void HalfTurnLeft()
	{
        _animator.SetBool(kLookLeftTriggerHash, true);
	}

	public void TurnToNormal()
	{
        _animator.SetBool(kLookLeftTriggerHash, false);
	}
}
