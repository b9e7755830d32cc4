using System.Collections.Generic;

namespace Quests
{
	/// <summary>
	/// One set per obstacle type T, made on first access and registered with the manager on each access.
	/// </summary>
	public class ObstacleVisibility<T> : HashSet<T>, IObstacleVisibility where T : IVisibileObstacle
	{
		private static ObstacleVisibility<T> _instance;
		public static ObstacleVisibility<T> I
		{
			get
			{
				if (!_instance)
				{
					_instance = new ObstacleVisibility<T>();
				}
				ObstacleVisibilityManager.I.Register(_instance);
				return _instance;
			}
		}

		private ObstacleVisibility() { }

		public static implicit operator bool(ObstacleVisibility<T> self)
		{
			return self != null;
		}
	}
}
