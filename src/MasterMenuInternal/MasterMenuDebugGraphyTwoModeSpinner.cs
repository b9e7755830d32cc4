/*
 * Concrete spinner for DebugGraphyTwoModes; labels and button checks come entirely from the
 * generic base.
 */
using SC.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
    [RequireComponent(typeof(CoupleSpinnerButtonsController))]
    public class MasterMenuDebugGraphyTwoModeSpinner : MasterMenuDebugGraphyBaseModeSpinner<DebugGraphyTwoModes>
    {

    }
}
