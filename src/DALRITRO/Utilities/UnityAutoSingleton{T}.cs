using System.Reflection;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Short access to an immortal auto singleton: UnityAutoSingleton&lt;SaveManager&gt;.I.
	/// It reads the most derived static I of T, so a singleton built from a resource prefab
	/// (UnityAutoSingleton&lt;T, L, R&gt;) is still created from that prefab.
	/// </summary>
	public static class UnityAutoSingleton<T>
		where T : UnityAutoSingleton<T, UnityAutoSingleton.ImmortalAspect>
	{
		private static PropertyInfo _instanceProperty;

		public static T I
		{
			get
			{
				if (null == _instanceProperty)
				{
					_instanceProperty = FindInstanceProperty();
				}

				return (T)_instanceProperty.GetValue(null);
			}
		}

		public static bool isDestroyed
		{
			get { return UnityAutoSingleton<T, UnityAutoSingleton.ImmortalAspect>.isDestroyed; }
		}

		private static PropertyInfo FindInstanceProperty()
		{
			const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;

			for (var type = typeof(T); null != type; type = type.BaseType)
			{
				var property = type.GetProperty("I", flags);
				if (null != property)
				{
					return property;
				}
			}

			return null;
		}
	}
}
