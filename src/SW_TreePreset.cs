/*
 * Tree preset that adds two branch probabilities. Each read of isBranchVertical or isBranchFlipped
 * rolls GetLucky anew with its probability, so repeated reads can differ.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/SW_TreePreset", fileName = "SW_TreePreset")]
public class SW_TreePreset : BaseTreePreset
{
    [SerializeField, NormalizedRange]
    private float _branchVerticalProbability = 0.5f;
    [SerializeField, NormalizedRange]
    private float _branchFlipProbability = 0.5f;

    public bool isBranchVertical
    {
        get
        {
            return RandomUtility.GetLucky(_branchVerticalProbability);
        }
    }

    public bool isBranchFlipped
    {
        get
        {
            return RandomUtility.GetLucky(_branchFlipProbability);
        }
    }
}
