/*
 * Holds two ranges for a sakura effect. After each deserialization the private serialized ranges
 * are copied into public non-serialized fields, and nothing is copied back. Runtime code can
 * therefore change the public fields without those changes being saved into the asset.
 */
using System;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Weather/SakuraWeatherPreset")]
public class SakuraWeatherPreset : ScriptableObject, ISerializationCallbackReceiver
{
    [SerializeField]
    private FloatRange _cameraRefSpeedRange = new FloatRange(0f, 4f);
    [SerializeField]
    private FloatRange _pinOffsetRange = new FloatRange(0f, 6f);

    [NonSerialized]
    public FloatRange cameraRefSpeedRange;
    [NonSerialized]
    public FloatRange pinOffsetRange;

    private void CopySerialized()
    {
        cameraRefSpeedRange = _cameraRefSpeedRange;
        pinOffsetRange = _pinOffsetRange;
    }

    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        CopySerialized();
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
    }
}
