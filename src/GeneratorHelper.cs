/*
 * Helpers for chains of path generators linked through master references, and for sampling spawn
 * points shifted by a parallax layer.
 */
using UnityEngine;

using DALRITRO;
using DALRITRO.Utilities;


public static class GeneratorHelper
{
	private static readonly Vector2 kVector2Zero = Vector2.zero;


	/// <summary>
	/// Walks the master chain and returns its last link. It returns null when the generator has no
	/// master; for A→B→C it returns C.
	/// </summary>
	public static BasePathGenerator GetDeepestMaster(BasePathGenerator pathGenerator)
	{
		BasePathGenerator deepestMaster = null;
		for (BasePathGenerator master = pathGenerator.master; master; master = master.master)
		{
			deepestMaster = master;
		}
		return deepestMaster;
	}


	/// <summary>
	/// Counts self as a match, then checks every master up the chain.
	/// </summary>
	public static bool IsEqualOrDependent(this BasePathGenerator self, BasePathGenerator other)
	{
		for (BasePathGenerator generator = self; generator; generator = generator.master)
		{
			if (generator == other)
			{
				return true;
			}
		}
		
		return false;
	}


	/// <summary>
	/// At each master up the chain, samples the point once and applies a flat curve from the origin
	/// to (length, 0). The sampled point is passed on to the next master.
	/// </summary>
	public static void FlattenMasterPathGeneratorsRecursively(BasePathGenerator pathGenerator, Vector2 point, float length)
	{
		var master = pathGenerator.master;
		if (master)
		{
			var origin = kVector2Zero;
			var flattenedBezierCurve = new BezierCurve(origin, origin, new Vector2(length, kVector2Zero.y));
			master.SampleOnce(ref point);
			master.Apply(flattenedBezierCurve, point);
			FlattenMasterPathGeneratorsRecursively(master, point, length);
		}
	}


	/// <summary>
	/// Moves x by the parallax offset times the factor and keeps it at least rightEdgeDeadZone past
	/// the camera's right anchor. Then it samples the whole chain at that point.
	/// </summary>
	public static void GetParallaxedPoints(WunderCameraExtra.WunderCameraParallaxLayer parallaxLayer, BasePathGenerator pathGenerator, ref Vector2 spawnPoint, float rightEdgeDeadZone, float parallaxCompensationFactor = 1)
	{
		if (parallaxLayer)
		{
			var offsetX = parallaxLayer.GetParallaxOffsetX(spawnPoint.x);
			spawnPoint.x += offsetX * parallaxCompensationFactor;
			
			var artAnchors = parallaxLayer.camera.anchors;
			if (artAnchors)
			{
				var spawnLeft = artAnchors[WunderCamera.Anchor.Right].x;
				spawnPoint.x  = Mathf.Max(spawnPoint.x, spawnLeft + rightEdgeDeadZone);
			}
		}
		pathGenerator.SampleDeep(ref spawnPoint, true);
	}


	/// <summary>
	/// Reverses the x shift, samples, then adds the y parallax offset, and writes back only y. With
	/// a factor of zero or less, the plain sampled height is used.
	/// </summary>
	public static void GetParallaxedHeight(WunderCameraExtra.WunderCameraParallaxLayer parallaxLayer, BasePathGenerator pathGenerator, ref Vector2 spawnPoint, float rightEdgeDeadZone, float parallaxCompensationFactor = 1)
	{
		var point = spawnPoint;
		if (parallaxLayer && parallaxCompensationFactor > 0)
		{
			var offsetX = parallaxLayer.GetParallaxOffsetX(point.x);
			point.x -= offsetX * parallaxCompensationFactor;
			
			var artAnchors = parallaxLayer.camera.anchors;
			if (artAnchors)
			{
				var spawnLeft = artAnchors[WunderCamera.Anchor.Right].x;
				point.x       = Mathf.Max(point.x, spawnLeft + rightEdgeDeadZone);
			}
		}

		pathGenerator.SampleDeep(ref point, true);

		if (parallaxLayer && parallaxCompensationFactor > 0)
		{
			var offsetY = parallaxLayer.GetParallaxOffsetY(point.y);
			point.y    += offsetY * parallaxCompensationFactor;
		}
		spawnPoint.y = point.y;
	}
}
