using System;
using System.Collections;
using System.Threading.Tasks;

namespace DALRITRO.Utilities
{
	/// <summary>
	/// Runs a job on a worker thread while a coroutine waits for it, then reports back on the main
	/// thread.
	/// </summary>
	public static class ThreadCoroutine
	{
		/// <summary>
		/// jobAction runs on a worker thread. When it returns true, fromJobAction runs on the main
		/// thread; when it returns false or throws, postFromJobAction runs instead. The job must
		/// not touch engine objects.
		/// </summary>
		public static IEnumerator Coroutine(Func<bool> jobAction, Action fromJobAction, Action postFromJobAction)
		{
			Task<bool> task = Task.Run(jobAction);
			while (!task.IsCompleted)
			{
				yield return null;
			}

			if (task.Status == TaskStatus.RanToCompletion && task.Result)
			{
				if (null != fromJobAction)
				{
					fromJobAction();
				}
			}
			else if (null != postFromJobAction)
			{
				postFromJobAction();
			}
		}
	}
}
