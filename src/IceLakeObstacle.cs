/*
 * Ice lake variant of the base lake obstacle that adds rain glow, bubbles and sun-ray effects. The
 * effects are initialised once in OnInstantiate, resized on every Reinit to the lake's _length,
 * turned on at spawn and off on push. Freezing a vehicle also unlocks a travel book photo.
 */
using UnityEngine;
using Obstacles.LakeInternal;
using DALRITRO.Utilities;
using TravelBook;


public class IceLakeObstacle : BaseLakeObstacle
{
    [SerializeField] SelfRainGlow _rainGlow = default;
    [SerializeField] protected LakeBubbles _bubbles = default;
    [SerializeField] LakeSunRay[] _sunRays = default;
    [SerializeField] IceLakeObstaclePreset _preset = default;


    public override UsualObstacleType type { get { return UsualObstacleType.Lake; } }
    public override DamagerType damagerType { get { return DamagerType.Lake; } }

    protected override BaseLakeObstaclePreset preset { get { return _preset; } }


    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _rainGlow.Init();

        // Each ray gets its own index and the total count; with three rays, Init receives indices
        // 0, 1 and 2, each with n = 3.
        for (int i = 0, n = _sunRays.Length; i < n; ++i)
            _sunRays[i].Init(_preset, i, n);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _bubbles.enabled = true;

        _rainGlow.state = true;
    }

    public override void OnPush()
    {
        base.OnPush();

        _rainGlow.state = false;

        _bubbles.enabled = false;

        // The rays are only disabled here; OnSpawn does not re-enable them.
        for (int i = 0, n = _sunRays.Length; i < n; ++i)
            _sunRays[i].enabled = false;
    }


    protected override void Reinit()
    {
        base.Reinit();

        // Base Reinit runs first, so the bubbles and rays are sized from the _length it leaves
        // behind.
        _bubbles.Reinit(_length);

        for (int i = 0, n = _sunRays.Length; i < n; ++i)
            _sunRays[i].Reinit(_length);
    }

    protected override void Freeze(BaseVehicleController vehicle)
    {
        base.Freeze(vehicle);

        TravelBookManager.I.UnlockPhoto(ContentName.WF_Photo_Lake, false);
    }
}
