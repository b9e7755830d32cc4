/*
 * Tweens a credits line's scale between a normal and a highlighted size. Init must run first,
 * since it picks the target (the object's own transform if unset) and applies the normal scale.
 */
namespace MasterMenuInternal {
  using DG.Tweening;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class OptionsCreditsItemScaler : OptionsCreditsItemEffector {
    public override void Init() {
      if ((_target == null)) {
        _target = GetComponent<Transform>();
      }
      
      _target.localScale = _normalScale;
    }

    public override void OnItemShown() {
      Scale(_highlightedScale);
    }

    public override void OnItemHidden() {
      Scale(_normalScale);
    }

    private void Scale(Vector3 scale) {
      // The running tween is stopped first, so two scale tweens never drive the target at once.
      _tween.KillSafe(false);
      _tween = _target.DOScale(scale, _duration).SetUpdate(true);
    }

    [SerializeField]
    private FloatReference _duration;

    [SerializeField]
    private Vector3Reference _normalScale;

    [SerializeField]
    private Vector3Reference _highlightedScale;

    [SerializeField, Optional]
    private Transform _target;

    private Tween _tween;
  }
}
