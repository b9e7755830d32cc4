/*
 * Tutorial pointer that reparents itself under a named camera parallax layer and moves to each
 * spawn point shifted by that layer's parallax offset. It hides on push and reappears on pop only
 * when the shared data marks it visible. OnInstantiate must run first, because the other methods
 * use the references it caches.
 */
using UnityEngine;
using DALRITRO.Utilities;
using WunderCameraExtra;


namespace Tutorial
{
    public class TutorialPointer : MonoBehaviour
    {
        [SerializeField] private StringReference            _parallaxLayerKey;
        [SerializeField] private TutorialPointerSharedData  _sharedData;

        private GameObject                  _gameObject;
        private Transform                   _transform;
        private WunderCameraParallaxLayer   _layer;
        

        public void OnInstantiate()
        {
            _gameObject = gameObject;
            _transform  = transform;

            WunderCameraParallax cameraParallax = UnitySemiSingleton<BaseRaceManager>.I.cameraParallax;
            _layer                              = cameraParallax[_parallaxLayerKey];

            _transform.SetParent(_layer.transform);
        }

        public void OnSpawn(Vector2 point)
        {
            // point is a copy, so shifting x changes only the local value; for example, spawn x 10
            // with offset 2 places the pointer at x 12.
            float offsetX = _layer.GetParallaxOffsetX(point.x);
            point.x += offsetX;

            _transform.position = point;
        }

        public void OnPush()
        {
            _gameObject.SetActive(false);
        }

        public void OnPop()
        {
            if (_sharedData.isVisible)
                _gameObject.SetActive(true);
        }
    }
}
