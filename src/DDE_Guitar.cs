/*
 * Searchable guitar. On click it runs the base click behaviour and then launches an expanding ring
 * from the rings point. Its sound is a clip drawn from _clips through Random each time
 * SetAudioClip runs.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class DDE_Guitar : DDE_SearchableObject
{
    [SerializeField]
    private AudioClip[] _clips;

    /// <summary>
    /// The ring grows from this size to _endSize over _duration, with _interval passed on as well.
    /// </summary>
    [SerializeField]
    private Vector2 _startSize = new Vector2(5, 5);
    [SerializeField]
    private Vector2 _endSize = new Vector2(45.5f, 45.5f);
    [SerializeField]
    private float _duration = 3;
    [SerializeField]
    private float _interval = 0.2f;

    [Header("Rings")]
    [SerializeField]
    private ExpandableRing _ring;
    [SerializeField]
    private Transform _ringsPoint;

    #region user input handler
    protected override void OnClickInteraction()
    {
        base.OnClickInteraction();

        _ring.transform.position = _ringsPoint.position;
        _ring.ExpandWithFadeInFadeOut(_startSize, _endSize, _duration, _interval);
    }
    #endregion

    protected override void SetAudioClip()
    {
        _audioSource.clip = _clips.Random();
    }
}
