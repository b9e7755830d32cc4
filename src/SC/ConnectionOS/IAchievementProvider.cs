namespace SC.ConnectionOS
{
	/// <summary>
	/// A platform that keeps achievements by key; an achievement asks it once whether it is earned
	/// and tells it when it is earned.
	/// </summary>
	public interface IAchievementProvider
	{
		bool IsAchieved(string key);

		void Trigger(string key);
	}
}
