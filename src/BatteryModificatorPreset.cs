/*
 * Tuning asset for a battery display: a gradient and curve for the fill, a fill speed, a segment
 * count, and a range plus a curve for segment blinking. Both curves default to the linear identity
 * from (0,0) to (1,1), which maps each input to itself.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Modificators/BatteryModificatorPreset")]
public class BatteryModificatorPreset : ScriptableObject
{
    public Gradient fillColors => _fillColors;
    
    public AnimationCurve fillCurve => _fillCurve;
    
    public float fillSpeed => _fillSpeed;

    public int segmentCount => _segmentCount;

    public FloatRange segmentBlinkSpeedRange => _segmentBlinkSpeedRange;
    
    public AnimationCurve segmentBlinkCurve => _segmentBlinkCurve;
    
    [SerializeField]
    private Gradient _fillColors;
    
    [SerializeField]
    private AnimationCurve _fillCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [SerializeField]
    private float _fillSpeed = 0.01f;
    
    [SerializeField]
    private int _segmentCount = 7;

    [SerializeField]
    private FloatRange _segmentBlinkSpeedRange = new FloatRange(2f, 5f);
    
    [SerializeField]
    private AnimationCurve _segmentBlinkCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

}
