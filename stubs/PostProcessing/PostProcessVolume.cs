// Stand-in for the post-processing volume and layer components: they keep weight, priority and profiles; nothing is blended or drawn.
namespace UnityEngine.Rendering.PostProcessing
{
	public sealed class PostProcessVolume : MonoBehaviour
	{
		private PostProcessProfile sharedProfileValue;
		private PostProcessProfile profileInstance;

		public bool isGlobal;

		public float weight = 1f;

		public float priority;

		/// <summary>
		/// The profile asset, shared with every volume that uses it.
		/// </summary>
		public PostProcessProfile sharedProfile
		{
			get { return this.sharedProfileValue; }
			set { this.sharedProfileValue = value; }
		}

		/// <summary>
		/// This volume's own profile: made on first read as a copy of the shared profile (or empty),
		/// then used by the volume in place of the shared one.
		/// </summary>
		public PostProcessProfile profile
		{
			get
			{
				if (this.profileInstance == null)
				{
					this.profileInstance = ScriptableObject.CreateInstance<PostProcessProfile>();
					if (this.sharedProfileValue != null)
					{
						foreach (PostProcessEffectSettings settings in this.sharedProfileValue.settings)
						{
							this.profileInstance.settings.Add(Object.Instantiate(settings));
						}
					}
				}
				return this.profileInstance;
			}
			set { this.profileInstance = value; }
		}
	}

	public sealed class PostProcessLayer : MonoBehaviour
	{
	}
}
