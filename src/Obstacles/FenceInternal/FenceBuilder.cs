/*
 * Lays out a fence along the generated ground surface. Init caches the preset and the race's
 * surface path generator, then pre-fills stake and lath pools sized from the preset's longest
 * length. Build spreads stakes evenly over the requested length, sinking each one into the
 * surface. It then joins groups of stakes with laths that alternate between bottom and top
 * heights. Recycle pushes every placed part back to its pool and empties the tracking lists, so
 * Build can run again for the next fence.
 */
using System.Collections.Generic;

using DALRITRO.Utilities;

using UnityEngine;

namespace Obstacles.FenceInternal
{

public class FenceBuilder : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private FenceStake _stakePrefab = null;
	[SerializeField]
	private FenceLath _lathPrefab = null;

	private Transform _transform = null;
	private FenceObstaclePreset _preset = null;
	private BasePathGenerator _surfacePathGenerator = null;
	private ComponentPool<FenceStake> _stakePool = null;
	private ComponentPool<FenceLath> _lathPool = null;
	private List<FenceStake> _stakes = null;
	private List<FenceLath> _laths = null;
	#endregion


	#region Methods	
	public void Init(FenceObstaclePreset preset)
	{
		_preset = preset;
        _transform = transform;
		_surfacePathGenerator = UnitySemiSingleton<BaseRaceManager>.I.worldBuilder.surfacePathGenerator;
		InitPools();
	}

	public void Recycle()
	{
		for (int i = 0, count = _stakes.Count; i < count; ++i)
			_stakes[i].PushToPool();
		
		_stakes.ClearIfNotEmpty();

        for (int i = 0, count = _laths.Count; i < count; ++i)
			_laths[i].PushToPool();

		_laths.ClearIfNotEmpty();
	}

    public void Build(float length)
	{
        float gap = _preset.stakeGap;
		int stakeLathRatio = _preset.stakeLathRatio;
        // The stake count is rounded up to a multiple of the ratio plus one, so laths always land
        // on stakes. For example, length 10, gap 1.5 and ratio 2 give ceil(3.33) = 4, so 4*2+1 = 9
        // stakes and a gap of 10/8.
        int stakeCount = Mathf.CeilToInt( length / gap / stakeLathRatio ) * stakeLathRatio + 1;
		// Dividing the length over stakeCount - 1 spans puts the last stake exactly at the end of
		// the fence.
		gap = length / (stakeCount - 1);

        Vector2 point = _transform.position;

        for (int i = 0; i < stakeCount; ++i)
        {
            // A false result from Pop leads to Init with the preset, the same setup InitPools
            // gives the pre-created stakes.
            if (!_stakePool.Pop(out var stake))
                stake.Init(_preset);

            _stakes.Add(stake);
            
            // SampleDeep updates the point from the surface path at its x before the random dig
            // lowers it.
            _surfacePathGenerator.SampleDeep(ref point, true);

            float dig = _preset.stakeDigRange.Random();
            float angle = _preset.stakeAngleRange.Random();
            point.y -= dig;
            stake.OnSpawn(point, angle);
            
            point.x += gap;
        }

        bool isTop = false;

        // Laths start on every ratio-th stake. With 9 stakes and ratio 2 they start at stakes 0,
        // 2, 4 and 6, each reaching the stake two further on, with heights alternating bottom,
        // top, bottom, top.
        for (int i = 0; i < stakeCount - 1; i += stakeLathRatio)
        {
            var lath = _lathPool.Pop();
            _laths.Add(lath);

            float offset = isTop ? _preset.lathTopHeight : _preset.lathBottomHeight;
			isTop = !isTop;

			int j = Mathf.Min(i + stakeLathRatio, stakeCount - 1);
            var rightStake = _stakes[j];
            var leftStake = _stakes[i];

			if (leftStake != rightStake)
			{
				lath.OnSpawn(leftStake, rightStake, offset);
				// Only the left stake holds the lath, so only a throw of that stake crashes it.
				leftStake.AttachLath(lath);
			}
        }
    }

    private void InitPools()
    {
        var gap = _preset.stakeGap;
        int maxStakeCount = Mathf.CeilToInt(_preset.lengthRange.max / gap) + 1;
        _stakes = new List<FenceStake>(maxStakeCount);
        _stakePool = new ComponentPool<FenceStake>(maxStakeCount, _stakePrefab, transform);

        foreach (var stake in _stakePool.list)
            stake.Init(_preset);

        int stakeLathRatio = _preset.stakeLathRatio;
		// maxStakeCount / stakeLathRatio is integer division and truncates before CeilToInt; 8
		// stakes at ratio 2 give 4 + 1 = 5 laths.
		int maxLathCount = Mathf.CeilToInt(maxStakeCount / stakeLathRatio) + 1;
		_laths = new List<FenceLath>(maxLathCount);
		_lathPool = new ComponentPool<FenceLath>(maxLathCount, _lathPrefab, transform);

        foreach (var lath in _lathPool.list)
            lath.Init(_preset);
    }
    #endregion
}

}
