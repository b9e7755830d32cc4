/*
 * On each kick, calls the inherited Play, first moving the source to the last kick position when
 * _considerPosition is set.
 */
using UnityEngine;

public class KickableRandomAudioPlayer : RandomAudioClipPlayer, IKickObserver
{
	[SerializeField]
	private bool   _considerPosition;

	public void Init()
	{
	}

	public void OnKick(IKicker kicker)
	{
		if(_considerPosition)
		{
			_source.transform.position   = kicker.lastKick.position; 
		}

		Play();
	}
}
