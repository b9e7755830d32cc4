/*
 * Keeps every ObstacleVisibility set that registers itself on access, so that Clear can empty them
 * all at once. Clear then forgets the sets, and the next access to a set registers it again.
 */
using System.Collections.Generic;

namespace Quests
{
	public class ObstacleVisibilityManager
	{
		private static ObstacleVisibilityManager _instance;
		public static ObstacleVisibilityManager I
		{
			get
			{
				if (!_instance)
				{
					_instance = new ObstacleVisibilityManager();
				}
				return _instance;
			}
		}

		private HashSet<IObstacleVisibility> _all = new HashSet<IObstacleVisibility>();

		private ObstacleVisibilityManager() { }

		public void Register(IObstacleVisibility obstacleVisibility)
		{
			_all.Add(obstacleVisibility);
		}
		/// <summary>
		/// Each set is emptied before the registry itself, so sets still held elsewhere are left
		/// empty.
		/// </summary>
		public void Clear()
		{
			foreach (var all in _all)
			{
				all.Clear();
			}

			_all.Clear();
		}

		public static implicit operator bool(ObstacleVisibilityManager self)
		{
			return self != null;
		}
	}
}
