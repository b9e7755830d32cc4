/*
 * Central hub for race reactions. Init stores the dependency, prepares the dialogue player, binds
 * the pose dispatcher to the vehicle, then initializes every aspect in the serialized list and
 * keeps references to certain aspect types. Aspects play dialogue through Play, which decides by
 * priority whether a new line may replace the current one.
 */
using Dialogues;
using UnityEngine;

namespace Reactions
{
    public class ReactionController : MonoBehaviour
    {
        /// <summary>
        /// Priority of the last dialogue played; starting at int.MaxValue means nothing can
        /// interrupt before a line has played, so only an available player lets the first line
        /// through.
        /// </summary>
        private int _currentPriority = int.MaxValue;       

        [SerializeField]
        protected RaceDialoguePlayer _dialoguePlayer;

        [SerializeField]
        protected ReactionPoseDispatcher _poseDispatcher;

        [SerializeField]
        protected ReactionAspectHolderList _aspects;

        private Dependency _dependency;

        private BaseFailReactionAspect _failAspect;

        private ChuPoseReactionAspect _chuPoseAspect;

        private BroPoseReactionAspect _broPoseAspect;

        private BasePoseReactionAspect[] _poseAspects;        

        public Dependency dependency { get { return _dependency; } }

        public BaseFailReactionAspect failAspect { get { return _failAspect; } }

        public ChuPoseReactionAspect chuPoseAspect { get { return _chuPoseAspect; } }

        public BroPoseReactionAspect broPoseAspect { get { return _broPoseAspect; } }

        public BasePoseReactionAspect[] poseAspects { get { return _poseAspects; } }

        public RaceDialoguePlayer dialoguePlayer { get { return _dialoguePlayer; } }

        void OnDestroy()
        {
            ClearAspects();
        }

        public virtual void Init(Dependency dependency)
        {
            _dependency = dependency;

            _dialoguePlayer.Init();

            _poseDispatcher.Init(dependency.vehicle, _dialoguePlayer);            

            InitAspects();
        }

        public struct Dependency
        {
            public BaseVehicleController vehicle;
        }

        public virtual bool Play(BaseDialogue dialogue, BaseReactionAspect aspect)
        {
            if (!enabled)
            {
                return false;
            }            

            int priority = aspect.priority;
            // A line plays when the player is available or its priority is strictly higher than
            // the last one played; e.g. with priority 3 playing, a priority 3 line is refused and
            // a priority 5 line interrupts.
            bool successedOrNot = _dialoguePlayer.isAvailable || priority > _currentPriority;
      
            if (successedOrNot)
            {
                _dialoguePlayer.Stop();
                _dialoguePlayer.Play(dialogue);

                _currentPriority = priority;
            }

            return successedOrNot;
        }

        private void InitAspects()
        {
            var poseAspectList = new System.Collections.Generic.List<BasePoseReactionAspect>();
            for (int i = 0, count = _aspects.Count; i < count; i++)
            {
                var holder = _aspects[i];

                holder.aspect.Init(this, holder);                

                // Reset for each holder so every pose aspect in the list is collected, while the
                // typed fields keep only the first match.
                BasePoseReactionAspect poseAspect = null;
                this.TryCaptureAspect(holder.aspect, ref _failAspect);
                this.TryCaptureAspect(holder.aspect, ref _chuPoseAspect);
                this.TryCaptureAspect(holder.aspect, ref _broPoseAspect);
                this.TryCaptureAspect(holder.aspect, ref poseAspect);

                if (poseAspect)
                {
                    poseAspectList.Add(poseAspect);
                }
            }

            _poseAspects = poseAspectList.ToArray();
        }

        private void ClearAspects()
        {
            for(int i = 0, count = _aspects.Count; i < count; i++)
            {
                _aspects[i].aspect.Clear();
            }
        }

        private void TryCaptureAspect<T>(BaseReactionAspect baseAspect, ref T aspect) where T : BaseReactionAspect
        {
            // Fills only an empty slot, so the first matching aspect in list order wins.
            if(aspect == null && baseAspect is T)
            {
                aspect = (T)baseAspect;
            }
        }
    }
}
