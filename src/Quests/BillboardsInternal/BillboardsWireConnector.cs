/*
 * Connector object toggled by its owner. Init caches the game object and must run first. Spawn
 * re-enables the trigger and shows the object, while Recycle and Connect both hide it. state reads
 * and sets the trigger collider's enabled flag.
 */
using UnityEngine;

namespace Quests.BillboardsInternal
{
    public class BillboardsWireConnector : MonoBehaviour
    {
        [SerializeField] private Collider2D _trigger;

        private GameObject _gameObject;

        public Collider2D trigger { get { return _trigger; } }
        public bool state { get { return _trigger.enabled; } set { _trigger.enabled = value; } }

        public void Init()
        {
            _gameObject = gameObject;
        }

        public void Spawn()
        {
            state = true;
            _gameObject.SetActive(true);
        }

        public void Recycle()
        {
            _gameObject.SetActive(false);
        }

        public void Connect()
        {
            _gameObject.SetActive(false);
        }
    }
}
