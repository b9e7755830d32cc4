using UnityEngine;

public enum TutorialState
{
    None,
    Intro,
    Race,
    Complete
}
