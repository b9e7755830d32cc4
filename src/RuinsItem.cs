/*
 * Pooled ruins item whose layout a WaveFunctionCollapse builder under _root generates once, at
 * instantiation. Each Spawn then only moves, lifts, scales, sorts and re-materials that same
 * layout. The builder's end position is kept so the recycler slave can sit at the scaled end of
 * the ruins. It is registered as hideable and recycles itself past fromMoment + 0.1.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering;

#pragma warning disable 649

public class RuinsItem : PoolRecyclable<RuinsItem>, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.1f;

    [SerializeField] private Transform _root;
    [SerializeField] private SortingGroup _group;
    [SerializeField] private RuinsPreset _preset;

    private GameObject _gameObject;
    private Transform _transform;

    private SpriteRenderer[] _spriteRenderers;
    /// <summary>
    /// The builder's endPosition in unscaled _root space, scaled on each spawn.
    /// </summary>
    private Vector3 _recyclerSlaveOffset;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _gameObject = gameObject;
        _transform = transform;
        Build();
        // Runs after Build, so it includes any renderers present once building finishes.
        GetSpriteRenderers();
        HideableHelper<IHideableEnvironmentItem>.Register(this);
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

    public void Spawn(Vector3 point, float uniformScale, float rootOffset, int sortingOrder, Material material)
    {
        _transform.position = point;
        _root.ReplaceLocalY(rootOffset);
        _root.localScale = new Vector3(uniformScale, uniformScale, 1.0f);
        // A root at (0, 1.5), an offset of (8, 2) and scale 0.5 put the slave at (4, 2.5).
        _recyclerSlave.transform.localPosition = _root.localPosition + _recyclerSlaveOffset * uniformScale;
        _group.sortingOrder = sortingOrder;
        ApplyMaterial(material);
    }

    public void Hide(float fromMoment)
    {
        if (!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            Recycle();
        }
    } 

    private void ApplyMaterial(Material material)
    {
        for (int i = 0, iLen = _spriteRenderers.Length; i < iLen; i++)
        {
            _spriteRenderers[i].material = material;
        }
    }

    private void GetSpriteRenderers()
    {
        _spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    private void Build()
    {
        RuinsPreset.Data data = _preset.modules.GetItemByProbabilities();
        var wfc = new WaveFunctionCollapse.Builder(_root, data.data, data.size);

        const int kTryCount = 10;
        // tryCounter++ is reached only while the build is incomplete, so Build runs at most 10
        // times. The end position is read even if no attempt completed.
        for (int tryCounter = 0; wfc.state != WaveFunctionCollapse.Builder.State.Complete && tryCounter++ < kTryCount;)
        {
            wfc.Build();
        }

        _recyclerSlaveOffset = wfc.endPosition;
    }
}
