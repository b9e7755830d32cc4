using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race {
  /// <summary>
  /// One gum of the counter UI. Each transition tweens the piece's alpha, angle and scale to the
  /// preset's values; order staggers the piece by the preset's per-piece delay.
  /// </summary>
  public class GumUIPiece : MonoBehaviour {
    #region Fields
    [SerializeField] private GumUIPreset _preset = null;

    private CanvasGroup _canvasGroup;
    private Sequence _sequence;
    #endregion

    #region Misc methods
    private void Awake() {
      _canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnDestroy() {
      _sequence.KillSafe();
    }
    #endregion

    #region Public methods
    public void Show(int order, bool instant) {
      Apply(_preset.show, order, instant);
    }

    public void Hide(int order, bool instant) {
      Apply(_preset.hide, order, instant);
    }

    public void Activate(int order, bool instant) {
      Apply(_preset.activate, order, instant);
    }

    public void Inactivate(int order, bool instant) {
      Apply(_preset.inactivate, order, instant);
    }

    public void UseInactivate(int order, bool instant) {
      Apply(_preset.useInactivate, order, instant);
    }

    /// <summary>
    /// The spent piece animates at once, with no order delay.
    /// </summary>
    public void Use() {
      Apply(_preset.use, 0, false);
    }
    #endregion

    #region Private methods
    private void Apply(GumUIPreset.Data data, int order, bool instant) {
      // A new transition replaces the running one, so two never fight over the same values.
      _sequence.KillSafe();
      _sequence = null;

      Transform t = transform;

      if (instant) {
        _canvasGroup.alpha = data.alpha.value;
        t.localEulerAngles = new Vector3(0.0f, 0.0f, data.angle.value);
        t.localScale = Vector3.one * data.scale.value;
        return;
      }

      float orderDelay = order * data.perPieceDelay;

      _sequence = DOTween.Sequence();
      _sequence.Insert(orderDelay + data.alpha.delay,
        _canvasGroup.DOFade(data.alpha.value, data.alpha.duration).SetEase(data.alpha.ease));
      _sequence.Insert(orderDelay + data.angle.delay,
        t.DOLocalRotate(new Vector3(0.0f, 0.0f, data.angle.value), data.angle.duration).SetEase(data.angle.ease));
      _sequence.Insert(orderDelay + data.scale.delay,
        t.DOScale(data.scale.value, data.scale.duration).SetEase(data.scale.ease));
    }
    #endregion
  }
}
