/*
 * Asset that holds the billboard prefabs, exposed read-only through billboards, for filling the
 * billboard pool.
 */
using Quests.BillboardsInternal;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Presets/BillboardsDecorationPreset",
    fileName = nameof(BillboardsDecorationPreset))]
public class BillboardsDecorationPreset : ScriptableObject
{
    [SerializeField]
    private BillboardsBaseBillboard[] _billboards;

    public BillboardsBaseBillboard[] billboards => _billboards;
}
