/*
 * Flashes the shop title image each time any shop tab opens, by fading it from transparent to
 * opaque over 0.2 s. It listens to the tab switcher's static event and unsubscribes when
 * destroyed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using DALRITRO.Utilities;
using DALRITRO.Math;

namespace DALRITRO.Shops
{
    public class STS_TitleLighter : MonoBehaviour
    {
        private const float kEndAlpha = 1f;
        private const float kFadeDuration = 0.2f;

        [SerializeField]
        private Image _image = null;

        private Tween _tween = null;

        private void Awake()
        {
            ShopTabSwitcher.onTabOpened += OnTabOpened;
        }

        private void OnDestroy()
        {
            ShopTabSwitcher.onTabOpened -= OnTabOpened;
        }

        private void OnTabOpened(ItemType tabType)
        {
            // Killing the running fade first restarts the flash, so a quick tab change never
            // leaves two fades fighting over the alpha.
            _tween.KillSafe(false);
            _image.SetAlpha(0f);
            _tween = _image.DOFade(kEndAlpha, kFadeDuration);
        }
    }
}
