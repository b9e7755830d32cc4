/*
 * Supplies callboard sounds from serialized clips. Select and deselect return fixed clips, while
 * opening and closing each pick from one shared stone-trigger array.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace DALRITRO.Landings {
    [CreateAssetMenu(menuName="ScriptableObjects/Landings/Callboard/RML_CallboardAudioContainer")]
    public class RML_CallboardAudioContainer : LND_CallboardAudioContainer {

        [SerializeField] private UIAudioClip _selectSound = default;
        [SerializeField] private UIAudioClip _deselectSound = default;
        [SerializeField] private UIAudioClip[] _stoneTriggerSounds = default;

        /// <summary>
        /// Open and close draw separately from the same array on every read, so two reads, even of
        /// the same property, may return different clips.
        /// </summary>
        public override UIAudioClip openSound {
            get { return _stoneTriggerSounds.Random(); }
        }

        public override UIAudioClip closeSound {
            get { return _stoneTriggerSounds.Random(); }
        }

        public override UIAudioClip selectSound {
            get { return _selectSound; }
        }

        public override UIAudioClip deselectSound {
            get  { return _deselectSound; }
        }
    }
}
