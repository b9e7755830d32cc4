/*
 * Manages a breakable snowman made of a sprite and physics parts. Init records each part's
 * transform and local pose. Show re-enables the snowman and puts each part back, frozen, at that
 * pose. Explode hides the sprite, plays the splash and throws the parts with impulses from the
 * preset. Init must run before Show or Explode, since both use the preset and the cached arrays.
 */
using UnityEngine;

namespace Quests.SnowmenInternal
{
    public class Snowman : MonoBehaviour
    {
        public SnowmenQuest owner => _owner;

        public bool state
        {
            get => _gameObject.activeSelf;
            set => _gameObject.SetActive(value);
        }

        [SerializeField] private SnowmenQuest _owner;

        [Space(20f)]

        [SerializeField] private SpriteRenderer _sprite;
        [SerializeField] private Rigidbody2D[] _parts;
        [SerializeField] private ParticleSystem _splash;

        private GameObject _gameObject;
        private SnowmanPreset _preset;
        private Transform[] _partTransforms;
        private Vector3[] _initialPartPositions;
        private Quaternion[] _initialPartRotations;

        public void Init(SnowmanPreset preset)
        {
            _preset = preset;
            _gameObject = gameObject;

            InitParts();
        }

        public void Show()
        {
            _sprite.enabled = true;
            state = true;

            RestoreParts();
        }

        public void Explode()
        {
            _sprite.enabled = false;
            _splash.Play();

            ThrowParts();
        }

        private void InitParts()
        {
            int length = _parts.Length;

            _partTransforms = new Transform[length];
            _initialPartPositions = new Vector3[length];
            _initialPartRotations = new Quaternion[length];

            for(int i = 0; i < length; i++)
            {
                Transform partTransform = _parts[i].transform;
                // The local pose captured here is what every later Show restores.
                _initialPartPositions[i] = partTransform.localPosition;
                _initialPartRotations[i] = partTransform.localRotation;
                _partTransforms[i] = partTransform;
            }
        }

        private void RestoreParts()
        {
            for(int i = 0, length = _parts.Length; i < length; i++)
            {
                Rigidbody2D rigidbody = _parts[i];
                Transform transform = _partTransforms[i];

                transform.localPosition = _initialPartPositions[i];
                transform.localRotation = _initialPartRotations[i];

                // Parts are frozen with zero velocity so they stay assembled until thrown.
                rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
                rigidbody.velocity = Vector2.zero;
                rigidbody.angularVelocity = 0f;
            }
        }

        private void ThrowParts()
        {
            for(int i = 0, length = _parts.Length; i < length; i++)
            {
                Rigidbody2D rigidbody = _parts[i];
                float partMass = rigidbody.mass;

                // The direction is up rotated by partThrowAngle and scaled by partThrowSpeed, and
                // it is the same for every part.
                Vector2 throwForce = DALRITRO.Math.Vector2Extension.Rotate
                (
                        Vector2.up,
                        _preset.partThrowAngle
                ) * _preset.partThrowSpeed;

                // Scaling by mass gives every part the same velocity change from the impulse: a
                // mass of 2 and a speed of 3 give an impulse of 6 and a velocity change of 3.
                Vector2 force = partMass * throwForce;
                float torque = partMass * _preset.partThrowTorque;

                // Constraints are lifted before the impulses so the parts can move and spin.
                rigidbody.constraints = RigidbodyConstraints2D.None;
                rigidbody.AddForce( force, ForceMode2D.Impulse );
                rigidbody.AddTorque( torque, ForceMode2D.Impulse );
            }
        }
    }
}
