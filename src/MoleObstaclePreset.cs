/*
 * Obstacle settings for a mole; distance and startOffset run a new Random() draw on every read, so
 * a caller that needs one consistent value must read once and keep it, while speedFactor is fixed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/MoleObstaclePreset", fileName = "MoleObstaclePreset")]
public class MoleObstaclePreset : ScriptableObject
{
    public float distance => _distance.Random();
    public float startOffset => _startOffset.Random();
    public float speedFactor => _speedFactor;
    
    [SerializeField] private FloatRange _distance = new FloatRange(1f, 4f);
    [SerializeField] private FloatRange _startOffset = new FloatRange(1f, 1.5f);
    [SerializeField] private float _speedFactor = .7f;
}
