// Stand-in for the input library's editor attributes that name action and player id constants; they change nothing.
using System;

namespace Rewired.Dev
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class ActionIdFieldInfoAttribute : Attribute
	{
		public string categoryName { get; set; }

		public string friendlyName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class PlayerIdFieldInfoAttribute : Attribute
	{
		public string friendlyName { get; set; }
	}
}
