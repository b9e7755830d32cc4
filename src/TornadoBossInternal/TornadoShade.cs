/*
 * Fades a shade sprite between transparent and its authored alpha. Init must run first to capture
 * that alpha as the maximum.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossInternal
{
    public class TornadoShade : MonoBehaviour
    {
        [SerializeField] private float _fadeInDuration = 5f;
        [SerializeField] private float _fadeOutDuration = 5f;

        [SerializeField] private SpriteRenderer _shade = null;

        private float _shadeMaxAlpha;
        private Tween _tween;

        public void Init()
        {
            // The authored alpha becomes the fade-in target; calling FadeIn before Init would fade
            // to 0.
            _shadeMaxAlpha = _shade.color.a;
            _shade.SetAlpha(0f);
        }

        public void FadeIn()
        {
            // Killing the running tween stops fade-in and fade-out fighting over the alpha.
            _tween.KillSafe();
            _tween = _shade.DOFade(_shadeMaxAlpha, _fadeInDuration);
        }

        public void FadeOut()
        {
            _tween.KillSafe();
            _tween = _shade.DOFade(0f, _fadeOutDuration);
        }
    }
}
