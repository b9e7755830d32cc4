/*
 * Timing settings for a quicksand obstacle: how long a stuck vehicle slows down, speeds up and
 * jumps down, the delay before failing, and how strongly and how quickly the camera follower is
 * pulled in and released. All are read-only passthroughs of the Inspector values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/QuickSandPreset", fileName = "QuickSandPreset")]
public class QuickSandPreset : ScriptableObject
{
    public float slowDownDuration => _slowDownDuration;
    public float speedUpDuration => _speedUpDuration;
    public float jumpDownDuration => _jumpDownDuration;
    public float failDelay => _failDelay;
    
    public Vector2 cameraFollowerInfluence => _cameraFollowerInfluence;
    public float cameraFollowerInDuration => _cameraFollowerInDuration;
    public float cameraFollowerOutDuration => _cameraFollowerOutDuration;

    [Header ("VehicleStuck")]
    
    [SerializeField] float _slowDownDuration = 1f;
    [SerializeField] float _speedUpDuration = 1f;
    [SerializeField] float _jumpDownDuration = 1f;
    [SerializeField] float _failDelay = 0.5f;
    
    [Header("Camera")]

    [SerializeField] Vector2 _cameraFollowerInfluence = new Vector2(4f, 0f);
    [SerializeField] float _cameraFollowerInDuration = .5f;
    [SerializeField] float _cameraFollowerOutDuration = .5f;
}
