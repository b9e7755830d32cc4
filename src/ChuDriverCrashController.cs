/*
 * Chu's crash throws the driver and retargets the camera. Its slide wraps the base slide in the
 * race's fail flow: the fail controller is prepared with a crash reason before the slide and run
 * half a second after the driver comes to rest.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class ChuDriverCrashController : BaseDriverCrashController
{
    // consts

    private const float kFailRunDelay = 0.5f;

    // methods

    public override void Crash()
    {
        ThrowDriver();
        SetupCrashCamera();
    }

    // overrides

    protected override IEnumerator SlideCoroutine(float startSpeed, float duration)
    {
        var failController = BaseRaceManager.I.failController;
        failController.Prepare(FailType.Crash);

        yield return base.SlideCoroutine(startSpeed, duration);

        yield return new WaitForSeconds(kFailRunDelay);
        failController.Run();
    }

    // privates

    private void SetupCrashCamera()
    {
        var cameraFollower = _camera.follower;
        // From here the camera follows only the driver; vertical smoothing is raised to 20, and a
        // further smoothing change starts after 0.75 s.
        cameraFollower.RemoveAllTargets(0.64f);
        cameraFollower.AddTarget(_owner.transform);

        var smooth = cameraFollower.smooth;
        smooth.y = 20f;

        cameraFollower.smooth = smooth;

        var doSmooth = cameraFollower.DoSmooth(new Vector2(0.25f, 0.25f), 0.5f);
        doSmooth.SetDelay(0.75f);

        _camera.DoZoom(0.8f, 1.25f);
        // Delayed 1.25 s, the same figure as the first zoom call's second argument, so the slow
        // zoom to 1.3 follows the quick zoom to 0.8.
        var zoomIn = _camera.DoZoom(1.3f, 4f);
        zoomIn.SetDelay(1.25f);
    }
}
