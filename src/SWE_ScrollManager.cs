/*
 * When a Bossanova outro starts with a win, reveals the assigned scrolls one after another from a
 * coroutine. The static event is subscribed in Awake and removed in OnDestroy, so a destroyed
 * manager is not called.
 */
using System.Collections;
using UnityEngine;

public class SWE_ScrollManager : MonoBehaviour
{
	private const float kScrollRevealDelay = 0.01f;

	[SerializeField]
	private SWE_Scroll[] _scrolls = default;

	private void Awake()
	{
		SWE_Bossanova.onBossanovaOutroStarted += OnBossanovaOutroStarted;
	}

	private void OnDestroy()
	{
		SWE_Bossanova.onBossanovaOutroStarted -= OnBossanovaOutroStarted;
	}

	private IEnumerator RevealCoroutine()
	{
		for(int i = 0; i < _scrolls.Length; i++)
		{
			_scrolls[i].Reveal();
			// The wait also follows the last scroll, and each reveal starts at least one frame
			// after the one before.
			yield return new WaitForSeconds(kScrollRevealDelay);
		}
	}

	#region EVENTS

	private void OnBossanovaOutroStarted(bool isWin)
	{
		if(isWin) StartCoroutine(RevealCoroutine());
	}

	#endregion
}
