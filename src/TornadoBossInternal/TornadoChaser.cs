/*
 * Chase attack. Run starts a coroutine that turns on the damager, sends the owner to the chase
 * point, and waits. The wait ends when a random duration elapses, the damager reports a hit, or
 * Cancel is called. After that, onMiss is raised only if there was neither a hit nor a cancel, the
 * owner returns to the distant point, and the damager is turned off. _isInProgress covers the
 * whole run for the inherited Wait.
 */
using System;
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

namespace TornadoBossInternal
{
public class TornadoChaser : BaseTornadoAttack
{
	[SerializeField]
	private FloatRange _durationRange = new FloatRange(6f, 7f);
	[SerializeField]
	private TornadoGlitch _glitch;
	[SerializeField]
	private TornadoChaseDamager _damager;

	private STB_TornaBoss _owner;
	private StormshieldModificator _stormshield;
	private Coroutine _chaseCoroutine;
	private bool _isVehicleHit;
	private bool _isCanceled;

	public event Action onMiss;

	public override AttackType type { get { return AttackType.Chase; } }

	public void Init(STB_TornaBoss owner, BaseVehicleController vehicle)
	{
		_owner = owner;

		var stormshieldMods = vehicle.modificatorController.GetModificator(ModificatorName.Stormshield);
		_stormshield = stormshieldMods as StormshieldModificator;
		ThrowIf.Object.IsNull(_stormshield, "Mandatory Stormshield modificator is not found!");

		_damager.Init(OnVehicleHit);
	}

	public override void Run()
	{
		StartCoroutine(AttackCoroutine());
	}

	public override void Cancel()
	{
		_isCanceled = true;
	}

	private IEnumerator AttackCoroutine()
	{
		_isCanceled = false;
		_isInProgress = true;

		_damager.state = true;

		_owner.destination = Point.AttackChase;
		_chaseCoroutine = StartCoroutine(ChaseCoroutine());
		// Waiting on the chase coroutine keeps the cleanup below from running until the chase loop
		// has exited.
		yield return _chaseCoroutine;

		if (!_isVehicleHit && !_isCanceled)
		{
			onMiss.InvokeSafe();
		}

		_owner.destination = Point.Distant;

		_damager.state = false;

		_isInProgress = false;
	}

	private IEnumerator ChaseCoroutine()
	{
		_isVehicleHit = false;
		float time = 0f;
		float duration = _durationRange.Random();
		while (time < duration && !_isVehicleHit && !_isCanceled)
		{
			float delta = Time.deltaTime;
			time += delta;

			yield return null;
		}
	}

	private void OnVehicleHit(bool withDamage)
	{
		// Any contact counts as a hit and ends the chase loop, including a bumper contact where
		// withDamage is false.
		_isVehicleHit = true;
		_glitch.Run(TornadoGlitch.Mode.Weak);
	}
}
}
