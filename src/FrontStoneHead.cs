/*
 * Pooled foreground stone head assembled from separate face sprites. Each spawn takes all six
 * sprites and the head rotation from the preset. When the preset says so, it also hides one part
 * picked at random.
 */
using DALRITRO.Utilities;
using UnityEngine;

#pragma warning disable 649

public class FrontStoneHead : EnvironmentItem
{
    [SerializeField] private SpriteRenderer _headSprite;
    [SerializeField] private SpriteRenderer _eyeBrowsSprite;
    [SerializeField] private SpriteRenderer _eyesSprite;
    [SerializeField] private SpriteRenderer _earsSprite;
    [SerializeField] private SpriteRenderer _noseSprite;
    [SerializeField] private SpriteRenderer _lipsSprite;
    [SerializeField] private SpriteRenderer[] _possiblyEmptySprites;

    [SerializeField] private FrontStoneHeadPreset _preset;

    /// <summary>
    /// Part hidden by the last spawn, kept so the next spawn can show it again.
    /// </summary>
    private SpriteRenderer _emptyPart;
    private Transform _headTransform;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        _headTransform = _headSprite.transform;
    }

    public override void OnPush()
    {
        base.OnPush();
        gameObject.SetActive(false);
    }

    public override void OnPop()
    {
        base.OnPop();
        gameObject.SetActive(true);
    }

    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
    {
        base.OnSpawn(point, pathGenerator);
        Randomize();
    }

    private void Randomize()
    {
        _eyeBrowsSprite.sprite = _preset.eyeBrowsSprite;
        _eyesSprite.sprite = _preset.eyesSprite;
        _earsSprite.sprite = _preset.earsSprite;
        _noseSprite.sprite = _preset.noseSprite;
        _lipsSprite.sprite = _preset.lipsSprite;
        _headSprite.sprite = _preset.headSprite;

        // The previous spawn's hidden part is shown again first, since pooled heads are reused.
        if (_emptyPart)
        {
            _emptyPart.enabled = true;
        }

        if (_preset.isEmpty)
        {
            // Picked from _possiblyEmptySprites with Random; only that renderer is disabled, and
            // its sprite stays assigned.
            _emptyPart = _possiblyEmptySprites.Random();
            _emptyPart.enabled = false;
        }

        // The rotation goes to the head sprite's transform, not to the root.
        _headTransform.localRotation = _preset.rotation;
    }
}
