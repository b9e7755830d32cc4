/*
 * An obstacle generator that allows _limit counted spawns (4 by default) and disables itself when
 * that count is reached.
 */
using UnityEngine;

public class WFE_ObstacleGenerator : ObstacleGenerator
{
    [SerializeField]
    private int     _limit  = 4;

    private int _generatedCount = 0;

    public int limit => _limit;

    protected override bool _canGenerate => _generatedCount < _limit && _configs.Length > 0;

    protected override SpawnState Spawn(int id, float moment)
    {
        var state = base.Spawn(id, moment);

        // Only spawns reporting NotEnoughArea are counted; with a limit of 4, the fourth such
        // result disables the generator.
        if (SpawnState.NotEnoughArea == state)
        {
            _generatedCount++;

            if (_generatedCount >= _limit)
            {
                enabled = false;
            }
        }

        return state;
    }
}
