/*
 * Ties the boss dialogue server to this landing's persistent save: the proper phase is BeforeBoss,
 * and completion is read from and written to the save's flag.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class STL_BossDialogueServer : LND_BossDialogueServer
    {
        [SerializeField] BaseFlectiveSpeechBubble _speechBubble = default;

        private SlotBiomeData.PersistentBiomeData.ST.Landing _save = null;

        protected override bool properSceneState
        {
            get
            {
                return STL_SceneState.BeforeBoss == _save.sceneState;
            }
        }

        protected override bool dialogueComplete
        {
            get
            {
                return _save.bossDialogueComplete;
            }
            set
            {
                _save.bossDialogueComplete = value;
            }
        }

        /// <summary>
        /// The polar bear speaker gets this scene's speech bubble before the base skip handling
        /// runs.
        /// </summary>
        protected override void OnClueSkipped()
        {
            SetSpeechBubble();
            base.OnClueSkipped();
        }

        private void SetSpeechBubble()
        {
            _owner.player.GetSpeaker(SpeakerName.PolarBear).speechBubble = _speechBubble;
        }

        /// <summary>
        /// The save is fetched after base initialisation, and both overridden properties depend on
        /// it.
        /// </summary>
        protected override void InitInternal()
        {
            base.InitInternal();
            _save = SM.I.activeSlot.persistentBiomeData.st.landing;
        }
    }
}
