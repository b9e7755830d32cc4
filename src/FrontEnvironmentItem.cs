/*
 * Front item whose preset is set in the Inspector and handed to the base class through
 * _basePreset.
 */
using UnityEngine;

#pragma warning disable 649

public class FrontEnvironmentItem : BaseFrontEnvironmentItem
{
    [SerializeField] protected BaseFrontEnvironmentItemPreset _preset;

    protected override BaseFrontEnvironmentItemPreset _basePreset
    {
        get { return _preset; }
    }
}
