/*
 * Receives animation events by method name; the step event plays the step sound, and the look and
 * turn events do nothing.
 */
using UnityEngine;

public class REV_ChuStepAnimationEventHandler : MonoBehaviour {

    [SerializeField] BaseAudioClipPlayer _stepsPlayer;

    void AnimEvent_PlayStepSound()
    {
        _stepsPlayer.Play();
    }

    void AnimEvent_OnLook()
    { 

    }

    void AnimEvent_OnTurnIdle()
    {
        
    }
}
