using UnityEngine;

public static class TipContainerHelper {

    /// <summary>
    /// Returns null rather than calling GetSprite when the container is missing.
    /// </summary>
    public static Sprite GetSpriteSafe(this TipContainer container, InputType inputType) {
        Sprite sprite = null;
        if (container) {
            sprite = container.GetSprite(inputType);
        }
        return sprite;
    }

} // TipContainerHelper
