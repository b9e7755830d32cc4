/*
 * Tween settings for the gum icon row: a fade for the whole group plus a per-icon animation for
 * each transition, namely show, hide, use, useInactivate, inactivate and activate. Each transition
 * tweens alpha, angle and scale.
 */
using System;
using UnityEngine;

namespace Race {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Special/GumUIPreset", fileName = "GumUIPreset")]
  public class GumUIPreset : ScriptableObject {
    #region Inner types
    [Serializable]
    public struct Tweenable {
      public float value;

      public float delay;
      public float duration;
      public EaseCurve ease;
    }

    [Serializable]
    public struct Data {
      /// <summary>
      /// Per-icon stagger; GumManager passes each icon an order index for this.
      /// </summary>
      public float perPieceDelay;

      public Tweenable alpha;
      public Tweenable angle;
      public Tweenable scale;
    }
    #endregion

    #region Fields
    [Header("Group")]
    public float showDuration;
    public EaseCurve showEase;

    public float hideDuration;
    public EaseCurve hideEase;

    [Header("Data")]
    public Data show;
    public Data hide;

    public Data use;

    public Data useInactivate;

    public Data inactivate;
    public Data activate;
    #endregion
  }
}
