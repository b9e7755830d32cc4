/*
 * Shows and hides a trailer compartment and the gum inside it, with the open flag kept in session
 * biome data. Awake restores the renderer and gum from that flag, and each kick event flips the
 * flag and plays the open or close particles.
 */
using UnityEngine;

namespace DALRITRO.Landings {

    public class STL_TrailerCompartment : MonoBehaviour {

        private enum GumState {
            Hidden,
            Step0,
            Step1,
            Step2,
            Sliding,
            OnGround,
            Received,
        }

        [SerializeField]
        private SpriteRenderer _renderer;
        [SerializeField]
        private ParticleSystem _openParticles;
        [SerializeField]
        private ParticleSystem _closeParticles;
        [SerializeField]
        private STL_Gum _gum;

        private SlotBiomeData.SessionBiomeData.ST.Landing _data;

        protected void Awake() {
            Init();
        }

        private void Init() {
            _data = SaveManager.I.activeSlot.sessionBiomeData.st.landing;
            // Restores the state without particles; the gum is always initialized but is hidden
            // only when the compartment is closed.
            _renderer.enabled = _data.isCompartmentOpen;
            _gum.Init();
            if (!_data.isCompartmentOpen) {
                _gum.Hide();
            }
        }

        private void ToggleState() {
            _data.isCompartmentOpen = !_data.isCompartmentOpen;
            if (_data.isCompartmentOpen) {
                _renderer.enabled = true;
                // Play(false) plays only this particle system, not its children.
                _openParticles.Play(false);
                _gum.Show();
            } else {
                _renderer.enabled = false;
                _closeParticles.Play(false);
                _gum.Hide();
            }
        }

        public void OnKickEvent() {
            ToggleState();
        }

    }

}
