// Stand-in for the performance overlay's manager: module states and the audio listener are kept; nothing is measured or drawn.
using UnityEngine;

namespace Tayx.Graphy
{
	public class GraphyManager : MonoBehaviour
	{
		/// <summary>
		/// How much of a module is shown: the full graph, its text only, or nothing.
		/// </summary>
		public enum ModuleState
		{
			FULL,
			TEXT,
			OFF
		}

		/// <summary>
		/// The screen corner a module sits in.
		/// </summary>
		public enum ModulePosition
		{
			TOP_RIGHT,
			TOP_LEFT,
			BOTTOM_RIGHT,
			BOTTOM_LEFT
		}

		public ModuleState FpsModuleState { get; set; }

		public ModuleState RamModuleState { get; set; }

		public ModuleState AudioModuleState { get; set; }

		public ModuleState AdvancedModuleState { get; set; }

		/// <summary>
		/// The listener the audio module would read.
		/// </summary>
		public AudioListener AudioListener { get; set; }

		/// <summary>
		/// Hides the whole overlay: every module is turned off.
		/// </summary>
		public void Disable()
		{
			this.FpsModuleState = ModuleState.OFF;
			this.RamModuleState = ModuleState.OFF;
			this.AudioModuleState = ModuleState.OFF;
			this.AdvancedModuleState = ModuleState.OFF;
		}
	}
}
