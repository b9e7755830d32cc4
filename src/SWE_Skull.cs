/*
 * The polar musician's skull. After its appear event it schedules ConfirmInstall with a delay
 * value of 4, without playing the appear sound.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_Skull : SWE_Artefact
{
    static readonly int kAppearStateHash = Animator.StringToHash("swe_skull_appearing");

    public override ArtName artName => ArtName.Skull;

    public override SWE_Musician musician => SWE_Musician.Polar;

    protected override int appearStateHash => kAppearStateHash;

    protected override void AnimEvent_ArtefactAppeared()
    {
        base.AnimEvent_ArtefactAppeared();
        CoroutineUtility.Invoke(this, ConfirmInstall, 4);
    }
}
