/*
 * Looks up the particle placement for a yoke angle by scanning the conditions in list order and
 * returning the first whose angle matches, or None. Angles are stored as whole numbers, so 90f
 * matches a condition of 90 while 90.5f matches none.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ScriptableObjects/Challenges/RME/RME_YokeParticlesStates")]
public class RME_YokeParticlesStates : ScriptableObject
{
    [SerializeField]
    List<ParticlesCondition> _conditions = default;

    public ParticlesState GetParticlesState(float angle)
    {
        for (int i = 0; i < _conditions.Count; i++)
        {
            if (Mathf.Approximately(_conditions[i].Angle, angle))
            {
                return _conditions[i].State;
            }
        }

        return ParticlesState.None;
    }

    public enum ParticlesState
    {
        TopLeft,
        Bottom,
        TopRight,
        None
    }

    [System.Serializable]
    public struct ParticlesCondition
    {
        public int Angle;
        public ParticlesState State;
    }
}
