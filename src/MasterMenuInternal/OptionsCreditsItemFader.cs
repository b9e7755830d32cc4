/*
 * Fades a credits line's graphic between a normal and a highlighted colour as the line is
 * highlighted and left. When no target is set, it falls back to the object's own Graphic.
 */
namespace MasterMenuInternal {
  using DG.Tweening;
  using DALRITRO.Utilities;
  using UnityEngine;
  using UnityEngine.UI;

  public class OptionsCreditsItemFader : OptionsCreditsItemEffector {
    public override void Init() {
      if ((_target == null)) {
        _target = GetComponent<Graphic>();
      }
      
      _target.color = _normalColor;
    }
    
    public override void OnItemShown() {
      Fade(_highlightedColor);
    }

    public override void OnItemHidden() {
      Fade(_normalColor);
    }

    private void Fade(Color color) {
      _tween.KillSafe(false);
      // Independent update keeps the fade running while the time scale is zero.
      _tween = _target.DOColor(color, _duration).SetUpdate(true);
    }

    [SerializeField]
    private FloatReference _duration;

    [SerializeField]
    private ColorReference _normalColor;

    [SerializeField]
    private ColorReference _highlightedColor;

    [SerializeField, Optional]
    private Graphic _target;

    private Tween _tween;
  }
}
