/*
 * Base for tornado boss attacks. Subclasses implement Run and Cancel and set _isInProgress while
 * an attack runs. Callers can yield the shared Wait instruction, which keeps waiting exactly as
 * long as that flag is true. Each read of cooldown draws a fresh random value from _cooldownRange.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossInternal
{
public abstract class BaseTornadoAttack : MonoBehaviour, IProbable
{
	[SerializeField]
	protected FloatRange _cooldownRange = new FloatRange(4f, 8f);

	protected bool _isInProgress;
	protected Wait _wait;

	protected BaseTornadoAttack()
	{
		_wait = new Wait(this);
	}

	public abstract AttackType type { get; }
	public float probability { get; set; }

	public abstract void Run();
	public abstract void Cancel();

	public float cooldown
	{
		get { return _cooldownRange.Random(); }
	}

	public Wait wait
	{
		get { return _wait; }
	}

	public static implicit operator bool(BaseTornadoAttack attack)
	{
		return null != attack;
	}

	public class Wait : CustomYieldInstruction
	{
		private BaseTornadoAttack _owner;

		public Wait(BaseTornadoAttack owner)
		{
			_owner = owner;
		}

		public override bool keepWaiting
		{
			get { return _owner._isInProgress; }
		}
	}
}
}
