/*
 * Swaps a SpriteRenderer's sprite between the sprite it had at Awake and an aurora sprite,
 * following the Aurora weather's on/off state. Awake records the original sprite. Start looks up
 * the Aurora instance from the controller and subscribes to its state changes. OnDestroy looks up
 * the same instance and unsubscribes.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Weather
{
    public class AuroraDependentSprite : MonoBehaviour
    {
        #region FIELDS

        [SerializeField] private WeatherController _controller;

        [FormerlySerializedAs("_skySprite")]
        [SerializeField]
        private SpriteRenderer _spriteRenderer;

        [FormerlySerializedAs("_auroraSky")]
        [SerializeField]
        private Sprite _auroraSprite;

        private Sprite _normalSprite;

        #endregion

        #region METHODS

        private void Awake()
        {
            Setup();
        }

        private void Start()
        {
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            const WeatherType type = WeatherType.Aurora;

            // Get returns null when no Aurora instance was loaded, and the cast gives null for any
            // other weather class. Either way nothing is subscribed and the sprite never changes.
            Aurora aurora = _controller.Get(type) as Aurora;

            if(aurora != null)
            {
                aurora.onStateChange += OnAuroraStateChange;

                // Aurora may already be running before this Start, since the controller begins
                // weathers in its own Start. Replaying true here shows the aurora sprite at once
                // instead of waiting for the next change.
                if(aurora.state)
                {
                    OnAuroraStateChange(true);
                }
            }
        }

        private void Unsubscribe()
        {
            const WeatherType type = WeatherType.Aurora;

            Aurora aurora = _controller.Get(type) as Aurora;

            if(aurora != null)
            {
                aurora.onStateChange -= OnAuroraStateChange;
            }
        }

        private void OnAuroraStateChange(bool state)
        {
            if(state)
            {
                _spriteRenderer.sprite = _auroraSprite;
            }
            else
            {
                _spriteRenderer.sprite = _normalSprite;
            }
        }

        private void Setup()
        {
            // This has to run before any state change so the restore value is the scene's sprite
            // and not the aurora one. Awake runs before subscription in Start, so the order holds.
            _normalSprite = _spriteRenderer.sprite;
        }

        #endregion
    }
}
