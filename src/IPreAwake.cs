/// <summary>
/// A component whose setup must run before the object's own Awake, so it also reaches objects
/// that start inactive or deactivate themselves.
/// </summary>
public interface IPreAwake
{
	void PreAwake();
}
