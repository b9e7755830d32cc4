using UnityEngine;

using DALRITRO.Landings;
using DG.Tweening;

namespace DALRITRO.Intro
{
    /// <summary>
    /// Runs the intro: the dialogue blinks the shop sign and presents the car through its events;
    /// at its end the camera moves off and, once in position, the tutorial race is loaded.
    /// </summary>
    public class IntroManager : BaseSceneManager<IntroManager>
    {
        [Header("Intro")]
        [SerializeField] private IntroCarManager _carManager;
        [SerializeField] private IntroDialogueManager _dialogueManager;
        [SerializeField] private NFL_ShopMainSign _shopSign;

        [Header("Camera")]
        [SerializeField] private Transform _cameraTransform;
        [SerializeField] private IntroCameraMoveController _cameraMoveController;
        [SerializeField] private IntroCameraZoomModifier _zoomModifier;
        [SerializeField] private Transform _endCameraPoint;
        [SerializeField] private float _endMoveDuration;
        [SerializeField] private Ease _endMoveEase;
        [SerializeField] private float _endPositionTime;

        protected override void StartInternal()
        {
            _zoneManager.Init();
            // The zoom follows the camera's x once the camera enters the modifier's zone.
            _zoomModifier.Init(_cameraTransform);

            InitCar();
            InitDialogue();

            _dialogueManager.Play();
        }

        private void InitCar()
        {
            _carManager.Init();
            _carManager.onPresentationStart += OnPresentationStart;
            _carManager.onPresentationEnd += OnPresentationEnd;
        }

        private void InitDialogue()
        {
            _dialogueManager.Init();
            _dialogueManager.BindEvent(IntroEventName.BlinkShopSign, _shopSign.Blink);
            _dialogueManager.BindEvent(IntroEventName.PresentCar, _carManager.StartPresentation);
            _dialogueManager.BindEvent(IntroEventName.End, OnEnd);
        }

        private void OnPresentationStart()
        {
            // No input reaches the scene while the car is shown.
            _zoneManager.LockZones();
        }

        private void OnPresentationEnd()
        {
            _zoneManager.UnlockZones();
        }

        private void OnEnd()
        {
            _cameraMoveController.Move(_endMoveDuration, _endMoveEase, _endCameraPoint, LoadTutorial, _endPositionTime);
        }

        private void LoadTutorial()
        {
            // The tutorial's scenario marks the slot as in the tutorial race.
            SceneLoadManager.I.LoadScene(SceneName.Tutorial);
        }
    }
}
