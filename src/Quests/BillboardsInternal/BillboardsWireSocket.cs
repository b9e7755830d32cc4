/*
 * Socket that a connector plugs into. Init stores the connection callback, caches the transform
 * and game object, and hides the socket until Spawn moves it to a point, shows it and enables its
 * trigger. When a collider tagged BillboardsWireConnector enters, the socket runs its Connect
 * trigger and calls the callback. Restore resets the animator to Unconnected and hides the socket.
 */
using UnityEngine;
using DALRITRO.Utilities;
using System;

namespace Quests.BillboardsInternal
{
    public class BillboardsWireSocket : MonoBehaviour
    {
        static private readonly int kUnconnectedStateHash = Animator.StringToHash("Unconnected");
        static private readonly int kConnectTriggerHash = Animator.StringToHash("Connect");

        [SerializeField] private Transform _connectionPoint;
        [SerializeField] private Animator _animator;
        [SerializeField] private Collider2D _trigger;
        [SerializeField] private BillboardsWireSocketVehicleTrigger _missTrigger;

        private Action _onConnected;
        private Transform _transform;
        private GameObject _gameObject;

        public Collider2D trigger { get { return _trigger; } }
        public Transform connectionPoint { get { return _connectionPoint; } }
        public BillboardsWireSocketVehicleTrigger missTrigger { get { return _missTrigger; } }

        public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

        public void Init(Action onConnected)
        {
            _onConnected = onConnected;

            _gameObject = gameObject;
            _transform = transform;
            _gameObject.SetActive(false);
        }

        public void Spawn(Vector2 point)
        {
            _transform.position = point;
            _gameObject.SetActive(true);
            state = true;
        }

        public void Restore()
        {
            // Restore does nothing on an inactive socket, so a socket that is already hidden keeps
            // whatever animator state it had.
            if (isActiveAndEnabled)
            {
                _animator.PlayDefaults(kUnconnectedStateHash);
                _gameObject.SetActive(false);
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag("BillboardsWireConnector"))
            {
                // Disabling the trigger first means a single connector entry connects the socket
                // only once until Spawn enables it again.
                state = false;
                _animator.SetTrigger(kConnectTriggerHash);
                _onConnected.InvokeSafe();
            }
        }

    }
}
