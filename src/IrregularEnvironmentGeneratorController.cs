/*
 * Switches irregular spawning on and off for every listed generator on a timed schedule. Each Tack
 * at or past the next moment flips the flag, pushes it to all generators and schedules the next
 * flip. The next flip comes at moment plus a random length from the current group's next period
 * range. Because the flag starts false and the next moment starts at float.MinValue, the first
 * Tack turns irregulars on.
 */
using UnityEngine;

public class IrregularEnvironmentGeneratorController : TickableGenerator
{
	[SerializeField]
	private IrregularEnvironmentGeneratorList			_irregularGenerators;
	[SerializeField]
	private IrregularityPreset							_preset;

	//
	// data
	//

	private int											_periodIndex				= -1;
	private float										_nextMoment					= float.MinValue;
	private bool										_canSpawnIrregulars			= false;

	private IrregularityPreset.PeriodGroup				_currentGroup;

	//
	// props
	//

	protected override float							momentOffset
	{
		get
		{
			return 0f;
		}
	}



	private void			Start()
	{
	}



	/// <summary>
	/// This sets the generators directly and leaves the controller's own flag alone, so the next
	/// scheduled flip still starts from that flag.
	/// </summary>
	public void				ForceGeneratorsState(bool canSpawn)
	{
		var						generators = _irregularGenerators.list;
		for (int i = 0, iLength = generators.Length; i < iLength; i++)
		{
			generators[i].canSpawnIrregulars = canSpawn;
		}
	}

	protected override void	Tack(float moment)
	{
		if (!enabled)				{ return; }

		if (_preset.isEmpty)		{ return; }

		if (moment >= _nextMoment)
		{
			_canSpawnIrregulars = !_canSpawnIrregulars;
			UpdateGeneratorsState();
			UpdateNextMoment(moment);
		}
	}

	private void			UpdateGeneratorsState()
	{
		ForceGeneratorsState(_canSpawnIrregulars);
	}

	private void			UpdateNextMoment(float moment)
	{
		// After a group's last period, the group is cleared and a random group is taken at the
		// next flip. If the preset returns null, the next moment stays where it was, so the
		// following Tack flips again. For example, with periods [2..4, 1..1] at moment 10 the flag
		// turns on until about 13, turns off until 14, and then a new group starts. A group with
		// no periods also leaves the next moment unchanged.
		if (null == _currentGroup)
		{
			_currentGroup = _preset.randomGroup;
			if (null == _currentGroup)
			{
				return;
			}
			_periodIndex = 0;
		}

		FloatRange[]		periods = _currentGroup.periods;
		int					periodsCount = periods.Length;

		if (periodsCount > 0)
		{
			float			randomPeriod = RangeExt.Random(periods[_periodIndex]);
			_nextMoment = moment + randomPeriod;
			_periodIndex++;

			if (_periodIndex >= periodsCount)
			{
				_currentGroup = null;
			}
		}
	}

}
