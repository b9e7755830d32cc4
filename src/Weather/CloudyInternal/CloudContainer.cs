using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace Weather.CloudyInternal {
[CreateAssetMenu(menuName = "ScriptableObjects/Weather/CloudContainer")]
public class CloudContainer : CustomArrayContainer<CloudProbability, CloudProbabilityArray> {
  /// <summary>
  /// Allocates a fresh array on every read, so cache it rather than reading it in a loop.
  /// </summary>
  public Cloud[] clouds {
    get {
      int count = this.count;
      Cloud[] array = new Cloud[count];
      for (int i = 0; i < count; i++) {
        array[i] = _list.list[i].cloud;
      }
      return array;
    }
  }
}
}
