/*
 * Drives an owl that flies down from the sky onto a perch and back up. Appear reparents the owl
 * under the route's fly root and tweens its world position to the end position. When that tween
 * ends, the alight animation plays, and its Animator event settles the owl under the sit root and
 * plays a greeting through the pet manager. Disappear sets the takeoff trigger; the takeoff-end
 * event starts the flight to the start position, after which the owl is deactivated. As with the
 * goat, _state, _nextState and _canChangeState let a request made mid-move be replayed by the next
 * completion step, and idle-end events feed trigger lists to a hash helper.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// 降下台：ペットフクロウ
  /// </summary>

  public class LND_TameOwl : LND_TamePetBase {

    /// <summary>
    /// Receives every trigger here: the flight and landing triggers directly, and the idle triggers
    /// through the hash helper.
    /// </summary>
    [SerializeField]
    private Animator _animator;

    // アニメーションのハッシュ
    private static readonly int kIsFrontIdleTriggerHash = Animator.StringToHash("IsFrontIdle"); // 座る
    private static readonly int kIsFlyingTriggerHash = Animator.StringToHash("IsFlying"); // 離陸
    private static readonly int kIsAlightTriggerHash = Animator.StringToHash("IsAlight"); // 着陸
    private static readonly int kIsTakeoffTriggerHash = Animator.StringToHash("IsTakeoff"); // 飛び立ち
    private static readonly int kIsBlinkingTriggerHash = Animator.StringToHash("IsBlinking"); // まばたき
    private static readonly int kIsWingBeatingTriggerHash = Animator.StringToHash("IsWingBeating"); // 羽バタつかせる
    private static readonly int kIsWingBeatingShortTriggerHash = Animator.StringToHash("IsWingBeatingShort"); // 羽バタつかせる（正面後半部分）
    private static readonly int kIsTwisting1TriggerHash = Animator.StringToHash("IsTwisting1"); // 向きを変える1
    private static readonly int kIsTwisting2TriggerHash = Animator.StringToHash("IsTwisting2"); // 向きを変える2
    private static readonly int kIsTwisting3TriggerHash = Animator.StringToHash("IsTwisting3"); // 向きを変える3
    private static readonly int kIsTurningRightTriggerHash = Animator.StringToHash("IsTurningRight"); // 右へ向く
    /// <summary>
    /// The right-idle list holds only TurningFront, and the front list includes TurningRight, so
    /// the idle cycle alternates between the two poses through the arrays below.
    /// </summary>
    private static readonly int kIsTurningFrontTriggerHash = Animator.StringToHash("IsTurningFront"); // 前へ向く

    // トリガーハッシュの配列
    private readonly int[] kRightTriggers = new int[] {
      kIsTurningFrontTriggerHash
    };

    // トリガーハッシュの配列
    private readonly int[] kFrontTriggers = new int[] {
      kIsBlinkingTriggerHash, kIsWingBeatingTriggerHash, kIsTwisting1TriggerHash, kIsTwisting2TriggerHash,
      kIsTwisting3TriggerHash, kIsTurningRightTriggerHash
    };

    /// <summary>
    /// Right-idle waits fall within 5–8 s and front-idle waits within 3–5 s by default. A new delay
    /// is taken at each idle-end event.
    /// </summary>
    [Header("Next state delay")]
    [SerializeField]
    private FloatRange _rightIdleEndDelayRange = new FloatRange(5f, 8f); // 次状態に移行するまでのディレイ範囲
    [SerializeField]
    private FloatRange _frontIdleEndDelayRange = new FloatRange(3f, 5f); // 次状態に移行するまでのディレイ範囲

    /// <summary>
    /// Each flight takes its duration from distance over speed, so at the same speed a longer path
    /// takes longer.
    /// </summary>
    [SerializeField]
    private FlyData _flyIn;
    [SerializeField]
    private FlyData _flyOut;
    /// <summary>
    /// Acts as the floor for both the inbound and the outbound flight in GetDuration, not only for
    /// landing.
    /// </summary>
    [Header("Fly")]
    [SerializeField]
    private float _minAlightDuration = 1f; // 着陸の長さはこの値が最低になる

    [Header("Audio")]
    [SerializeField]
    private BaseAudioClipPlayer _wingbeatAudioPlayer; // 羽ばたきオーディオプレイヤー

    [Header("Dialogue")]
    [SerializeField]
    private Speaker _speaker; // スピーカー
    /// <summary>
    /// Read once in Init, keyed by the current biome name.
    /// </summary>
    [SerializeField]
    private BiomeDialogueContainer _dialogueContainer; // バイオームごとのダイアログのコンテナ

    private bool _isInited = false; // Init済みフラグ
    /// <summary>
    /// False during the descent, landing and takeoff. FlyOut sets it back to true, so Appear can
    /// interrupt the climb out.
    /// </summary>
    private bool _canChangeState; // ステートを遷移できるかのフラグ
    private TamePetState _state; // 状態
    private TamePetState _nextState; // 次の状態
    private Tween _tween; // 移動アニメーションに使うTween
    private Transform _transform; // transform
    private LND_TameOwlRoute _route; // 経路
    private LND_HashHelper _hashHelper; // ハッシュヘルパー
    private LND_TamePetOwnerBase _owner; // 持っている人
    /// <summary>
    /// Receives _speaker in Init, and plays or stops greetings for this owl.
    /// </summary>
    private LND_TamePetManager _manager; // 降下舎のペットのマネージャー
    private BaseDialogue[] _greetings; // 挨拶;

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
    /// <param name="owner">持っている人</param>
    /// <param name="route">移動経路</param>
    /// <param name="manager">降下舎のペットのマネージャー</param>
    /// <param name="speechBubble">発言が表示できるスピーチバブル</param>
    public void Init(
      LND_TamePetOwnerBase owner, LND_TameOwlRoute route, LND_TamePetManager manager, BaseFlectiveSpeechBubble speechBubble) {
      // 初期化済みならリターン
      if (_isInited) {
        // Repeated calls return here, so the speaker is registered with the manager only once.
        return;
      }
      _isInited = true;

      // 変更可能
      _canChangeState = true;
      // OUTステートにしておく
      _nextState = _state = TamePetState.Out;

      // transformを取っておく
      _transform = transform;

      // 受け取る
      _owner = owner;
      // The hash helper below is built with _animator.SetTrigger, so the lists it receives must
      // name triggers, not states.
      _route = route;

      // ハッシュヘルパー作成
      _hashHelper = new LND_HashHelper(this, _animator.SetTrigger);

      // マネージャーの取得と発言者としての登録
      _manager = manager;
      // The speaker is registered and given the shared speech bubble before the greetings are
      // read.
      manager.AddSpeaker(_speaker);
      // スピーチバブルも登録する
      _speaker.speechBubble = speechBubble;

      // 挨拶ダイアログの取得
      CaptureGreetings();
    }

    /// <summary>
    /// 挨拶ダイアログの取得
    /// </summary>
    private void CaptureGreetings() {
      // This local _manager shadows the field: it is the BiomeManager singleton, whose biomeName
      // selects the greeting array that TryGet is given by ref.
      var _manager = UnityAutoSingleton<BiomeManager, UnityAutoSingleton.ImmortalAspect>.I;
      var _biome = _manager.biomeName;
      _dialogueContainer.TryGet(_biome, ref _greetings);
    }

    /// <summary>
    /// 即座に登場準備
    /// </summary>
    public override void AppearInstantly() {
      // 初期化
      _canChangeState = true;
      // Lands without a flight: state In, parented under the sit root, moved to the world end
      // position and given the front-idle trigger. No subscriber notice or greeting follows.
      _nextState = _state = TamePetState.In;

      _hashHelper.Stop();
      _tween.KillSafe();

      // 位置をセット
      _transform.SetParent(_route.sitRoot);
      _transform.position = _route.endPosition;
      
      gameObject.SetActive(true);

      // アニメーション再生
      _animator.SetTrigger(kIsFrontIdleTriggerHash); // 正面座り
    }

    /// <summary>
    /// 即座に退場準備
    /// </summary>
    public override void DisappearInstantly() {
      // 初期化
      _canChangeState = true;
      _nextState = _state = TamePetState.Out;

      // Hides without a flight. The parent is left as it is and the owl is placed at the world
      // start position, so the next Appear flies in from the route's start.
      _hashHelper.Stop();
      _tween.KillSafe();

      // 位置をセット
      _transform.position = _route.startPosition;

      gameObject.SetActive(false);
    }

    /// <summary>
    /// 登場させる
    /// </summary>
    public override void Appear() {
      // Asking to appear again during the descent or landing overwrites a queued Disappearing.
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
        // Reached while _state is Disappearing and the takeoff animation still runs;
        // AnimEvent_TakeoffEnd then sees Appearing and lands again. Past this point FlyIn closes
        // the lock. Reparenting with worldPositionStays true keeps the owl where it is, so during
        // a climb out it turns back mid-air.
        return;
      }

      // 遷移さえていたらブロック
      _state = TamePetState.Appearing;

      // ツリーに戻す
      _transform.SetParent(_route.flyRoot, true);

      // アクティブにしておく
      gameObject.SetActive(true);

      // 演出開始
      FlyIn();
    }

    /// <summary>
    /// 退場させる
    /// </summary>
    public override void Disappear() {
      // Asking to disappear again during takeoff or the climb out overwrites a queued Appearing.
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
        // Reached during the descent or landing. AnimEvent_AlightEnd calls Disappear again once
        // the owl has settled.
        return;
      }
      // From here the owl stays in place until the takeoff animation's end event calls FlyOut. The
      // greeting is stopped and the idle helper halted first.
      _canChangeState = false;

      // 遷移さえていたらブロック
      _state = TamePetState.Disappearing;

      // ハッシュヘルパー停止
      _hashHelper.Stop();

      // ツリーに戻す
      _transform.SetParent(_route.flyRoot, true);

      // 飛び立ち開始
      _animator.SetTrigger(kIsTakeoffTriggerHash);

      // 挨拶を停止
      _manager.StopDialogue();
    }

    /// <summary>
    /// 飛んできた
    /// </summary>
    private void OnFlyInComplete() {
      // Also called from AnimEvent_TakeoffEnd when an appear was requested during takeoff, so the
      // owl lands again without flying.
      _canChangeState = false;
      _state = TamePetState.Appearing;

      _animator.SetTrigger(kIsAlightTriggerHash); // 着陸アニメ
    }

    /// <summary>
    /// 飛んでいった
    /// </summary>
    private void OnFlyOutComplete() {
      _nextState = _state = TamePetState.Out;
      
      gameObject.SetActive(false);
    }

    /// <summary>
    /// 飛んできます
    /// </summary>
    private void FlyIn() {
      // Closes the lock and resets _nextState, so only requests made after this point are replayed
      // at landing.
      _canChangeState = false;
      _nextState = _state = TamePetState.Appearing;

      _animator.SetTrigger(kIsFlyingTriggerHash); // 羽ばたきアニメ

      var _pos = _route.endPosition;
      // Measured from the owl's current world position, so an owl that turns back mid-climb has a
      // shorter path and a shorter duration, down to _minAlightDuration.
      var _duration = GetDuration(_flyIn.speed, _pos);

      _tween.KillSafe();

      // 座る位置へ
      _tween = _transform.DOMove(_pos, _duration)
        .SetEase(_flyIn.curve)
        .OnComplete(OnFlyInComplete);

      // Subscribers receive the computed duration, which is the length of the tween just started.
      _owner.NotifySubscribersOnAppear(_duration);
    }

    /// <summary>
    /// 飛んでいきます
    /// </summary>
    private void FlyOut() {
      // Opening the lock here lets Appear interrupt the climb: it sees Disappearing with
      // _canChangeState true and calls FlyIn, which kills this tween.
      _canChangeState = true;
      _nextState = _state = TamePetState.Disappearing;

      _animator.SetTrigger(kIsFlyingTriggerHash); // 羽ばたきアニメ

      var _pos = _route.startPosition;
      var _duration = GetDuration(_flyOut.speed, _pos);

      _tween.KillSafe();

      _tween = _transform.DOMove(_pos, _duration)
        .SetEase(_flyOut.curve)
        .OnComplete(OnFlyOutComplete);

      _owner.NotifySubscribersOnDisappear(_duration);
    }

    /// <summary>
    /// 移動開始地点から終点までの移動距離とスピードから,
    /// かかる秒を計算する
    /// </summary>
    /// <param name="speed">秒速</param>
    /// <param name="endPos">終着地点</param>
    /// <returns>秒</returns>
    private float GetDuration(float speed, Vector3 endPos) {
      // Example: a distance of 1.7 at 0.85 per second gives 2 s, while a distance of 0.5 gives
      // about 0.59 s, raised to the default floor of 1 s. A speed of 0 with a nonzero distance
      // gives an infinite duration.
      float _distance = Vector3.Distance(_transform.position, endPos);
      float _result = _distance / speed;
      return Mathf.Max(_minAlightDuration, _result);
    }

    /// <summary>
    /// ランダムに挨拶ダイアログを再生する
    /// </summary>
    private void PlayRandomDialogue() {
      // The chosen greeting goes through the manager to its dialogue server.
      var _dialogue = _greetings.Random();	
      _manager.PlayDialogue(_dialogue);
    }

    // 着陸アニメの終了
    private void AnimEvent_AlightEnd() {
      _canChangeState = true;
      _state = TamePetState.In;

      // ツリーに戻す
      _transform.SetParent(_route.sitRoot, true);

      // Appearing means no other request came, so the request is marked done and a greeting plays.
      // Disappearing means Disappear was called during the descent or landing; with _state In and
      // the lock open, the owl takes off at once.
      switch (_nextState) {
        case TamePetState.Appearing: // 登場始まっていないなら始める
          _nextState = _state;
          PlayRandomDialogue();
          break;
        case TamePetState.Disappearing: // 退場始まっているなら退場を始める
          Disappear();
          break;
      }
    }

    // 飛び立つアニメの終了
    private void AnimEvent_TakeoffEnd() {
      // Appearing, set by Appear during takeoff, skips the flight and plays the landing again.
      // Disappearing starts the climb to the start position.
      switch (_nextState) {
        case TamePetState.Appearing: // 登場始まっていないなら始める
          OnFlyInComplete();
          break;
        case TamePetState.Disappearing: // 退場始まっているなら退場を始める
          FlyOut();
          break;
      }
    }
    
    // 正面左の待機の終了
    private void AnimEvent_RightIdleEnd() {
      float delay = _rightIdleEndDelayRange.Random();
      // With a single entry, the right idle always returns to the front pose after the delay.
      _hashHelper.ApplyHash(kRightTriggers, delay);
    }

    // 真ん中上の待機の終了
    private void AnimEvent_FrontIdleEnd() {
      float delay = _frontIdleEndDelayRange.Random();
      // The front idle moves on to one of six triggers, one of which turns the owl to the right.
      _hashHelper.ApplyHash(kFrontTriggers, delay);
    }

    // 羽ばたきの音
    private void AnimEvent_Wingbeat() {
      _wingbeatAudioPlayer.Play();
    }

    public void OnPropKick() {
      // Reacts only while perched; during any flight or landing the kick is ignored. The idle
      // helper is stopped before the short wing-beat trigger is set.
      if (TamePetState.In != _state) {
        return;
      }
      _hashHelper.Stop();
      _animator.SetTrigger(kIsWingBeatingShortTriggerHash); // 羽バタつかせる（正面後半部分）
    }

    /// <summary>
    /// 飛行経路のデータ
    /// </summary>
    [System.Serializable]
    private class FlyData {

      /// <summary>
      /// The speed defaults to 0.85 per second. The curve is stored as an AnimationCurvePreset and
      /// returned as an AnimationCurve through an implicit conversion.
      /// </summary>
      [SerializeField]
      private float _speed = 0.85f; // 秒速
      [SerializeField]
      private AnimationCurvePreset _curve; // 飛行カーブ

      // 秒速
      public float speed => _speed;

      // 飛行カーブ
      public AnimationCurve curve => _curve;
    }

  }
}
