using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// The intro of SWE_Bossanova's song.
/// </summary>
public partial class SWE_Bossanova
{
    /// <summary>
    /// Lead in seconds between scheduling the intro and its start, so the audio clock does not
    /// pass the start time before the source is queued.
    /// </summary>
    private const double kIntroScheduleLead = 0.1;

    /// <summary>
    /// Queues the intro on the audio clock and sets _introEndTime, where the loop starts.
    /// onBossanovaIntroStarted fires when the intro becomes audible.
    /// </summary>
    private void ScheduleIntro()
    {
        _introScheduling = true;

        _introStartTime = AudioSettings.dspTime + kIntroScheduleLead;
        _introEndTime = _introStartTime + _introLenght;

        _introSourceWrapper.PlayScheduled(_introStartTime);

        float fireEventCorrection = (float) (_introStartTime - AudioSettings.dspTime);

        _introSourceWrapper.InvokeRealTimeEvent(() =>
        {
            _introScheduling = false;
            onBossanovaIntroStarted.InvokeSafe();

        }, fireEventCorrection);
    }
}
