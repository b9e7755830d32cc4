/// <summary>
/// How a damager's hits count: once per contact, or for as long as the contact lasts. Obstacle is
/// the name the shields (bubble, gum) use for the once-per-contact hits of obstacles.
/// </summary>
public enum DamagerGroup
{
	Single,
	Permanent,
	Obstacle = Single,
}
