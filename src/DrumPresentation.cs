/*
 * Declares a presentation type that adds nothing to BaseItemPresentation of its own.
 */
using DG.Tweening;
using UnityEngine;

public class DrumPresentation : BaseItemPresentation
{
}
