/// <summary>
/// Race input actions read by id (cast to int). The ids sit apart from InputAction's and from
/// every id the code reads as a bare number.
/// </summary>
public enum ActionName
{
	Menu = 24,
	BackButton = 25,
	Horn = 29,
	Rally = 37,
	A_Button = 39,
}
