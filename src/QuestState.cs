using UnityEngine;

public enum QuestState
{
    //if player didnt open it yet
    Locked,
    //when players opens the quest but not taking
    //a part in it
    Unlocked,
    //when player opens the quest and also starts performing
    //this opening during the race session
    Active,
    //when quest has been performed
    Completed
}
