/*
 * Base for post effects kept as ScriptableObject assets. After deserialization the subclass copies
 * its serialized values into runtime fields through CopySerialized. On enable a material is built
 * from the subclass's shader, and ApplyMaterial pushes those values into it.
 */
using UnityEngine;


namespace LightweightPostEffects
{
    public abstract class BaseLightweightPostEffect : ScriptableObject, ISerializationCallbackReceiver
    {
        protected Material _material;
        
        
        protected abstract Shader shader { get; }
        
        
        public Material material { get { return _material; } }
        
        
        protected virtual void OnEnable()   { TryCreateAndApplyMaterial(); }
        protected virtual void OnDisable()  { }
        protected virtual void OnValidate() { }
        
        
        protected abstract void CopySerialized();
        protected abstract void ApplyMaterial();
        
        
        private void TryCreateMaterial()
        {
            var shader   = this.shader;
            _material = new Material(shader);
        }

        private void TryCreateAndApplyMaterial()
        {
            TryCreateMaterial();
            
            if (_material != null)
                ApplyMaterial();
        }

        /// <summary>
        /// Unity deserializes an asset before calling OnEnable, so the runtime fields are already
        /// filled when ApplyMaterial reads them.
        /// </summary>
        void ISerializationCallbackReceiver.OnAfterDeserialize()  { CopySerialized(); }
        
        void ISerializationCallbackReceiver.OnBeforeSerialize()   { }
    }
}
