/*
 * Base component that holds an animator, a dialogue player and a speaker, lets subclasses register
 * that speaker with the player, and can hide its own object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DALRITRO;

namespace DALRITRO.Landings
{
    public class RML_WitchDoctorBase : MonoBehaviour
    {
        [SerializeField] protected Animator _animator;

        [SerializeField] protected BaseDialoguePlayer _player;
        [SerializeField] protected Speaker _speaker;

		public void Disable ()
		{
            gameObject.SetActive(false);
		}

		/// <summary>
		/// Runs the player's Init before adding the speaker, so each call repeats that setup.
		/// </summary>
		protected void AddSpeaker ()
		{
            _player.Init();
			_player.AddSpeaker(_speaker);
		}
    }
}
