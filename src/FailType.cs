/// <summary>
/// How a race was failed. The vehicle reports Crash, Rollback, Stuck and Fallen; the other
/// spellings used by some listeners name the same values.
/// </summary>
public enum FailType
{
	Default,
	Crash,
	Rollback,
	Stuck,
	Fallen,
	Lose,

	Deafult = Default,
	BasicCrash = Crash,
	Fall = Fallen,
	Loser = Lose,
}
