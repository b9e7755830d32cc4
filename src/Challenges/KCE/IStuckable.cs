/*
 * Contract for objects that can become stuck, reporting state and position.
 */
using UnityEngine;

namespace Challenges.KCE
{
    public interface IStuckable
    {
        Vector3 stuckPos { get; }
        bool isStuck { get; }
        void Stuck();
    }
}
