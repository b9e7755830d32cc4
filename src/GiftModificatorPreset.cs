/*
 * Tuning asset for the gift modificator: a bucket pool size and three serializable parameter
 * groups for throw, spin and swing motions. Each group's field is initialised from that struct's
 * Default, so new assets start with those values instead of zeros.
 */
using System;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/GiftModificatorPreset")]
public class GiftModificatorPreset : ScriptableObject
{
    [Serializable]
    public struct ThrowData
    {
        public Vector2 offset;
        public float duration;
        public float angularSpeed;
        
        public AnimationCurve curve;
        
        public static readonly ThrowData Default = new ThrowData()
        {
            offset = new Vector2(1.30f, 1.25f),
            duration = 0.75f,
            angularSpeed = 350f
        };
    }

    [Serializable]
    public struct SpinData
    {
        public float speed;

        public int count;
        
        /// <summary>
        /// Defaults used by the preset's field initialiser: speed 1400 and count 3.
        /// </summary>
        public static readonly SpinData Default = new SpinData()
        {
            speed = 1400f,
            count = 3
        };
    }

    [Serializable]
    public struct SwingData
    {
        /// <summary>
        /// Per-axis strength; the default is non-zero only on z, at 50.
        /// </summary>
        public Vector3 strength;
        public int vibrato;
        public float duration;
        
        public static readonly SwingData Default = new SwingData()
        {
            strength = new Vector3(0f, 0f, 50f),
            vibrato = 4,
            duration = 1f
        };
    }
    
    /// <summary>
    /// Has no initialiser, so new assets start with a pool size of 0 until it is set in the
    /// inspector.
    /// </summary>
    [SerializeField]
    private int _bucketPoolSize;

    public int bucketPoolSize => _bucketPoolSize;

    [SerializeField]
    private ThrowData _throw = ThrowData.Default;
    
    [SerializeField]
    private SpinData _spin = SpinData.Default;
    
    [SerializeField]
    private SwingData _swing = SwingData.Default;
    
    public SpinData spinData => _spin;
    
    public SwingData swingData => _swing;

    public ThrowData throwData => _throw;
}
