/*
 * Street sign that Init sizes and colors around a random text sprite from the preset. Run then
 * animates it in one ShowType mode, chosen at random, through a looping DOTween sequence. Only one
 * tween is held at a time: Run, Stop and destruction each kill the current tween first. Init must
 * run before Run, because Run uses the cached text transform and sign height.
 */
using DG.Tweening;
using JetBrains.Annotations;
using DALRITRO.Utilities;
using UnityEngine;

public class KeleStreetSign : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _back;

    [SerializeField] private SpriteRenderer _mountTop;

    [SerializeField] private SpriteRenderer _mountBottom;

    [SerializeField] private SpriteRenderer _text;

    [SerializeField] private KeleStreetDecorationPreset _preset;

    private Tween __showTween;

    private Transform __transform;

    private Transform __textTransform;

    private float __signHeight;

    /// <summary>
    /// Number of ShowType values, used as the exclusive upper bound for the random pick in Run.
    /// </summary>
    private int __typeCount;

    private void OnDestroy()
    {
        __showTween.KillSafe();
    }

    public void Init(Vector2 position, Color backColor,
        float blendFactor, bool isOnTheRight, int sortOrder)
    {
        __transform = transform;
        __typeCount = EnumUtility.Count<ShowType>();
        var textSprite = _preset.signTextSprite;
        // init white tinted back
        _back.color = backColor;
        // Sort orders are offset from the prefab's own values rather than replaced, which keeps
        // the back, text and mounts in their relative order.
        _back.sortingOrder += sortOrder;
        // init text
        _text.sortingOrder += sortOrder;
        // A blendFactor of 0 keeps the preset color and 1 gives the back color; values in between
        // mix the two linearly.
        _text.color = Color.Lerp(_preset.signColor, backColor, blendFactor);
        _text.sprite = textSprite;
        var textSize = textSprite.SpriteSize();
        __signHeight = textSize.y;
        var mountHalfSize = textSize.y * .5f;
        // The back is the text plus padding on each axis, e.g. a 1.2 × 0.3 text with the default
        // padding gives a 1.35 × 0.34 back.
        var backHeight = textSize.y + _preset.signBackExtraHeight;
        var backWidth = textSize.x + _preset.signBackExtraWidth;
        var backSize = new Vector2(backWidth, backHeight);
        _back.size = backSize;
        _text.size = textSize;
        __transform.localPosition = position;
        __textTransform = _text.transform;
        if (isOnTheRight)
        {
            _text.flipX = isOnTheRight;
            // Kele street has pivot at 1 and the mirroring will get x to zero,
            // which is semantically wrong if we base on mirroring
            __textTransform.ReplaceLocalX(-__textTransform.localPosition.x);
        }

        // mounts
        InitMounts(_mountTop, backColor, sortOrder, position.x, mountHalfSize);
        // Both mounts take the sign's X position as their width and sit at plus and minus half the
        // text height.
        InitMounts(_mountBottom, backColor, sortOrder, position.x, -mountHalfSize);
    }

    private void InitMounts([NotNull] SpriteRenderer sprite, Color color, int sortOrder,
        float width, float height)
    {
        var mountTransform = sprite.transform;
        sprite.SetWidth(width);
        sprite.color = color;
        sprite.sortingOrder += sortOrder;
        mountTransform.ReplaceLocalY(height);
    }

    public void Run()
    {
        // Random.Range with int bounds excludes the maximum, so any ShowType, Static included, can
        // be chosen.
        var type = (ShowType)Random.Range(0, __typeCount);
        Run(type);
    }

    public void Stop()
    {
        __showTween.KillSafe();
    }

    private void Run(ShowType type)
    {
        // Resets visibility, position and height, so each mode starts from the fully shown static
        // state.
        __showTween.KillSafe();
        _text.enabled = true;
        __textTransform.ReplaceLocalY(0);
        _text.SetHeight(__signHeight);
        switch (type)
        {
            case ShowType.Blink:
                var period = _preset.signBlinkPeriod;
                var ratio = _preset.signBlinkShowRatio;
                // Splits the period into phases: 1 s at a ratio of 0.7 gives 0.3 s hidden then 0.7
                // s shown, repeated forever (-1 loops).
                var show = period * ratio;
                var hide = period - show;
                __showTween = DOTween.Sequence()
                    .AppendCallback(() => _text.enabled = false)
                    .AppendInterval(hide)
                    .AppendCallback(() => _text.enabled = true)
                    .AppendInterval(show)
                    .SetLoops(-1);
                break;

            case ShowType.Color:
                var delay = _preset.signColorPeriod;
                __showTween = DOTween.Sequence()
                    .AppendCallback(() => _text.color = _preset.signColor)
                    .AppendInterval(delay)
                    .SetLoops(-1);
                break;

            case ShowType.SlideFromTop:
            case ShowType.SlideFromBottom:
                // As the height grows from zero to full, the text's Y moves from half the sign
                // height to zero, from above for SlideFromTop and from below for SlideFromBottom.
                var halfDir = type == ShowType.SlideFromTop ? .5f : -.5f;
                var slideDelay = _preset.signSlideDelay;
                var speed = _preset.signSlideSpeed;
                // A zero speed makes the slide instant instead of dividing by zero.
                var slideDuration = speed > 0 ? __signHeight / speed : 0;
                var height = 0f;
                // The local getter and setter let DOTween animate the captured height; the setter
                // also moves and resizes the text.
                float HeightGetter()
                {
                    return height;
                }
                void HeightSetter(float x)
                {
                    height = x;
                    var textHalfDisplacement = (__signHeight - height) * halfDir;
                    __textTransform.ReplaceLocalY(textHalfDisplacement);
                    _text.SetHeight(height);
                }
                __showTween = DOTween.Sequence()
                    .Append(DOTween.To(HeightGetter, HeightSetter, __signHeight, slideDuration))
                    .AppendInterval(slideDelay)
                    .AppendCallback(() => height = 0)
                    .SetLoops(-1);
                break;

            case ShowType.Static:
            // Static, and any value outside the enum, shows the full text with no tween running.
            default:
                _text.enabled = true;
                __textTransform.ReplaceLocalY(0);
                _text.SetHeight(__signHeight);
                return;
        }
    }

    private enum ShowType
    {
        Static,
        Blink,
        Color,
        SlideFromTop,
        SlideFromBottom
    }
}
