/*
 * Pooled cave pillar that Spawn places at a point, rotates and scales from its preset, then tints
 * and sorts. It also turns its CaveEyes children on or off before the pillar itself is shown. It
 * is registered as hideable and recycles itself once it passes the hide threshold.
 */
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable

public class CavePillar : PoolRecyclable<CavePillar>, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.5f;

    [SerializeField] private CavePillarPreset _preset;
    [SerializeField] private Transform _root;

    private GameObject _gameObject;
    private Transform _transform;
    /// <summary>
    /// Gathered in Awake; every child renderer gets the same color and sorting order.
    /// </summary>
    private SpriteRenderer[] _sprites;
    private CaveEyes[] _eyes;

    private void Awake()
    {
        _sprites = GetComponentsInChildren<SpriteRenderer>();
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
        _eyes = GetComponentsInChildren<CaveEyes>();
        HideableHelper<IHideableEnvironmentItem>.Register(this);
    }

    public override void OnPush()
    {
        _gameObject.SetActive(false);
    }

    public void Spawn(Vector3 point, Color color, int sortingOrder, bool canHaveEyes)
    {
        _transform.position = point;
        _root.localRotation = _preset.rotation;
        TransformUtility.RescaleLocalXY(_root, _preset.scaleX, _preset.scaleY);
        Refresh(color, sortingOrder);
        RefreshEyes(canHaveEyes);
        // Activated last, so CaveEyes.OnEnable reads the parent's finished scale when it mirrors
        // itself.
        _gameObject.SetActive(true);
    }

    public void Hide(float fromMoment)
    {
        // With fromMoment 10 the pillar is recycled at x 10.6 but kept at x 10.4.
        if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            Recycle();
        }
    }

    private void Refresh(Color color, int sortingOrder)
    {
        for (int i = 0, iLen = _sprites.Length; i < iLen; i++)
        {
            var sr = _sprites[i];
            sr.color = color;
            sr.sortingOrder = sortingOrder;
        }
    }

    private void RefreshEyes(bool canHaveEyes)
    {
        for (int i = 0, iLen = _eyes.Length; i < iLen; i++)
        {
            _eyes[i].isActive = canHaveEyes;
        }
    }
}
