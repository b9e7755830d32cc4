/*
 * A ticked generator with zero moment offset whose Tack does nothing, so it spawns nothing itself.
 */
using UnityEngine;

public class NFB_MarkerGenerator : TickableGenerator
{
    protected override float momentOffset => 0f;
    protected override void Tack(float moment) {}
}
