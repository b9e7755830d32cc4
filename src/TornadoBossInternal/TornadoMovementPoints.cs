/*
 * Asset holding tuning for four tornado points: distant, offscreen, attack chase and attack
 * suction, each with camera and movement data. TornadoCameraController reads the camera part for
 * its current destination.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace TornadoBossInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Boss/Tornado/MovementPoints", fileName = nameof(TornadoMovementPoints))]
    public class TornadoMovementPoints : ScriptableObject
    {
        /// <summary>
        /// CameraData arguments are zoom, influence, offset, so the distant preset is zoom 0.8,
        /// influence 3, offset 1.
        /// </summary>
        private static readonly CameraData kDistantDefaultCameraData = new CameraData(0.8f, 3f, 1f);
        private static readonly CameraData kOffscreenDefaultCameraData = new CameraData(1f, 3f, 1f);
        private static readonly CameraData kAttackChaseDefaultCameraData = new CameraData(0.8f, 1.2f, 2f);
        private static readonly CameraData kAttackSuctionDefaultCameraData = new CameraData(0.9f, 3f, 1f);


        /// <summary>
        /// MovementData arguments are offset, speed-up, slow-down and limit factors; only the
        /// offset differs among the four presets.
        /// </summary>
        private static readonly MovementData kDistantDefaultMovementData = new MovementData(-1.6f, 1.25f, 0.8f, 1.1f);
        private static readonly MovementData kOffscreenDefaultMovementData = new MovementData(-2.5f, 1.25f, 0.8f, 1.1f);
        private static readonly MovementData kAttackChaseDefaultMovementData = new MovementData(-0.08f, 1.25f, 0.8f, 1.1f);
        private static readonly MovementData kAttackSuctionDefaultMovementData = new MovementData(-0.08f, 1.25f, 0.8f, 1.1f);


        private static readonly PointData kDistantDefaultPointData = new PointData(kDistantDefaultCameraData, kDistantDefaultMovementData);
        private static readonly PointData kOffscreenDefaultPointData = new PointData(kOffscreenDefaultCameraData, kOffscreenDefaultMovementData);
        private static readonly PointData kAttackChaseDefaultPointData = new PointData(kAttackChaseDefaultCameraData, kAttackChaseDefaultMovementData);
        private static readonly PointData kAttackSuctionDefaultPointData = new PointData(kAttackSuctionDefaultCameraData, kAttackSuctionDefaultMovementData);


        /// <summary>
        /// The presets are structs, so each field takes its own copy, and editing an asset never
        /// changes the static presets.
        /// </summary>
        public PointData distant = kDistantDefaultPointData;
        public PointData offscreen = kOffscreenDefaultPointData;
        public PointData attackChase = kAttackChaseDefaultPointData;
        public PointData attackSuction = kAttackSuctionDefaultPointData;
    }
}
