// Stand-in for the inspector helper library's [Button] attribute: marks a method as an inspector button; nothing calls it.
using System;

namespace BitStrap
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ButtonAttribute : Attribute
	{
		public ButtonAttribute()
			: this(ExecutionMode.EditorAndRuntime)
		{
		}

		public ButtonAttribute(ExecutionMode executionMode)
			: this(null, executionMode)
		{
		}

		public ButtonAttribute(string label, ExecutionMode executionMode)
		{
			this.label = label;
			this.executionMode = executionMode;
		}

		/// <summary>
		/// The button's text; null shows the method's name.
		/// </summary>
		public string label { get; }

		/// <summary>
		/// When the button may be pressed.
		/// </summary>
		public ExecutionMode executionMode { get; }
	}
}
