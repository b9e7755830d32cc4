/*
 * Drives a two-door fridge as a four-state machine. Door clicks arrive through ClickOnFridgePart
 * as an open or close action for the top or bottom door. Each transition plays the animator state
 * that matches the doors left open and records the new state. It then sets an open or close clip
 * on the audio source and calls PlayObjectSound.
 */
using System;
using BitStrap;
using UnityEngine;

public class DDE_Fridge : DDE_SearchableObject
{
    private static readonly int kOpenTopAnimHash = Animator.StringToHash("fridge_open_top");
    private static readonly int kOpenBotAnimHash = Animator.StringToHash("fridge_open_bot");
    private static readonly int kOpenAllAnimHash = Animator.StringToHash("fridge_open_all");
    private static readonly int kClosedAnimHash = Animator.StringToHash("fridge_closed");
    [SerializeField]
    private AudioClip _openClip;
    [SerializeField]
    private AudioClip _closeClip;
    /// <summary>
    /// Starts at Closed, the enum's first value.
    /// </summary>
    private State _fridgeState;

    public void ClickOnFridgePart(Action interaction)
    {
        // None matches no case, so it changes nothing and plays no sound.
        switch(interaction)
        {
            case Action.TopOpen:
                TopOpen();
                break;
            case Action.BotOpen:
                BotOpen();
                break;
            case Action.TopClose:
                TopClose();
                break;
            case Action.BotClose:
                BotClose();
                break;
        }
    } 

    private void TopOpen()
    {
        // Example: from Closed, TopOpen plays fridge_open_top and gives OpenTop; a later BotOpen
        // plays fridge_open_all and gives OpenAll. A request that matches no case, such as TopOpen
        // while OpenTop, leaves the state unchanged but still plays the open sound.
        switch(_fridgeState)
        {
            case State.Closed:
                _animator.Play(kOpenTopAnimHash);
                _fridgeState = State.OpenTop;
                break;
            case State.OpenBot:
                _animator.Play(kOpenAllAnimHash);
                _fridgeState = State.OpenAll;
                break;
        }
        PlayOpenSound();
    }

    private void BotOpen()
    {
        switch(_fridgeState)
        {
            case State.Closed:
                _animator.Play(kOpenBotAnimHash);
                _fridgeState = State.OpenBot;
                break;
            case State.OpenTop:
                _animator.Play(kOpenAllAnimHash);
                _fridgeState = State.OpenAll;
                break;
        }
        PlayOpenSound();
    }

    private void TopClose()
    {
        // Closing one door from OpenAll plays the animation for the door still open: here
        // fridge_open_bot, with state OpenBot.
        switch(_fridgeState)
        {
            case State.OpenTop:
                _animator.Play(kClosedAnimHash);
                _fridgeState = State.Closed;
                break;
            case State.OpenAll:
                _animator.Play(kOpenBotAnimHash);
                _fridgeState = State.OpenBot;
                break;
        }
        PlayCloseSound();
    }

    private void BotClose()
    {
        switch(_fridgeState)
        {
            case State.OpenBot:
                _animator.Play(kClosedAnimHash);
                _fridgeState = State.Closed;
                break;
            case State.OpenAll:
                _animator.Play(kOpenTopAnimHash);
                _fridgeState = State.OpenTop;
                break;
        }
        PlayCloseSound();
    }

    [Button]
    private void PlayOpenSound()
    {
        // The clip is assigned before PlayObjectSound is called, so the audio source already holds
        // the open clip at that point.
        _audioSource.clip = _openClip;
        PlayObjectSound();
    }

    [Button]
    private void PlayCloseSound()
    {
        _audioSource.clip = _closeClip;
        PlayObjectSound();
    }

    public enum Action { None, TopOpen, BotOpen, TopClose, BotClose, }

    private enum State
    {
        Closed, OpenTop, OpenBot, OpenAll
    }
}
