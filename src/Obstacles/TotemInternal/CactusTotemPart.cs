/*
 * A cactus totem part whose sprite follows its state and which can grow side arms at random
 * heights and sizes. The arms are shown only by ShowHand and are hidden by a collapse or a false
 * state.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Obstacles.TotemInternal
{
    public class CactusTotemPart : BaseTotemPart
    {
        [SerializeField] private SpriteRenderer _leftHandSprite = null;
        [SerializeField] private SpriteRenderer _rightHandSprite = null;
        [SerializeField] private CactusTotemPreset _totemPreset = null;

        private SpriteRenderer _sprite;


        public override bool state
        {
            set
            {
                base.state = value;
                _sprite.enabled = value;
                // The &= can only turn the arms off, so setting state true never shows an arm that
                // was not placed.
                _leftHandSprite.enabled &= value;
                _rightHandSprite.enabled &= value;
            }
        }


        protected override void Collapse(BaseTotemObstacle.PartCollapseType collapseType)
        {
            base.Collapse(collapseType);
            _leftHandSprite.enabled = false;
            _rightHandSprite.enabled = false;
        }

        public virtual void ShowLeftHand()
        {
            ShowHand(_leftHandSprite);
        }

        public virtual void ShowRightHand()
        {
            ShowHand(_rightHandSprite);
        }

        private void ShowHand(SpriteRenderer sprite)
        {
            var minY = _collider.bounds.min.y;
            // The arm's y is drawn between the collider's world bottom and its top minus the
            // preset offset. With min 0, max 3 and offset 0.5, y lies in [0, 2.5].
            var maxY = _collider.bounds.max.y - _totemPreset.handPartOffset;
            var y = Random.Range(minY, maxY);
            var width = _totemPreset.handWidthRange.Random();
            var height = _totemPreset.handHeightRange.Random();

            sprite.size = new Vector2(width, height);
            sprite.transform.ReplaceY(y);
            sprite.enabled = true;
        }

        public override void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            base.Init(owner, collisionData);
            // The sprite is cached after base.Init; the state setter needs it.
            _sprite = GetComponent<SpriteRenderer>();
        }
    }
}
