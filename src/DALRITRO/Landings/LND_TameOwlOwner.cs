using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// フクロウの持ち主
  /// </summary>
  public class LND_TameOwlOwner : LND_TamePetOwnerBase {

    [SerializeField]
    private LND_TameOwl _prefab; // 生み出す者
    [SerializeField]
    private BaseFlectiveSpeechBubble _speechBubble; // 話す場所
    [SerializeField]
    private Transform _speechBubbleOwner; // Speech Bubble の Owner Transform
    [SerializeField]
    private LND_TameOwlRoute _route; // フクロウが空から降りて飛び立つ経路のデータ

    private bool _isInited = false; // 初期化済みか
    private LND_TameOwl _pet; // フクロウ

    // フクロウを返す
    public sealed override PetName petName => PetName.Owl;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Init(LND_TamePetManager manager) {
      // 初期化済みならリターン
      if (_isInited) {
        return;
      }
      _isInited = true;

      // The speech bubble is set up before the pet, because the pet's Init gives it to the
      // speaker.
      InitSpeechBubble();
      InitPet(manager);

      // 初期化
      InitSubscribers(_pet);
    }

    /// <summary>
    /// スピーチバブルを初期化する
    /// </summary>
    private void InitSpeechBubble() {
      _speechBubble.Init();
      _speechBubble.SetPositionerOwner(_speechBubbleOwner);
      // The bubble owner moves under the fly root, so the bubble follows the same tree as the owl.
      _speechBubbleOwner.SetParent(_route.flyRoot, true);
    }

    /// <summary>
    /// フクロウを初期化する
    /// </summary>
    /// <param name="manager">降下台のペットマネージャー</param>
    private void InitPet(LND_TamePetManager manager) {
      // 経路の初期化
      _route.Init();

      // インスタンス
      _pet = Instantiate(_prefab, _route.flyRoot);

      // 初期化
      _pet.Init(this, _route, manager, _speechBubble);
    }

    /// <summary>
    /// 即座に登場準備
    /// </summary>
    public override void AppearInstantly() {
      if (null != _pet) {
        _pet.AppearInstantly();
      }
    }

    /// <summary>
    /// 即座に退場準備
    /// </summary>
    public override void DisappearInstantly() {
      if (null != _pet) {
        _pet.DisappearInstantly();
      }
    }

    /// <summary>
    /// ペットを登場させる
    /// </summary>
    public override void Appear() {
      if (null != _pet) {
        _pet.Appear();
      }
    }

    /// <summary>
    /// ペットを退場させる
    /// </summary>
    public override void Disappear() {
      if (null != _pet) {
        _pet.Disappear();
      }
    }

    // 雲が押しつぶされたイベント
    public void OnPropKickEvent() {
      if (null != _pet) {
        _pet.OnPropKick();
      }
    }

  }
}
