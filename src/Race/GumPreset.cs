/*
 * Timing for the gum's move: how long it waits at the driver's mouth, then how long it takes to
 * reach the bubble point.
 */
using UnityEngine;

namespace Race {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Special/GumPreset", fileName = "GumPreset")]
  public class GumPreset : ScriptableObject {
    [SerializeField] private float _blowShiftDelay;
    [SerializeField] private float _blowShiftDuration = 0.5f;

    public float blowShiftDelay { get { return _blowShiftDelay; } }
    public float blowShiftDuration { get { return _blowShiftDuration; } }
  }
}
