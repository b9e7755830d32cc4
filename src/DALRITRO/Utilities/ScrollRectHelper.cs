/*
 * Drives animated vertical scrolling of the ScrollRect on the same GameObject through DOTween.
 * CenterOnItem tweens the normalized position so that a chosen item sits mid-viewport.
 * PullContentVertically tweens the content's anchored Y past its bounds and restores the movement
 * type when that tween is killed. Both use one tween slot and kill the previous tween before
 * starting, so only the latest animation runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DALRITRO.Utilities
{
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectHelper : MonoBehaviour
    {
        //====================================
        // Public Properties
        //====================================

        public ScrollRect scrollRect
        {
            get
            {
                return _scrollRect;
            }
        }

        //====================================
        // MonoBehaviour
        //====================================

        void Awake()
        {
            Init();
        }

        //====================================
        // Public
        //====================================

        public void Init()
        {
            // Init is public and idempotent, so callers can use the helper before its own Awake
            // has run.
            if (_isInited)
                return;

            _isInited = true;

            _scrollRect = GetComponent<ScrollRect>();
        }

        public void CenterOnItem(RectTransform item, float duration = 0.3f, float offset = 0f, bool ignoreTimeScale = false, float alignment = 0.5f)
        {
            if (null == item)
                return;

            // IsChildOf accepts the content itself or any descendant, and items anywhere else are
            // ignored.
            if (!item.IsChildOf(_scrollRect.content))
                return;

            float viewportHeight = _scrollRect.viewport.rect.height;
            float contentHeight = _scrollRect.content.rect.height;

            float overflowHeight = contentHeight - viewportHeight;

            float itemHeight = item.rect.height;
            float itemPivotY = item.pivot.y;

            // With the default alignment of 0.5, the item's middle is aimed at the viewport center
            // whatever its pivot; alignment 0 uses its top edge and 1 its bottom edge. Example:
            // with viewport 100, content 300, item at local y -150, height 20, pivot 0.5 and
            // offset 0, the result is (-150 - 0 + 0 + 300 - 50) / 200 = 0.5.
            float normalizedY = (item.localPosition.y - itemHeight * (itemPivotY + alignment - 1.0f) + offset + contentHeight - viewportHeight * 0.5f) / overflowHeight;
            normalizedY = Mathf.Clamp01(normalizedY);

            KillTween();

            _tween = _scrollRect.DOVerticalNormalizedPos(normalizedY, duration).SetUpdate(ignoreTimeScale);
        }

        public void PullContentVertically(float offset, float duration = 0.15f, Ease ease = Ease.InOutQuad, bool ignoreTimeScale = false)
        {
            // Killing first runs the previous pull's OnKill, which puts back the original movement
            // type before it is saved again below.
            KillTween();

            _movementType = _scrollRect.movementType;
            // Unrestricted lets the content move past its bounds during the pull.
            _scrollRect.movementType = ScrollRect.MovementType.Unrestricted;

            // The target is the content's height plus the offset, so a sizeDelta.y of 400 and an
            // offset of 35 give an anchored Y of 435.
            float targetY = _scrollRect.content.sizeDelta.y + offset;
            // DOTween kills a finished tween by default, so SetMovementType runs both on
            // completion and when the pull is interrupted.
            _tween = _scrollRect.content.DOAnchorPosY(targetY, duration).SetEase(ease).SetUpdate(ignoreTimeScale).OnKill(SetMovementType);
        }

        void SetMovementType()
        {
            _scrollRect.movementType = _movementType;
        }

        //====================================
        // Private
        //====================================

        void KillTween()
        {
            if (null != _tween)
                _tween.Kill();
        }

        //====================================
        // Private Variables
        //====================================

        bool _isInited;

        ScrollRect _scrollRect;
        Tween _tween;

        ScrollRect.MovementType _movementType;
    }
}
