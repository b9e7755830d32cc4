/*
 * Wires the gum object to its presenter. The gum is initialised once, and each trigger hands the
 * gum a callback that asks the presenter to present when the gum calls it.
 */
using UnityEngine;

namespace DALRITRO.Shops
{
    public class RMS_GumManager : MonoBehaviour
    {
        [SerializeField]
        private RMS_Gum _gum = null;
        [SerializeField]
        private GumPresenter _presenter = null;

        private bool _isInited = false;

        protected void Awake()
        {
            Init();
        }

        public void Init()
        {
            // Both Awake and the main zone's Init call this method, and the flag makes sure only
            // the first call initialises the gum.
            if (_isInited) { return; }

            _isInited = true;

            _gum.Init();
        }

        public void OnTrigger()
        {
            _gum.OnTrigger(OnReceive);
        }

        private void OnReceive()
        {
            _presenter.Present();
        }
    }
}
