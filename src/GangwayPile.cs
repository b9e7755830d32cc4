/*
 * Pooled pile that receives its preset through Init and is hidden while pooled. Each OnSpawn
 * places it at the given point with the preset's rotation. Its probability, held to 0–1 by
 * NormalizedRange, is exposed through IProbable.
 */
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable 649

public class GangwayPile : PoolRecyclable<GangwayPile>, IProbable
{
    public float probability { get { return _probability; } }

    [SerializeField, NormalizedRange] private float _probability = 1.0f;

    private GameObject _gameObject;
    private Transform _transform;
    private GangwayPilePreset _preset;

    public void Init(GangwayPilePreset preset)
    {
        _preset = preset;
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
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

    public void OnSpawn(Vector3 point)
    {
        var rotation = _preset.rotation;
        _transform.SetPositionAndRotation(point, rotation);
    }
}
