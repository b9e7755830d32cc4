/*
 * A yield instruction that finishes once any modificator reports a use, and records the name of
 * the last one.
 */
using UnityEngine;

namespace Race
{
	public class WaitAnyModificatorUse : CustomYieldInstruction, System.IDisposable
	{
		private bool _isUsed;

		private ModificatorName _lastModificatorName;

		public ModificatorName lastModificatorName { get { return _lastModificatorName; } }

		public WaitAnyModificatorUse()
		{
			// The static handler is added on construction, so only uses after that count, and
			// Dispose must remove it.
			BaseModificator.onAnyUse += OnModificatorUse;
		}

		public void Dispose()
		{
			BaseModificator.onAnyUse -= OnModificatorUse;
		}

		private void OnModificatorUse(ModificatorName name)
		{
			_isUsed = true;
			_lastModificatorName = name;
		}

		/// <summary>
		/// Once any use is seen, waiting stays finished for good.
		/// </summary>
		public override bool keepWaiting { get { return !_isUsed; } }
	}
}
