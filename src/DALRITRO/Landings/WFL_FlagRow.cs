/*
 * Animates a row of flags. At Start each Animator gets its own random calm speed. The swing
 * animations then start staggered, and an endless loop alternates calm spells with gusts. During a
 * gust, every flag's speed is its calm speed times one shared random factor. Afterwards the factor
 * goes back to 1, so each flag returns to its own pace.
 */
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_FlagRow : MonoBehaviour
    {
        const float kAnimationOffset = 0.1f;

        static readonly int kSwingStateHash = Animator.StringToHash("Swing");
        static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");

        [SerializeField]
        Animator[] _flagAnimators;

        [SerializeField]
        FloatRange _calmSpeedRange = new FloatRange(0.9f, 1.1f);

        [SerializeField]
        FloatRange _windSpeedRange = new FloatRange(2f, 3f);

        [SerializeField]
        FloatRange _windDurationRange = new FloatRange(1f, 3f);

        [SerializeField]
        FloatRange _windPeriodRange = new FloatRange(5f, 25f);

        float[] _calmSpeeds;

        void Start()
        {
            // InitFlags has to run before the coroutine starts, because SetWindSpeed reads
            // _calmSpeeds.
            InitFlags();
            StartCoroutine(SwingFlags());
        }

        IEnumerator SwingFlags()
        {
            for (int i = 0, length = _flagAnimators.Length; i < length; i++)
            {
                // Starts each flag at normalized time 0.1 × i so the flags do not swing in unison.
                // For example, flag 3 starts 30% into its cycle.
                _flagAnimators[i].Play(kSwingStateHash, -1, kAnimationOffset * i);
            }

            while (true)
            {
                // With the default ranges, a calm spell lasts 5–25 s and is followed by a 1–3 s
                // gust. For example, a calm speed of 1.05 with a gust factor of 2.4 gives 2.52.
                yield return new WaitForSeconds(_windPeriodRange.Random());
                var windSpeed = _windSpeedRange.Random();
                SetWindSpeed(windSpeed);

                yield return new WaitForSeconds(_windDurationRange.Random());
                // A factor of 1 restores each flag's stored calm speed rather than a common speed.
                SetWindSpeed(1f);
            }
        }

        void InitFlags()
        {
            var length = _flagAnimators.Length;
            _calmSpeeds = new float[length];

            for (int i = 0; i < length; i++)
            {
                var flag = _flagAnimators[i];
                var calmSpeed = _calmSpeedRange.Random();
                flag.SetFloat(kSpeedFloatHash, calmSpeed);
                _calmSpeeds[i] = calmSpeed;
            }
        }

        void SetWindSpeed(float windSpeed)
        {
            for (int i = 0, length = _flagAnimators.Length; i < length; i++)
            {
                var flag = _flagAnimators[i];
                var calmSpeed = _calmSpeeds[i];
                var speed = calmSpeed * windSpeed;
                flag.SetFloat(kSpeedFloatHash, speed);
            }
        }
    }
}
