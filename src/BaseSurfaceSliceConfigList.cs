using System;

/// <summary>
/// Serializable list of surface piece configs.
/// </summary>
[Serializable]
public class BaseSurfaceSliceConfigList<T, C> : CustomPropertyArray<C>
	where T : BaseSurfaceSlice<T>
	where C : BaseSurfaceSliceConfig<T>
{
}
