/*
 * Pins the object's world rotation to identity each frame, whatever its parent does.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ALDAREX
{
    public class ALDAREX_FixedRotation : MonoBehaviour
    {
        private static readonly Quaternion kQuaternionIdentity = Quaternion.identity;

        private Transform _transform;

        private void Awake()
        {
            this._transform = this.transform;
        }

        /// <summary>
        /// Runs after every Update, so rotations applied earlier in the frame are overwritten
        /// before rendering.
        /// </summary>
        private void LateUpdate() =>
            this._transform.rotation = kQuaternionIdentity;
    }
}
