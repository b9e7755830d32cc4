/*
 * The witch doctor's artefact, registered as Meteorite. When its appear event fires, it plays the
 * appear sound and schedules ConfirmInstall with a delay value of 4.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_Bucket : SWE_Artefact
{
    static readonly int kAppearStateHash = Animator.StringToHash("swe_bucket_appearing");

    public override ArtName artName => ArtName.Meteorite;

    public override SWE_Musician musician => SWE_Musician.WitchDoctor;

    protected override int appearStateHash => kAppearStateHash;

    protected override void AnimEvent_ArtefactAppeared()
    {
        base.AnimEvent_ArtefactAppeared();
        PlayAppearSound();
        CoroutineUtility.Invoke(this, ConfirmInstall, 4f);
    }
}
