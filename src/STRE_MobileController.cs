/*
 * Collects d-pad holds into an integer direction and deactivates itself off mobile. Each release
 * zeroes its whole axis, so letting go of Up while Down is still held leaves y at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;
using SC.Math;

public class STRE_MobileController : MonoBehaviour 
{
	const float fadeDuration = 0.5f;
	
	[SerializeField]
	VirtualDPad dPad = default;

	[HideInInspector]
	public Vector2i direction = default;
	Selectable[] buttons = default;

	void Awake()
	{
		Init();
	}

	void OnEnable()
	{
		dPad.enabled = true;
	}

	void OnDisable()
	{
		dPad.Hide();
	}
	
	public void OnUpHeld(bool isBeingHeld)
	{
		direction.y = isBeingHeld ? 1 : 0;
	}

	public void OnDownHeld(bool isBeingHeld)
	{
		direction.y = isBeingHeld ? -1 : 0;
	}

	public void OnLeftHeld(bool isBeingHeld)
	{
		direction.x = isBeingHeld ? -1 : 0;
	}

	public void OnRightHeld(bool isBeingHeld)
	{
		direction.x = isBeingHeld ? 1 : 0;
	}

	void Init()
	{
		if (!ApplicationUtility.isMobile)
			gameObject.SetActive(false);
	}
}
