/*
 * Holds a single editable two-dimensional offset for a frog quest.
 */
using UnityEngine;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/FrogPreset")]
  public class FrogPreset : ScriptableObject {
    [SerializeField] Vector2 _offset = new Vector2(0f, 0.8f);

    public Vector2 offset => _offset;
  }
}
