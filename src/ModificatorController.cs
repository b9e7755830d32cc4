/*
 * Owns the vehicle's modificators. Awake finds the holder dispatcher on the same object. Init
 * stores the vehicle, registers each persistent modificator by its type, and then initializes them
 * with the vehicle, this controller and the dispatcher. Unuse and UnuseAll look modificators up in
 * that dictionary; unknown types are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

public class ModificatorController : MonoBehaviour
{
    [SerializeField]
    private BaseModificator[] _persistentModificators = new BaseModificator[0];

    private BaseVehicleController _vehicle;
    private ModificatorHolderDispatcher _holderDispatcher;
    /// <summary>
    /// Keyed by ModificatorName through a custom comparer; a later modificator with the same type
    /// replaces the earlier entry.
    /// </summary>
    private Dictionary<ModificatorName, BaseModificator> _modificators = new Dictionary<ModificatorName, BaseModificator>(Comparers.ModificatorNameComparer);

    #region Properties

    public BaseVehicleController vehicle
    {
        get { return _vehicle; }
    }

    #endregion

    #region MonoBehavior
	
    private void Awake()
    {
        CaptureComponents();
    }

    #endregion MonoBehavior

    #region Methods

    public void Init(BaseVehicleController vehicle)
    {
		_vehicle = vehicle;
		// Must follow Awake, since the modificators receive the dispatcher found there.
		InitModificators();
    }

    public void Unuse(ModificatorName type)
    {
        BaseModificator modificator = GetModificator(type);
        // A type that was never registered returns null and is silently skipped.
        if (null != modificator) modificator.Unuse();
    }

    public void UnuseAll()
    {
        // Only the registered entries are unused, so a duplicate that was replaced in the
        // dictionary is not reached here.
        foreach (BaseModificator modificator in _modificators.Values)
            modificator.Unuse();
    }

    private void InitModificators()
    {
        // All are registered before any Init runs, so a modificator's Init can already find the
        // others through GetModificator.
        foreach (BaseModificator modificator in _persistentModificators)
            _modificators[modificator.type] = modificator;

        foreach (BaseModificator modificator in _persistentModificators)
            modificator.Init(_vehicle, this, _holderDispatcher);
    }

    public BaseModificator GetModificator(ModificatorName type)
    {
        BaseModificator modificator;
        // TryGetValue leaves modificator null when the type is missing, which is the null callers
        // check for.
        _modificators.TryGetValue(type, out modificator);

        return modificator;
    }

    #region Components

    private void CaptureComponents()
    {
        _holderDispatcher = GetComponent<ModificatorHolderDispatcher>();
    }

    #endregion Components

    #endregion Methods
}
