/*
 * One-shot gate: MarkAsReady arms it, and the next IsReady reports true once and then disarms it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/PhraseAwaitTrigger")]
public class PhraseAwaitTrigger : PhraseAwait
{
	public override bool IsReady()
	{
		// Reading clears the flag, so a second IsReady returns false until it is marked again.
		bool isReady = this._isReady;
		this._isReady = false;
		return isReady;
	}

	public override void MarkAsReady()
	{
		this._isReady = true;
	}

	public override void SetDefaults()
	{
		this._isReady = false;
	}

	private bool _isReady;
}
