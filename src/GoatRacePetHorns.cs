/*
 * Horn trigger for the pet: a contact with a vehicle damager of a listed type calls the ram
 * callback. isActive turns the rigidbody's simulation on or off, and with it contact detection.
 */
using System;
using UnityEngine;

public class GoatRacePetHorns : MonoBehaviour
{
	[SerializeField]
	private Rigidbody2D _body = default;
	
	public System.Action _onRam;

	public bool isActive { get { return _body.simulated; } set { _body.simulated = value; } }

	public void Init(Action onRam)
	{
		_onRam = onRam;
	}
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		var damager = VehicleDamagerHelper.GetDamager(other);
		if (damager != null && IsRammable(damager.damagerType))
			_onRam();
	}

	/// <summary>
	/// The listed damager types return true; every other type returns false.
	/// </summary>
	private static bool IsRammable(DamagerType type)
	{
		switch (type)
		{
			case DamagerType.Snowdrift:
			case DamagerType.Totem:
			case DamagerType.LogBox:
			case DamagerType.RockBox:
			case DamagerType.RisingBox:
			case DamagerType.RisingBoxHero:
			case DamagerType.Barrel:
			case DamagerType.Hedgehog:
			case DamagerType.RollingStone:
			case DamagerType.Mole:
			case DamagerType.FenceVegetable:
			case DamagerType.Goat:
			case DamagerType.HoverBox:
			case DamagerType.SlimedBug:
			case DamagerType.DesertBeetleHero:
			case DamagerType.DesertBeetle:
			case DamagerType.StoneBox:
				return true;
		}
		return false;
	}
}
