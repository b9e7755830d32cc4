/*
 * A cloud prefab with a selection weight from 0 to 1.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Weather.CloudyInternal {
[Serializable]
public struct CloudProbability : IProbable {
  /// <summary>
  /// These constants equal the serialized field names, so editor code can look the fields up by
  /// name.
  /// </summary>
  public const string kCloudFieldName = "_cloud";
  public const string kProbabilityFieldName = "_probability";

  [SerializeField]
  private Cloud _cloud;

  [SerializeField, Range(0, 1)]
  private float _probability;

  public Cloud cloud => _cloud;
  public float probability => _probability;
}
}
