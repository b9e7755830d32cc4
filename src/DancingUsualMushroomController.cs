/*
 * A plain mushroom that dances from the moment it spawns. It builds its MushroomDancer once in
 * OnInstantiate and subscribes to the shared data's onDancing event. Pushing into the pool or
 * being collected kills the dance.
 */
using UnityEngine;

public class DancingUsualMushroomController : UsualMushroomController
{
    [SerializeField]
    private Transform _positionTransform = default;

    [SerializeField]
    private Transform _scaleTransform = default;

    [SerializeField]
    private MusroomDancePreset _dancePreset = default;

    [SerializeField]
    private MushroomDanceSharedData _sharedData = default;

    private MushroomDancer _dancer;

    private void OnDestroy()
    {
        _sharedData.onDancing -= OnDancing;

        if (_dancer)
        {
            _dancer.Dispose();
        }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _dancer = new MushroomDancer(this, _positionTransform, _scaleTransform, _dancePreset);
        _sharedData.onDancing += OnDancing;
    }

    public override void Spawn(Vector2 point)
    {
        base.Spawn(point);

        _dancer.OnSpawn(point, _sharedData.danceFactor);
        _dancer.Dance();
    }

    public override void OnPush()
    {
        base.OnPush();
        _dancer.KillSafe();
    }

    protected override void OnCollect()
    {
        base.OnCollect();
        _dancer.KillSafe();
    }

    /// <summary>
    /// Pooled instances ignore the event. Otherwise true restarts dancing, and false lets the
    /// current squash loop finish before stopping.
    /// </summary>
    private void OnDancing(bool state)
    {
        if (isInPool)
        {
            return;
        }

        if (state)
        {
            _dancer.Dance();
        }
        else
        {
            _dancer.Stop();
        }
    }
}
