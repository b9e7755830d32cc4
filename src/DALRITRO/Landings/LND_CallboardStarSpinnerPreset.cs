/*
 * Spin settings edited in the inspector and copied by CopySerialized into public non-serialized
 * fields, which LND_CallboardStarSpinner reads. The defaults are a 1-second turn of 180 degrees
 * about Z, added to the local rotation, with OutQuart easing.
 */
using UnityEngine;
using DG.Tweening;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Landings/Callboard/LND_CallboardStarSpinnerPreset")]
    public class LND_CallboardStarSpinnerPreset : BasePreset
    {
        [SerializeField]
        private float _duration = 1f;
        [SerializeField]
        private Vector3 _rotation = new Vector3(0,0,180);
        [SerializeField]
        private RotateMode _mode = RotateMode.LocalAxisAdd;
        [SerializeField]
        private Ease _ease = Ease.OutQuart;

        /// <summary>
        /// These public fields are not saved and hold default values until CopySerialized has
        /// copied the inspector values into them.
        /// </summary>
        [System.NonSerialized]
        public float duration;
        [System.NonSerialized]
        public Vector3 rotation;
        [System.NonSerialized]
        public RotateMode mode;
        [System.NonSerialized]
        public Ease ease;

        protected override bool CopySerialized()
        {
            duration = _duration;
            rotation = _rotation;
            mode = _mode;
            ease = _ease;
            return true;
        }
    }
}
