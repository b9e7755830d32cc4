/// <summary>
/// How a race was failed. The vehicle reports Crash, Rollback, Stuck and Fallen; the other
/// spellings used by some listeners name the same values (the gates' and sub-scene quests'
/// Default, Fall and Lose: the crash slide's fail).
/// </summary>
public enum FailType
{
	Crash,
	Rollback,
	Stuck,
	Fallen,

	Default = Crash,
	Deafult = Crash,
	BasicCrash = Crash,
	Fall = Crash,
	Lose = Crash,
	Loser = Crash,
}
