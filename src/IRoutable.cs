/// <summary>
/// One value per direction (left, right, down, up).
/// </summary>
public interface IRoutable<T>
{
}
