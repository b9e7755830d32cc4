/*
 * Shows or hides its GameObject by co-op state. On wake it resolves the configured player setting
 * and subscribes to state changes only when the setting resolves to a player. It then applies the
 * current state once, using TipHelper.Compare of the setting against the state.
 */
using UnityEngine;

public class CoopStateDependentGameObject : MonoBehaviour
{
	[SerializeField]
	protected TipPlayerName _inputPlayer = TipPlayerName.Auto;



	private GameObject _gameObject;
	private InputPlayer.Name? _inputPlayerName;


	
	private void Awake ()
	{
		Init ();
		Subscribe ();
		PresetState ();
	}

	private void OnDestroy ()
	{
		Unsubscribe ();
	}




	private void Init ()
	{
		_gameObject = gameObject;
		_inputPlayerName = TipHelper.Convert (_inputPlayer);
	}


	private void Subscribe ()
	{
		// With no resolved player nothing is subscribed, but PresetState still sets visibility
		// once from the current state.
		if (_inputPlayerName.HasValue == false) {
			return;
		}


		CoopManager.I.onStateChanged += OnCoopStateChanged;
	}

	private void Unsubscribe ()
	{
		if (CoopManager.isDestroyed) {
			return;
		}


		CoopManager.I.onStateChanged -= OnCoopStateChanged;
	}


	private void PresetState ()
	{
		OnCoopStateChanged (CoopManager.I.state);
	}

	private void OnCoopStateChanged (CoopState state)
	{
		bool isActive = TipHelper.Compare (_inputPlayer, state);


		_gameObject.SetActive (isActive);
	}
}
