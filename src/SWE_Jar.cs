/*
 * Deerman's jar artefact. Its animation events send the manager's fireflies to a scene point when
 * the jar opens, move them into the jar when they should appear, and play the appear sound as the
 * cork opens.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_Jar : SWE_Artefact
{
    static readonly int kAppearStateHash = Animator.StringToHash("swe_jar_appearing");

    public override ArtName artName => ArtName.Jar;

    protected override int appearStateHash => kAppearStateHash;

    public override SWE_Musician musician => SWE_Musician.Deerman;

    protected override void AnimEvent_ArtefactAppeared()
    {
        base.AnimEvent_ArtefactAppeared();
    }

    void AnimEvent_JarOpened()
    {
        UnitySemiSingleton<SWE_Manager>.I.fireFlies.MoveToScenePoint();
    }

    void AnimEvent_FireFliesShouldAppear()
    {
        UnitySemiSingleton<SWE_Manager>.I.fireFlies.MoveInJar();
    }

    void AnimEvent_CorkOpening()
    {
        PlayAppearSound();
    }
}
