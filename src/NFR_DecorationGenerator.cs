/// <summary>
/// Spawns a decoration once the moment reaches _nextMoment. A Keep result moves the target to the
/// current moment so the next tick retries with a fresh pick, and any other result stops this
/// generator for good.
/// </summary>
public class NFR_DecorationGenerator : DecorationGenerator
{
    bool _isDone;

    protected override void Tack(float moment)
    {
        if (enabled && _canGenerate && !_isDone && moment >= _nextMoment)
        {
            int id = NextData();

            if (Spawn(id, _nextMoment) != SpawnState.Keep)
            {
                _isDone = true;
            }
            else
            {
                _nextMoment = moment;
            }
        }
    }
}
