/*
 * Moves a firefly around a circle of the preset's radius in the local space of its parent, in
 * straight chords of a fixed angular step at constant speed. Init must set the preset before Move
 * starts the looping coroutine, and Stop ends it.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests
{
    public class YoungTreeFirefly : MonoBehaviour
    {
        private Transform _transform;

        private YoungTreePreset _preset;
        private Coroutine _moveCoroutine;

        private void Awake()
        {
            this._transform = this.transform;
        }

        public void Init(YoungTreePreset preset)
        {
            this._preset = preset;
        }

        public void Move()
        {
            this._moveCoroutine = this.StartCoroutine(this.MoveCoroutine());
        }

        public void Stop()
        {
            CoroutineUtility.StopCoroutineSafe(this, ref this._moveCoroutine);
        }

        private IEnumerator MoveCoroutine()
        {
            var preset = this._preset.fireflies;
            // A random start angle spreads fireflies around the circle.
            var angle = Random.Range(0f, 2f * Mathf.PI);
            var position = preset.radius * new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            this._transform.localPosition = position;

            while (true)
            {
                var nextAngle = angle + preset.angle * Mathf.Deg2Rad;
                var nextPosition = preset.radius * new Vector2(Mathf.Cos(nextAngle), Mathf.Sin(nextAngle));

                // Chord length over speed gives the segment time, e.g. radius 1 and a 90-degree
                // step give about 1.414, so speed 2 takes about 0.71 seconds.
                var duration = (nextPosition - position).magnitude / preset.speed;
                var timeLeft = duration;

                while (timeLeft > 0f)
                {
                    var t = 1f - timeLeft / duration;

                    this._transform.localPosition = Vector2.Lerp(position, nextPosition, t);
                    timeLeft -= Time.deltaTime;
                    yield return null;
                }

                // The next segment's first frame (t = 0) places the firefly exactly on this
                // endpoint.
                position = nextPosition;
                angle = nextAngle;
                yield return null;
            }
        }
    }
}
