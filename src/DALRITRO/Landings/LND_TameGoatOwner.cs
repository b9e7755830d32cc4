using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// ペットの保持者：ヤギ
  /// </summary>
  public class LND_TameGoatOwner : LND_TamePetOwnerBase {

    /*
     * ペットの保持者に求められるもの
     * ペット 1体
     * ペットが立つルート
     */

    [SerializeField]
    private LND_TameGoat _prefab; // ペットからたね
    [SerializeField]
    private Transform _parent; // インスタンスの親
    [SerializeField]
    private LND_Route3Point _route; // 経路

    /// <summary>
    /// Guards Init so the prefab is instantiated once.
    /// </summary>
    private bool _isInited = false; // Init済みフラグ
    private LND_TameGoat _pet; // スポンしたペット

    // 自分の保持するペットの名前を返す
    public sealed override PetName petName => PetName.Goat;

    /// <summary>
    /// 初期化処理
    /// </summary>
    /// <param name="manager"></param>
    public override void Init(LND_TamePetManager manager) {
      // 初期化済みならリターン
      if (_isInited) {
        return;
      }
      _isInited = true;

      // インスタンス
      _pet = Instantiate(_prefab, _parent);

      // 初期化
      _pet.Init(this, _route);

      // 初期化
      InitSubscribers(_pet);
    }

    /// <summary>
    /// 即座に登場準備
    /// </summary>
    public override void AppearInstantly() {
      // _pet stays null until Init runs, and the manager only initializes owners for available
      // pets, so these calls do nothing before then.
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

  }
}
