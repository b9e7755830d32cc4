/*
 * A dialogue asset whose phrases come from its own serialized list and never wait on player input.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Dialogue")]
public class Dialogue : BaseDialogue
{
	public override bool isInputDependent
	{
		get
		{
			return false;
		}
	}

	public override Phrase[] phrases
	{
		get
		{
			return this._phrases.list;
		}
	}

	[SerializeField]
	private BaseDialogue.PhraseList _phrases = new BaseDialogue.PhraseList();
}
