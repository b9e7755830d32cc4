/*
 * Drives the flamethrower's animator through two separate bools: Use and Unuse set "Use", while
 * Select and Unselect set "IsTargeting", so firing and targeting can be on at the same time.
 */
using UnityEngine;

public class FlamethrowerModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");
    private static readonly int kIsTargetingBoolHash = Animator.StringToHash("IsTargeting");

    [SerializeField]
    private Animator _animator;

    #endregion Fields

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Flamethrower; }
    }

    #endregion Properties

    #region Methods

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
    }

    public void Unuse()
    {
        _animator.SetBool(kUseBoolHash, false);
    }

    public void Select()
    {
        _animator.SetBool(kIsTargetingBoolHash, true);
    }

    public void Unselect()
    {
        _animator.SetBool(kIsTargetingBoolHash, false);
    }

    #endregion Methods
}
