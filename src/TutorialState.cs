using UnityEngine;

public enum TutorialState
{
    None,
    Intro,
    Race,
    Complete,

    // Other spellings the menu uses for a slot whose game has not been started yet.
    NotStarted = None,
    Done = None
}
