/*
 * Configures one video as an asset: its audio, animator state, optional random start and length,
 * and the next video.
 */
using System;
using UnityEngine;

namespace DALRITRO.Shops
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Shops/RMS_Video")]
    public class RMS_Video : ScriptableObject
    {
        /// <summary>
        /// Bounds for a random normalized start time.
        /// </summary>
        const float kMinNormStartTime = 0.2f, kMaxNormStartTime = 0.8f;

        int _animatorStateHash;

        [SerializeField] AudioClip _audioClip;
        [SerializeField] string _animatorStateName;
        [SerializeField] bool _hasRandomStartTime;
        [SerializeField] bool _hasRandomLength;
        [SerializeField] RMS_Video _nextVideo;
        [SerializeField] FloatRange _additionalLengthRange;

        public AudioClip audioClip => _audioClip;
        /// <summary>
        /// Draws a new value on every read.
        /// </summary>
        public float normStartTime => _hasRandomStartTime ? UnityEngine.Random.Range(kMinNormStartTime, kMaxNormStartTime) : 0f;
        public int animatorStateHash => _animatorStateHash;
        public bool hasRandomLength => _hasRandomLength;
        /// <summary>
        /// Clip length plus an extra drawn from the range, redrawn per read.
        /// </summary>
        public float randomLength => _audioClip.length + _additionalLengthRange.Random();
        public RMS_Video nextVideo => _nextVideo;

        void OnEnable() 
        {
            // Hashed once on load so readers get the int without rehashing.
            _animatorStateHash = Animator.StringToHash(_animatorStateName);
        }
    }
}
