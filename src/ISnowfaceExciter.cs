/// <summary>
/// Something that splats the driver's face (snowface) when it hits; it tells which splat.
/// </summary>
public interface ISnowfaceExciter
{
	SnowfaceType snowfaceType { get; }
}
