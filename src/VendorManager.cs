/*
 * Holds the platform vendor for the manager's lifetime: a Steam vendor when it reports itself
 * valid, otherwise a fallback one. The vendor is disposed when the manager is destroyed.
 */
using IVendor = Vendors.IVendor;
using SteamVendor = Vendors.SteamVendor;
using FallbackVendor = Vendors.FallbackVendor;

public class VendorManager : DALRITRO.Utilities.UnityAutoSingleton<VendorManager, DALRITRO.Utilities.UnityAutoSingleton.ImmortalAspect>
{
	private IVendor _vendor;

	public IVendor vendor
	{
		get { return _vendor; }
	}

	protected override void OnDestroyInternal()
	{
		base.OnDestroyInternal();
		if (_vendor != null)
		{
			_vendor.Dispose();
			_vendor = null;
		}
	}

	protected override void InitInternal()
	{
		base.InitInternal();
		SelectVendor();
	}

	private void SelectVendor()
	{
		_vendor = TryCreateVendor<SteamVendor>();
		SetFallbackVendorIfRequired();
	}

	private T TryCreateVendor<T>() where T : class, IVendor, new()
	{
		var vendor = new T();
		// An invalid instance is disposed here and null is returned, so it is never stored.
		if (vendor.isValid == false)
		{
			vendor.Dispose();
			return null;
		}
		return vendor;
	}

	private void SetFallbackVendorIfRequired()
	{
		if (_vendor == null)
		{
			_vendor = new FallbackVendor();
		}
	}
}
