/*
 * Floor pressure plate that plays stone-head dialogues in sequence. Each time the player enters,
 * the button shows pressed, the next dialogue plays and a random stone sound plays. Leaving raises
 * the button again. After the last dialogue the collider is disabled and the button stays pressed
 * for good.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;
using Debug = UnityEngine.Debug;
using BitStrap;
using Random = UnityEngine.Random;


public class STRE_MazeTrigger : MonoBehaviour
{
    [SerializeField] private SpriteRenderer button;
    [SerializeField] private Sprite upStateSprite;
    [SerializeField] private Sprite downStateSprite;

    [SerializeField] private STRE_StoneHeadTriggersHelper _dialogues;
    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private RandomAudioClipContainer _soundsContainer;

    private STRE_DialogueSystem _dialogueSystem;
    private BaseDialogue[] _dialoguesArray;
    private Collider2D trigger;
    
    private int _phraseIndex;
    private bool _isDisabled;

    private void Awake()
    {
        CaptureTrigger();
        CaptureDialogueArray();
    }

    private void Start()
    {
        _dialogueSystem = STRE_Manager.I.dialogueSystem;
    }

    private void CaptureDialogueArray()
    {
        var dialogueContainer = _dialogues.GetDialogueContainer();
        _dialoguesArray = dialogueContainer.array;
    }

    private void CaptureTrigger()
    {
        trigger = GetComponent<Collider2D>();
    }

    /// <summary>
    /// The button draws two orders above the tile order it is given.
    /// </summary>
    public void SetOrder(int order) {
        button.sortingOrder = order + 2;
    }

    /// <summary>
    /// The index advances once per entry. With three dialogues, the third entry plays index 2,
    /// moves the index to 3 and disables the trigger, so the array is not read past its end.
    /// </summary>
    private void PlayDialogue()
    {
        var dialogue = _dialoguesArray[_phraseIndex];
        _dialogueSystem.PlayDialogue(dialogue);

        _phraseIndex++;

        if (_phraseIndex >= _dialoguesArray.Length)
        {
            DisableTrigger();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;
        
        UpdateButtonSprite(isPressed: true);
        PlayDialogue();
        PlayStoneSound();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Once disabled, exits are ignored, so the button is not raised again and no sound plays.
        if (_isDisabled)
            return;
        
        if (!collision.CompareTag("Player"))
            return;
        
        UpdateButtonSprite(isPressed: false);
        PlayStoneSound();
    }

    private void PlayStoneSound()
    {
        _audioSource.clip = _soundsContainer.randomClip;
        _audioSource.Play();
    }

    private void DisableTrigger()
    {
        _isDisabled = true;
        trigger.enabled = false;
        UpdateButtonSprite(true);
    }

    private void UpdateButtonSprite(bool isPressed)
    {
        button.sprite = isPressed ? downStateSprite : upStateSprite;
    }
}
