/*
 * Asset giving the generator a navigator prefab and its speed in local units per second.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/NavigatedFollowers/NavigatorContainer")]
public class NavigatorContainer : ScriptableObject
{
    [SerializeField] private Navigator _prefab;
    [SerializeField] private float _moveSpeed;
    public Navigator prefab => _prefab;
    public float moveSpeed => _moveSpeed;
}
