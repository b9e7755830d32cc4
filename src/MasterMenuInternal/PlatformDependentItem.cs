/*
 * Shows its game object only on the platforms ticked in the inspector, checked once in Awake
 * against the running platform.
 */
namespace MasterMenuInternal {
  using System;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class PlatformDependentItem : MonoBehaviour {
    private void Awake() {
      var platform = ApplicationUtility.platform;
      // Every bit of the running platform must be in the mask: with Android | iOS ticked, Android
      // masks to Android and stays active, while Windows masks to 0 and is turned off.
      var isPlatformIncluded = (_platforms & platform) == platform;
      gameObject.SetActive(isPlatformIncluded);
    }

    /// <summary>
    /// Defaults to every listed platform, so a new item shows everywhere until entries are
    /// unticked.
    /// </summary>
    [SerializeField, EnumFlag] private Platform _platforms = Platform.Xbox
                                                             | Platform.Switch
                                                             | Platform.PlayStation
                                                             | Platform.Android
                                                             | Platform.iOS
                                                             | Platform.Linux
                                                             | Platform.OSX
                                                             | Platform.Windows;
  }
}
