/*
 * Concrete spinner for DebugGraphyThreeModes, with all behaviour inherited from the generic Graphy
 * mode spinner.
 */
using SC.UI;
using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
    [RequireComponent(typeof(CoupleSpinnerButtonsController))]
    public class MasterMenuDebugGraphyThreeModeSpinner : MasterMenuDebugGraphyBaseModeSpinner<DebugGraphyThreeModes>
    {

    }
}
