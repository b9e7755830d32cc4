/*
 * Raimond's firework artefact. When its appear event fires, it plays the appear sound and
 * schedules ConfirmInstall with a delay value of 3.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_Firework : SWE_Artefact
{
    static readonly int kAppearStateHash = Animator.StringToHash("swe_fireworks_appearing");

    public override ArtName artName => ArtName.Firework;

    protected override int appearStateHash => kAppearStateHash;

    public override SWE_Musician musician => SWE_Musician.Raimond;

    protected override void AnimEvent_ArtefactAppeared()
    {
        base.AnimEvent_ArtefactAppeared();
        PlayAppearSound();
        CoroutineUtility.Invoke(this, ConfirmInstall, 3);
    }
}
