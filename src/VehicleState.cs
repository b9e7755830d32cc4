using UnityEngine;


public enum VehicleState
{
    Normal,
    // Other names callers use for the normal riding state.
    Running = Normal,
    Alive = Normal,
    Initial = Normal,
    Crashed,
    Crashed_Alive,
    //Race.
    RolledBack,
    AlmostStuck,
    Stuck,
    Fallen,
    Landed,
    Parachuting,
    Hovering,
    InAir,
    // Other names callers use for the crashed state.
    Crash = Crashed,
    Collided = Crashed,
    // Quests spawn only while the vehicle is driving normally.
    Driving = Normal,
    // Pets read every state from this one on (any state but Normal) as the end of their work.
    PerformingFinalTurn = Crashed,
    Finish = InAir + 1,
    Start,
    Incar,
    Leave,
    Passive,
    None,
    Random,
    Raced,
    Leaving,
    Happy,
    DullCollided,
    GoalReached,
    TimeIsOver,
    FinishReached,
    FellInWater,
    Boosting,
    Dead,
    Idle,
    Passing,
    Drifting,
    Won,
    Lost,
    BossWinFinalFly,
    BossWinFinished,
    PassBy
}
