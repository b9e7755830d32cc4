/*
 * On Start the oasis animator jumps directly to its Idle state once the Rain quest is completed.
 * Otherwise the animator keeps its default state.
 */
using UnityEngine;

namespace DALRITRO.Landings {
    public class DDL_Oasis : MonoBehaviour {
        [SerializeField] private Animator _animator;

        void Start() {
            var rainCompleted = QuestManager.I.IsQuestCompleted(QuestName.DD_Rain);

            if (rainCompleted) {
                _animator.Play(kIdleStateHash);
            }
        }

        private readonly int kIdleStateHash = Animator.StringToHash("Idle");
    }
}
