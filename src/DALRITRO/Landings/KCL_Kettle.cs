/*
 * Plays the kettle's animation states and keeps a saved flag that decides whether it boils.
 * SetUsualState boils when the flag is set. Otherwise it idles at the bottom and listens for a
 * quest selection, which sets the flag so a later SetUsualState boils. The lift and pour
 * animations end with events that mark the phrase await ready, letting waiting dialogue continue.
 */
using UnityEngine;
using DALRITRO.Utilities;


namespace DALRITRO.Landings
{
    public class KCL_Kettle : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private PhraseAwait _phraseAwait;

        /// <summary>
        /// Reads and writes the active save slot, so the value outlives this component.
        /// </summary>
        private bool canBoil
        {
            get { return SaveManager.I.activeSlot.persistentBiomeData.kc.landing.canKettleBoil; }
            set { SaveManager.I.activeSlot.persistentBiomeData.kc.landing.canKettleBoil = value; }
        }

        private readonly int kBoilStateHash = Animator.StringToHash("Boil");
        private readonly int kIdleBottomStateHash = Animator.StringToHash("IdleBottom");
        private readonly int kRaiseStateHash = Animator.StringToHash("Raise");
        private readonly int kFlipStateHash = Animator.StringToHash("Flip");
        private readonly int kIdleTopStateHash = Animator.StringToHash("IdleTop");

        /// <summary>
        /// QuestManager.onQuestSelected is static, so without this the event would keep a handler
        /// on a destroyed kettle.
        /// </summary>
        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void SetUsualState()
        {
            if (canBoil)
                Boil();
            else
            {
                Subscribe();
                IdleBottom();
            }
        }

        public void Boil()
        {
            _animator.Play(kBoilStateHash);
        }

        public void Lift()
        {
            _animator.Play(kRaiseStateHash);
        }

        public void PourOut()
        {
            _animator.Play(kFlipStateHash);
        }

        public void IdleTop()
        {
            _animator.Play(kIdleTopStateHash);
        }

        private void IdleBottom()
        {
            _animator.Play(kIdleBottomStateHash);
        }

        /// <summary>
        /// This only sets the flag; the kettle stays in IdleBottom until SetUsualState or Boil is
        /// called again.
        /// </summary>
        private void OnQuestSelected(Quest quest)
        {
            canBoil = true;
        }

        private void Subscribe()
        {
            QuestManager.onQuestSelected += OnQuestSelected;
        }

        private void Unsubscribe()
        {
            QuestManager.onQuestSelected -= OnQuestSelected;
        }

        //called from anim event
        private void AnimEvent_LiftEnd()
        {
            _phraseAwait.MarkAsReady();
        }

        //called from anim event
        private void AnimEvent_PourOutEnd()
        {
            _phraseAwait.MarkAsReady();
        }
    }
}
