/*
 * Stretches a pooled lath between two stakes at a vertical offset, using a random lath sprite from
 * the preset. Init from the base class must have set the preset before OnSpawn runs.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace GangwayFenceInternal
{
    public class GangwayFenceLath : GangwayFencePart<GangwayFenceLath>
    {
        private static readonly Vector3 kForward = Vector3.forward;

        public void OnSpawn(GangwayFenceStake leftStake, GangwayFenceStake rightStake, float offset)
        {
            Vector2 leftPoint = leftStake.point;
            Vector2 rightPoint = rightStake.point;

            leftPoint.y += offset;
            rightPoint.y += offset;

            float sideOffset = _preset.lathNailOffset;

            Vector2 dir = rightPoint - leftPoint;
            float length = dir.magnitude;

            const float kMinSize = 0.01f;

            // The distance is rounded down to a step of 0.01, and the nail offset is added at each
            // end. For stakes 1.234 apart with an offset of 0.01, this gives 1.23 + 0.02 = 1.25.
            length = (int)(length / kMinSize) * kMinSize + sideOffset * 2f;

            // The start is moved back from the left stake along dir by the fraction
            // sideOffset/length of dir, so the lath reaches past the stake.
            Vector2 spawnPoint = leftPoint - dir * (sideOffset / length);
            // With forward fixed on Z, dir becomes the lath's local up axis, so SetHeight below
            // stretches the lath along the line between the stakes.
            Quaternion quaternion = Quaternion.LookRotation(kForward, dir);
            _transform.SetPositionAndRotation(spawnPoint, quaternion);

            _sprite.sprite = _preset.lathSprite;
            _sprite.SetHeight(length);
        }
    }
}
