/*
 * Arbitrates which server's dialogue plays. Each frame it polls servers in array order, plays at
 * most one through the player, and tracks the busy server until the player finishes. Master
 * servers outrank non-master ones: a master can interrupt a non-master, and nothing interrupts a
 * master. Open windows, the master menu and a race start lock it, and a race start also locks
 * every server. Init must run before anything plays; it initializes the player, the clues and the
 * servers, then subscribes to the UI events.
 */
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_DialogueManager : MonoBehaviour
    {
        [SerializeField] private LND_ClueManager _clue;
        [SerializeField] private LND_DialoguePlayer _player;
        /// <summary>
        /// Order matters, since the first server whose returned dialogue is accepted ends the poll.
        /// </summary>
        [SerializeField] private LND_BaseDialogueServer[] _servers;
    
        private bool _isInited;
        private bool _isLocked;
        /// <summary>
        /// At most one server holds the dialogue at a time; cleared when the player finishes or the
        /// dialogue is force-stopped.
        /// </summary>
        private LND_BaseDialogueServer _busyServer;
        private Coroutine _dialogueFinishCoroutine;
    
        public LND_DialoguePlayer player => _player;
        public LND_ClueManager clue => _clue;

        private void OnDestroy()
        {
            Unsubscribe();
        }
    
        private void Update()
        {
            PlayDialogueIfReady();
        }

        public void Init()
        {
            if (_isInited)
            {
                return;
            }

            _isInited = true;
            
            _player.Init();
            _clue.Init();
            InitServers();
            Subscribe();
        }

        private void InitServers()
        {
            for (int i = 0, count = _servers.Length; i < count; ++i)
            {
                _servers[i].Init(this);
            }
        }

        /// <summary>
        /// True when inited, unlocked and no master server holds the dialogue.
        /// </summary>
        private bool IsReady()
        {
            return _isInited && !_isLocked && (!_busyServer || !_busyServer.isMaster);
        }

        private void PlayDialogueIfReady()
        {
            if (!_isInited || _isLocked)
            {
                return;
            }
            
            // Captured once before the loop, so the filter below uses the state from the start of
            // this frame.
            bool hasBusyServer = _busyServer;
            
            if (hasBusyServer && _busyServer.isMaster)
            {
                return;
            }

            for (int i = 0, count = _servers.Length; i < count; ++i)
            {
                LND_BaseDialogueServer server = _servers[i];

                // With nothing busy every server is polled; with a non-master busy only masters
                // are polled, since only they may interrupt. Example: random server busy, so only
                // the boss, quest and pet-quest servers are asked.
                if (!hasBusyServer || server.isMaster)
                {
                    BaseDialogue dialogue = server.GetDialogue();
                    // Servers that drive their own clue return null here; the loop stops only once
                    // a play is accepted.
                    if (dialogue && PlayDialogue(dialogue, server))
                    {
                        break;
                    }
                }
            }
        }

        public bool IsBusy(LND_BaseDialogueServer server)
        {
            return null != server && server == _busyServer;
        }

        public bool PlayDialogue(BaseDialogue dialogue, LND_BaseDialogueServer server,
                                 bool logIfBusy = true, bool logIfLocked = true)
        {
            if (!_isInited)
            {
                return false;
            }

            if (_isLocked)
            {
                return false;
            }
        
            if (!dialogue)
            {
                return false;
            }
        
            if (!server)
            {
                return false;
            }

            // A busy master blocks everyone, and a busy non-master blocks other non-masters.
            // Example: random server busy and quest server asks, so it is accepted and interrupts.
            if (_busyServer)
            {
                if (_busyServer.isMaster || !server.isMaster)
                {
                    return false;
                }
            }
            
            // Stopping first gives an interrupted server its OnDialogueFinished callback before
            // the new one takes over.
            ForceStopDialogue();
            
            // Runs before _busyServer is replaced; the initiator is skipped, and other servers may
            // release their clues in response.
            NotifyServersOnDialoguePlay(server);
            
            _busyServer = server;
            _player.Play(dialogue);

            // The handle is kept so ForceStopDialogue can cancel it; otherwise an old wait could
            // end the next server's dialogue.
            _dialogueFinishCoroutine = StartCoroutine(OnDialogueFinishedCoroutine());
            return true;
        }

        /// <summary>
        /// Finishes whichever server is busy when the player's wait completes.
        /// </summary>
        private IEnumerator OnDialogueFinishedCoroutine()
        {
            yield return _player.wait;

            _busyServer.OnDialogueFinished();
            _busyServer = null;
        }

        private void ForceStopDialogue()
        {
            // The coroutine is stopped before the server is notified, so the finish callback
            // cannot fire twice.
            CoroutineUtility.StopCoroutineSafe(this, ref _dialogueFinishCoroutine);

            _player.Stop();

            if (_busyServer)
            {
                _busyServer.OnDialogueFinished();
                _busyServer = null;
            }
        }

        private void NotifyServersOnDialoguePlay(LND_BaseDialogueServer initiator)
        {
            bool byMasterServer = initiator.isMaster;
            
            for (int i = 0, count = _servers.Length; i < count; ++i)
            {
                LND_BaseDialogueServer server = _servers[i];
                if (initiator != server)
                {
                    server.OnAnotherServerDialogueStart(byMasterServer);
                }
            }
        }

        private void ReleaseAllServers()
        {
            for (int i = 0, count = _servers.Length; i < count; ++i)
            {
                _servers[i].Release();
            }
        }

        public void LockAllServers()
        {
            for (int i = 0, count = _servers.Length; i < count; ++i)
            {
                _servers[i].Lock();
            }
        }

        /// <summary>
        /// Opening a window locks the manager and clears everything. Closing only unlocks it, and
        /// servers offer their clues again on later polls.
        /// </summary>
        private void OnWindowStateChanged(bool open)
        {
            _isLocked = open;

            if (open)
            {
                ForceStopDialogue();
                ReleaseAllServers();
            }
        }
        
        /// <summary>
        /// The servers stay locked until something unlocks them, even if a later window or menu
        /// event clears _isLocked.
        /// </summary>
        private void OnRaceIsStarting()
        {
            _isLocked = true;
            ForceStopDialogue();
            LockAllServers();
        }

        /// <summary>
        /// Only toggles the lock; a dialogue already playing is not stopped here.
        /// </summary>
        private void OnMasterMenuStateChanged(MasterMenuState state)
        {
            _isLocked = state == MasterMenuState.Open;
        }

        private void Subscribe()
        {
            PopupWindow.onStateChanged += OnWindowStateChanged;
            ItemInventory<LND_ItemInventory>.onStateChanged += OnWindowStateChanged;
            LND_Callboard.onStateChanged += OnWindowStateChanged;
            LND_PetInventory.onStateChanged += OnWindowStateChanged;
            LND_Mailbox.onStateChanged += OnWindowStateChanged;
            LND_RaceStarter.onRaceIsStarting += OnRaceIsStarting;
            MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
        }

        private void Unsubscribe()
        {
            PopupWindow.onStateChanged -= OnWindowStateChanged;
            ItemInventory<LND_ItemInventory>.onStateChanged -= OnWindowStateChanged;
            LND_Callboard.onStateChanged -= OnWindowStateChanged;
            LND_PetInventory.onStateChanged -= OnWindowStateChanged;
            LND_Mailbox.onStateChanged -= OnWindowStateChanged;
            LND_RaceStarter.onRaceIsStarting -= OnRaceIsStarting;
            // The menu singleton can already be gone during teardown, so its event is touched only
            // while it exists.
            if (!MasterMenu.isDestroyed)
            {
                MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
            }
        }
    }
}
