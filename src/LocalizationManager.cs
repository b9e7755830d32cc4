using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// Singleton that loads the localization tables once and answers string look-ups.
/// </summary>
public class LocalizationManager : UnityAutoSingleton<LocalizationManager, UnityAutoSingleton.ImmortalAspect>
{
	private Localization.Server _server = new Localization.Server();

	/// <summary>
	/// A missing key gives the server's marker text, not null.
	/// </summary>
	public string GetString(string key)
	{
		return _server.GetString(key);
	}

	public string GetString(string key, SystemLanguage language)
	{
		return _server.GetString(key, language);
	}

	protected override void InitInternal()
	{
		base.InitInternal();

		_server.Init();
		_server.SetCurrentLanguage(OptionsManager.I.settings.language);
	}
}
