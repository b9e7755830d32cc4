using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Quests.FlowersInternal
{
  /// <summary>
  /// A UI slot that shows a flower sprite and remembers its colour, can shrink to nothing or spin
  /// endlessly through DOTween tweens, and is emptied by Clear, which resets the colour to NONE.
  /// </summary>
  public class FlowerUI : MonoBehaviour
  {
    [SerializeField] private Image _image = null;

    [SerializeField] private RectTransform _rectTransform = null;

    private FlowersQuest.Color _color = FlowersQuest.Color.NONE;

    private static readonly Vector3 kVector3One = Vector3.one;
    private static readonly Vector3 kCompleteRotation = new Vector3(0, 0, -360);

    public FlowersQuest.Color color { get { return _color; } }

    public void Set(Sprite sprite, FlowersQuest.Color color)
    {
      _image.enabled = true;
      _image.sprite = sprite;
      // Scale goes back to 1 because Fade leaves the slot at scale 0.
      _rectTransform.localScale = kVector3One;
      _color = color;
    }

    public void Clear()
    {
      _image.sprite = null;
      _image.enabled = false;
      _color = FlowersQuest.Color.NONE;
    }

    public void Fade(TweenCallback onComplete, float duration)
    {
      _rectTransform.DOScale(0, duration).OnComplete(onComplete);
    }

    public void Rotate(float duration)
    {
      // A -360 z target with FastBeyond360 gives a full clockwise turn rather than none;
      // SetLoops(-1) repeats it forever and the linear ease keeps the speed constant.
      _rectTransform.DORotate(kCompleteRotation, duration, RotateMode.FastBeyond360)
          .SetLoops(-1)
          .SetEase(Ease.Linear);
    }
  }
}
