/*
 * Drives a shelf cover in the shop UI that the player slides open sideways. A horizontal drag
 * moves the cover right, and past a threshold it tweens out. The open button does the same. Either
 * way the item's access is set to New, a sound plays and the object deactivates. Vertical drags
 * and pointer events are passed up to the parent hierarchy. Init must run first, and _canDrag is
 * the shared gate between the handlers.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace DALRITRO.Shops {
    /// <summary>
    /// controls the openning drag shelf UI
    /// handles the shelf opening sound
    /// </summary>
    [ RequireComponent (typeof (Image)) ]
    public class ShopShelfOpen :
        MonoBehaviour,
        IBeginDragHandler,
        IDragHandler,
        IEndDragHandler,
        IPointerExitHandler,
        IPointerDownHandler,
        IPointerUpHandler {
        /// <summary>
        /// Fraction of the rect width the cover must pass to open, e.g. width 400 × 0.35 = 140.
        /// </summary>
        [Header ("Ratios")]
        [ SerializeField , NormalizedRange]
        private float _normOutX = 0.35f;

        /// <summary>
        /// Scales pointer movement, so a 100-unit drag moves the cover 25.
        /// </summary>
        [ SerializeField , NormalizedRange]
        private float _normDelta = 0.25f;

        [Header ("Animation Settings")]
        [ SerializeField]
        private float _moveInDuration = 1f;

        [ SerializeField]
        private float _moveOutDuration = 1f;

        [ SerializeField]
        private Vector2 _outPosition = new Vector3 (300f, 0f);

        [Header ("Audio")]
        [ SerializeField]
        private BaseGameUIAudioClipPreset _openSound;

        [Header ("Component Reference")]
        [ SerializeField]
        private RectTransform _rectTransform;

        // member data

        private int _itemID;

        /// <summary>
        /// Cleared on opening and when the pointer leaves mid-drag, and set again on pointer up.
        /// </summary>
        private bool _canDrag;
        private bool _isDragging;
        /// <summary>
        /// Fixed per gesture in OnBeginDrag and read by OnDrag.
        /// </summary>
        private bool _isHorizontalDrag;

        private float _outX;
        /// <summary>
        /// Root that non-horizontal and pointer events are forwarded to.
        /// </summary>
        private GameObject _parent;

        /// <summary>
        /// At most one tween runs at a time; it is killed before a new one starts or a manual move.
        /// </summary>
        private Tween _tween;

        //

        public void Init (int itemID) {
            _itemID = itemID;
            _parent = transform.parent.gameObject;
            // Uses the rect width at the time Init runs, not a later width.
            _outX = _rectTransform.rect.width * _normOutX;
            _canDrag = true;

            gameObject.SetActive (true);
        }


        private void Disable () {
            gameObject.SetActive (false);
        }


        public void OnOpenButtonPress () {
            DragAtOnce ();
        }


        public void DragAtOnce () {
            // A disabled behaviour gets no further EventSystem callbacks, so drags cannot
            // interfere with the out tween.
            enabled = false;
            _canDrag = false;

            _tween.KillSafe ();
            _tween = _rectTransform
                    .DOAnchorPos (_outPosition, _moveOutDuration)
                    .OnComplete (Disable);

            ItemManager.I.SetShopItemAccess (_itemID, ItemAccess.New);

            _openSound.Play ();
        }


        private void SetStartPosition () {
            // Skipped once opened or locked, so an opened cover is never pulled back.
            if (_canDrag) {
                _isDragging = false;
                _tween.KillSafe ();

                _tween = _rectTransform
                        .DOAnchorPos (Vector2.zero, _moveInDuration);
            }
        }


        #region EventHandlers

        void IBeginDragHandler.OnBeginDrag (PointerEventData eventData) {
            var delta = eventData.delta;

            // Judged only from the first delta; equal x and y count as horizontal.
            _isHorizontalDrag =
                    Mathf.Abs (delta.x) >= Mathf.Abs (delta.y);

            // pass event to parent
            if (!_isHorizontalDrag)
                ExecuteEvents.ExecuteHierarchy (_parent, eventData,
                        ExecuteEvents.beginDragHandler);
        }


        void IDragHandler.OnDrag (PointerEventData eventData) {
            if (_isHorizontalDrag) {
                if (_canDrag) {
                    var pos = _rectTransform.anchoredPosition;
                    pos.x += eventData.delta.x * _normDelta;
                    // Leftward moves that would go below the rest position are ignored.
                    if (pos.x > 0) {
                        _tween.KillSafe ();
                        _rectTransform.anchoredPosition = pos;
                        _isDragging = true;
                    }

                    // With the 140 example, the cover opens as soon as x exceeds 140.
                    if (pos.x > _outX) DragAtOnce ();
                }
            }
            // pass event to parent
            else ExecuteEvents.ExecuteHierarchy (_parent, eventData,
                    ExecuteEvents.dragHandler);
        }


        void IEndDragHandler.OnEndDrag (PointerEventData eventData) {
            // Runs for vertical drags too, and end-drag is always forwarded.
            SetStartPosition ();

            // pass event to parent
            ExecuteEvents.ExecuteHierarchy (_parent, eventData,
                    ExecuteEvents.endDragHandler);
        }


        void IPointerExitHandler.OnPointerExit (PointerEventData eventData) {
            // If the pointer leaves during a drag, the cover snaps back and dragging stays locked
            // until pointer up.
            if (_isDragging) {
                SetStartPosition ();
                _canDrag = false;
            }

            // pass event to parent
            ExecuteEvents.ExecuteHierarchy (_parent, eventData,
                    ExecuteEvents.pointerExitHandler);
        }


        void IPointerDownHandler.OnPointerDown (PointerEventData eventData) {
            // pass event to parent
            ExecuteEvents.ExecuteHierarchy (_parent, eventData,
                    ExecuteEvents.pointerDownHandler);
        }


        void IPointerUpHandler.OnPointerUp (PointerEventData eventData) {
            _canDrag = true;

            // pass event to parent
            ExecuteEvents.ExecuteHierarchy (_parent, eventData,
                    ExecuteEvents.pointerUpHandler);
        }

        #endregion EventHandlers
    }
}
