/*
 * A race manager that adds an event gate trigger, a switch for the environment generators and
 * access to a shared billboard pool. The pool is filled once from the preset's billboards under
 * the configured root; later calls return it as it is.
 */
using Quests.BillboardsInternal;
using Race;
using DALRITRO.Utilities;
using UnityEngine;

public partial class STR_Manager : BaseUsualRaceManager
{
    [Header("STR Spec.")]
    [SerializeField] private STEGate_Trigger _eventGateTrigger = null;
    [SerializeField] protected TickableGenerator[] _hiddableEnvironmentGenerators = null;

    [Header("Billboards")]
    [SerializeField] private Transform _billboardsRoot = null;
    [SerializeField] private BasePathGenerator _billboardsPathGenerator = null;
    [SerializeField] private BillboardsDecorationPreset _billboardsPreset = null;

    public BasePathGenerator billboardsPathGenerator => _billboardsPathGenerator;

    public void SetEnvironmentState(bool state)
    {
        int count = _hiddableEnvironmentGenerators.Length;
        for (int i = 0; i < count; ++i) {
            _hiddableEnvironmentGenerators[i].enabled = state;
        }
    }

    public BillboardsPool InitBillboardsPool()
    {
        BillboardsPool pool = BillboardsPool.I;
        // The isInited guard keeps a second call from re-initialising the shared pool. The pool
        // size equals the number of billboards in the preset.
        if (!pool.isInited) {
            Transform root = _billboardsRoot;
            BillboardsBaseBillboard[] billboards = _billboardsPreset.billboards;
            int poolSize = billboards.Length;
            pool.Init(poolSize, billboards, root);
        }
        return pool;
    }

    protected override void StartInternal()
    {
        base.StartInternal();

        // The gate trigger gets the vehicle after the base start has run.
        _eventGateTrigger.Init(_vehicle);
    }
}
