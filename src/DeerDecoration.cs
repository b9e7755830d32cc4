/*
 * Deer decoration that may spawn on any surface except HillFake, moves its look trigger to the
 * preset's x offset on each spawn, and fires the Look animation once when a Hero-tagged collider
 * enters that trigger. InitPrefab sets a flag from the race's event trigger and the saved
 * challenge state, and while the flag is set probabilityFactor is 0 instead of 1. Pool pop and
 * push show and hide the GameObject.
 */
using UnityEngine;

using DALRITRO.Utilities;

using Race;


public class DeerDecoration : BaseDecoration 
{
	[SerializeField]
	private DeerDecorationPreset           _preset;

	[SerializeField]
	private Animator                       _animator;

	[SerializeField]
	private Collider2D                     _lookTrigger;

	[SerializeField]
	private float                          _cameraDeadZone;


	private static int                     kLookTriggerHash = Animator.StringToHash("Look");


	/// <summary>
	/// Latches true on the first Look; no member of this class resets it, so a reused instance
	/// stays looked.
	/// </summary>
	private bool                           _hasLooked;

	private bool                           _isNFEPossible;



	public override void OnPop()
	{
		base.OnPop();

		gameObject.SetActive(true);
	}


	public override void OnPush()
	{
		base.OnPush();

		gameObject.SetActive(false);
	}


	public override float probabilityFactor
	{
		get { return this._isNFEPossible ? 0 : 1; }
	}


	public override float parallaxCompensationFactor
    {
		get { return 1;  }
	}
	


	public override float cameraDeadZone
	{
		get { return this._cameraDeadZone; }
	}


	public override void InitPrefab()
	{
		// Starts false so that any race manager other than NFR_Manager, for which the cast yields
		// null, leaves probabilityFactor at 1.
		this._isNFEPossible       = false;

		var race                  = UnitySemiSingleton<BaseRaceManager>.I as NFR_Manager;

		if (null != race)
		{
			NFE_Trigger trigger   = race.eventTrigger;
			this._isNFEPossible   = trigger.isPossible;

			NFE_Helper.State state = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.persistentBiomeData.nf.challenge.state;
			// OR-ed in, so the flag is true if the trigger reports possible or the saved challenge
			// is Finished.
			this._isNFEPossible   |= (NFE_Helper.State.Finished == state);
		}
	}


	public override bool CanSpawn(BaseSurface surface)
	{
		if (null != surface)
		{
			SurfaceType type = surface.type;

			if (type == SurfaceType.HillFake)
			{
				return false;
			}
			
			return true;
		}

		return false;
	}


	public override void OnSpawn(Vector3 point)
    {
		base.OnSpawn(point);

		// offset is a struct copy: only x is replaced and y is kept before it is written back.
		Vector2   offset     = this._lookTrigger.offset;
		offset.x             = this._preset.xOffset;
		this._lookTrigger.offset      = offset;
	}


	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Hero"))
		{
			Look();
		}
	}


	void Look()
	{
		if (this._hasLooked)
			return;

		this._hasLooked = true;

		this._animator.SetTrigger(kLookTriggerHash);
	}
}
