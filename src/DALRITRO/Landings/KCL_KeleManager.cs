/*
 * Plays kele states on one shared animator, choosing a random usual state and recording its index
 * in the active save slot's landing data so PlayLastState can replay that same state later.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_KeleManager : MonoBehaviour
    {
        [SerializeField] 
        private Animator _animator;
        [SerializeField] 
        private KCL_KeleBase _cutSceneKele;
        [SerializeField] 
        private KCL_KeleBase _beforeBossKele;
        [SerializeField]
        private KCL_KeleBase[] _usualKeles;

        public void Disable() => gameObject.SetActive(false);
        
        [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
        public void PlayRandomState()
        {
            var data = SaveManager.I.activeSlot.sessionBiomeData.kc.landing;
            // The chosen index is written to the save data before Init runs, which is what
            // PlayLastState reads back.
            data.keleStateId = _usualKeles.RandomIndex();
            _usualKeles[data.keleStateId].Init(_animator);
        }
        
        public void PlayLastState()
        {
            var data = SaveManager.I.activeSlot.sessionBiomeData.kc.landing;
            // Replays whatever index the landing data holds, normally one stored by
            // PlayRandomState.
            _usualKeles[data.keleStateId].Init(_animator);
        }

        public void PlayCutSceneIdle() => _cutSceneKele.Init(_animator);
        public void PlayBeforeBossIdle() => _beforeBossKele.Init(_animator);
    }
}
