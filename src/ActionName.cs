/// <summary>
/// Race input actions read by id (cast to int): each is the id of its action in
/// Consts.Input.Action (the backpack: keyboard I or the pad's Select; the horn; the second
/// player's kick or A).
/// </summary>
public enum ActionName
{
	Menu = Consts.Input.Action.Key_I,
	BackButton = Consts.Input.Action.Button_Select,
	Horn = Consts.Input.Action.CarHorn,
	Rally = Consts.Input.Action.Kick,
	A_Button = Consts.Input.Action.Button_A,
}
