/*
 * Editor-made asset that gives the generator what it needs to spawn and set up followers; runtime
 * code reads it only through properties.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/NavigatedFollowers/FollowerContainer")]
public class FollowerContainer : ScriptableObject
{
    [SerializeField] private Follower _prefab;
    /// <summary>
    /// Kept between 0 and 1 in the Inspector; lower values make followers catch up faster.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float _normMoveSpeed;
    [SerializeField] private Vector3 _scale;
    [SerializeField] private Color _color;
    [SerializeField] private Sprite _sprite;
    [SerializeField] private int _orderInLayer;
    public Follower prefab => _prefab;
    public float normMoveSpeed => _normMoveSpeed;
    public Vector3 scale => _scale;
    public Color color => _color;
    public Sprite sprite => _sprite;
    public int orderInLayer => _orderInLayer;
}
