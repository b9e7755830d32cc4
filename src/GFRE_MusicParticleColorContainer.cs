/*
 * Provides two-colour particle gradients for each note colour. There is one set for a DualShock
 * primary player and a common set for every other input type, and the choice is made on each call
 * from the primary player's current input type.
 */
using UnityEngine;

using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/GFE/GFE_MusicParticleColorContainer")]
public class GFRE_MusicParticleColorContainer : ScriptableObject
{
    [SerializeField]
    private ParticleColorMap _commonMap;
    [SerializeField]
    private ParticleColorMap _dualShockMap;

    [System.Serializable]
    private struct ParticleColorMap
    {
        [SerializeField]
        private Color _blueFirst;
        [SerializeField]
        private Color _blueSecond;

        [SerializeField]
        private Color _greenFirst;
        [SerializeField]
        private Color _greenSecond;

        [SerializeField]
        private Color _yellowFirst;
        [SerializeField]
        private Color _yellowSecond;

        [SerializeField]
        private Color _redFirst;
        [SerializeField]
        private Color _redSecond;

        /// <summary>
        /// Builds a two-colour MinMaxGradient from the pair of colours stored for the requested
        /// note colour.
        /// </summary>
        public ParticleSystem.MinMaxGradient this[GFRE.NoteColor color]
        {
            get
            {
                switch (color)
                {
                    case GFRE.NoteColor.Blue:   return new ParticleSystem.MinMaxGradient(_blueFirst, _blueSecond);
                    case GFRE.NoteColor.Green:  return new ParticleSystem.MinMaxGradient(_greenFirst, _greenSecond);
                    case GFRE.NoteColor.Yellow: return new ParticleSystem.MinMaxGradient(_yellowFirst, _yellowSecond);
                    case GFRE.NoteColor.Red:    return new ParticleSystem.MinMaxGradient(_redFirst, _redSecond);
                }

                return null;
            }
        }
    }
    
    public ParticleSystem.MinMaxGradient GetParticlesColor(GFRE.NoteColor color)
    {
        // Only the DualShock type selects the second map. Xbox, Steam and keyboard input all use
        // the common map.
        bool displayDualShockSprite = InputManager.I.primaryPlayer.type == InputType.GamepadDualShock;
        return displayDualShockSprite ? _dualShockMap[color] : _commonMap[color];
    }
}
