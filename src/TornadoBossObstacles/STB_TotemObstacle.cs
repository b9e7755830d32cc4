/*
 * A wooden totem that the tornado boss can destroy in one contact. Its boss trigger copies the
 * main collider's box on spawn and after parts fall. When the tornado reaches it, both triggers
 * are disabled and every part collapses.
 */
using Obstacles.TotemInternal;
using UnityEngine;

namespace TornadoBossObstacles
{
    public class STB_TotemObstacle : WoodenTotemObstacle
    {
        [Header("STB Spec.")]
        [SerializeField] private STB_ObstacleBossTrigger _bossTrigger = null;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            // The boss trigger is wired once per instance; OnSpawn re-arms it.
            _bossTrigger.Init(OnBossTrigger);
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            RefreshTrigger();
            _bossTrigger.state = true;
            _passTrigger.state = true;
        }

        private void RefreshTrigger()
        {
            var trigger = _bossTrigger.trigger;

            // Offset and size are copied as-is, so the boss box matches the totem's current
            // collider.
            var offset = _collider.offset;
            var size = _collider.size;

            trigger.offset = offset;
            trigger.size = size;
        }

        private void OnBossTrigger()
        {
            // Both triggers go off before the collapse so the event cannot repeat.
            _bossTrigger.state = false;
            _passTrigger.state = false;
            CollapseAllParts();
        }

        protected override void FallParts(BaseTotemPart collapsedPart, float duration, int extraCount)
        {
            base.FallParts(collapsedPart, duration, extraCount);
            // Resized after parts fall so the boss box follows the shorter stack.
            RefreshTrigger();
        }
    }
}
