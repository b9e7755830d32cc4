/*
 * Wraps a Steam client behind IVendor. The constructor creates the client and, only if it is
 * valid, caches its overlay, reads the Steam language, builds a per-account save folder path and
 * hooks the overlay's open and close events; an invalid client is disposed at once and isValid
 * stays false. Dispose unhooks the overlay and releases the client, and a second call does
 * nothing.
 */
namespace Vendors {
  using System;
  using System.IO;
  using DG.Tweening;
  using Facepunch.Steamworks;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class SteamVendor : IVendor {
    public bool isValid {
      get {
        return _isValid;
      }
    }

    public VendorName name {
      get {
        return VendorName.Steam;
      }
    }

    public SystemLanguage language {
      get {
        return _language;
      }
    }

    public string relativeSaveFolderPath {
      get {
        return _relativeSaveFolderPath;
      }
    }

    public SteamVendor() {
      Config.ForUnity(EnumUtility.ToName(Application.platform));
      _client = new Client(kAppId);
      if (_client.IsValid) {
        _overlay = _client.Overlay;
        InitLanguage();
        InitRelativeSaveFolderPath();
        SubscribeOverlay();
        _isValid = true;
      }
      else {
        _client.Dispose();
        _client = null;
      }
    }

    public void Dispose() {
      if ((_client != null)) {
        UnsubscribeOverlay();
        _client.Dispose();
        _client = null;
        _isValid = false;
      }
    }

    /// <summary>
    /// _overlay is set only when the client was valid, so call this only while isValid is true.
    /// </summary>
    public void OpenFullAppPage() {
      _overlay.OpenStore(kAppId);
    }

    private void InitLanguage() {
      if ((_client != null)) {
        EnumUtility.TryParse(_client.CurrentLanguage, true, out _language, _language);
      }
    }

    private void InitRelativeSaveFolderPath() {
      // Nests a folder named after the Steam id under the vendor folder, so each account keeps its
      // own saves.
      _relativeSaveFolderPath = Path.Combine(EnumUtility.ToName(name), _client.SteamId.ToString());
    }

    /// <summary>
    /// Game time stops while the overlay is open and comes back when it closes.
    /// </summary>
    private void OnOverlayStateChanged(bool isOpen) {
      if (isOpen) {
        TimeManager.I.Set(0);
      }
      else {
        TimeManager.I.Restore();
      }
    }

    private void SubscribeOverlay() {
      if ((_overlay != null)) {
        _overlay.OnStateChanged += OnOverlayStateChanged;
      }
    }

    private void UnsubscribeOverlay() {
      if ((_overlay != null)) {
        _overlay.OnStateChanged -= OnOverlayStateChanged;
      }
    }

    // Steam application id of the game.
    private const uint kAppId = 0;

    private bool _isValid;

    private Client _client;

    private Overlay _overlay;

    private string _relativeSaveFolderPath;

    private SystemLanguage _language = SystemLanguage.Unknown;
  }
}
