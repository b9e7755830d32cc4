/*
 * Abstract contract for a landing pet: a state getter plus animated and instant calls for
 * appearing and disappearing.
 */
using UnityEngine;

namespace DALRITRO.Landings {

  /// <summary>
  /// 降下台のペットのクラス
  /// </summary>
  public abstract class LND_TamePetBase : MonoBehaviour {

    public abstract TamePetState state { get; }

    // 即座に登場準備
    public abstract void AppearInstantly();

    // 即座に退場準備
    public abstract void DisappearInstantly();

    // 登場
    public abstract void Appear();

    // 退場
    public abstract void Disappear();

  }
}
