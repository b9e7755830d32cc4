using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// ペット保持者
  /// 複数ペットを持つ場合は別でクラスを作って, 
  /// Owner とは管理する列挙体で分ければ良いと思う
  /// </summary>
  public abstract class LND_TamePetOwnerBase : MonoBehaviour {

    /// <summary>
    /// Filled by InitSubscribers; the notify methods need it set first, or the loop hits a null
    /// array.
    /// </summary>
    private LND_ITamePetSubscriber[] _subscribers; // 購読者

    // プロパティ
    public abstract PetName petName { get; }

    // 初期化
    public abstract void Init(LND_TamePetManager manager);

    /// <summary>
    /// 即座に登場準備
    /// </summary>
    public abstract void AppearInstantly();

    /// <summary>
    /// 即座に退場準備
    /// </summary>
    public abstract void DisappearInstantly();

    /// <summary>
    /// ペットを登場させる
    /// </summary>
    public abstract void Appear();

    /// <summary>
    /// ペットを退場させる
    /// </summary>
    public abstract void Disappear();

    /// <summary>
    /// ペットが決まっていれば購読者の初期化
    /// </summary>
    protected void InitSubscribers(LND_TamePetBase pet) {
      // Subscribers are components on the owner's own GameObject, collected once.
      _subscribers = GetComponents<LND_ITamePetSubscriber>();
      for (int _i = 0, _imax = _subscribers.Length; _i < _imax; _i++) {
        _subscribers[_i].Init(pet);
      }
    }

    /// <summary>
    /// 購読者に登場開始の通知をする
    /// </summary>
    /// <param name="duration">登場にかかる秒</param>
    public void NotifySubscribersOnAppear(float duration) {
      for (int _i = 0, _imax = _subscribers.Length; _i < _imax; _i++) {
        _subscribers[_i].OnAppear(duration);
      }
    }

    /// <summary>
    /// 購読者に退場開始の通知をする
    /// </summary>
    /// <param name="duration">退場にかかる秒</param>
    public void NotifySubscribersOnDisappear(float duration) {
      for (int _i = 0, _imax = _subscribers.Length; _i < _imax; _i++) {
        _subscribers[_i].OnDisappear(duration);
      }
    }

  }
}
