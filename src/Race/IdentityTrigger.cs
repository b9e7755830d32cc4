/*
 * Marks an object as an identity trigger that carries a serialized list of IdentityType assets.
 * Membership queries go through a hash set built from that list. Init runs from Awake or from
 * IPreAwake.PreAwake, and only the first call has effect. Init builds the set and forces the
 * object's layer and tag, so IdentityTriggerHelper's layer-filtered raycasts and tag check will
 * match it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race {
    public class IdentityTrigger : MonoBehaviour, IPreAwake {
        [Serializable]
        public class TypeList : CustomPropertyArray<IdentityType> {
        }

        [Serializable]
        public class TypeSet : AutoKeySet<IdentityType> {
            /// <summary>
            /// Compares assets by instance ID, so two distinct assets are never equal even when
            /// their contents match.
            /// </summary>
            private class Comparer : IEqualityComparer<IdentityType> {
                public static readonly Comparer Self = new Comparer();

                public bool Equals(IdentityType x, IdentityType y) {
                    if (x == null && y == null) { return true; }

                    if (x != null && y != null) {
                        return x.GetInstanceID() == y.GetInstanceID();
                    }

                    return false;
                }

                public int GetHashCode(IdentityType obj) {
                    return obj.GetInstanceID();
                }
            }

            private TypeList _typeList;

            public TypeSet(TypeList typeList) {
                _typeList = typeList;

                Populate();
            }

            protected override IdentityType[] items { get { return _typeList.list; } }
            protected override IEqualityComparer<IdentityType> comparer { get { return Comparer.Self; } }
        }

        public static readonly SmartTagsAndLayers.Layer kLayer = SmartTagsAndLayers.Layers.Identity;
        private static readonly string kTag = "IdentityTrigger";

        [SerializeField]
        private TypeList _typeList;

        private TypeSet _typeSet;

        private bool _isInited;

        public IdentityType[] types { get { return _typeList.list; } }

        /// <summary>
        /// Needs Init to have run; before that _typeSet is null.
        /// </summary>
        public bool Contains(IdentityType type) {
            return _typeSet.Contains(type);
        }

        private void Awake() {
            Init();
        }

        void IPreAwake.PreAwake() {
            Init();
        }

        private void Init() {
            if (_isInited) { return; }
            _isInited = true;

            _typeSet = new TypeSet(_typeList);

            AssureLayerAndTag();
        }

        private void AssureLayerAndTag() {
            GameObject gameObject = this.gameObject;
            // Each value is compared first, so one that is already correct is not written again.
            if (gameObject.layer != kLayer.Get) {
                gameObject.layer = kLayer.Get;
            }

            if (!gameObject.CompareTag(kTag)) {
                gameObject.tag = kTag;
            }
        }

        /// <summary>
        /// Lets callers write if (identity), as IdentityTriggerHelper does. Unity's overloaded
        /// equality makes a destroyed component test false as well.
        /// </summary>
        public static implicit operator bool(IdentityTrigger identity) {
            return identity != null;
        }
    }
}
