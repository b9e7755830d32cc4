// Stand-in for the engine's 2D joints and effectors: settings kept; only a distance joint constrains (the physics step keeps
// its body at its distance from the connected anchor); effectors push nothing.
namespace UnityEngine
{
	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }

		public Vector2 reactionForce
		{
			get { return Vector2.zero; }
		}
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; set; }

		public Vector2 connectedAnchor { get; set; }

		public bool autoConfigureConnectedAnchor { get; set; } = true;
	}

	public sealed class DistanceJoint2D : AnchoredJoint2D
	{
		public DistanceJoint2D()
		{
			PhysicsWorld2D.Add(this);
		}

		public float distance { get; set; } = 1f;

		public bool maxDistanceOnly { get; set; }
	}

	public sealed class SpringJoint2D : AnchoredJoint2D
	{
	}

	public class Effector2D : Behaviour
	{
	}

	public sealed class AreaEffector2D : Effector2D
	{
		public float drag { get; set; }

		public float angularDrag { get; set; }
	}

	public sealed class BuoyancyEffector2D : Effector2D
	{
	}
}
