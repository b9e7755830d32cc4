 /*
  * Settings for a row of sundew obstacles: a prefab, its size, and a count and gap that are drawn
  * anew from their ranges on every read; countRange exposes the count range itself for callers
  * that need its bounds.
  */
 using UnityEngine;

 [CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Obstacles/SundewsObstaclePreset", fileName = "SundewsObstaclePreset")]
public class SundewsObstaclePreset : ScriptableObject
{
    public float gap => _gapRange.Random();
    
    public int count => _countRange.Random(true);
    public IntRange countRange => _countRange;

    public SundewDamager prefab => _prefab;
    public float size => _size;
    
    [SerializeField] IntRange _countRange = new IntRange(7, 10);
    [SerializeField] FloatRange _gapRange = new FloatRange(0.015f, .025f);
    
    [SerializeField] SundewDamager _prefab;
    [SerializeField] float _size;
}
