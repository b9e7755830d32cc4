/*
 * Holds per-colour sprite sets for hint tips, hint backs, xylophone keys and xylophone glows, and
 * chooses among them from the primary player's input type on every call. Tip icons have three
 * variants: DualShock, an Xbox set shared by several gamepad types, and a common set. Backs and
 * xylophone sprites have only a DualShock variant and a common one. Each map is a small
 * serializable struct with one sprite per colour, looked up through an indexer.
 */
using UnityEngine;

using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/GFE/GFE_MusicSpriteContainer")]
public class GFRE_MusicSpriteContainer : ScriptableObject
{
    [SerializeField]
    private SpriteColorMap _commonTipMap;
    [SerializeField]
    private SpriteColorMap _dualShockTipMap;
    [SerializeField]
    private SpriteColorMap _xboxTipMap;

    [SerializeField]
    private SpriteColorMap _commonBackMap;
    [SerializeField]
    private SpriteColorMap _dualShockBackMap;

    [SerializeField]
    private SpriteColorMap _commonXyloMap;
    [SerializeField]
    private SpriteColorMap _commonXyloGlowMap;

	[SerializeField]
    private SpriteColorMap _dualShockXyloMap;
    [SerializeField]
    private SpriteColorMap _dualShockXyloGlowMap;

    /// <summary>
    /// Tells GetBackSprite whether to return a hint back sprite or a xylophone key sprite.
    /// </summary>
    public enum SpriteType
    {
        Hint = 0,
        Xylo = 1,
    }

    [System.Serializable]
    private struct SpriteColorMap
    {
        [SerializeField]
        private Sprite _blue;
        [SerializeField]
        private Sprite _green;
        [SerializeField]
        private Sprite _yellow;
        [SerializeField]
        private Sprite _red;

        /// <summary>
        /// Returns the sprite stored for one of the four colours. Any other value falls through to
        /// null.
        /// </summary>
        public Sprite this[GFRE.NoteColor color]
        {
            get
            {
                switch (color)
                {
                    case GFRE.NoteColor.Blue:   return _blue;
                    case GFRE.NoteColor.Green:  return _green;
                    case GFRE.NoteColor.Yellow: return _yellow;
                    case GFRE.NoteColor.Red:    return _red;
                }

                return null;
            }
        }
    }

    /// <summary>
    /// Unknown, Xbox and Steam gamepads share the Xbox tip set. Keyboard and every other type fall
    /// through to the common set.
    /// </summary>
    public Sprite GetHintIconSprite(GFRE.NoteColor color)
    {
        var inputType = InputManager.I.primaryPlayer.type;

        switch (inputType)
        {
            case InputType.GamepadDualShock:
                return _dualShockTipMap[color];

            case InputType.GamepadUnknown:
            case InputType.GamepadXbox:
            case InputType.GamepadSteam:
                return _xboxTipMap[color];

            default:
                return _commonTipMap[color];
        }
    }

    /// <summary>
    /// Two flags, input type and sprite type, pick one of four maps. For example, a DualShock
    /// player asking for Xylo gets _dualShockXyloMap.
    /// </summary>
    public Sprite GetBackSprite(GFRE.NoteColor color, SpriteType type)
    {
        bool displayDualShockSprite = InputManager.I.primaryPlayer.type == InputType.GamepadDualShock;

        bool isHintType = type == SpriteType.Hint;

        if (displayDualShockSprite)
        {
            return isHintType ? _dualShockBackMap[color] : _dualShockXyloMap[color];
        }
		else 
        {
            return isHintType ? _commonBackMap[color] : _commonXyloMap[color];
        }
    }

    /// <summary>
    /// The glow sprites follow the same two-way DualShock-or-common choice.
    /// </summary>
    public Sprite GetXyloGlowSprite(GFRE.NoteColor color)
    {
        bool displayDualShockSprite = InputManager.I.primaryPlayer.type == InputType.GamepadDualShock;
        return displayDualShockSprite ? _dualShockXyloGlowMap[color] : _commonXyloGlowMap[color];
    }
}
