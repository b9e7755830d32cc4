/*
 * Plays dialogue when a ChuchunyaController changes state, using from/to rules set in the
 * inspector. InitMaps sorts each rule into one of three lookups: exact transitions, rules with ANY
 * as source keyed by target, and rules with ANY as target keyed by source. OnStateChanged tries
 * them in that order, so an exact rule beats an ANY rule, and a target rule beats a source rule.
 * Each rule carries its own silence chance and optional delay, applied on top of the base class's
 * silence roll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace Reactions
{
    public class ChuchunyaReactionAspect : BaseReactionAspect
    {
        [Serializable]
        public class StateDialogues
        {
            /// <summary>
            /// Marked non-serialized, so it is not saved with the component and stays null unless
            /// set in code.
            /// </summary>
            [NonSerialized]
            public string description;
            public ChuchunyaController.StateStableEnum from;
            public ChuchunyaController.StateStableEnum to;
            public DialogueContainer dialogues;
            public float delay;
            [Range(0, 1)]
            public float silenceProbability;
        }

        [Serializable]
        public class StateDialoguesList : CustomPropertyArray<StateDialogues>
        { }

        /// <summary>
        /// Key for exact transitions; default struct equality compares both fields, so equal state
        /// pairs find the same entry.
        /// </summary>
        private struct StatePair
        {
            public ChuchunyaController.State from;
            public ChuchunyaController.State to;
        }
        private class DelayedDialogues
        {
            public DialogueContainer dialogues;
            public float delay;
            public float silenceProbability;
        }

        [SerializeField]
        private ChuchunyaController _chuchunya;
        [SerializeField]
        private StateDialoguesList _stateDialogues;

        private Dictionary<StatePair, DelayedDialogues> _fromToMap;
        private Dictionary<ChuchunyaController.State, DelayedDialogues> _fromAnyMap;
        private Dictionary<ChuchunyaController.State, DelayedDialogues> _toAnyMap;

        public override void Init(ReactionController controller, ReactionAspectHolder holder)
        {
            base.Init(controller, holder);
            InitMaps();
            Subscribe();
        }

        public override void Clear()
        {
            base.Clear();
            Unsubscribe();
        }

        void InitMaps()
        {
            var pairs = _stateDialogues.list;
            int count = pairs.Length;
            _fromToMap = new Dictionary<StatePair, DelayedDialogues>(count);
            _fromAnyMap = new Dictionary<ChuchunyaController.State, DelayedDialogues>(count);
            _toAnyMap = new Dictionary<ChuchunyaController.State, DelayedDialogues>(count);
            for (int i = 0; i < count; i++)
            {
                var pair = pairs[i];
                // A rule with ANY on both sides fails this test and passes the next, so it lands
                // in _fromAnyMap keyed by ANY itself.
                if ((ChuchunyaController.State.ANY != pair.from) && (ChuchunyaController.State.ANY != pair.to))
                {
                    var key = new StatePair()
                    {
                        from = pair.from,
                        to = pair.to,
                    };
                    var value = new DelayedDialogues()
                    {
                        dialogues = pair.dialogues,
                        delay = pair.delay,
                        silenceProbability = pair.silenceProbability,
                    };
                    // Indexer assignment, so when two rules share a key, the later one in the list
                    // replaces the earlier without error.
                    _fromToMap[key] = value;
                }
                else if (ChuchunyaController.State.ANY == pair.from)
                {
                    var key = pair.to;
                    var value = new DelayedDialogues()
                    {
                        dialogues = pair.dialogues,
                        delay = pair.delay,
                        silenceProbability = pair.silenceProbability,
                    };
                    _fromAnyMap[key] = value;
                }
                else if (ChuchunyaController.State.ANY == pair.to)
                {
                    var key = pair.from;
                    var value = new DelayedDialogues()
                    {
                        dialogues = pair.dialogues,
                        delay = pair.delay,
                        silenceProbability = pair.silenceProbability,
                    };
                    _toAnyMap[key] = value;
                }
            }
        }

        bool PlayRandomDialogue(DelayedDialogues delayedDialogues)
        {
            // The rule's own silence roll comes first, and a line that survives it faces the
            // aspect-wide roll again inside Play.
            if (RandomUtility.GetLucky(delayedDialogues.silenceProbability))
            { return false; }
            var delay = delayedDialogues.delay;
            var dialogue = GetRandomDialogue(delayedDialogues.dialogues);
            if (dialogue)
            {
                if (delay <= 0f)
                { return Play(dialogue); }
                else
                {
                    // A delayed play returns true once it is scheduled, before Play's checks run,
                    // so true does not mean the line was heard.
                    this.Invoke(() => { Play(dialogue); }, delay);
                    return true;
                }
            }
            return false;
        }

        void OnStateChanged(ChuchunyaController.State from, ChuchunyaController.State to)
        {
            var key = new StatePair()
            {
                from = from,
                to = to
            };
            DelayedDialogues pair = null;
            // With rules A->B and ANY->B, a change from A to B uses the first, and a change from C
            // to B uses the second.
            if (!_fromToMap.TryGetValue(key, out pair))
            {
                if (!_fromAnyMap.TryGetValue(to, out pair))
                {
                    _toAnyMap.TryGetValue(from, out pair);
                }
            }
            // A matching rule with no container is ignored.
            if ((null != pair) && (null != pair.dialogues))
            { PlayRandomDialogue(pair); }
        }

        void Subscribe()
        {
            _chuchunya.onStateChanged += OnStateChanged;
        }
        void Unsubscribe()
        {
            _chuchunya.onStateChanged -= OnStateChanged;
        }
    }
}
