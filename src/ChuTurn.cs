/// <summary>
/// Where the rider turns to look: left, right, back, or back to the road (Cancel).
/// </summary>
public enum ChuTurn
{
	Cancel,
	Left,
	Right,
	Back,
}
