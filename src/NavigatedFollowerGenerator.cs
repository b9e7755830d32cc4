/*
 * On start, spawns the set number of navigator and follower pairs under this object: each
 * navigator wanders among the helper's positions, and its follower, placed at a random one of
 * them, chases it.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class NavigatedFollowerGenerator : MonoBehaviour
{
    [SerializeField] private int _count;
    [SerializeField] private PositionHelper _positionHelper;
    [SerializeField] private FollowerContainer _followerData;
    [SerializeField] private NavigatorContainer _navigatorData;
    private void Start()
    {
        Generate();
    }
    private void Generate()
    {
        Transform selfTransform = transform;
        // The helper is initialized before its positions are read; all navigators then share this
        // one array.
        _positionHelper.Init();
        Vector3[] positions = _positionHelper.all;
        for (int i = 0; i < _count; i++)
        {
            Navigator navigator = Instantiate(_navigatorData.prefab, selfTransform, false);
            navigator.Init(_navigatorData.moveSpeed, positions);
            Follower follower = Instantiate(_followerData.prefab, selfTransform, false);
            follower.transform.localPosition = positions.Random();
            follower.transform.localScale = _followerData.scale;
            follower.Init(navigator.transform, _followerData.normMoveSpeed, _followerData.sprite, _followerData.color, _followerData.orderInLayer);
        }
    }
}
