using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowerBudsInternal
{
	/// <summary>
	/// Scene-scoped keeper of the flower bud side quest: the quest item queues one bud type chosen by
	/// the configs' probabilities, the next enabled placeholder of that type receives a pooled bud,
	/// and a taken bud marks its type done.
	/// </summary>
	public class FlowerBudsManager : UnitySemiSingleton<FlowerBudsManager>
	{
		[SerializeField]
		private FlowerBudConfigList _configs = new FlowerBudConfigList();

		private Dictionary<Type, FlowerBudConfig> _configsByType = null;
		private Dictionary<Type, ComponentPool<FlowerBud>> _pools = null;
		private FlowerBudConfig _queued = null;

		/// <summary>
		/// The quest obstacle performed each time a bud is taken.
		/// </summary>
		public BaseQuestObstacle questItem { get; set; }

		public bool isQueued => null != _queued;

		/// <summary>
		/// The type of the queued bud; read only while isQueued.
		/// </summary>
		public Type getQueued => _queued.generatable.type;

		/// <summary>
		/// True once a bud of every configured type has been taken.
		/// </summary>
		public bool isDone
		{
			get
			{
				var configs = _configs.list;
				for (int i = 0, count = configs.Length; i < count; i++)
				{
					if (!configs[i].isDone)
					{
						return false;
					}
				}

				return true;
			}
		}

		protected override void InitInternal()
		{
			base.InitInternal();

			var configs = _configs.list;
			_configsByType = new Dictionary<Type, FlowerBudConfig>(configs.Length);
			_pools = new Dictionary<Type, ComponentPool<FlowerBud>>(configs.Length);

			var root = transform;
			for (int i = 0, count = configs.Length; i < count; i++)
			{
				var config = configs[i];
				var type = config.generatable.type;
				_configsByType[type] = config;
				_pools[type] = new ComponentPool<FlowerBud>(config.poolSize, config.generatable, root);
			}
		}

		/// <summary>
		/// Picks a bud type that is neither done nor placed already; keeps the current one if a bud
		/// is still waiting for its placeholder.
		/// </summary>
		public void Queue()
		{
			if (null != _queued)
			{
				return;
			}

			var configs = _configs.list;
			int index = configs.GetIndexByProbabilities();
			if (index >= 0)
			{
				_queued = configs[index];
			}
		}

		/// <summary>
		/// Puts the queued bud on the placeholder when the types match; returns the bud placed, or
		/// null.
		/// </summary>
		public FlowerBud Place(FlowerBudPlaceholder placeholder)
		{
			if (null == _queued || _queued.generatable.type != placeholder.type)
			{
				return null;
			}

			FlowerBud bud = _pools[placeholder.type].Pop();
			if (null == bud)
			{
				return null;
			}

			bud.Place(placeholder);
			_queued.isOccupied = true;
			_queued = null;
			return bud;
		}

		public void OnTake(FlowerBud bud)
		{
			FlowerBudConfig config;
			if (_configsByType.TryGetValue(bud.type, out config))
			{
				config.isDone = true;
			}
		}

		/// <summary>
		/// A bud back in its pool frees its type to be queued again, unless it was taken.
		/// </summary>
		public void OnFree(FlowerBud bud)
		{
			FlowerBudConfig config;
			if (null != _configsByType && _configsByType.TryGetValue(bud.type, out config))
			{
				config.isOccupied = false;
			}
		}
	}
}
