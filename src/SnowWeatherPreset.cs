using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Weather/SnowWeatherPreset")]
public class SnowWeatherPreset :
#if UNITY_EDITOR
    EditableScriptableObject
#else
    ScriptableObject
#endif
{
    [SerializeField]
    private FloatRange _fallSpeedRange = new FloatRange(1f, 1f);
    [SerializeField]
    private float _fallSpeedStep = 1f;

    public float fallSpeed
    {
        get
        {
            var speed = _fallSpeedRange.min;
            if (_fallSpeedStep > 0f)
            {
                var distance = _fallSpeedRange.distance;
                speed += Mathf.Round(distance / _fallSpeedStep * Random.value) * _fallSpeedStep;
            }
            return speed;
        }
    }
}
