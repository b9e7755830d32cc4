using System;
using System.Globalization;
using System.IO;
using MasterMenuInternal;
using Vendors;
using Xunit;

namespace Game.Tests
{
	using UnityEngine;

	[Collection("Engine")]
	public class VendorTests : SaveFolderTest
	{
		// No Steam runs: VendorManager's Steam attempt is refused and the fallback serves the host's language to the
		// options, the save folder's root, and the full-game page to the in-game table's button.
		[Fact]
		public void WithoutSteamTheFallbackVendorServesLanguageSaveFolderAndFullGamePage()
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			TextWriter stdout = Console.Out;
			StringWriter output = new StringWriter();
			CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
			try
			{
				BossScenes.BootIntoSlot();
				IVendor vendor = VendorManager.I.vendor;
				Assert.IsType<FallbackVendor>(vendor);
				Assert.Equal(VendorName.None, vendor.name);
				Assert.Equal(SystemLanguage.German, vendor.language);
				Assert.Equal(string.Empty, vendor.relativeSaveFolderPath);

				// Settings saved with no language take the vendor's.
				Assert.Equal(SystemLanguage.German, OptionsManager.I.settings.language);

				Console.SetOut(output);
				new GameObject("FullGame").AddComponent<IngameFullGameButton>().OpenFullGamePage();
				Assert.Contains("Application.OpenURL: http://game.example", output.ToString());
			}
			finally
			{
				Console.SetOut(stdout);
				CultureInfo.CurrentUICulture = culture;
			}
		}
	}
}
