/*
 * Creates a global PostProcessVolume with infinite priority on a new GameObject with the given
 * layer and parent. It then builds one config controller per listed effect, each bound to that
 * volume's profile. Apply hands a config group to the controllers in the order they were added, so
 * each effect's override on the profile follows the group. The controllers list is filled inside
 * the constructor through InitVolume, so Apply only has controllers to call once construction is
 * complete.
 */
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

namespace EffectManagerInternal
{
    public class EffectSuppresingVolume
    {
        /// <summary>
        /// Positive infinity is above any finite priority, so this volume ranks over every volume
        /// with an ordinary priority.
        /// </summary>
        private const float kVolumePriority = float.PositiveInfinity;

        private PostProcessVolume _volume;
        private List<EffectConfigController> _controllers = new List<EffectConfigController>();

        public EffectSuppresingVolume(int layer, Transform parent)
        {
            GameObject gameObject = CreateGameObject(layer, parent);
            InitVolume(gameObject);
        }

        public void Apply(EffectConfigGroup configGroup)
        {
            for (int i = 0, controllersCount = _controllers.Count; i < controllersCount; i++)
            {
                _controllers[i].Apply(configGroup);
            }
        }

        private GameObject CreateGameObject(int layer, Transform parent)
        {
            var go = new GameObject
            {
                layer = layer,
                transform =
                {
                    parent = parent
                }
            };

            return go;
        }

        private void InitVolume(GameObject gameObject)
        {
            _volume = gameObject.AddComponent<PostProcessVolume>();
            _volume.priority = EffectSuppresingVolume.kVolumePriority;
            _volume.isGlobal = true;

            AddControllers();
        }

        private void AddControllers()
        {
            // Clearing first keeps the list free of duplicate controllers if controllers are added
            // again.
            _controllers.ClearIfNotEmpty();

            this.AddController<BloomConfigController>();
            this.AddController<ChromaticAberrationConfigController>();
            this.AddController<ChromaticShiftConfigController>();
            this.AddController<ColorGradingConfigController>();
            this.AddController<GrainConfigController>();
            this.AddController<VignetteConfigController>();
        }

        private void AddController<T>()
            where T : EffectConfigController, new()
        {
            var controller = new T();
            // The controller needs the volume's profile, which is why InitVolume creates the
            // volume before it calls AddControllers.
            controller.Init(_volume.profile);
            _controllers.Add(controller);
        }
    }
}
