using UnityEngine;

namespace Benchmarks
{
	/// <summary>
	/// Component that runs its timing test once when the scene starts.
	/// </summary>
	public abstract class BaseBenchmark : MonoBehaviour
	{
		protected abstract void Test();

		protected virtual void Start()
		{
			this.Test();
		}
	}
}
