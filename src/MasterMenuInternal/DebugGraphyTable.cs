/*
 * Creates a Graphy performance monitor from a prefab and drives its FPS, RAM, audio and advanced
 * modules from one enable toggle and four mode spinners. Init creates the instance, wires the
 * listeners, and one frame later fills the spinners with enum values and applies the toggle's
 * state. The flag `_graphyState` is shared by all handlers. While it is true, each spinner's value
 * is mapped to a `GraphyManager.ModuleState` and written to the matching module. While it is
 * false, Graphy is disabled and spinner changes wait until it is turned on again. After each scene
 * load the audio listener is rebound and all modules are reapplied.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DALRITRO.Utilities;
using Tayx.Graphy;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using AudioListener = UnityEngine.AudioListener;
using Object = UnityEngine.Object;

namespace MasterMenuInternal
{
    public class DebugGraphyTable : BaseDebugTable
    {
        public override MasterMenuTable.Name name => MasterMenuTable.Name.DebugGraphy;

        [SerializeField] private GraphyManager _graphyPrefab;
        [SerializeField] private Toggle _isEnabled;

        [SerializeField] private MasterMenuDebugGraphyThreeModeSpinner _fpsMode;
        [SerializeField] private MasterMenuDebugGraphyThreeModeSpinner _ramMode;
        [SerializeField] private MasterMenuDebugGraphyThreeModeSpinner _audioMode;

        [SerializeField] private MasterMenuDebugGraphyTwoModeSpinner _infoMode;

        /// <summary>
        /// Full lists of enum values, used as the spinners' option data. They are static, so every
        /// table instance shares the same arrays.
        /// </summary>
        private static readonly DebugGraphyThreeModes[] kAllThreeModes = DALRITRO.Utilities.EnumUtility.GetValues<DebugGraphyThreeModes>().ToArray();
        private static readonly DebugGraphyTwoModes[] kAllTwoModes = DALRITRO.Utilities.EnumUtility.GetValues<DebugGraphyTwoModes>().ToArray();

        /// <summary>
        /// Starting values for the `ref` locals in UpdateGraphyModulesState. A module is written
        /// only when TryGetIndexedValue returns true, so these values do not reach Graphy on their
        /// own.
        /// </summary>
        private const DebugGraphyThreeModes kDefaultFPSMode = DebugGraphyThreeModes.Full;
        private const DebugGraphyThreeModes kDefaultRAMMode = DebugGraphyThreeModes.Full;
        private const DebugGraphyThreeModes kDefaultAudioMode = DebugGraphyThreeModes.Off;
        private const DebugGraphyTwoModes kDefaultInfoMode = DebugGraphyTwoModes.Off;

        /// <summary>
        /// Mirrors the enable toggle. It starts false, so mode handlers that fire before the first
        /// SetGraphyState leave Graphy untouched.
        /// </summary>
        private bool _graphyState;
        /// <summary>
        /// The scene instance made from `_graphyPrefab`. All module writes and Disable calls go to
        /// this object.
        /// </summary>
        private GraphyManager _graphy;

        public override void Init(MasterMenuController owner)
        {
            base.Init(owner);
            
            // Graphy must exist before Subscribe, because any handler that fires afterwards
            // dereferences `_graphy`.
            InstantiateGraphy();
            Subscribe();
            InitControls();
        }

        private void InstantiateGraphy()
        {
            _graphy = Instantiate(_graphyPrefab);
        }

        private void InitControls()
        {
            // Data and default values are set one frame later. Any change events they raise are
            // skipped because `_graphyState` is still false. The closing SetGraphyState then
            // applies all four spinner values in one pass.
            this.InvokeNextFrame(() =>
            {
                _fpsMode.data = kAllThreeModes;
                _ramMode.data = kAllThreeModes;
                _audioMode.data = kAllThreeModes;
                _infoMode.data = kAllTwoModes;

                _fpsMode.SetIndexedValue(DebugGraphyThreeModes.Full);
                _ramMode.SetIndexedValue(DebugGraphyThreeModes.Full);
                _audioMode.SetIndexedValue(DebugGraphyThreeModes.Off);
                _infoMode.SetIndexedValue(DebugGraphyTwoModes.Off);

                SetGraphyState(_isEnabled.isOn);
            });
        }

        /// <summary>
        /// Reads the current value of every spinner and pushes it to Graphy, or disables Graphy
        /// when the flag is off. It is the single place that rebuilds the full state, used on
        /// toggle changes and after scene loads.
        /// </summary>
        private void UpdateGraphyModulesState()
        {
            if (_graphyState)
            {
                var fpsMode = kDefaultFPSMode;
                if (_fpsMode.TryGetIndexedValue(ref fpsMode))
                {
                    _graphy.FpsModuleState = GetState(fpsMode);
                }

                var ramMode = kDefaultRAMMode;
                if (_ramMode.TryGetIndexedValue(ref ramMode))
                {
                    _graphy.RamModuleState = GetState(ramMode);
                }

                var audioMode = kDefaultAudioMode;
                if (_audioMode.TryGetIndexedValue(ref audioMode))
                {
                    _graphy.AudioModuleState = GetState(audioMode);
                }

                var infoMode = kDefaultInfoMode;
                if (_infoMode.TryGetIndexedValue(ref infoMode))
                {
                    _graphy.AdvancedModuleState = GetState(infoMode);
                }
            }
            else
            {
                // Disabling turns off the whole overlay. Turning the flag back on goes through the
                // branch above, which writes each module state again from the spinners.
                _graphy.Disable();
            }
        }

        private void SetGraphyState(bool state)
        {
            _graphyState = state;
            UpdateGraphyModulesState();
        }

        private void OnIsEnabledToggle(bool isOn)
        {
            SetGraphyState(isOn);
        }

        /// <summary>
        /// Mode changes are applied live only while enabled. When disabled, the spinner keeps the
        /// value and UpdateGraphyModulesState applies it on re-enable.
        /// </summary>
        private void OnFPSModeChange(DebugGraphyThreeModes mode)
        {
            if (_graphyState)
            {
                _graphy.FpsModuleState = GetState(mode);
            }
        }

        private void OnRAMModeChange(DebugGraphyThreeModes mode)
        {
            if (_graphyState)
            {
                _graphy.RamModuleState = GetState(mode);
            }
        }

        private void OnAudioModeChange(DebugGraphyThreeModes mode)
        {
            if (_graphyState)
            {
                _graphy.AudioModuleState = GetState(mode);
            }
        }

        private void OnInfoModeChange(DebugGraphyTwoModes mode)
        {
            if (_graphyState)
            {
                _graphy.AdvancedModuleState = GetState(mode);
            }
        }

        /// <summary>
        /// Runs for every scene load through the static SceneManager event. The null check uses
        /// Unity's overloaded equality, so a destroyed Graphy instance is skipped too.
        /// </summary>
        private void OnSceneLoaded(Scene scene, LoadSceneMode _)
        {
            if (_graphy != null)
            {
                var instances = new List<AudioListener>(1);
                // Collects AudioListener components in the loaded scene, inactive ones included.
                // Only the first one found is used.
                DALRITRO.Utilities.SceneUtility.FindSceneObjectsOfType(instances, DALRITRO.Utilities.SceneUtility.FindObjectsSceneFlags.IncludeInactive);

                // Applied a frame later, then all modules are refreshed. If the scene has no
                // AudioListener, Graphy keeps the one it had.
                this.InvokeNextFrame(() =>
                {
                    if (instances.Count > 0)
                    {
                        _graphy.AudioListener = instances[0];
                    }
                    // Reapplying here restores each module's state after the listener swap, or
                    // keeps Graphy disabled when the flag is off.
                    UpdateGraphyModulesState();
                });
            }
        }

        private void Subscribe()
        {
            // SceneManager.sceneLoaded is static, so it holds a reference to this table until
            // Unsubscribe removes the handler.
            SceneManager.sceneLoaded += OnSceneLoaded;

            _isEnabled.onValueChanged.AddListener(OnIsEnabledToggle);
            _fpsMode.onValueChange.AddListener(OnFPSModeChange);
            _ramMode.onValueChange.AddListener(OnRAMModeChange);
            _audioMode.onValueChange.AddListener(OnAudioModeChange);
            _infoMode.onValueChange.AddListener(OnInfoModeChange);
        }

        private void Unsubscribe()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;

            _isEnabled.onValueChanged.RemoveListener(OnIsEnabledToggle);
            _fpsMode.onValueChange.RemoveListener(OnFPSModeChange);
            _ramMode.onValueChange.RemoveListener(OnRAMModeChange);
            _audioMode.onValueChange.RemoveListener(OnAudioModeChange);
            _infoMode.onValueChange.RemoveListener(OnInfoModeChange);
        }
        
        /// <summary>
        /// Maps the three-way spinner value onto Graphy's module states. For example, Text maps to
        /// TEXT. Off, and any value not listed, falls to OFF.
        /// </summary>
        private static GraphyManager.ModuleState GetState(DebugGraphyThreeModes mode)
        {
            switch (mode)
            {
                case DebugGraphyThreeModes.Full:
                    return GraphyManager.ModuleState.FULL;
                case DebugGraphyThreeModes.Text:
                    return GraphyManager.ModuleState.TEXT;
                case DebugGraphyThreeModes.Off:
                default:
                    return GraphyManager.ModuleState.OFF;
            }
        }

        /// <summary>
        /// On maps to FULL. Off, and any other value, maps to OFF.
        /// </summary>
        private static GraphyManager.ModuleState GetState(DebugGraphyTwoModes mode)
        {
            switch (mode)
            {
                case DebugGraphyTwoModes.On:
                    return GraphyManager.ModuleState.FULL;
                case DebugGraphyTwoModes.Off:
                default:
                    return GraphyManager.ModuleState.OFF;
            }
        }
    }
}
