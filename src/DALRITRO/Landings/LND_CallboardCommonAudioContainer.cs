/*
 * Concrete sound asset, created from the asset menu, that returns the four clips assigned in the
 * inspector.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Landings/Callboard/LND_CallboardAudioContainer")]
    public class LND_CallboardCommonAudioContainer : LND_CallboardAudioContainer
    {
        /// <summary>
        /// All four clips need to be assigned, because Callboard and LND_BaseTaskManager call Play
        /// on them without a null check.
        /// </summary>
        [SerializeField]
        private UIAudioClip _openSound  = null;
        [SerializeField]
        private UIAudioClip _closeSound = null;
        [SerializeField]
        private UIAudioClip _selectSound = null;
        [SerializeField]
        private UIAudioClip _deselectSound = null;

        public override UIAudioClip openSound { get { return _openSound; } }
        public override UIAudioClip closeSound { get { return _closeSound; } }
        public override UIAudioClip selectSound { get { return _selectSound; } }
        public override UIAudioClip deselectSound { get { return _deselectSound; } }
    }
}
