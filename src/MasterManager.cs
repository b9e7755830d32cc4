/*
 * Runs the master scene's startup. InitInternal calls TimeManager.I.Set(1.0f) and creates the bug
 * reporter. StartInternal hides the master menu at once and starts LaunchCoroutine. That coroutine
 * runs the hardware benchmark, waits on it, and runs the title only when the consistency check
 * passes.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

using TitleScreenController = MasterManagerInternal.TitleScreenController;
using ConsistencyController = MasterManagerInternal.ConsistencyController;
using HardwareBenchmark = MasterManagerInternal.HardwareBenchmark;

[AddComponentMenu("Scripts/Managers/Master Manager")]
public class MasterManager : BaseSceneManager<MasterManager>
{
	[Header("Master spec.")]

#pragma warning disable CS0649

	[SerializeField]
	TitleScreenController _titleController;

	[SerializeField]
	ConsistencyController _consistencyController;

	[SerializeField]
	HardwareBenchmark _hardwareBenchmark;

#pragma warning restore CS0649

	protected override void InitInternal()
	{
		base.InitInternal();
		TimeManager.I.Set(1.0f);
		BugReportManager.CreateReporter();
	}

	protected override void StartInternal()
	{
		base.StartInternal();
		MasterMenu.I.Hide(0.0f, false);
		StartCoroutine(LaunchCoroutine());
	}

	public void RerunTitle()
	{
		// Reruns the title with reset mode None, where the first launch uses Auto.
		_titleController.Run(MasterMenuResetMode.None, true);
	}

	IEnumerator LaunchCoroutine()
	{
		_hardwareBenchmark.Run();
		yield return _hardwareBenchmark.wait;

		if (_consistencyController.Check())
		{
			_titleController.Run(MasterMenuResetMode.Auto, true);
		}
	}
}
