/*
 * A serializable pair of floats giving the spikes delay and the spikes duration.
 */
using System;

namespace DDB {
    [Serializable]
    public struct SpikesTimings {
        public float delay;
        public float duration;
    }
}
