/*
 * Tracks a Button's visual state from real pointer events and from scripted Press, Release and
 * Deselect calls, and raises onStateChanged only when the state actually changes. The scripted
 * calls set the state themselves and then forward pointer events straight to the Button's
 * handlers, so this component's own pointer handlers do not run for them. _isPointerEnter
 * remembers whether the pointer is over the button, which decides whether a release lands on
 * Highlighted or Normal. Disabling the component resets both the state and that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DALRITRO.Utilities
{
    [RequireComponent(typeof(Button))]
    public class UIButtonStateHelper : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        //====================================
        // Public Types
        //====================================

        public enum State
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            /// <summary>
            /// Pointered is an alias with the same value as Highlighted, so the two compare equal.
            /// </summary>
            Pointered = Highlighted
        }

        //====================================
        // Public Events
        //====================================

        public event System.Action<State> onStateChanged;

        //====================================
        // Public Properties
        //====================================

        public Button button
        {
            get
            {
                return _button;
            }
        }

        public State state
        {
            get
            {
                return _state;
            }
            private set
            {
                // Assigning the current value raises no event.
                if (_state != value)
                {
                    _state = value;
                    onStateChanged.InvokeSafe(value);
                }
            }
        }

        //====================================
        // MonoBehaviour
        //====================================

        void Awake()
        {
            Init();
        }

        void OnDisable()
        {
            // Raises onStateChanged if the button was not already Normal, so listeners see the
            // reset when the object is disabled.
            state = State.Normal;

            _isPointerEnter = false;
        }

        //====================================
        // Public
        //====================================

        public void Init()
        {
            // Init is public so the button can be fetched before Awake runs, and a button that is
            // already assigned is kept.
            if (null == _button)
                _button = GetComponent<Button>();
        }

        public void Press()
        {
            if (state != State.Pressed)
            {
                // A repeated Press while the button is already Pressed sends nothing.
                state = State.Pressed;

                PointerEventData eventData = new PointerEventData(EventSystem.current);
                ExecuteEvents.pointerEnterHandler(_button, eventData);
                ExecuteEvents.pointerDownHandler(_button, eventData);
            }
        }

        public void Release()
        {
            if (state == State.Pressed)
            {
                // Returns to Highlighted only if a real pointer is still over the button, and to
                // Normal otherwise.
                state = _isPointerEnter ? State.Highlighted : State.Normal;

                PointerEventData eventData = new PointerEventData(EventSystem.current);
                ExecuteEvents.pointerUpHandler(_button, eventData);
                // The click after the up event is what makes the Button invoke onClick, and a
                // Release without a prior Press sends neither event.
                ExecuteEvents.pointerClickHandler(_button, eventData);
            }
        }

        public void Deselect()
        {
            // Only a pressed button gets an up event, which clears its pressed look without a
            // click; the state becomes Normal either way.
            if (state == State.Pressed)
            {
                PointerEventData eventData = new PointerEventData(EventSystem.current);
                ExecuteEvents.pointerUpHandler(_button, eventData);
            }

            state = State.Normal;
        }

        //====================================
        // IPointerEnterHandler
        //====================================

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            _isPointerEnter = true;
            state = State.Highlighted;
        }

        //====================================
        // IPointerExitHandler
        //====================================

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            // Leaving while pressed also releases the Button, and because the pointer flag is
            // cleared, a later pointer up ends at Normal.
            if (state == State.Pressed)
                ExecuteEvents.pointerUpHandler(_button, eventData);

            _isPointerEnter = false;
            state = State.Normal;
        }

        //====================================
        // IPointerDownHandler
        //====================================

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            // Right and middle presses are ignored.
            if (PointerEventData.InputButton.Left == eventData.button)
            {
                // A press implies the pointer is over the button, even if no enter event arrived
                // first.
                _isPointerEnter = true;
                state = State.Pressed;
            }
        }

        //====================================
        // IPointerUpHandler
        //====================================

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (PointerEventData.InputButton.Left == eventData.button)
            {
                state = _isPointerEnter ? State.Highlighted : State.Normal;
            }
        }

        //====================================
        // Private Variables
        //====================================

        Button _button;
        State _state;
        /// <summary>
        /// Set by pointer enter and by a left-button down, and cleared by pointer exit and
        /// OnDisable.
        /// </summary>
        bool _isPointerEnter;
    }
}
