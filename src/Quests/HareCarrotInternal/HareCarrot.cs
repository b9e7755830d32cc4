/*
 * A carrot that stays hidden and frozen until Throw launches it upward from a given point with
 * spin, and that Restore hides and freezes again. Init keeps the preset and restores the carrot.
 */
using UnityEngine;

namespace Quests.HareCarrotInternal
{
  public class HareCarrot : MonoBehaviour
  {
    [SerializeField] private Rigidbody2D _body = null;

    [SerializeField] private SpriteRenderer _sprite = null;

    private HareCarrotPreset _preset = null;
    private Transform _transform = null;

    public void Init(HareCarrotPreset preset)
    {
      _preset = preset;
      _transform = transform;
      Restore();
    }

    public void Throw(Vector3 position)
    {
      _transform.position = position;
      _sprite.enabled = true;
      float bodyMass = _body.mass;

      // Scaling the impulse by mass makes the upward speed change equal carrotThrowSpeed whatever
      // the body's mass, since impulse divided by mass is the change in velocity.
      Vector2 force = bodyMass * _preset.carrotThrowSpeed * Vector2.up;
      float torque = bodyMass * _preset.carrotThrowTorque;

      _body.bodyType = RigidbodyType2D.Dynamic;
      // Freezing x makes the carrot rise and fall straight up and down while it still spins.
      _body.constraints = RigidbodyConstraints2D.FreezePositionX;
      _body.AddForce(force, ForceMode2D.Impulse);
      _body.AddTorque(torque, ForceMode2D.Impulse);
    }

    public void Restore()
    {
      // Position is not reset here; Throw sets it on the next launch.
      _sprite.enabled = false;
      _body.bodyType = RigidbodyType2D.Kinematic;
      _body.constraints = RigidbodyConstraints2D.FreezeAll;
      _body.velocity = Vector2.zero;
      _body.angularVelocity = 0.0f;
      _transform.localRotation = Quaternion.identity;
    }
  }
}
