/// <summary>
/// State of the desert challenge scene: the first visit starts with Chu's full entrance (Usual);
/// later visits start at the search point (Search).
/// </summary>
public enum DDE_SceneState
{
	Usual,
	Search,
}
