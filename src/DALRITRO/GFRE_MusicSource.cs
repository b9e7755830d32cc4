/*
 * Adds a scheduled stop time to the rescheduling audio wrapper. When the base class reschedules
 * playback, the stop time is shifted by the same pause length, so an end at 20 s becomes 23 s
 * after a 3 s pause.
 */
namespace DALRITRO
{
    public class GFRE_MusicSource : REV_RescheduableAudioWrapper
    {
        public float lenght => _audioSource.clip.length;
        public double startTime => _startTime;
        protected bool _scheduledEnd;
        protected double _endTime;

        public void SetScheduledEndTime(double endTime)
        {
            _scheduledEnd = true;
            _endTime = endTime;
            _audioSource.SetScheduledEndTime(endTime);
        }

        public override void PlayScheduled(double dspTime)
        {
            // A fresh play forgets any earlier end, so a stale stop is not reapplied after a
            // pause.
            _scheduledEnd = false;
            base.PlayScheduled(dspTime);
        }

        protected override void ReschedulePlayTime()
        {
            base.ReschedulePlayTime();
            RescheduleEndTime();
        }

        protected virtual void RescheduleEndTime()
        {
            if(!_scheduledEnd)
                return;
            
            _endTime += _pauseLenght;
            _audioSource.SetScheduledEndTime(_endTime);
        }
    }
}
