/*
 * Gives two pixel transforms a short scale shake of strength kStretchStrenght each time Stretch is
 * called. Any earlier shakes are passed to KillSafe before the new ones start, and the new tweens
 * are kept for the next call.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

public class RME_RopeLoop : MonoBehaviour {
    #region Constants
    private const float kStretchStrenght = 0.3f;
    #endregion

    #region Fields
    [FormerlySerializedAs("pixelFirst")]
    [SerializeField] private Transform _pixelFirst;

    [FormerlySerializedAs("pixelSecond")]
    [SerializeField] private Transform _pixelSecond;

    private Tween _tweenFirst;
    private Tween _tweenSecond;
    #endregion

    #region Public methods
    public void Stretch(float duration) {
        _tweenFirst.KillSafe(true);
        _tweenSecond.KillSafe(true);

        _tweenFirst = _pixelFirst.DOShakeScale(duration, kStretchStrenght, 10, 90, true);
        _tweenSecond = _pixelSecond.DOShakeScale(duration, kStretchStrenght, 10, 90, true);
    }
    #endregion
}
