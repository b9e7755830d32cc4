/*
 * An animator state behaviour that raises the static wheelColorChanged event with its
 * inspector-set color each time its state is entered. KCE_Power reacts by showing its tip.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using DALRITRO.Utilities;

public class KCE_WheelColorChange : StateMachineBehaviour
{
    public static event Action<KCE_Color> wheelColorChanged;

    /// <summary>
    /// Keeps color values that were saved under the old field name _move.
    /// </summary>
    [FormerlySerializedAs("_move")]
    [SerializeField]
    private KCE_Color _color;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        DelegateUtility.InvokeSafe(wheelColorChanged, _color);
    }
}
