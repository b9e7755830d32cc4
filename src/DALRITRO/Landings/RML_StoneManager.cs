/*
 * Keeps the stones and the stash in place across a trip to RMS within the session. On Awake it
 * restores both from session data when coming from RMS, and otherwise generates them fresh. Just
 * before RMS loads, it writes the current stones and stash x into that data. RML_StoneSaver only
 * reads and writes the session landing data.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class RML_StoneManager : MonoBehaviour
    {
        [SerializeField] private RML_StoneGenerator _regularStoneGenerator;
        [SerializeField] private RML_StoneStashGenerator _stoneStashGenerator;
        private RML_StoneSaver _saver;

        protected void Awake()
        {
            Init();
            Subscribe();
        }

        protected void OnDestroy()
        {
            Unsubscribe();
        }

        private void Init()
        {
            _saver = new RML_StoneSaver();

            // Any previous scene other than RMS gives a new random layout.
            if (SceneLoadManager.I.previousSceneName == SceneName.RMS)
            {
                var data = _saver.Load();
                _regularStoneGenerator.Generate(data.stones);
                _stoneStashGenerator.Generate(data.stashXPosition);
            }
            else
            {
                _regularStoneGenerator.Generate();
                _stoneStashGenerator.Generate();
            }
        }

        private void OnSceneIsGoingToBeLoaded(SceneName name)
        {
            if (name == SceneName.RMS)
            {
                // Other destinations save nothing, so an arrival from anywhere but RMS starts
                // over.
                _saver.Save(_regularStoneGenerator.stones, _stoneStashGenerator.stashXPosition);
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

    public class RML_StoneSaver
    {
        public void Save(IList<RML_Stone> stones, float stashXPosition)
        {
            var count = stones.Count;
            var landingData = SaveManager.I.activeSlot.sessionBiomeData.rm.landing;
            // Replaces the previous snapshot entirely, so stones from an earlier save cannot
            // linger.
            landingData.stones.ClearIfNotEmpty();
            landingData.stashXPosition = stashXPosition;

            for (int i = 0; i < count; i++)
            {
                var stone = stones[i];
                // Each read of data builds a new snapshot holding the stone's current x.
                landingData.stones.Add(stone.data);
            }
        }

        public SlotBiomeData.SessionBiomeData.RM.Landing Load()
        {
            return SaveManager.I.activeSlot.sessionBiomeData.rm.landing;
        }
    }
}
