/*
 * Offers a random concert dialogue after a random wait. The first GetDialogue call in Idle starts
 * a coroutine that sets Delay, waits a time drawn from kDelayRange (built from 10 and 13 seconds)
 * and then sets Ready. The next call returns a random dialogue and moves to Going, where it stays
 * until OnDialogueFinished returns it to Idle.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_ConcertDialogueServer : LND_BaseDialogueServer
    {
        private enum State
        {
            Idle,
            Delay,
            Ready,
            Going
        }

        [SerializeField] private BaseDialogue[] _dialogues;

        private State _state;
        private BaseDialogue _dialogue;
        private Coroutine _idleCoroutine;
        private readonly FloatRange kDelayRange = new FloatRange(10.0f, 13.0f);


        public override bool isMaster => false;


        protected override void InitInternal()
        {
            _state = State.Idle;
        }

        public override void Release()
        {
	        // Release returns to Idle and cancels any pending wait, so the next request starts the
	        // delay over.
	        _state = State.Idle;
	        StopIdleCoroutine();
        }

        public override BaseDialogue GetDialogue()
        {
            if (!_isUnlocked) { return null; }
            // Being locked, a shown left clue or an empty dialogue list each return nothing and
            // leave the state untouched, so the wait does not start.
            if (isLeftClueShown) { return null; }
            if (_dialogues.Length == 0) { return null; }

            if (State.Idle == _state)
            {
                StartIdleCoroutine();
                return null;
            }

            if (State.Delay == _state) { return null; }

            if (State.Ready == _state)
            {
                _state = State.Going;
                _dialogue = _dialogues.Random();
                return _dialogue;
            }

            return null;
        }

        public override void OnDialogueFinished()
        {
            _dialogue = null;
            _state = State.Idle;
        }


        private void StartIdleCoroutine() => _idleCoroutine = StartCoroutine(SetDelay());

        private void StopIdleCoroutine() => CoroutineUtility.StopCoroutineSafe(this, ref _idleCoroutine);

        private IEnumerator SetDelay()
        {
            _state = State.Delay;
            yield return new WaitForSeconds(kDelayRange.Random());
            _state = State.Ready;
        }
    }
}
