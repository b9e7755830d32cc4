using UnityEngine;

/// <summary>
/// Six dialogue events: control lock and unlock, turning, challenge outcome.
/// </summary>
public enum STE_DialogueEventName
{
    LockHeroControl,
    UnlockHeroControl,
    TurnToFrank,
    TurnToNormal,
    ChallengeFail,
    ChallengeSuccess,
}
