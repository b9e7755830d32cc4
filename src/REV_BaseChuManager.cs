/*
 * Base for character managers that drive one Animator and one Transform. Animator parameter names
 * are hashed once into static ints; thin wrappers fire those triggers or set the walk bool, and
 * Flip mirrors the character. MoveX and MoveLocalX build DOTween moves whose duration follows from
 * distance and _scriptWalkSpeed. Each move turns the walk animation on when the tween starts and
 * off when it completes, then calls the caller's callback.
 */
using DG.Tweening;
using DALRITRO.Utilities;

public abstract class REV_BaseChuManager : UnityEngine.MonoBehaviour
{
    protected static readonly int kIdleTriggerHash = UnityEngine.Animator.StringToHash("IsIdling");
    protected static readonly int kIdleMainTriggerHash = UnityEngine.Animator.StringToHash("IsIdlingMain");
    protected static readonly int kLookTriggerHash = UnityEngine.Animator.StringToHash("IsLooking");
    protected static readonly int kLookMainTriggerHash = UnityEngine.Animator.StringToHash("IsLookingMain");
    protected static readonly int kWalkBoolHash = UnityEngine.Animator.StringToHash("IsWalking");
    protected static readonly int kSitTriggerHash = UnityEngine.Animator.StringToHash("IsSitting");
    protected static readonly int kTurnTriggerHash = UnityEngine.Animator.StringToHash("IsTurning");
    protected static readonly int kTurnAroundTriggerHash = UnityEngine.Animator.StringToHash("IsTurningAround");
    protected static readonly int kTurnAroundLeftTriggerHash = UnityEngine.Animator.StringToHash("IsTurningAroundLeft");

    [UnityEngine.SerializeField] protected UnityEngine.Animator _animator;
    [UnityEngine.SerializeField] protected UnityEngine.Transform _chuTransform;

    [UnityEngine.SerializeField, Optional] protected WalkManager _walkManager;
    [UnityEngine.SerializeField, Optional] protected FloatVariable _scriptWalkSpeed;

    public UnityEngine.Transform chuTransform { get { return _chuTransform; } }

    /// <summary>
    /// Negates the x scale, mirroring the character and its children; a second call restores the
    /// original facing.
    /// </summary>
    protected void Flip()
    {
        UnityEngine.Vector3 scale = _chuTransform.localScale;
        scale.x *= -1;
        _chuTransform.localScale = scale;
    }

    #region ANIMATION WRAPPER

    protected void        Idle() { _animator.SetTrigger(kIdleTriggerHash); }
    protected void    IdleMain() { _animator.SetTrigger(kIdleMainTriggerHash); }
    protected void        Look() { _animator.SetTrigger(kLookTriggerHash); }
    protected void    LookMain() { _animator.SetTrigger(kLookMainTriggerHash); }
    protected void  TurnAround() { _animator.SetTrigger(kTurnAroundTriggerHash); }
    protected void TurnAroundLeft() { _animator.SetTrigger(kTurnAroundLeftTriggerHash); }
    protected void        Turn() { _animator.SetTrigger(kTurnTriggerHash); }
    protected void         Sit() { _animator.SetTrigger(kSitTriggerHash); }

    protected void SetWalkAnimState(bool state) { _animator.SetBool(kWalkBoolHash, state); }

    #endregion

    /// <summary>
    /// Duration is distance over speed, so the pace is constant whatever the distance: from x 2 to
    /// x 8 at speed 3 the tween lasts 2 s. The walk bool turns on in OnStart, which DOTween fires
    /// after any delay, so the character is not walking while it waits.
    /// </summary>
    protected virtual DG.Tweening.Tween MoveX(float worldXpos, System.Action onComplete = null, float delay = 0.0f, DG.Tweening.Ease ease = DG.Tweening.Ease.Linear)
    {
        float duration = UnityEngine.Mathf.Abs(worldXpos - _chuTransform.position.x) / (float)_scriptWalkSpeed;

        DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions> chuTween =
        _chuTransform.DOMoveX(worldXpos, duration).SetEase(ease).SetDelay(delay).OnStart(() => { SetWalkAnimState(true); });

        return chuTween.OnComplete(() => { SetWalkAnimState(false); DelegateUtility.InvokeSafe(onComplete); });
    }

    /// <summary>
    /// Same as MoveX, but measured and tweened in the parent's local space, so the duration uses
    /// localPosition.x.
    /// </summary>
    protected virtual DG.Tweening.Tween MoveLocalX(float localXpos, System.Action onComplete = null, float delay = 0.0f, DG.Tweening.Ease ease = DG.Tweening.Ease.Linear)
    {
        float duration = UnityEngine.Mathf.Abs(localXpos - _chuTransform.localPosition.x) / (float)_scriptWalkSpeed;

        DG.Tweening.Core.TweenerCore<UnityEngine.Vector3, UnityEngine.Vector3, DG.Tweening.Plugins.Options.VectorOptions> chuTween =
            _chuTransform.DOLocalMoveX(localXpos, duration).OnStart(() => { SetWalkAnimState(true); }).SetEase(ease).SetDelay(delay);

        return chuTween.OnComplete(() => { SetWalkAnimState(false); DelegateUtility.InvokeSafe(onComplete); });
    }
}
