/// <summary>
/// Base class that binds the generic surface slice to environment slices.
/// </summary>
public abstract class BaseEnvironmentSurfaceSlice : BaseSurfaceSlice<BaseEnvironmentSurfaceSlice>
{

}
