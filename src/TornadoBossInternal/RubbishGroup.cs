/*
 * Pairs a rubbish silhouette with its obstacle and a pick weight. Serialized entries serve as
 * prefab pairs in the controller's array; the constructor builds a runtime pair from instances and
 * initializes both. Use zeroes the weight and shows the silhouette; Recycle sets the weight to the
 * constructor's value and hides both parts.
 */
using System;

using UnityEngine;

using DALRITRO.Utilities;

namespace TornadoBossInternal
{
    [Serializable]
    public class RubbishGroup : IProbable
    {
        [SerializeField] public RubbishSilhouette silhouette;
        [SerializeField] public RubbishObstacle obstacle;

        [SerializeField] [Range(0f, 1f)] private float _probability = 1f;

        private float _initProbability;

        public float probability
        {
            get
            {
                return _probability;
            }
        }


        public RubbishGroup(RubbishSilhouette silhouette, RubbishObstacle obstacle, float probability)
        {
            this.silhouette = silhouette;
            this.obstacle = obstacle;

            // Kept apart from _probability so Recycle can bring the weight back after Use zeroes
            // it.
            _initProbability = probability;

            silhouette.Init();
            // The obstacle keeps this group so its own Recycle can call back into
            // RubbishGroup.Recycle.
            obstacle.Init(this);
        }

        public void Use()
        {
            _probability = 0f;

            obstacle.gameObject.SetActive(false);
            silhouette.gameObject.SetActive(true);
        }

        public void Recycle()
        {
            _probability = _initProbability;

            obstacle.gameObject.SetActive(false);

            silhouette.gameObject.SetActive(false);
            // Resets fade so the next launch fades in from zero.
            silhouette.fade = 0f;
        }
    }
}
