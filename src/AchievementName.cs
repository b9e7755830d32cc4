/// <summary>
/// Names of the achievements that have a notification icon.
/// </summary>
public enum AchievementName
{
}
