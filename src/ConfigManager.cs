using UnityEngine;
using DALRITRO.Utilities;

/// <summary>
/// Survives scene loads and gives the game-wide ConfigProfile, loaded once from Resources.
/// </summary>
public sealed class ConfigManager : UnityAutoSingleton<ConfigManager, UnityAutoSingleton.ImmortalAspect>
{
	private const string kProfilePath = "Profiles/ConfigProfile";

	private ConfigProfile _profile;

	public ConfigProfile profile
	{
		get { return _profile; }
	}

	protected override void InitInternal()
	{
		LoadProfile();
	}

	private void LoadProfile()
	{
		_profile = Resources.Load<ConfigProfile>(kProfilePath);
	}
}
