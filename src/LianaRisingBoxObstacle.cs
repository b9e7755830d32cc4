/*
 * Adds a liana and a rise sound to the rising box: the liana is refreshed before the base push
 * handling and torn after the base explosion.
 */
using LianaRisingBoxInternal;
using UnityEngine;

public class LianaRisingBoxObstacle : BaseRisingBoxObstacle
{
	[SerializeField]
	private LianaRisingBoxLiana			_liana;
	[SerializeField]
	private AudioSource					_riseAudio;

	public override void OnPush()
	{
		_liana.Refresh();
		base.OnPush();
	}

	protected override void Explode()
	{
		base.Explode();
		_liana.Tear();
	}

	protected override void Rise()
	{
		base.Rise();
		_riseAudio.Play();
	}
}
