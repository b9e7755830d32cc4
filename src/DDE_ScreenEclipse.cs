/*
 * Runs the fade around a TV interaction. When interactionFinished fires, it fades to full, reports
 * Mode.In, then fades back to zero with _fadeOutDelay and reports Mode.Out. Both reports carry the
 * duration stored at the start, which is shared state, so a new interaction before fade-out
 * changes what Out reports. Leaving the challenge aborts the fade and hides the eclipse.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DDE_ScreenEclipse : UIEclipse
{
    public enum Mode
    {
        In,
        Out,
        /// <summary>
        /// From shares Out's value, so every switch on Mode treats From as Out.
        /// </summary>
        From = Out
    }

    public static event Action<Mode, DDE_TV.Duration> eclipseFaded;

    [SerializeField] private float _during = 0.5f;
    [SerializeField] private float _fadeOutDelay = 2f;

    private DDE_TV.Duration _currentTvDuration;

    private void Awake()
    {
        Init();
        Subcribe();
    }

    private void Subcribe()
    {
        DDE_TV.interactionFinished += OnInteractionFinished;
        DDE_Manager.I.onChallengeLeft += OnChallengeLeft;
    }

    private void OnDestroy()
    {
        DDE_TV.interactionFinished -= OnInteractionFinished;
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.onChallengeLeft -= OnChallengeLeft;
        }
    }

    private void OnInteractionFinished(DDE_TV.Duration mode)
    {
        _currentTvDuration = mode;
        To(1f)
            .During(_during)
            .OnComplete(OnEclipseFadedIn)
            .RespectTimeScale()
            .Fade();
    }

    private void OnChallengeLeft()
    {
        Abort();
        Hide();
    }

    private void OnEclipseFadedIn()
    {
        // Mode.In is raised while the screen is fully covered, before the fade back out begins.
        eclipseFaded.Invoke(Mode.In, _currentTvDuration);
        To(0f)
            .During(_during)
            .Wait(_fadeOutDelay)
            .OnComplete(OnEclipseFadedOut)
            .RespectTimeScale()
            .Fade();
    }

    private void OnEclipseFadedOut()
    {
        eclipseFaded.Invoke(Mode.Out, _currentTvDuration);
    }
}
