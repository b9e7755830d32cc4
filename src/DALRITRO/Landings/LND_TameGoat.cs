/*
 * Drives a goat that jumps along a three-point route. Appear tweens it from the route's start
 * point to its mid point, Disappear tweens it from wherever it stands to the end point, and the
 * instant variants snap it into place without a jump. _state, _nextState and _canChangeState form
 * a small state machine: a request that arrives mid-jump is stored in _nextState and replayed by
 * the tween's completion callback. Between jumps, Animator events hand lists of idle state hashes
 * to a hash helper built on Animator.Play. Init must run before any other method, because it sets
 * the transform, route, owner and helper they use.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// グラビティ降下台演出：ヤギ
  /// </summary>
  public class LND_TameGoat : LND_TamePetBase {

    /// <summary>
    /// Used both for the jump trigger and, through the hash helper, for playing idle states
    /// directly by hash.
    /// </summary>
    [SerializeField]
    private Animator _animator;

    // アニメーションのハッシュ
    private static readonly int kIsJumpingTriggerHash = Animator.StringToHash("IsJumping"); // Any
    private static readonly int kWaitStateHash = Animator.StringToHash("Wait"); // Wait
    private static readonly int k0BlinkStateHash = Animator.StringToHash("0_Blink");
    private static readonly int k1BlinkStateHash = Animator.StringToHash("1_Blink");
    private static readonly int k2BlinkStateHash = Animator.StringToHash("2_Blink");
    private static readonly int k0Leg1StateHash = Animator.StringToHash("0_Leg1");
    private static readonly int k0Leg2StateHash = Animator.StringToHash("0_Leg2");
    private static readonly int k0Leg3StateHash = Animator.StringToHash("0_Leg3");
    private static readonly int k1Leg1StateHash = Animator.StringToHash("1_Leg1");
    private static readonly int k1Leg2StateHash = Animator.StringToHash("1_Leg2");
    private static readonly int k1Leg3StateHash = Animator.StringToHash("1_Leg3");
    private static readonly int k2Leg1StateHash = Animator.StringToHash("2_Leg1");
    private static readonly int k2Leg2StateHash = Animator.StringToHash("2_Leg2");
    private static readonly int k2Leg3StateHash = Animator.StringToHash("2_Leg3");
    private static readonly int k0TalkStateHash = Animator.StringToHash("0_Talk");
    private static readonly int k1TalkStateHash = Animator.StringToHash("1_Talk");
    private static readonly int k2TalkStateHash = Animator.StringToHash("2_Talk");
    private static readonly int k0TailStateHash = Animator.StringToHash("0_Tail");
    private static readonly int k1TailStateHash = Animator.StringToHash("1_Tail");
    private static readonly int k2TailStateHash = Animator.StringToHash("2_Tail");
    private static readonly int k0IdleStateHash = Animator.StringToHash("0_Idle");
    private static readonly int k1IdleStateHash = Animator.StringToHash("1_Idle");
    private static readonly int k2IdleStateHash = Animator.StringToHash("2_Idle");

    /// <summary>
    /// Candidates after idle set 0 ends are the set 0 gestures plus 1_Idle, the only listed step to
    /// another set. k1States reaches both 0_Idle and 2_Idle, and k2States leads back to 1_Idle, so
    /// the idle sets form a chain 0–1–2.
    /// </summary>
    private readonly int[] k0States = new int[] {
      k0TalkStateHash, k0BlinkStateHash, k0Leg1StateHash, k0Leg2StateHash, k0Leg3StateHash,
      k0TailStateHash, k1IdleStateHash
    };

    private readonly int[] k1States = new int[] {
      k1TalkStateHash, k1BlinkStateHash, k1Leg1StateHash, k1Leg2StateHash, k1Leg3StateHash,
      k1TailStateHash, k0IdleStateHash, k2IdleStateHash
    };
    
    private readonly int[] k2States = new int[] {
      k2TalkStateHash, k2BlinkStateHash, k2Leg1StateHash, k2Leg2StateHash, k2Leg3StateHash,
      k2TailStateHash, k1IdleStateHash
    };

    /// <summary>
    /// FloatRange.Random() is called again at every idle-end event, so each wait is evaluated anew
    /// within 2–4 s by default.
    /// </summary>
    [Header("Animation")]
    [SerializeField]
    private FloatRange _nextAnimationDelayRange = new FloatRange(2f, 4f); // 次のアニメーションまでのディレイ時間の範囲

    [Header("Audio")]
    [SerializeField]
    private RandomAudioClipPlayer _stepPlayer;

    [SerializeField]
    private RandomAudioClipPlayer _baaPlayer;

    /// <summary>
    /// The same duration drives both the appear and the disappear tween, and it is passed to
    /// subscribers so they get the time the jump takes.
    /// </summary>
    [Header("Jump")]
    [SerializeField]
    private float _jumpDuration = 1f; // ジャンプにかかる秒

    [SerializeField]
    private AnimationCurve _jumpCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f); // ジャンプの速度カーブ

    private bool _isInited = false; // Init済みフラグ
    /// <summary>
    /// False only while a jump tween runs. Appear and Disappear store their request in _nextState
    /// and return while it is false.
    /// </summary>
    private bool _canChangeState; // ステートを遷移できるかのフラグ
    private TamePetState _state; // 状態
    /// <summary>
    /// Holds the latest request. The completion callbacks read it to decide whether to settle or to
    /// turn around.
    /// </summary>
    private TamePetState _nextState; // 次の状態
    private Tween _tween; // ジャンプアニメーションに使うTween
    private Transform _transform; // transform
    private LND_TamePetOwnerBase _owner; // 保持元
    private LND_Route3Point _route; // 経路
    private LND_HashHelper _hashHelper; // ハッシュヘルパー

    // 自分の再生するTamePetState を返す
    public sealed override TamePetState state => _state;

    // 無効になったら実行
    protected void OnDisable() {
      // ハッシュヘルパーを止める
      _hashHelper.StopSafe();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="route"></param>
    public void Init(LND_TamePetOwnerBase owner, LND_Route3Point route) {
      // 初期化済みならリターン
      if (_isInited) {
        // Repeated calls keep the first owner, route and helper.
        return;
      }
      _isInited = true;

      // 変更可能
      _canChangeState = true;
      // OUTステートにしておく
      _nextState = _state = TamePetState.Out;

      // 作成した者を受け取る
      _owner = owner;
      // 経路を受け取る
      _route = route;

      // transformを取っておく
      _transform = transform;
      // ハッシュヘルパー作成
      _hashHelper = new LND_HashHelper(this, _animator.Play);
    }

    /// <summary>
    /// 即座に登場準備
    /// </summary>
    public override void AppearInstantly() {
      // 初期化
      _canChangeState = true;
      // Skips the jump and subscriber notices: the goat is placed at the mid point, where an
      // appear jump ends, and 0_Idle is played directly.
      _nextState = _state = TamePetState.In;

      _tween.KillSafe();

      // 位置をセット
      _transform.localPosition = _route.localMidPoint;

	  gameObject.SetActive(true);

      // アニメーション再生
      _animator.Play(k0IdleStateHash);
    }

    /// <summary>
    /// 即座に退場準備
    /// </summary>
    public override void DisappearInstantly() {
      // 初期化
      _canChangeState = true;
      _nextState = _state = TamePetState.Out;

      _tween.KillSafe();

      // 位置をセット
      _transform.localPosition = _route.localStartPoint;

      // ハッシュヘルパー停止
      _hashHelper.Stop();
      // The Animator is reset to Wait before SetActive(false). The goat waits at the start point,
      // where the next Appear begins.
      SetDefaultAnimatorState();

      gameObject.SetActive(false);
    }

    /// <summary>
    /// 登場させる
    /// </summary>
    public override void Appear() {
      // Asking to appear again during the appear jump overwrites a queued Disappearing, so the
      // jump settles into In.
      if (TamePetState.Appearing == _state) {
        _nextState = TamePetState.Appearing;
      }
      if (TamePetState.In == _state || TamePetState.Appearing == _state) {
        return;
      }

      // 次は登場
      _nextState = TamePetState.Appearing;

      // 遷移可能でないなら抜ける
      if (!_canChangeState) {
        // Here _state is Disappearing and its tween is still running. OnDisappearComplete sees
        // _nextState Appearing and calls Appear again.
        return;
      }
      _canChangeState = false;

      // 遷移中にする
      _state = TamePetState.Appearing;

      // 動かすのでアクティブにしておく
      gameObject.SetActive(true);

      // ハッシュヘルパー停止
      _hashHelper.Stop();
      _animator.SetTrigger(kIsJumpingTriggerHash); // ジャンプ開始

      // Subscribers are told before the tween is built and receive _jumpDuration, the tween's own
      // length.
      _owner.NotifySubscribersOnAppear(_jumpDuration);

      // 開始と終端の取得
      Vector3 _startPos = _route.localStartPoint;
      // Appear always restarts from localStartPoint, which is set on the transform below. An
      // appear that follows a finished exit therefore jumps from the start, not from the end
      // point.
      Vector3 _endPos = _route.localMidPoint;

      // The previous tween is killed before a new one is assigned, so the old move stops driving
      // the transform.
      _tween.KillSafe();

      // 始点に設定
      _transform.localPosition = _startPos;

      // 終点へ
      _tween = _transform.DOLocalMove(_endPos, _jumpDuration)
        .SetEase(_jumpCurve)
        .OnComplete(OnAppearComplete);
    }

    /// <summary>
    /// 登場完了
    /// </summary>
    private void OnAppearComplete() {
      _canChangeState = true;
      _state = TamePetState.In;

      // Example: if Disappear was called mid-jump, _nextState is Disappearing. With _state now In
      // and _canChangeState true, Disappear passes its checks and starts the exit jump at once. If
      // no other request arrived, the request is marked done and the goat begins with 1_Talk.
      switch (_nextState) {
        case TamePetState.Appearing: // 登場始まっていないなら始める
          _nextState = _state;
          _animator.Play(k1TalkStateHash); // 鳴くところから
          break;
        case TamePetState.Disappearing: // 退場始まっているなら退場を始める
          Disappear();
          break;
      }
    }

    /// <summary>
    /// 退場させる
    /// </summary>
    public override void Disappear() {
      // Asking to disappear again during the exit jump overwrites a queued Appearing, so the goat
      // stays out.
      if (TamePetState.Disappearing == _state) {
        _nextState = TamePetState.Disappearing;
      }
      if (TamePetState.Out == _state || TamePetState.Disappearing == _state) {
        return;
      }

      // 次は退場
      _nextState = TamePetState.Disappearing;

      // 遷移可能でないなら抜ける
      if (!_canChangeState) {
        // Here _state is Appearing and its jump is still running. OnAppearComplete replays this
        // call.
        return;
      }
      _canChangeState = false;

      // 遷移中にする
      _state = TamePetState.Disappearing;

      // ハッシュヘルパー停止
      _hashHelper.Stop();
      _animator.SetTrigger(kIsJumpingTriggerHash); // ジャンプ開始

      _owner.NotifySubscribersOnDisappear(_jumpDuration);

      // 終端の取得
      Vector3 _endPos = _route.localEndPoint;

      // Unlike Appear, no start position is set. The exit jump begins wherever the goat stands,
      // normally the mid point, and ends at localEndPoint.
      _tween.KillSafe();

      // 終点へ
      _tween = _transform.DOLocalMove(_endPos, _jumpDuration)
        .SetEase(_jumpCurve)
        .OnComplete(OnDisappearComplete);
    }

    /// <summary>
    /// 退場完了
    /// </summary>
    private void OnDisappearComplete() {
      _canChangeState = true;
      _state = TamePetState.Out;

      // Appearing means Appear was called during the exit jump. With _state Out and the lock open,
      // it passes its checks and jumps in again from the start point. Disappearing means nothing
      // else came in, so the goat is reset and hidden.
      switch (_nextState) {
        case TamePetState.Appearing: // 登場始まっているなら登場を始める
          Appear();
          break;
        case TamePetState.Disappearing: // デフォルト位置に戻しておく
          _nextState = _state;
          SetDefaultAnimatorState();

          gameObject.SetActive(false);
          break;
      }
    }

    // アニメーターのイベント

    private void AnimEvent_Idle0Ends() {
      // Each idle-end event hands the hash list for its set and a fresh delay to the helper.
      // Because the helper was built with _animator.Play, it plays a state rather than setting a
      // trigger.
      _hashHelper.ApplyHash(k0States, _nextAnimationDelayRange.Random());
    }

    private void AnimEvent_Idle1Ends() {
      _hashHelper.ApplyHash(k1States, _nextAnimationDelayRange.Random());
    }

    private void AnimEvent_Idle2Ends() {
      _hashHelper.ApplyHash(k2States, _nextAnimationDelayRange.Random());
    }

    // 鳴く音
    private void AnimEvent_Talk() {
      _baaPlayer.Play();
    }

    // あしぶみ音
    private void AnimEvent_Step() {
      _stepPlayer.Play();
    }

    // Animatorを初期状態にする
    private void SetDefaultAnimatorState() {
	  // PlayDefaults, given the Wait hash, runs only when the Animator reports it is initialized.
	  if (_animator.isInitialized) {
		DALRITRO.Utilities.AnimatorUtility.PlayDefaults(_animator, kWaitStateHash);
	  }
    }

  }
}
