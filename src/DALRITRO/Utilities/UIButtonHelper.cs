/*
 * Extension methods for Unity buttons that swap the normal, hover and pressed sprites, replace
 * click listeners, and simulate press and release. The simulation calls pointer or submit handlers
 * directly. Calling an ExecuteEvents handler delegate on a component invokes only that component's
 * method, so other handlers on the same GameObject receive nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using SC.UI;

namespace DALRITRO.Utilities
{
    public static class UIButtonHelper
    {
        //====================================
        // Button
        //====================================

        public static void SetSprites(this Selectable button, ButtonSpritePresetContainer container, ButtonName name)
        {
            ButtonSpritePreset preset = null;
            // If the name is missing from the container, the button is left untouched.
            if (!container.TryGet(name, ref preset))
                return;

            SetSprites(button, preset.normal, preset.hover, preset.pressed);
        }

        public static void SetSprites(this Selectable button, Sprite normal, Sprite hover, Sprite pressed)
        {
            // SpriteState is a struct, so the copy is edited and then assigned back below for the
            // change to take effect.
            SpriteState spriteState = button.spriteState;

            button.image.sprite = normal;
            spriteState.highlightedSprite = hover;
            spriteState.pressedSprite = pressed;

            button.spriteState = spriteState;
        }

        //====================================
        // UnityEngine.UI.Button
        //====================================

        public static void Press(this Button button)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            // A submit event makes a Button show its pressed transition and invoke onClick.
            ExecuteEvents.submitHandler(button, eventData);
        }

        public static void Release(this Button button)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.pointerUpHandler(button, eventData);
        }

        public static void SetExclusiveListener(this Button button, UnityAction listener)
        {
            var onClick = button.onClick;
            // RemoveAllListeners drops only listeners added from code, so persistent ones set in
            // the inspector still fire.
            onClick.RemoveAllListeners();
            onClick.AddListener(listener);
        }

        //====================================
        // SC.UI.PressButton
        //====================================

        public static void Press(this PressButton button)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.pointerEnterHandler(button, eventData);
            // Enter is sent before down, which matches the order a real pointer produces.
            ExecuteEvents.pointerDownHandler(button, eventData);
        }

        public static void Release(this PressButton button)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.pointerUpHandler(button, eventData);
        }
    }
}
