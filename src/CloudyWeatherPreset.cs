using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Weather/CloudyWeatherPreset")]
public class CloudyWeatherPreset :
#if UNITY_EDITOR
    EditableScriptableObject
#else
    ScriptableObject
#endif
{
    [SerializeField]
    private FloatRange _outScreenOffset;
    [SerializeField]
    private FloatRange _inMinScreenOffset;
    [SerializeField]
    private FloatRange _inMaxScreenOffset;

    public FloatRange outScreenOffset => _outScreenOffset;
    public FloatRange inMinScreenOffset => _inMinScreenOffset;
    public FloatRange inMaxScreenOffset => _inMaxScreenOffset;
}
