/*
 * Decoration generator that shifts its moment by an extra offset. It stops generating once the
 * race manager's mirage controller trigger has fired. On destroy, it clears the hideable registry
 * for Kele decorations.
 */
using Mirage;
using DALRITRO.Utilities;
using UnityEngine;

public class KeleCityDecorationGenerator : DecorationGenerator
{
    [SerializeField]
    private float _extraOffset = 4;
    
    private BaseMirageController _mirageController;

    /// <summary>
    /// With the default 4 and a base of -1, the offset is 3.
    /// </summary>
    protected override float momentOffset => base.momentOffset + _extraOffset;

    protected override bool _canGenerate
    {
        get
        {
            // disable and clear generation when mirage is possible to happen or happened already
            var canGenerate = true;
            // With no mirage controller, only the base rule applies.
            if (_mirageController)
            {
                canGenerate &= !_mirageController.trigger.hasTriggered;
            }
            return canGenerate && base._canGenerate;
        }
    }

    public override void Init()
    {
        base.Init();
        _mirageController = UnitySemiSingleton<BaseRaceManager>.I.mirageController;
    }

    private void OnDestroy()
    {
        HideableHelper<BaseKeleDecoration>.Clear();
    }
}
