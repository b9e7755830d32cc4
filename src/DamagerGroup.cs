/// <summary>
/// How a damager's hits count: once per contact, for as long as the contact lasts, or as a plain
/// obstacle.
/// </summary>
public enum DamagerGroup
{
	Single,
	Permanent,
	Obstacle,
}
