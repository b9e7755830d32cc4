/// <summary>
/// Advanced by the world builder with the current moment.
/// </summary>
public interface ITickable
{
	void Tick(float moment);
}
