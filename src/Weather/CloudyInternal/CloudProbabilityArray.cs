/*
 * Gives the generic array over CloudProbability a concrete serializable class.
 */
using System;

using DALRITRO.Utilities;
using UnityEngine;

namespace Weather.CloudyInternal {
[Serializable]
public class CloudProbabilityArray : CustomPropertyArray<CloudProbability> {}
}
