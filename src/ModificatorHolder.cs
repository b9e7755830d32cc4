/// <summary>
/// Holder prefabs a modificator is mounted with; several modificators may share one holder.
/// </summary>
public enum ModificatorHolder
{
	None,

	Axe,
	Bat,
	Battery,
	Booster,
	Brush,
	Bumper,
	Cannon,
	Flamethrower,
	Gift,
	Juicer,
	Jumper,
	Mushroomer,
	Pick,
	Propeller,
	Scissors,
	Stormshield,
	SustainedScissors,
}
