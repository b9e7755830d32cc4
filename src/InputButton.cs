/// <summary>
/// Button action ids for the ferret's power-up slot, as passed to InputPlayer.GetButtonDown. The
/// ids sit apart from InputAction's, ActionName's and every id the code reads as a bare number.
/// </summary>
public static class InputButton
{
	public const int Modificator0 = 40;
	public const int Touch = 41;
}
