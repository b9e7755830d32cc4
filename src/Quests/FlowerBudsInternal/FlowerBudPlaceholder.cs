using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowerBudsInternal
{
	/// <summary>
	/// Spot on a totem part that holds a flower bud of one type: enabling it asks the manager for the
	/// queued bud, disabling it sends a bud still sitting here back to its pool.
	/// </summary>
	public class FlowerBudPlaceholder : MonoBehaviour, IKeyValuePair<Type, FlowerBudPlaceholder>
	{
		[SerializeField]
		private Type _type;

		private FlowerBud _bud = null;

		public Type type => _type;

		Type IKeyValuePair<Type, FlowerBudPlaceholder>.key => _type;

		FlowerBudPlaceholder IKeyValuePair<Type, FlowerBudPlaceholder>.value => this;

		private void OnEnable()
		{
			var manager = UnitySemiSingleton<FlowerBudsManager>.I;
			if (null != manager)
			{
				_bud = manager.Place(this);
			}
		}

		private void OnDisable()
		{
			// A taken bud has left the placeholder and keeps following the driver.
			if (null != _bud && !_bud.isInPool && _bud.transform.parent == transform)
			{
				_bud.Recycle();
			}

			_bud = null;
		}
	}
}
