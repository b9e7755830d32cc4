/*
 * Defines the base for components that offer dialogues to a shared dialogue manager, plus a
 * serializable wrapper for the pet dialogue state enum. The manager calls Init once to attach
 * itself, and Unlock and Lock gate the server afterwards. Subclasses fill in the virtual hooks.
 * Lock releases whatever the server holds before running its own hook, and Lock and Unlock each
 * act only when the state actually changes.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public abstract class LND_BaseDialogueServer : MonoBehaviour
	{
		protected bool _isUnlocked;
		protected LND_DialogueManager _owner;

		public abstract bool isMaster { get; }

		public abstract BaseDialogue GetDialogue();

		/// <summary>
		/// False before Init has set _owner.
		/// </summary>
		public bool isBusy => null != _owner && _owner.IsBusy(this);
		/// <summary>
		/// These read _owner without a null check, so they may only be used after Init.
		/// </summary>
		protected bool isLeftClueShown => (null != _owner.clue.left) && _owner.clue.left.isShown;
		protected bool isRightClueShown => (null != _owner.clue.right) && _owner.clue.right.isShown;

		public virtual void Release() { }
		public virtual void OnDialogueFinished() { }
		/// <summary>
		/// Only a dialogue started by a master server makes this server let go by default;
		/// subclasses can widen this.
		/// </summary>
		public virtual void OnAnotherServerDialogueStart(bool byMasterServer)
		{
			if (byMasterServer)
			{
				Release();
			}
		}
    
		protected virtual void InitInternal() { }
		protected virtual void LockInternal() { }
		protected virtual void UnlockInternal() { }
    
		protected virtual void Subscribe() { }
		protected virtual void Unsubscribe() { }

		protected void OnDestroy()
		{
			Unsubscribe();
		}

		public void Init(LND_DialogueManager owner)
		{
			_owner = owner;
			
			InitInternal();
			// Subscribe runs after InitInternal, so subclass state set up there exists before any
			// event handler can fire.
			Subscribe();
		}
	
		public void Lock()
		{
			if (_isUnlocked)
			{
				// Release runs before the subclass lock hook, so anything the server shows is
				// hidden while it is still marked unlocked.
				Release();
				LockInternal();
                _isUnlocked = false;
			}
		}

		public void Unlock()
		{
            if (!_isUnlocked)
            {
                UnlockInternal();
                _isUnlocked = true;
            }
		}

		/// <summary>
		/// Converts to true when the reference compares unequal to null.
		/// </summary>
		public static explicit operator bool (LND_BaseDialogueServer server) => null != server;
	}

	[System.Serializable]
	public class LND_PetDialogueStateStableEnum : StableEnum<LND_PetDialogueState>
	{
		/// <summary>
		/// Each conversion wraps the raw state in a new wrapper instance.
		/// </summary>
		public static implicit operator LND_PetDialogueStateStableEnum (LND_PetDialogueState value)
			=> new LND_PetDialogueStateStableEnum {_value = value};
	}
	
}
