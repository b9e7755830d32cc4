/*
 * Keeps one set of trigger colliders fixed to the vehicle for the KC_Spices quest. During
 * initialization it caches its own transform and the vehicle's transform, and it turns itself off
 * unless the main quest is KC_Spices. LateUpdate then copies the vehicle's position and rotation
 * onto this object each frame.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.VolcanoesInternal {
  public class VolcanoEjectionTrigger : UnitySemiSingleton<VolcanoEjectionTrigger> {
    [SerializeField] Collider2D[] _colliders = null;

    Transform _transform;
    Transform _vehicleTransform;

    public Collider2D[] colliders => _colliders;

    /// <summary>
    /// Runs after the Update calls of the frame, so the colliders follow the vehicle's pose after
    /// it has moved that frame.
    /// </summary>
    void LateUpdate() {
      Vector3 position = _vehicleTransform.position;
      Quaternion rotation = _vehicleTransform.rotation;

      _transform.SetPositionAndRotation(position, rotation);
    }

    protected override void InitInternal() {
      base.InitInternal();

      _transform = transform;
      _vehicleTransform = BaseRaceManager.I.vehicle.transform;

      InitQuest();
    }

    void InitQuest() {
      Quest quest = QuestManager.I.mainQuest;
      // A null main quest also deactivates the object.
      gameObject.SetActive(quest && quest.questName == QuestName.KC_Spices);
    }
  }
}
