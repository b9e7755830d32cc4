/// <summary>
/// Plain surface component that adds nothing to BaseSurface's surface and particle types.
/// </summary>
public class UsualSurface : BaseSurface
{
}
