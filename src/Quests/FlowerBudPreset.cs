/*
 * Copies the serialized follow settings into public runtime fields each time Unity deserializes
 * the asset. Runtime code reads and may change the public copies, but those changes are never
 * saved to the asset and are replaced on the next deserialization.
 */
using System;
using UnityEngine;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/FlowerBudPreset")]
  public class FlowerBudPreset : ScriptableObject, ISerializationCallbackReceiver {
    [Header("Following")]
    [SerializeField] Vector3 _followOffset = new Vector3(0f, 0.5f, 0f);
    [SerializeField] float _followApproachDuration = 0.5f;
    [SerializeField] float _followPinnedDuration = 2f;
    [SerializeField] float _followLeaveDuration = 0.5f;

    /// <summary>
    /// NonSerialized, so Unity neither saves nor shows these; they only hold what CopySerialized
    /// last copied.
    /// </summary>
    [NonSerialized] public Vector3 followOffset;
    [NonSerialized] public float followApproachDuration;
    [NonSerialized] public float followPinnedDuration;
    [NonSerialized] public float followLeaveDuration;

    void CopySerialized() {
      followOffset = _followOffset;
      followApproachDuration = _followApproachDuration;
      followPinnedDuration = _followPinnedDuration;
      followLeaveDuration = _followLeaveDuration;
    }

    /// <summary>
    /// Empty because the public copies are not serialized, so nothing needs to flow back before
    /// saving.
    /// </summary>
    void ISerializationCallbackReceiver.OnBeforeSerialize() {}
    void ISerializationCallbackReceiver.OnAfterDeserialize() {
      CopySerialized();
    }
  }
}
