/*
 * Opens a two-button choice popup when the mummy dialogue proposes TV, a game, or a shortened
 * game, and reports the player's pick through a static event. Each proposal opens with a container
 * and its own pair of left and right handlers. Each handler closes the popup and then raises the
 * matching answer. Leaving the challenge also closes the popup, without raising an answer.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Events;

public class DDE_ChoicePopup : BaseChoicePopup
{
    /// <summary>
    /// Static, so listeners receive answers from any instance. Each button press raises exactly one
    /// answer value.
    /// </summary>
    public static event Action<DDE_ChoiseAnswer> choisePopupAnswered; 
    
    [SerializeField] private ChoisePopupContainer _playGameContainer;
    [SerializeField] private ChoisePopupContainer _watchTVContainer;

    public override void Init() 
    {
        Subscribe();
        BindConversationEvents();
    }

    private void Subscribe()
    {
        DDE_Manager.I.onChallengeLeft += OnLeaveChallenge;
    }

    private void OnDestroy()
    {
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.onChallengeLeft -= OnLeaveChallenge;
        }
    }

    private void OnLeaveChallenge()
    {
        Close();
    }
    private void BindConversationEvents()
    {
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.MummyProposeTv, OnProposeTv);
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.MummyProposeGame, OnProposeGame);
        DDE_Manager.I.BindDialogueEventOnPrimary(DDE_DialogueEventName.MummyProposeGameCut, OnProposeGameCut);
    }

    /// <summary>
    /// Applies the base open or closed state first, then mirrors the same flag onto the buttons.
    /// </summary>
    protected override void SetState(bool isOpen)
    {
        base.SetState(isOpen);

        SetButtonsState(isOpen);
    }

    public void OnProposeTv()
    {
        Open(_watchTVContainer, OnWatchTVLeftButtonPress, OnWatchTVRightButtonPress);
    }

    public void OnProposeGame()
    {
        Open(_playGameContainer, OnPlayGameLeftButtonPress, OnPlayGameRightButtonPress);
    }

    public void OnProposeGameCut()
    {
        // Reuses the game container, but its handlers report the GameCut answers instead of the
        // Game ones.
        Open(_playGameContainer, OnPlayGameCutLeftButtonPress, OnPlayGameCutRightButtonPress);
    }

    public void OnPlayGameLeftButtonPress()
    {
        // Closes before raising the answer, so listeners see the popup already closed.
        Close();
        choisePopupAnswered.InvokeSafe(DDE_ChoiseAnswer.AcceptGame);
    }

    public void OnPlayGameRightButtonPress()
    {
        Close();
        choisePopupAnswered.InvokeSafe(DDE_ChoiseAnswer.DeclineGame);
    }

    public void OnPlayGameCutLeftButtonPress()
    {
        Close();
        choisePopupAnswered.InvokeSafe(DDE_ChoiseAnswer.AcceptGameCut);
    }

    public void OnPlayGameCutRightButtonPress()
    {
        Close();
        choisePopupAnswered.InvokeSafe(DDE_ChoiseAnswer.DeclineGameCut);
    }

    public void OnWatchTVLeftButtonPress()
    {
        Close();
        choisePopupAnswered.InvokeSafe(DDE_ChoiseAnswer.AcceptTv);
    }

    public void OnWatchTVRightButtonPress()
    {
        Close();
        choisePopupAnswered.InvokeSafe(DDE_ChoiseAnswer.DeclineTv);
    }

    /// <summary>
    /// Left empty because answers come from the per-proposal handlers passed to Open.
    /// </summary>
    protected override void OnLeftButtonPress()
    {
    }

    protected override void OnRightButtonPress()
    {
    }
}
