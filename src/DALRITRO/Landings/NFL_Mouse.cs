/*
 * Drives a mouse object that runs animated routes and carries a gum item. On Awake it initialises
 * the kickable and the gum, then either shows the mouse and starts a route or, when the gum is on
 * the ground, hides it. A kick makes the gum jump, and the mouse hides only if that jump succeeds.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings 
{
    public class NFL_Mouse : MonoBehaviour
    {
        private int _routeID;

        [SerializeField] private Animator    _animator;
        [SerializeField] private KickableMaster _kickable;
        [SerializeField] private NFL_Gum        _gum;

        /// <summary>
        /// Hashed once so Animator.Play can take ints; this table and _routeID together choose each
        /// next route.
        /// </summary>
        private static readonly int[] kMouseRouteHashes = {
            Animator.StringToHash("MouseRoute0"),
            Animator.StringToHash("MouseRoute1"),
            Animator.StringToHash("MouseRoute2")
        };

        protected void Awake()
        {
            Init();
        }
        public void OnKickEvent()
        {
            ThrowGum();
        }

        private void Init()
        {
            _kickable.Init();
            _gum.Init();

            // Hidden and Received both lead to a visible mouse on a new route, and only OnGround
            // hides it; any other state changes nothing here.
            switch (_gum.state)
            {
                case NFL_Gum.State.Hidden:
                    Show();
                    SetNextRoute();
                    break;
                case NFL_Gum.State.OnGround:
                    Hide();
                    break;
                case NFL_Gum.State.Received:
                    Show();
                    SetNextRoute();
                    break;
            }
        }

        private void Show()
        {
            gameObject.SetActive(true);
        }

        private void Hide()
        {
            // The kickable is locked before deactivation, and in this class only
            // AnimEvent_OnAppearEnd unlocks it again.
            _kickable.Lock();
            gameObject.SetActive(false);
        }

        private void SetNextRoute()
        {
            // The current _routeID goes in and the chosen one is written back to it, so the next
            // call starts from this route; the returned value goes straight to Animator.Play.
            var index = RandomUtility.RandomExcept(kMouseRouteHashes, _routeID, out _routeID);
            _animator.Play(index);
        }

        private void ThrowGum()
        {
            // Hides only when Jump reports true; otherwise the mouse is left as it is.
            if(_gum.Jump())
            {
                Hide();
            }
        }

        private void AnimEvent_StartNextRoute()
        {
            SetNextRoute();
        }

        private void AnimEvent_OnAppearEnd()
        {
            _kickable.Unlock();
        }

        private void AnimEvent_OnDisappearStart()
        {
            _kickable.Lock();
        }
    }
}
