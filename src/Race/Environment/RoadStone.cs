/*
 * A pooled road stone that a stones proxy places with a given position, rotation, sprite and
 * sorting offset. It registers itself for hiding and recycles itself once it lies past the hide
 * moment.
 */
using UnityEngine;
using UnityEngine.Rendering;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public class RoadStone : PoolRecyclable<RoadStone>, IHideableEnvironmentItem
    {
        [SerializeField]
        private SpriteRenderer _sprite;
        [SerializeField]
        private SortingGroup _sortingGroup;

        private const float kHideOffset = 0.5f;

        private Transform _transform;
        private Transform _root;
        private GameObject _gameObject;
        private int _sortingOrder;

        private void Awake()
        {
            _gameObject = gameObject;
            _transform = transform;
            _root = _sprite.transform;
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            HideableHelper<IHideableEnvironmentItem>.Register(this);
            // Taken once, so each spawn sets base plus offset instead of adding to the previous
            // spawn's order. For example, base 3 and offset 1 give 4 every time.
            _sortingOrder = _sortingGroup.sortingOrder;
        }
        public override void OnPush()
        {
            _gameObject.SetActive(false);
        }
        public override void OnPop()
        {
            base.OnPop();
            _gameObject.SetActive(true);
        }

        public virtual void OnSpawn(Vector2 point, Quaternion rotation, Sprite sprite, int orderOffset)
        {
            _transform.ReplaceXY(point);
            // Only the sprite's transform turns; the stone's own transform keeps its rotation.
            _root.rotation = rotation;

            _sprite.sprite = sprite;

            _sortingGroup.sortingOrder = _sortingOrder + orderOffset;
        }
        public void Hide(float fromMoment)
        {
            if (!isInPool && (_transform.position.x > fromMoment + kHideOffset))
            {
                Recycle();
            }
        }
    }
}
