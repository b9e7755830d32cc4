/*
 * Abstract asset exposing the four UI sounds that the callboard and task managers play: open,
 * close, select and deselect.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public abstract class LND_CallboardAudioContainer : ScriptableObject
    {
        public abstract UIAudioClip openSound { get; }
        public abstract UIAudioClip closeSound { get; }
        public abstract UIAudioClip selectSound { get; }
        public abstract UIAudioClip deselectSound { get; }
    }
}
