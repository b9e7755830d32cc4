/*
 * Tracks whether a scene is loaded, as GameState In or Out, and raises onGameStateChanged when
 * that changes. Init evaluates the current scene once and then follows scene loads from
 * SceneLoadManager. OnDestroy removes the subscription.
 */
using DALRITRO;
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuAllTableData : MonoBehaviour
    {
#pragma warning disable 67
        public event Action<GameState> onGameStateChanged;
#pragma warning restore 67

        [SerializeField]
        private BaseBacklight[] _backlights;

        private bool _isInited;
        private GameState _gameState;

        public bool isInited { get { return _isInited; } }
        public GameState gameState 
        { 
            get { return _gameState; }
            
            private set
            {
                // Until _isInited is set, the value is always stored and broadcast, even if it
                // equals the default; Init sets the flag only after its first evaluation, so
                // listeners always receive the starting state once.
                if (value != _gameState || !_isInited)
                {
                    _gameState = value;
                    onGameStateChanged.InvokeSafe(_gameState);
                }
            }
        }

        public BaseBacklight[] backlights { get { return _backlights; } }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init()
        {
            OnSceneLoaded(SceneLoadManager.I.currentSceneName);

            // Subscribes after the first evaluation, so Init reports the current scene itself
            // instead of waiting for a load event.
            Subscribe();
            _isInited = true;
        }

        private void OnSceneLoaded(SceneName scene)
        {
            // The default SceneName counts as no scene loaded, which means the game is out.
            if (scene == default(SceneName))
            {
                gameState = GameState.Out;
                return;
            }

            gameState = GameState.In;
        }

        private void Subscribe()
        {
            SceneLoadManager.onSceneLoaded += OnSceneLoaded;
        }

        private void Unsubscribe()
        {
            SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
        }
    }
}
