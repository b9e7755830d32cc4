// Stand-in for the engine's Renderer family: keeps sorting, materials, property blocks and flags; draws nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private Material[] sharedMaterialsValue = new Material[0];
		private bool materialsInstanced;
		private MaterialPropertyBlock propertyBlock;

		public bool enabled { get; set; } = true;

		public int sortingOrder { get; set; }

		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		public bool receiveShadows { get; set; } = true;

		public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;

		public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;

		public MotionVectorGenerationMode motionVectorGenerationMode { get; set; }

		public virtual Bounds bounds
		{
			// The base class gives a zero-size box at the transform's position, whereas Unity's
			// bounds enclose the drawn geometry; of the renderers here only SpriteRenderer
			// overrides it.
			get { return new Bounds(this.transform.position, Vector3.zero); }
		}

		public Material sharedMaterial
		{
			get { return this.sharedMaterialsValue.Length > 0 ? this.sharedMaterialsValue[0] : null; }
			set
			{
				if (this.sharedMaterialsValue.Length == 0)
				{
					this.sharedMaterialsValue = new Material[1];
				}
				this.sharedMaterialsValue[0] = value;
				this.materialsInstanced = false;
			}
		}

		// Reading material gives this renderer its own copy of the shared one, as the engine does.
		public Material material
		{
			get
			{
				if (!this.materialsInstanced)
				{
					for (int i = 0; i < this.sharedMaterialsValue.Length; i++)
					{
						if (this.sharedMaterialsValue[i] != null)
						{
							this.sharedMaterialsValue[i] = new Material(this.sharedMaterialsValue[i]);
						}
					}
					this.materialsInstanced = true;
				}
				return this.sharedMaterial;
			}
			set { this.sharedMaterial = value; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null)
			{
				this.propertyBlock = null;
				return;
			}
			if (this.propertyBlock == null)
			{
				this.propertyBlock = new MaterialPropertyBlock();
			}
			this.propertyBlock.CopyFrom(properties);
		}

		public void GetPropertyBlock(MaterialPropertyBlock dest)
		{
			if (this.propertyBlock != null)
			{
				dest.CopyFrom(this.propertyBlock);
			}
			else
			{
				dest.Clear();
			}
		}
	}

	public enum MotionVectorGenerationMode
	{
		Camera = 0,
		Object = 1,
		ForceNoMotion = 2
	}

	public sealed class SpriteRenderer : Renderer
	{
		private Sprite spriteValue;

		public Sprite sprite
		{
			get { return this.spriteValue; }
			set { this.spriteValue = value; }
		}

		public Color color { get; set; } = Color.white;

		public bool flipX { get; set; }

		public bool flipY { get; set; }

		// The size used when sliced or tiled; kept as set.
		public Vector2 size { get; set; }

		// World bounds of the sprite as drawn whole (simple draw mode), from the transform.
		public override Bounds bounds
		{
			get
			{
				if (this.spriteValue == null)
				{
					return new Bounds(this.transform.position, Vector3.zero);
				}
				Bounds local = this.spriteValue.bounds;
				Vector3 center = local.center;
				if (this.flipX)
				{
					center.x = -center.x;
				}
				if (this.flipY)
				{
					center.y = -center.y;
				}
				Vector3 min = center - local.extents;
				Vector3 max = center + local.extents;
				Bounds result = new Bounds(this.transform.TransformPoint(min), Vector3.zero);
				result.Encapsulate(this.transform.TransformPoint(new Vector3(max.x, min.y, min.z)));
				result.Encapsulate(this.transform.TransformPoint(new Vector3(min.x, max.y, min.z)));
				result.Encapsulate(this.transform.TransformPoint(max));
				return result;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public sealed class LineRenderer : Renderer
	{
		private Vector3[] positions = new Vector3[0];

		public Color startColor { get; set; } = Color.white;

		public Color endColor { get; set; } = Color.white;

		public AnimationCurve widthCurve { get; set; } = AnimationCurve.Linear(0f, 1f, 1f, 1f);

		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get { return this.positions.Length; }
			set { System.Array.Resize(ref this.positions, value); }
		}

		public void SetPosition(int index, Vector3 position)
		{
			this.positions[index] = position;
		}

		public void SetPositions(Vector3[] positions)
		{
			System.Array.Copy(positions, this.positions, System.Math.Min(positions.Length, this.positions.Length));
		}
	}

	public sealed class TrailRenderer : Renderer
	{
		public float widthMultiplier { get; set; } = 1f;

		/// <summary>
		/// Does nothing here; Unity removes the trail's points, which this stub never records.
		/// </summary>
		public void Clear()
		{
		}
	}

	// Stand-in for the engine's SpriteMask: masks nothing.
	public sealed class SpriteMask : Renderer
	{
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}

	public enum LightProbeUsage
	{
		Off = 0,
		BlendProbes = 1,
		UseProxyVolume = 2,
		CustomProvided = 4
	}

	public enum ReflectionProbeUsage
	{
		Off = 0,
		BlendProbes = 1,
		BlendProbesAndSkybox = 2,
		Simple = 3
	}

	// Stand-in for the engine's SortingGroup: keeps its sorting order; sorts nothing.
	public sealed class SortingGroup : Behaviour
	{
		public int sortingOrder { get; set; }
	}
}
