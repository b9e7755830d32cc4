/*
 * Keeps the table of Rewired player ids, one per input player slot. Also defines a silence
 * detector that treats a set of controllers as silent once the most recently active one has been
 * idle for the configured duration.
 */
using System;
using System.Linq;
using DG.Tweening;
using Rewired;
using DALRITRO.Utilities;
using UnityEngine;

namespace InputInternal
{
    public static class ConstsInternal
    {
        /// <summary>
        /// Indexed by (int)InputPlayer.Name in InternalInputPlayer.Init. Only two slots exist, so
        /// index 0 gives id 0 and index 1 gives id 1.
        /// </summary>
        public static readonly int[] kPlayerId = new int[]
        {
            0, 1
        };
    }

    public class InputSilenceDetector : BaseInputSilenceDetector
    {
        public InputSilenceDetector(ReInput.ControllerHelper controllers, float silenceDuration)
                : base(controllers, silenceDuration)
        {
        }

        /// <summary>
        /// Starts at negative infinity and takes the latest activity time over all controllers.
        /// With no controllers the sum stays negative infinity, so the check always reports
        /// silence.
        /// </summary>
        protected override bool CheckInputSilence()
        {
            var time = ReInput.time.unscaledTime;
            var lastActiveTime = float.NegativeInfinity;

            foreach (var controller in _controllers.Controllers)
            {
                lastActiveTime = Math.Max(controller.GetLastTimeActive(), lastActiveTime);
            }

            var inputSilenceTime = lastActiveTime + _silenceDuration;

            return time > inputSilenceTime;
        }

        public static implicit operator bool(InputSilenceDetector self)
        {
            return self != null;
        }
    }
}
