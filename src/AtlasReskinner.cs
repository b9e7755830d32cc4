/*
 * Recolors a target atlas by mapping each colour of a model texture to the colour at the same
 * pixel of a chosen skin texture, then writing the mapped colours into the target. The constructor
 * captures the target pixels, keeps one copy for restoring, and applies the subclass's default
 * skin. A reskin restores the original pixels, builds the colour lookup, recaptures the target and
 * runs Job as a coroutine on the given MonoBehaviour. OnSuccess then uploads the result. Requests
 * made while a job runs collapse into one pending pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DALRITRO.Utilities;

public abstract class AtlasReskinner<T> : BaseAtlasReskinner where T : Enum
{
	/// <summary>
	/// Maps a model colour to the source colour at the same pixel index, with keys matched through
	/// Comparers.ColorComparer.
	/// </summary>
	private Dictionary<Color, Color>	_lut 			= new Dictionary<Color, Color>(32, Comparers.ColorComparer);
	/// <summary>
	/// Original target pixels, taken once and written back by RestorePixels.
	/// </summary>
	private Color[]						_initColors		= null;
	private Color[]						_targetColors	= null;
	private Texture2D					_source			= null;
	/// <summary>
	/// Job scans only inside these bounds from GraphicsUtility.GetOpaqueRect.
	/// </summary>
	private Rect						_targetOpaqueRect;
	private Size						_targetSize;

	private MonoBehaviour				_coroutineTarget	= null;

	protected BaseSkinContainer<T>		_container;

	private bool						_isReady		= false;
	private bool						_isSkinned		= false;
	/// <summary>
	/// Together with _isReskinPending this keeps at most one job in flight, because a request made
	/// during a job only sets the pending flag.
	/// </summary>
	private bool						_isJobRunning	= false;
	private bool						_isReskinPending	= false;

	/// <summary>
	/// Raised with false when a reskin cannot run and with true after the result is applied;
	/// skipped requests raise nothing.
	/// </summary>
	public event System.Action<bool> reskinCompleted;

	public AtlasReskinner(MonoBehaviour coroutineTarget, BaseSkinContainer<T> container)
	{
		_coroutineTarget	= coroutineTarget;
		_container			= container;

		Init();
		ReskinDefault();
	}

	protected abstract void ReskinDefault();

	public void Init()
	{
		CaptureTargetTextureData();
		StorePixels();
	}

	public override void OnDestroy()
	{
		RestorePixels();
	}

	private void CaptureTargetTextureData()
	{
		var target = _container.target;
		if (!target)
		{
			return;
		}

		try
		{
			// If reading fails, for example on a texture that isn't readable, _isReady stays false
			// and every later reskin reports failure.
			_targetColors		= target.GetPixels();
			_targetOpaqueRect	= GraphicsUtility.GetOpaqueRect(target);
			_targetSize			= new Size(target.width, target.height);
			_isReady			= true;
		}
		catch
		{
			_isReady = false;
		}
	}

	private bool GenerateLUT()
	{
		var model = _container.model;

		if (!model || !_source)
		{
			return false;
		}

		// Pixels are paired by index, so the model and the source must have equal dimensions.
		if (_source.width != model.width || _source.height != model.height)
		{
			return false;
		}

		var srcColors		= _source.GetPixels();
		var targetColors	= model.GetPixels();

		for (int i=0; i<srcColors.Length; ++i)
		{
			var key = targetColors[i];

			// Transparent model pixels add no entry, and when a model colour repeats, the last
			// index wins.
			if (key.a > 0f)
			{
				_lut[key] = srcColors[i];
			}
		}

		return true;
	}

	public void Reskin(T key)
	{
		Texture2D texture	= null;
		_container.TryGet(key, ref texture);

		Reskin(texture);
	}

	private void Reskin(Texture2D texture)
	{
		if (null == texture)
		{
			ReportOnComplete(false);
			return;
		}

		ReskinInternal(texture);
	}

	private void ReskinInternal(Texture2D texture)
	{
		// Requesting the texture that is already the source returns without raising
		// reskinCompleted.
		if (null != _source && texture.GetHashCode() == _source.GetHashCode())
		{
			return;
		}

		_source	= texture;

		Reskin(true);
	}

	public override void Reskin(bool force = false)
	{
		if (false == _isReady)
		{
			ReportOnComplete(false);
			return;
		}

		if (_isSkinned && false == force)
		{
			return;
		}

		// While a job runs, the next pass waits until it has finished.
		if (_isJobRunning)
		{
			_isReskinPending = true;
			return;
		}

		// Restoring first makes the lookup and the recapture below work on original colours rather
		// than on the previous skin.
		if (_isSkinned)
		{
			RestorePixels();
		}

		if(false == GenerateLUT())
		{
			ReportOnComplete(false);
			return;
		}

		CaptureTargetTextureData();

		_isJobRunning = true;
		// Only RunPendingReskin, reached from OnSuccess or OnFailure, clears _isJobRunning.
		_coroutineTarget.StartCoroutine(ThreadCoroutine.Coroutine(Job, OnSuccess, OnFailure));
	}

	private bool Job()
	{
		var xMax = (int)_targetOpaqueRect.xMax;
		var yMax = (int)_targetOpaqueRect.yMax;
		for (int x = (int)_targetOpaqueRect.xMin; x < xMax; ++x)
		{
			for (int y = (int)_targetOpaqueRect.yMin; y < yMax; ++y)
			{
				// Row-major index, so in a 64-pixel-wide target x=3, y=5 gives 3 + 5*64 = 323.
				var index 	= x + y * _targetSize.width;
				var pixel 	= _targetColors[index];

				if (pixel.a == 0f)
				{
					continue;
				}
				
				// Replace target color with source color
				if (_lut.TryGetValue(pixel, out var color))
				{
					_targetColors[index] = color;
				}
			}
		}

		return true;
	}

	private void OnSuccess()
	{
		var target = _container.target;
		target.SetPixels(_targetColors);
		target.Apply(false);

		_isSkinned = true;

		ReportOnComplete(true);

		RunPendingReskin();
	}

	private void RunPendingReskin()
	{
		// The flag is cleared before the pending check so that the nested Reskin(true) starts a
		// job instead of queuing again.
		_isJobRunning = false;

		if (_isReskinPending)
		{
			_isReskinPending = false;
			Reskin(true);
		}
	}

	private void OnFailure()
	{
		ReportOnComplete(false);        

		RunPendingReskin();
	}

	private void ReportOnComplete(bool success)
	{
		reskinCompleted?.Invoke(success);
	}

	private void StorePixels()
	{
		if (_isReady && null == _initColors)
		{
			// Cloned only once, so later recaptures never replace the original pixels.
			_initColors = (Color[])_targetColors.Clone();
		}
	}

	public void RestorePixels()
	{
		if (_isReady)
		{
			var target = _container.target;
			target.SetPixels(_initColors);
			target.Apply(false);

			_isSkinned = false;
		}
	}

	private struct Size
	{
		public int width;
		public int height;

		public Size(int width, int height)
		{
			this.width		= width;
			this.height		= height;
		}
	}
}
