/*
 * The wolf's bell artefact. Ring passes its size, duration and interval settings to the ring's
 * expand-with-fade call and plays the ring animator state.
 */
using BitStrap;
using UnityEngine;

public class SWE_Bell : SWE_Artefact
{
    [Header("Rings")]
    [SerializeField] Vector2 _startSize = new Vector2(2.5f, 2.5f);
    [SerializeField] Vector2 _endSize = new Vector2(30, 30);
    [SerializeField] float _duration = 3;
    [SerializeField] float _interval = 0.2f;
    [SerializeField] ExpandableRing _ring;

    static readonly int kAppearStateHash = Animator.StringToHash("swe_bell_appearing");
    static readonly int kRingStateHash = Animator.StringToHash("swe_bell_on_ring");

    public override ArtName artName => ArtName.Bell;

    protected override int appearStateHash => kAppearStateHash;

    public override SWE_Musician musician => SWE_Musician.Wolf;

    public void Ring()
    {
        _ring.ExpandWithFadeInFadeOut(_startSize, _endSize, _duration, _interval);
        _animator.Play(kRingStateHash);
    }
}
