/*
 * Builds a photo texture off screen. Render clones the sample prefab registered for the content
 * name and sets up its parts from the photo data. It fits a disabled camera to the clone's
 * background and renders it into a temporary RenderTexture. The pixels are then read into a
 * compressed Texture2D and the clone is destroyed. Init must run first to fix the texture width.
 */
using TravelBook;

using UnityEngine;
using UnityEngine.Rendering;
using DG.Tweening;

using SC.Math;
using DALRITRO.Utilities;

namespace TravelBookInternal
{
	using ContentName = TravelBook.ContentName;

	public class TravelBookPhotoRenderWorker : MonoBehaviour
	{
		//const ============================================================
		private const int kMaxTexWidth = 1920;
		/// <summary>
		/// Fraction of the longer screen side used as the texture width, capped at kMaxTexWidth.
		/// </summary>
		private const float kNormRelativeTexWidth = 0.7f;
		private const int kDepth = 0;
		private const bool kMipMap = false;

		private const TextureFormat kTextureFormat = TextureFormat.RGBA32;
		private const RenderTextureFormat kRenderTextureFormat = RenderTextureFormat.ARGB32;

		//serialized field =================================================
		[SerializeField] private Camera _camera;

		//field ============================================================
		private bool _isInited;
		private int _texWidth;

		//method ===========================================================
		public void Init()
		{
			if(_isInited)
			{
				return;
			}

			_isInited = true;

			// With the camera disabled, it draws only when Render calls Camera.Render.
			_camera.enabled = false;
			CalculateTextureWidth();
		}

		private void CalculateTextureWidth()
		{
			// Example: for a 1080x2340 screen, 2340*0.7 truncates to 1638, below the 1920 cap,
			// before MathExt.ConvertToNextEven.
			var originWidth = Mathf.Min((int)(Mathf.Max(Screen.width, Screen.height) * kNormRelativeTexWidth), kMaxTexWidth);
			_texWidth = MathExt.ConvertToNextEven(originWidth);
		}

		public Texture2D Render(TravelBookPhotoData data, TravelBookPhotoSampleContainer container)
		{
			var sample = GetSample(data.contentName, container);
			// Returns null when there is no container or no sample for this content name.
			if(null == (Object)sample)
			{
				return null;
			}

			sample.Init(data);
			sample.gameObject.SetActive(true);

			//set camera aspect and orthoGraphicSize
			var size = sample.backgroundRenderer.bounds.size;
			// The aspect matches the background, and the half-height orthographic size fits the
			// background's height in view.
			var cameraAspect = size.x / size.y;

			_camera.aspect = cameraAspect;
			_camera.orthographicSize = size.y * 0.5f;

			//set texture size
			var width = _texWidth;
			// Example: a width of 1638 and a 16:9 background give (int)(1638/1.777...) = 921,
			// which then goes through ConvertToNextEven.
			var height = (int)(width / cameraAspect);
			height = MathExt.ConvertToNextEven(height);

			//create RenderTexture and Texture2D
			var renderTexture = RenderTexture.GetTemporary(width, height, kDepth, kRenderTextureFormat);

			var texture = new Texture2D(width, height, kTextureFormat, kMipMap);

			//save original RenderTexture and set tempRenderTexture
			var orgTexture = RenderTexture.active;
			// ReadPixels copies from RenderTexture.active, so the temporary texture is made active
			// and the previous one is restored afterwards.
			RenderTexture.active = renderTexture;

			//rendering
			_camera.targetTexture = renderTexture;
			_camera.Render();
			_camera.targetTexture = null;

			texture.ReadPixels(new Rect(0.0f, 0.0f, width, height), 0, 0);
			texture.Compress(false);
			// Compress(false) applies a compressed format at normal quality, and Apply's second
			// argument drops the CPU copy, making the texture no longer readable.
			texture.Apply(false, true);

			RenderTexture.active = orgTexture;
			RenderTexture.ReleaseTemporary(renderTexture);

			sample.gameObject.SetActive(false);
			// Each call clones and destroys its own sample, so the prefab itself is never changed.
			Destroy(sample.gameObject);

			return texture;
		}

		private TravelBookPhotoSample GetSample(ContentName name, TravelBookPhotoSampleContainer container)
		{
			// The bool casts use Unity's object check, which also treats destroyed objects as
			// missing.
			if(false == (bool)container)
			{
				return null;
			}

			var original = container[name];
			if(false == (bool)original)
			{
				return null;
			}

			return Instantiate(original, transform);
		}
	}
}
