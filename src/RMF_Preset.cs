/*
 * Asset holding this scene's tunables, read through getter-only properties by RMF_Manager and
 * RMF_Chu.
 */
using UnityEngine;

/// <summary>
/// Places the asset under ScriptableObjects/RMF in the editor's create menu.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/RMF/RMF_Preset", fileName = "RMF_Preset")]
public class RMF_Preset : ScriptableObject
{
    [Header("Camera")]
    [SerializeField] private float _initialZoom;
    [SerializeField] private float _finalZoom;
    [SerializeField] private float _camTweenToCaveDuration = 1f;
    [SerializeField] private float _camTweenToCarDuration = 1f;
    [SerializeField] private float _camTweenToGraveDuration = 1f;
    [SerializeField] private float _camSlideLeftTweenDuration = 1f;
    [SerializeField] private float _camSlideRightTweenDuration = 1f;
    [Header("Chu")]
    [SerializeField] private float _chuSpeed = 0.15f;
    [Header("Cave")]
    [SerializeField] private float _caveAmbienceFadeOutDuration = 1f;
    [SerializeField] private float _caveMusicFadeOutDuration = 1f;

    public float initialZoom { get { return _initialZoom; } }
    public float finalZoom { get { return _finalZoom; } }
    public float camTweenToCaveDuration { get { return _camTweenToCaveDuration; } }
    public float camTweenToCarDuration { get { return _camTweenToCarDuration; } }
    public float camSlideLeftTweenDuration { get { return _camSlideLeftTweenDuration; } }
    public float camSlideRightTweenDuration { get { return _camSlideRightTweenDuration; } }
    public float camTweenToGraveDuration { get { return _camTweenToGraveDuration; } }
    public float caveAmbienceFadeOutDuration { get { return _caveAmbienceFadeOutDuration; } }
    public float caveMusicFadeOutDuration { get { return _caveMusicFadeOutDuration; } }
    public float chuSpeed { get { return _chuSpeed; } }
}
