/*
 * Asset mapping usual obstacle types to hint sprites through the base key-value container, plus
 * one quest sprite. Unity deserialization calls OnAfterDeserialize, which copies the serialized
 * quest sprite into the public runtime field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Data/OwlyHintContainer", fileName = "OwlyHintContainer")]
    public class OwlyHintContainer :
        AutoKeyValueContainer<UsualObstacleType, Sprite, OwlyHintContainer.ObstacleSprite>,
        ISerializationCallbackReceiver
    {
        [Serializable]
        public class ObstacleSpriteList : CustomPropertyArray<ObstacleSprite> {}

        [Serializable]
        public class ObstacleSprite : IKeyValuePair<UsualObstacleType, Sprite>
        {
            [SerializeField]
            private UsualObstacleTypeStableEnum _obstacle;
            [SerializeField]
            private Sprite _sprite;

            /// <summary>
            /// These explicit implementations feed the base container; the key comes from the
            /// stable enum wrapper's value.
            /// </summary>
            UsualObstacleType IKeyValuePair<UsualObstacleType, UnityEngine.Sprite>.key { get { return _obstacle.value; } }
            Sprite IKeyValuePair<UsualObstacleType, Sprite>.value { get { return _sprite; } }
        }

        [SerializeField]
        private ObstacleSpriteList _sprites = new ObstacleSpriteList();
        [SerializeField]
        private Sprite _questSprite;

        /// <summary>
        /// Holds a value only after deserialization has run CopySerializedFields.
        /// </summary>
        [NonSerialized]
        public Sprite questSprite;

        protected override IList<ObstacleSprite> items { get { return _sprites.list; } }

        public void OnAfterDeserialize()
        {
            CopySerializedFields();
        }

        /// <summary>
        /// Left empty because the runtime questSprite is never written back into the serialized
        /// field.
        /// </summary>
        public void OnBeforeSerialize()
        {
        }

        private void CopySerializedFields()
        {
            questSprite = _questSprite;
        }
    }
}
