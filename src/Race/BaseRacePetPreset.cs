/*
 * Preset asset whose serialized values are copied into public non-serialized fields after each
 * deserialization. Runtime code can therefore change the public copies without touching the stored
 * values. Subclasses extend CopySerialized to copy their own fields.
 */
using System;
using UnityEngine;

namespace Race {
    public abstract class BaseRacePetPreset : ScriptableObject, ISerializationCallbackReceiver {
        [SerializeField]
        protected int _maxActivityWork = 4;

        [SerializeField]
        protected float _maxActivityTime = 30f;

        [SerializeField, Tooltip("How many works should be done before Time Activity is enabled")]
        protected int _workTillTimeRun;

        // public non-serializable fields
        [NonSerialized, Space]
        public int maxActivityWork;

        [NonSerialized]
        public float maxActivityTime;

        [NonSerialized]
        public int workTillTimeRun;

        public void OnAfterDeserialize() {
            CopySerialized();
        }

        public void OnBeforeSerialize() {
        }

        /// <summary>
        /// Overrides should call this base so that these three values are still copied.
        /// </summary>
        protected virtual void CopySerialized() {
            maxActivityWork = _maxActivityWork;
            maxActivityTime = _maxActivityTime;
            workTillTimeRun = _workTillTimeRun;
        }
    }
}
