/*
 * Serializable value types for one tornado point: CameraData holds zoom, offset and influence for
 * the camera, MovementData holds an offset and three movement factors, and PointData pairs the
 * two.
 */
using UnityEngine;

namespace TornadoBossInternal
{
    [System.Serializable]
	public struct CameraData
	{
		public float zoom;
		public float offset;
		public float influence;

		/// <summary>
		/// Arguments come as zoom, influence, offset, not in field order: new CameraData(0.8f, 3f,
		/// 1f) gives zoom 0.8, influence 3, offset 1.
		/// </summary>
		public CameraData(float zoom, float influence, float offset)
		{
			this.zoom = zoom;
			this.offset = offset;
			this.influence = influence;
		}

		public static readonly CameraData Default = new CameraData
		{
			zoom = 1.0f,
			offset = 0.0f,
			influence = 1.0f
		};
	}

	[System.Serializable]
	public struct MovementData
	{
		public float offset;
		public float speedUpFactor;
		public float slowDownFactor;
		public float limitFactor;

		public MovementData(float offset, float speedUpFactor, float slowDownFactor, float limitFactor)
		{
			this.offset = offset;
			this.speedUpFactor = speedUpFactor;
			this.slowDownFactor = slowDownFactor;
			this.limitFactor = limitFactor;
		}

		/// <summary>
		/// Neutral values: zero offset and all three factors at 1.
		/// </summary>
		public static readonly MovementData Default = new MovementData
		{
			offset = 0.0f,
			speedUpFactor = 1.0f,
			slowDownFactor = 1.0f,
			limitFactor = 1.0f
		};
	}

	[System.Serializable]
	public struct PointData
	{
		public CameraData cameraData;
		public MovementData movementData;

		public PointData(CameraData cameraData, MovementData movementData)
		{
			this.cameraData = cameraData;
			this.movementData = movementData;
		}
	}
}
