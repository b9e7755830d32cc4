using System;
using UnityEngine;

namespace Quests.BlackSlimeInternal
{
    /// <summary>
    /// Remembers the first vehicle body piece that enters and keeps reporting that vehicle while
    /// the same collider stays inside.
    /// </summary>
    public class BlackSlimeVehicleTrigger : MonoBehaviour
    {
        [SerializeField] private BoxCollider2D _collider;

        private Action<BaseVehicleController> _onTrigger;

        private Collider2D _vehicleCollider;
        private BaseVehicleController _vehicle;


        /// <summary>
        /// Включена ли коллизия триггера
        /// </summary>
        public bool state
        {
            get { return _collider.enabled; }
            set { _collider.enabled = value; }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Сохраняем кусок транспорта, в который произошло попадание пятна
            if (other.CompareTag("VehicleBody"))
            {
                BodyTriggerController vehicleProxy = other.GetComponent<BodyTriggerController>();
                if (vehicleProxy != null)
                {
                    _vehicle = vehicleProxy.vehicle;
                    // A later body piece replaces the stored one, so Stay fires only for the most
                    // recently entered piece.
                    _vehicleCollider = other;
                }
            }
        }

        void OnTriggerStay2D(Collider2D other)
        {
            // Вызываем обработчик только, если объект, вошедший в триггер, совпадает с тем куском транспорта, что вошел в него изначально
            if (other == _vehicleCollider)
            {
                // Throws if Init has not been called, since the handler is not null-checked.
                _onTrigger(_vehicle);
            }
        }
        
        /// <summary>
        /// Returns the trigger collider so the caller can size or place it.
        /// </summary>
        public BoxCollider2D Init(Action<BaseVehicleController> onTrigger)
        {
            _onTrigger = onTrigger;
            return _collider;
        }
    }
}
