/*
 * Stretches a pooled lath sprite between two fence stakes at a shared height offset. It rotates
 * the lath so its local up axis points from the left stake toward the right one.
 */
using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class FenceLath : FencePart<FenceLath>
{
    #region Fields
    [SerializeField] 
    private SpriteRenderer _sprite = null;

    private const float kMinSize = 0.01f;
    private static readonly Vector3 kForward = Vector3.forward;
    #endregion

    #region Methods
    public void OnSpawn(FenceStake leftStake, FenceStake rightStake, float offset)
    {
        var leftPoint = leftStake.point;
        var rightPoint = rightStake.point;
        leftPoint.y += offset;
        rightPoint.y += offset;

        var direction = rightPoint - leftPoint;
        float size = direction.magnitude;
        // The span is truncated to whole hundredths, then lengthened by the preset's extra length;
        // a span of 1.2345 with an extra of 0.05 becomes 1.23 + 0.05 = 1.28.
        size = (int)(size / kMinSize) * kMinSize + _preset.lathExtraLength;
        var rotation = Quaternion.LookRotation(kForward, direction);

        _transform.SetPositionAndRotation(leftPoint, rotation);
        var spriteSize = _sprite.size;
        spriteSize.y = size;
        _sprite.size = spriteSize;
    }

    #endregion
}

}
