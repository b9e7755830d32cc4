/*
 * A piranha pond that supplies its own surface generator and takes its length from it. When the
 * surface is generated, the piranha root is placed at a point sampled from the path. The vehicle
 * trigger fires the Run animation. Pushing resets the animator to Idle and deactivates the object,
 * and popping reactivates it. Cancel always passes false to the base version, whatever argument it
 * receives.
 */
using UnityEngine;
using PiranhasInternal;
using DALRITRO.Utilities;


public class PiranhasObstacle : BaseUsualObstacle
{
    static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    static readonly int kRunTriggerHash = Animator.StringToHash("Run");


    [SerializeField] PiranhasObstaclePreset _preset = default;
    [Space]
    [SerializeField] Transform _root = default;

    [SerializeField] PiranhasDamager _damager = default;
    [SerializeField] Animator _animator = default;
    [SerializeField] PiranhasVehicleTrigger _trigger = default;
    [SerializeField] PiranhasSurfaceGenerator _segmentGenerator = default;


    GameObject _gameObject;


    #region BaseUsualObstacle interface

    public override UsualObstacleType type { get { return UsualObstacleType.Piranhas; } }
    public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
    public override float length { get { return _segmentGenerator.length; } }

    /// <summary>
    /// The withSurface argument is ignored, and the base Cancel always receives false.
    /// </summary>
    public override void Cancel(bool withSurface = true) { base.Cancel(false); }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;
        _trigger.Init(OnTrigger);
    }

    public override void OnPop()
    {
        base.OnPop();

        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        base.OnPush();

        // The animator is reset to Idle so that a reused instance does not resume mid-run.
        _animator.PlayDefaults(kIdleStateHash);
        _gameObject.SetActive(false);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _damager.state = true;
        _trigger.state = true;
    }

    public override void OnGenerateSurface(BasePathGenerator pathGenerator, Vector2 point)
    {
        base.OnGenerateSurface(pathGenerator, point);

        float bottomOffsetY = _segmentGenerator.bottomOffset;

        // The generator's bottomOffset is added to the point's x before the path is sampled deep
        // at that point. The result becomes the root position.
        point.x += bottomOffsetY;
        pathGenerator.SampleDeep(ref point, true);

        _root.position = point;
    }

    #endregion

    void OnTrigger()
    {
        _animator.SetTrigger(kRunTriggerHash);
    }
}
