/*
 * Stores two movement profiles for a rising box obstacle, rise and swing, each made of an offset,
 * a speed and an easing curve.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Obstacles/RisingBoxObstaclePreset", fileName = "RisingBoxObstaclePreset")]
public class RisingBoxObstaclePreset : ScriptableObject
{
    [System.Serializable]
    public struct MoveData
    {
        public Vector3 offset;
        public float speed;
        public AnimationCurve curve;

        /// <summary>
        /// Built anew on every read, so _rise and _swing each get their own linear 0-to-1 curve
        /// instead of sharing one AnimationCurve object.
        /// </summary>
        public static MoveData Default
        {
            get
            {
                return new MoveData
                {
                    offset = new Vector3(0f, 0.36f, 0f),
                    speed = 0.12f,
                    curve = AnimationCurve.Linear(0f, 0f, 1f, 1f)
                };
            }
        } 
    }
    
    public MoveData riseData => _rise;
    public MoveData swingData => _swing;

    [SerializeField] MoveData _rise = MoveData.Default;
    [SerializeField] MoveData _swing = MoveData.Default;
}
