/*
 * Decides on each scene load whether the box appears and where, using session box storage. On
 * Awake it subscribes to scene-load notices, then hides the box if it was recycled, or else inits
 * the flyer and places the box at its saved x when arriving from KCS and at a random x otherwise.
 * Before KCS loads it saves the x; loading any other scene clears the recycled flag.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_BoxManager : MonoBehaviour
    {
        [SerializeField] private KCL_BoxFlyer _flyer;
        [SerializeField] private KCL_BoxPositioner _positioner;
        private KCL_BoxStorage _storage;

        protected void Awake()
        {
            Subscribe();
            Init();
        }

        protected void OnDestroy()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Stops any flight and marks the box recycled, so the next Init in this session hides it.
        /// </summary>
        public void OnRecycle()
        {
            _flyer.Stop();
            _storage.isRecycled = true;
        }

        public void OnKickEvent(IKicker kicker)
        {
            _flyer.Fly(kicker);
        }

        private void Init()
        {
            _storage = SaveManager.I.activeSlot.sessionBiomeData.kc.landing.boxStorage;

            if (_storage.isRecycled)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                _flyer.Init(_storage);
                InitPosition();
            }
        }

        private void InitPosition()
        {
            _positioner.Init(_storage);
            var prevScene = SceneLoadManager.I.previousSceneName;

            if (prevScene == SceneName.KCS)
            {
                _positioner.SetPrevPosition();
            }
            else
            {
                _positioner.SetRandomPosition();
            }
        }

        /// <summary>
        /// The recycled state only survives a trip to KCS and back; any other destination resets
        /// it, so the box comes back next time.
        /// </summary>
        private void OnSceneIsGoingToBeLoaded(SceneName name)
        {
            if (name == SceneName.KCS)
            {
                if (!_storage.isRecycled)
                    _positioner.SavePosition();
            }
            else
            {
                _storage.isRecycled = false;
            }
        }

        private void Subscribe()
        {
            SceneLoadManager.onSceneIsGoingToBeLoaded += OnSceneIsGoingToBeLoaded;
        }

        private void Unsubscribe()
        {
            SceneLoadManager.onSceneIsGoingToBeLoaded -= OnSceneIsGoingToBeLoaded;
        }
    }
}
