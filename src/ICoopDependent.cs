/// <summary>
/// Marks a part of the vehicle that exists only for the second player (sidecar, companion).
/// </summary>
public interface ICoopDependent
{
}
