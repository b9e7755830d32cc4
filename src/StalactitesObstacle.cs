/*
 * Stalactite obstacle. At instantiation it swaps placeholder children for stalactite prefabs,
 * records each one's x distance from the ahead trigger relative to the nearest, and sorts them.
 * Each spawn resets the stalactites and arms either the ahead or the behind trigger according to
 * the preset's fall type. When the armed trigger fires, a coroutine drops stalactites in distance
 * order. A vehicle hit fails the pass unless the vehicle is protected, and disarms every
 * stalactite.
 */
using UnityEngine;
using System.Collections;
using Obstacles.StalactitesInternal;
using System.Collections.Generic;
using System.Linq;
using DALRITRO.Utilities;
public class StalactitesObstacle : BaseUsualObstacle
{
    [SerializeField] private StalactitesPreset        _preset;
    [SerializeField] private StalactiteVehicleTrigger _aheadTrigger;
    [SerializeField] private StalactiteVehicleTrigger _behindTrigger;
    [SerializeField] private ParticleSystem           _aheadParticles;
    [SerializeField] protected CompositeSurfaceGenerator _segmentGeneratorProto;

    private GameObject                  _gameObject;
    private CompositeSurfaceGenerator   _segmentGenerator;
    private StalatiteHolder[] _holders;
    private Coroutine                   _fallCoroutine;
    private float                       _length;
    public override UsualObstacleType type      
    {
        get { return UsualObstacleType.Stalactite; }
    }
    public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
    /// <summary>
    /// Relies on _passTrigger from the base class, because InitLength reads its position; the
    /// triggers are wired before any spawn can arm them.
    /// </summary>
    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        // Each obstacle clones its own generator, so Reinit(_length) in OnSpawn touches neither
        // the prototype nor other obstacles.
        _segmentGenerator = Object.Instantiate(_segmentGeneratorProto);

        _aheadTrigger.Init(OnAheadTrigger);
        _behindTrigger.Init(OnBehindTrigger);
        InitLength();
        InitStalactites();
    }
    public override void OnPush()
    {
        base.OnPush();
        _gameObject.SetActive(false);
        // Ends any fall sequence in progress when the obstacle goes back to the pool.
        CoroutineUtility.StopCoroutineSafe(this, ref _fallCoroutine);
    }
    public override void OnPop()
    {
        base.OnPop();
        _gameObject.SetActive(true);
    }
    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        RefreshStalactites();
        RefreshFallType();
        _segmentGenerator.Reinit(_length);
    }

    private void InitLength()
    {
        // Length is the pass trigger's local x offset; a trigger at local x 12 gives the generator
        // a length of 12.
        _length = _passTrigger.transform.localPosition.x;
    }
    private void InitStalactites()
    {
        Vector3 aheadPosition = _aheadTrigger.transform.position;
        // The true argument includes inactive placeholder children.
        StalactitePlaceholder[] placeholders = GetComponentsInChildren<StalactitePlaceholder>(true);
        float minDistance = float.MaxValue;
        int length = placeholders.Length;
        _holders = new StalatiteHolder[length];

        for (int index = 0; index < length; index++)
        {
            Transform placeholderTransform = placeholders[index].transform;
            Transform parent = placeholderTransform.parent;
            Stalactite stalactite = Instantiate(_preset.stalactitePrefab, placeholderTransform.position, placeholderTransform.rotation, parent);
            // Signed x distance from the ahead trigger, negative for stalactites lying behind it.
            float distance = stalactite.originPosition.x - aheadPosition.x;
            minDistance = Mathf.Min(minDistance, distance);
            _holders[index] = new StalatiteHolder { stalactite = stalactite, distance = distance };
            stalactite.Init(OnVehicleHit);
            Destroy(placeholderTransform.gameObject);
        }
        // Shifts distances so the nearest stalactite is at 0; raw distances 3, 5 and 8 become 0, 2
        // and 5, so the first one falls right after the preset delay.
        for (int index = 0; index < length; index++)
        {
            _holders[index].distance -= minDistance;
        }
        // FallCoroutine walks this array in order and stops at the first stalactite not yet due,
        // so it must be sorted by distance.
        _holders = _holders.OrderBy(x => x.distance).ToArray();
    }
    private void DisableStalactites()
    {
        for (int index = 0, length = _holders.Length; index < length; index++)
        {
            _holders[index].stalactite.DisableDamager();
        }
    }
    private void RefreshStalactites()
    {
        for (int index = 0, length = _holders.Length; index < length; index++)
        {
            _holders[index].stalactite.Refresh();
        }
    }
    /// <summary>
    /// Only one trigger is armed, and any fall type other than Ahead is handled as Behind.
    /// </summary>
    private void RefreshFallType()
    {
        switch (_preset.fallType)
        {
            case StalactitesPreset.FallType.Ahead:
                _aheadTrigger.state = true;
                _behindTrigger.state = false;
                break;
            case StalactitesPreset.FallType.Behind:
            default:
                _aheadTrigger.state = false;
                _behindTrigger.state = true;
                break;
        }
    }

    /// <summary>
    /// Only the ahead fall plays the ahead particles.
    /// </summary>
    private void OnAheadTrigger()  
    {
        _aheadParticles.Play();
        _fallCoroutine = StartCoroutine(FallCoroutine(StalactitesPreset.FallType.Ahead));
    }
    private void OnBehindTrigger() 
    {
        _fallCoroutine = StartCoroutine(FallCoroutine(StalactitesPreset.FallType.Behind));
    }
    /// <summary>
    /// Disables the damager on every stalactite, not only the one that hit.
    /// </summary>
    private void OnVehicleHit()
    {
        PassTriggerHelper.SetFailureIfRequired(ref _passState);
        DisableStalactites();
    }
    
    /// <summary>
    /// Each stalactite falls at start time plus delay plus distance / speed; with delay 0.5, speed
    /// 4 and distance 2 it falls 1 second after the trigger. Speed is clamped to at least 0.001 so
    /// the division stays finite.
    /// </summary>
    private IEnumerator FallCoroutine(StalactitesPreset.FallType fallType)
    {
        var fallParams  = _preset.GetFallParams(fallType);
        int count       = _holders.Length;
        float delay     = fallParams.delay;
        float speed     = Mathf.Max(fallParams.speed, 0.001f);
        float timeCounter  = Time.timeSinceLevelLoad + delay;
        for (int index = 0; index < count; index++)
        {
            var holder = _holders[index];
            // StalatiteHolder is a class, so this writes fallTime into the entry stored in
            // _holders.
            holder.fallTime = timeCounter + (holder.distance / speed);
        }
        // index only advances in the inner loop, so each frame drops every stalactite now due,
        // possibly several, and the coroutine ends after the last one.
        for (int index = 0; index < count;)
        {
            float time = Time.timeSinceLevelLoad;
            while (index < count)
            {
                var holder = _holders[index];
                if (holder.fallTime <= time)
                {
                    holder.stalactite.Fall();
                    index++;
                }
                else break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Mutable record for each stalactite: the instance, its distance from the nearest stalactite
    /// and its scheduled fall time.
    /// </summary>
    private class StalatiteHolder
    {
        public Stalactite stalactite;
        public float      distance;
        public float      fallTime;
    }
}
