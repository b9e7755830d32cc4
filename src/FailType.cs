/// <summary>
/// How a race was failed. The vehicle reports Crash, Rollback, Stuck and Fallen; the other
/// spellings used by some listeners name the same values (the gates' Fall and Lose: the crash slide's fail).
/// </summary>
public enum FailType
{
	Default,
	Crash,
	Rollback,
	Stuck,
	Fallen,

	Deafult = Default,
	BasicCrash = Crash,
	Fall = Crash,
	Lose = Crash,
	Loser = Crash,
}
