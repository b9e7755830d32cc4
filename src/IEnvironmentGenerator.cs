/// <summary>
/// A persistent generator of scenery that the world builder ticks every frame.
/// </summary>
public interface IEnvironmentGenerator : ITickable
{
}
