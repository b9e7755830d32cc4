/*
 * Shows its game object only for the vendors in the inspector mask, checked once in Awake.
 */
namespace MasterMenuInternal {
  using System;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class VendorDependentItem : MonoBehaviour {
    private void Awake() {
      var vendor = VendorManager.I.vendor.name;
      // All bits of the current vendor must lie in the mask.
      var isVendorIncluded = (_vendors & vendor) == vendor;
      gameObject.SetActive(isVendorIncluded);
    }

    [SerializeField, EnumFlag] private VendorName _vendors = VendorName.None;
  }
}
