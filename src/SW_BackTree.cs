/*
 * Swamp background tree. It registers itself as hideable once instantiated, and on each spawn it
 * re-rolls how its branches are shown using its preset. Hide recycles it when it stands far enough
 * ahead of a given moment.
 */
using UnityEngine;

public class SW_BackTree : BaseBackTree, IHideableEnvironmentItem
{
    private const float kHideOffset = 0.5f;

    private static readonly Quaternion kNormalRotation = Quaternion.identity;
    private static readonly Quaternion kLeftVerticalRotation = Quaternion.Euler(0.0f, 0.0f, -90.0f);
    private static readonly Quaternion kRightVerticalRotation = Quaternion.Euler(0.0f, 0.0f, 90.0f);

    private enum BranchType
    {
        Left, Right
    }

    [SerializeField]
    private SW_TreePreset _preset = null;

    protected override BaseTreePreset basePreset
    {
        get
        {
            return _preset;
        }
    }

    #region Overrides
    public override void OnInstantiate()
    {
        base.OnInstantiate();

        HideableHelper<IHideableEnvironmentItem>.Register(this);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);

        RandomizeBranches();
    }
    #endregion

    #region IHideableItem
    public void Hide(float fromMoment)
    {
        // Only trees still out of the pool and more than 0.5 past fromMoment are recycled: with
        // fromMoment 10, a tree at x 10.6 goes and one at 10.4 stays.
        if(!isInPool && _transform.position.x > fromMoment + kHideOffset)
        {
            Recycle();
        }
    }
    #endregion

    private void RandomizeBranches()
    {
        RandomizeBranch(_leftBranch, _leftBranchTransform, BranchType.Left);
        RandomizeBranch(_rightBranch, _rightBranchTransform, BranchType.Right);
    }

    private void RandomizeBranch(SpriteRenderer branchRenderer, Transform branchTransform, BranchType branchType)
    {
        // Disabled branches keep whatever rotation and flip they had.
        if(branchRenderer.enabled)
        {
            // The preset rolls anew on each read, so left and right branches are decided
            // independently.
            if(_preset.isBranchVertical)
            {
                // Vertical branches turn -90 degrees (left) or +90 degrees (right) about z and are
                // never flipped; horizontal ones keep the identity rotation and flip on a separate
                // roll.
                switch (branchType)
                {
                    case BranchType.Left:
                        branchTransform.rotation = kLeftVerticalRotation;
                        break;

                    case BranchType.Right:
                        branchTransform.rotation = kRightVerticalRotation;
                        break;
                }
                branchRenderer.flipY = false;
            }
            else
            {
                branchTransform.rotation = kNormalRotation;
                branchRenderer.flipY = _preset.isBranchFlipped;
            }
        }
    }
}
