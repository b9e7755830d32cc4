/*
 * A vendor that is always valid and has no vendor name. Its relative save folder path is empty,
 * and it reads its language once from the system when it is constructed.
 */
namespace Vendors {
  using System;
  using System.IO;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class FallbackVendor : IVendor {
    public bool isValid {
      get {
        return true;
      }
    }

    public VendorName name {
      get {
        return VendorName.None;
      }
    }

    public SystemLanguage language {
      get {
        return _language;
      }
    }

    public string relativeSaveFolderPath {
      get {
        return string.Empty;
      }
    }

    public FallbackVendor() {
      _language = Application.systemLanguage;
    }

    /// <summary>
    /// Holds nothing that needs releasing.
    /// </summary>
    public void Dispose() {
    }

    public void OpenFullAppPage() {
      Application.OpenURL("http://game.example");
    }

    private SystemLanguage _language;
  }
}
