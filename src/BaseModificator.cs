/*
 * Base for an in-race modificator attached to a vehicle. Init stores the vehicle and owning
 * controller, and Use and Unuse drive the in-use flag. Two static events report every use and
 * unuse across all instances. Selection is reference-counted so that nested Select calls hook in
 * only once.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseModificator : MonoBehaviour
{
    private int _selectCounter;
    protected BaseVehicleController _vehicle;
    protected ModificatorController _owner;
    protected bool _isInUse;

    public abstract ModificatorName type { get; }

    public ModificatorHolder holderType
    {
        get { return ModificatorHelper.GetHolderType(type); }
    }

    public virtual bool isUsed
    {
        get
        {
            return _isInUse;
        }
    }

    public bool isSelected
    {
        get
        {
            return _selectCounter > 0;
        }
    }

    public virtual bool isAvailable
    {
        get
        {
            return !_isInUse;
        }
    }

    [Button(ExecutionMode.Runtime)]
    public abstract bool Use();

    public virtual void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        _vehicle = vehicle;
        _owner = owner;
    }

    [Button(ExecutionMode.Runtime)]
    public virtual void Unuse()
    {
        _isInUse = false;
        DelegateUtility.InvokeSafe(onAnyUnuse, type);
    }

    /// <summary>
    /// SelectInternal runs only on the first of nested Select calls. For example, after two Select
    /// calls, two Unselect calls are needed before UnselectInternal runs.
    /// </summary>
    public void Select()
    {
        if (_selectCounter == 0)
        {
            SelectInternal();
        }
        _selectCounter++;
    }

    /// <summary>
    /// An extra Unselect at zero is ignored, so the counter never goes negative.
    /// </summary>
    public void Unselect()
    {
        if (_selectCounter > 0)
        {
            _selectCounter--;
            if (_selectCounter == 0)
            {
                UnselectInternal();
            }
        }
    }

    public virtual void Refuse()
    {
    }

    protected virtual void SelectInternal()
    {
    }

    protected virtual void UnselectInternal()
    {
    }

    /// <summary>
    /// Subclasses call this to raise onAnyUse, because the abstract Use has no body here to do it.
    /// </summary>
    protected void InformOnAnyUse()
    {
        DelegateUtility.InvokeSafe(onAnyUse, type);
    }

    public static event System.Action<ModificatorName> onAnyUse;
    public static event System.Action<ModificatorName> onAnyUnuse;
}
