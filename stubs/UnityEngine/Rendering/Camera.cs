// Stand-in for the engine's Camera: keeps its settings and converts points for real as an orthographic camera; renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredShading = 3
	}

	public sealed class Camera : Behaviour
	{
		private static readonly List<Camera> cameras = new List<Camera>();
		private float aspectValue;
		private bool aspectSet;

		public Camera()
		{
			cameras.Add(this);
		}

		// The enabled camera tagged "MainCamera" (the first one made wins).
		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c == null);
				foreach (Camera camera in cameras)
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		public bool orthographic { get; set; }

		public bool allowHDR { get; set; } = true;

		public float orthographicSize { get; set; } = 5f;

		public float nearClipPlane { get; set; } = 0.3f;

		public float farClipPlane { get; set; } = 1000f;

		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;

		public RenderTexture targetTexture { get; set; }

		// Normalized viewport rectangle on the screen (or target texture).
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// This property is private here, while Unity exposes pixelRect publicly, as it does
		/// ScreenToViewportPoint and ViewportToScreenPoint.
		/// </summary>
		private Rect pixelRect
		{
			get
			{
				float w = this.targetTexture != null ? this.targetTexture.width : Screen.width;
				float h = this.targetTexture != null ? this.targetTexture.height : Screen.height;
				Rect r = this.rect;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}

		// Width over height; follows the pixel rect until set.
		public float aspect
		{
			get
			{
				if (this.aspectSet)
				{
					return this.aspectValue;
				}
				Rect p = this.pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set
			{
				this.aspectValue = value;
				this.aspectSet = true;
			}
		}

		/// <summary>
		/// The stub always maps as an orthographic camera and ignores orthographic. Unity projects
		/// through the field of view when orthographic is false. WorldToViewportPoint and the
		/// screen conversions share this.
		/// </summary>
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = this.orthographicSize;
			float halfWidth = halfHeight * this.aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
			Transform t = this.transform;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			float halfHeight = this.orthographicSize;
			float halfWidth = halfHeight * this.aspect;
			Transform t = this.transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			return new Vector3(local.x / (2f * halfWidth) + 0.5f, local.y / (2f * halfHeight) + 0.5f, local.z);
		}

		private Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = this.pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		private Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = this.pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return this.ViewportToWorldPoint(this.ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return this.ViewportToScreenPoint(this.WorldToViewportPoint(position));
		}

		public void Render()
		{
		}

		public void RenderWithShader(Shader shader, string replacementTag)
		{
		}
	}

	// Stand-in for the engine's Graphics: blits do nothing.
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
		}

		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
