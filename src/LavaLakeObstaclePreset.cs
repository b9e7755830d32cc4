/*
 * A lake preset with its own asset menu entry and no extra settings.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/LavaLakeObstaclePreset", fileName = "LavaLakeObstaclePreset")]
public class LavaLakeObstaclePreset : BaseLakeObstaclePreset
{

}
