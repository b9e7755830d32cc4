/*
 * Wraps two sources of one looping clip and alternates between them, so the next pass can be
 * scheduled on the idle source while the other still plays. startTime reports the source scheduled
 * most recently, and the helpers compute loop boundaries from it using the primary clip's length.
 */
using DALRITRO;
using BitStrap;
using UnityEngine;

public class GFRE_DoubleMusicSource : MonoBehaviour
{
    protected const float kSkipTimeFactor = 0.5f;

    [SerializeField] private GFRE_MelodyObject[] _melodyAssets;
    [SerializeField] private GFRE_MusicSource _primary;
    [SerializeField] private GFRE_MusicSource _secondary;

    private GFRE_MusicSource _currentSource;

    public AudioSource source => _currentSource.source;

    public double startTime => _currentSource.startTime;
    
    public float lenght => _primary.source.clip.length;

    public int[] GetMelody(int index)
    {
        return _melodyAssets[index].intMelody;
    }

    public void SetScheduledEndTime(double endTime)
    {
        // Ends whichever source is playing, taking the primary when both are.
        var source = _primary.source.isPlaying ? _primary : _secondary;
        source.SetScheduledEndTime(endTime);
    }

    public void PlayScheduled(double dspTime)
    {
        bool isPrimaryPlaying = _primary.source.isPlaying;
        var source = isPrimaryPlaying ? _secondary : _primary;
        source.PlayScheduled(dspTime);
        _currentSource = source;
    }
    
    /// <summary>
    /// Returns the end of the pass now playing. With a start of 100, length 8 and now at 117, two
    /// full passes have elapsed, so it returns 124.
    /// </summary>
    public double GetLoopEndTime()
    {
        int loopsElapsed = 0;

        // If startTime lies ahead, the elapsed count is held at zero to give the end of the scheduled pass.
        loopsElapsed = Mathf.Max(0, Mathf.FloorToInt((float) (AudioSettings.dspTime - startTime) / lenght));
        float loopDuration = lenght;

        return startTime + (loopsElapsed + 1) * loopDuration;
    }

    /// <summary>
    /// Returns the next half-loop or full-loop boundary. With a start of 100 and length 8, now at
    /// 117 is 1 second into the third pass and gives 120, while 5 seconds in gives 124. Before the
    /// start it returns startTime.
    /// </summary>
    public double GetLoopSwitchTime()
    {
        double switchTime = 0;
        int loopsElapsed = 0;
        double timeSinceStart = AudioSettings.dspTime - startTime;

        if (timeSinceStart > 0)
        {
            loopsElapsed = Mathf.FloorToInt((float) timeSinceStart / lenght);
            timeSinceStart -= (loopsElapsed * lenght);
            float halfLoopDuration = lenght * (float) kSkipTimeFactor;

            switchTime = halfLoopDuration;

            if (timeSinceStart >= halfLoopDuration)
            {
                switchTime = lenght;
            }
        }

        return startTime + (loopsElapsed * lenght) + switchTime;
    }

}
