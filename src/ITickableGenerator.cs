/// <summary>
/// A generator that is initialised once and then ticked with the moment.
/// </summary>
public interface ITickableGenerator : ITickable
{
	void Init();
}
