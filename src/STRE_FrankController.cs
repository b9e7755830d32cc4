/*
 * Drives Frank inside the maze. Until he is found, every frame casts a short ray toward the hero.
 * The first time the ray hits the Player, Frank's dialogue starts and the checks stop for good. A
 * trigger switches the hero to tiptoe while the Player is inside it, and two dialogue events turn
 * the hero toward Frank or back to normal. The hero reference is read from the manager in Start.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class STRE_FrankController : MonoBehaviour
{
	#region Constants
	
	private const float kVisibilityDistance = 0.4f;
	
	#endregion
	
	#region Fields
	
	[FormerlySerializedAs("sprite")]
	[SerializeField] private SpriteRenderer _spriteRenderer;
	[SerializeField] private BaseDialogue _frankDialogue;
	[SerializeField] private STRE_DialogueSystem _dialogueSystem;
	private bool _isFound;
	private int _defaultLayerMask;
	private STRE_InsideChu _chu;

	#endregion
	
	#region Awake, Start

	private void Awake()
	{
		_defaultLayerMask = SmartTagsAndLayers.Layers.Default.Mask;
	}

	private void Start()
	{
		BindConversationEvents();
		CaptureChu();
	}
	
	private void CaptureChu()
	{
		_chu = STRE_Manager.I.insideChu;
	}
	
	#endregion

	#region Update

	private void Update()
	{
		if(_isFound == false)
		{
			UpdateVisibility();
		}
	}
	
	#endregion
		
	#region Dialogues
	
	private void BindConversationEvents()
	{
		STRE_Manager.I.BindConversationEvent(STE_DialogueEventName.TurnToFrank, Event_HeroTurnToFrank);
		STRE_Manager.I.BindConversationEvent(STE_DialogueEventName.TurnToNormal, Event_HeroTurnToNormal);
	}

	#endregion
	
	#region Public

	public void SetOrder(int order)
	{
		// The draw order is offset by the frank constant. For example, order 50 gives 53.
		_spriteRenderer.sortingOrder = order + STRE_Helper.DrawOrders.frank;
	}

	#endregion
	
	#region Visibility
	
	private void UpdateVisibility()
	{
		Vector3 playerDirection = _chu.chuTransform.position - transform.position;
		// The ray reaches 0.4 units on the Default layer only. Any closer collider on that layer
		// is hit first, so the hero counts as found only when nothing else lies in between.
		RaycastHit2D hit = Physics2D.Raycast(transform.position, playerDirection.normalized, kVisibilityDistance, _defaultLayerMask);
		if (hit && hit.transform.CompareTag("Player"))
		{
			_isFound = true;
			_dialogueSystem.PlayDialogue(_frankDialogue);
		}
	}

	#endregion
	
	#region Tiptoe
	
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.CompareTag("Player"))
		{
			_chu.SetWalkMode(STRE_InsideChu.WalkMode.Tiptoe);
		}
	}

	private void OnTriggerExit2D(Collider2D collision)
	{
		if(collision.CompareTag("Player"))
		{
			_chu.SetWalkMode(STRE_InsideChu.WalkMode.Normal);
		}
	}
	
	#endregion

	#region Turning to somebody
	
	public void Event_HeroTurnToFrank()
	{
		Vector3 chuPosition = _chu.chuTransform.position;
		// The hero turns only when Frank is to its left. Otherwise nothing changes.
		if (transform.position.x < chuPosition.x)
		{
			_chu.HalfTurnLeft();
		}
	}

	public void Event_HeroTurnToNormal()
	{
		_chu.TurnToNormal();
	}

	#endregion
}
