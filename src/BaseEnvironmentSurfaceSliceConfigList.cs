/// <summary>
/// Serializable list of environment slice configs for the inspector.
/// </summary>
[System.Serializable]
public class BaseEnvironmentSurfaceSliceConfigList : BaseSurfaceSliceConfigList<BaseEnvironmentSurfaceSlice, BaseEnvironmentSurfaceSliceConfig>
{
    
}
