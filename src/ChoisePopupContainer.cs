using UnityEngine;

/// <summary>
/// The localization keys of one choice popup: its message, its two buttons and the message shown
/// after the player declines.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/UI/ChoisePopupContainer")]
public class ChoisePopupContainer : ScriptableObject
{
	public string messageKey;
	public string leftButtonKey;
	public string rightButtonKey;
	public string messageDecline;
}
