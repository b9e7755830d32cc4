/*
 * Owns the travel book UI. Init runs once: it renders textures for stored photos, initializes the
 * worker, content manager and navigator, and registers the input zone. Outside the Landing scene
 * it also tells the content manager to ignore content state updates. Open and Close flip the
 * shared _isOpen flag, show or hide the body canvas, notify the content manager and navigator,
 * play a sound and raise the static onStateChanged event with the new state. Init must run before
 * Open or Close, because both use the audio receiver it captures.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace TravelBook
{
    public class TravelBookController : MonoBehaviour
    {
        /// <summary>
        /// Content state updates are kept only while this scene is current; SetContentsStateUpdate
        /// compares against it once, during Init.
        /// </summary>
        private const SceneType kUpdateContentsStateSceneType = SceneType.Landing;

        public static event Action<bool> onStateChanged;

        public bool hasNewContent => _contentManager.hasNewContent;
        public TravelBookInternal.TravelBookWorker worker => _worker;

        [SerializeField] private CanvasGroup _bodyRootCanvasGroup;
        [SerializeField] private TravelBookZone _inputZone;
        [SerializeField] private TravelBookInternal.TravelBookWorker _worker;
        [SerializeField] private TravelBookInternal.TravelBookContentManager _contentManager;
        [SerializeField] private TravelBookInternal.TravelBookNavigator _navigator;
        [Header("Audio")]
        [SerializeField] private UIAudioClip _openAudio;
        [SerializeField] private UIAudioClip _closeAudio;

        private bool _isOpen;
        private bool _isInited;
        private GameUIAudioReceiver _audioReceiver;

        public void Init(InputZoneManager inputZoneManager)
        {
            // Repeat calls return here, so the zone is added to the input zone manager and the
            // sub-components are initialized only once.
            if (_isInited)
            {
                return;
            }
            _isInited = true;

            _audioReceiver = GameUIAudioReceiver.I;

            UpdateTexturesForExistingPhotos();
            _worker.Init();
            _contentManager.Init();
            // The navigator is handed the worker, which is initialized just above it.
            _navigator.Init(_worker);

            inputZoneManager.AddZone(_inputZone);

            SetContentsStateUpdate();
        }

        private void UpdateTexturesForExistingPhotos()
        {
            TravelBookManager manager = TravelBookManager.I;
            manager.UpdateTextures();
        }

        private void SetContentsStateUpdate()
        {
            SceneType currentSceneType = SceneLoadManager.I.currentSceneType;
            if (kUpdateContentsStateSceneType != currentSceneType)
            {
                _contentManager.IgnoreContentsStateUpdate();
            }
        }

        public bool Open()
        {
            // Opening an open book returns false with no sound or event, so listeners get exactly
            // one true per real transition; Close mirrors this for false.
            if (_isOpen)
            {
                return false;
            }

            _isOpen = true;

            _bodyRootCanvasGroup.Show();
            _contentManager.OnBookOpen();
            _navigator.OnBookOpen();

            _audioReceiver.Play(_openAudio);

            onStateChanged?.InvokeSafe(true);

            return true;
        }

        public bool Close()
        {
            if (!_isOpen)
            {
                return false;
            }

            _isOpen = false;

            _bodyRootCanvasGroup.Hide();
            _contentManager.OnBookClose();
            _navigator.OnBookClose();

            _audioReceiver.Play(_closeAudio);

            onStateChanged?.InvokeSafe(false);

            return true;
        }

        public void OnOpenButtonPress()
        {
            Open();
        }

        public void OnCloseButtonPress()
        {
            Close();
        }
    }
}
