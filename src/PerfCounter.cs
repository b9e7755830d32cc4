/*
 * Frame-time overlay that measures each frame with a microsecond stopwatch and shows the result as
 * a text label and a scrolling bar histogram. Update turns the stopwatch delta into milliseconds
 * and folds it into a running maximum and an accumulation window. Only on a frame where a window
 * of at least updateFreq seconds closes does it refresh the label and push one new bar. The window
 * counter reset in UpdateFramerate gates UpdateLabel, UpdateHistogram and LateUpdateFramerate, so
 * those three must run after it in the same frame.
 */
using UnityEngine;
using UnityEngine.UI;

using SC.Diagnostics;
using SC.Math;

public class PerfCounter : MonoBehaviour
{
	[Header("Control")]
	[SerializeField] 
	private RectTransform histogram;
	[SerializeField] 
	private RectTransform optimalLevel;
	[SerializeField] 
	private RectTransform criticalLevel;
	[SerializeField] 
	private Text framerateLabel;

	[SerializeField] 
	private Mode labelMode;

	const string framerateFormat = "{0:F1}ms";

	[Header("Appearance")]
	[SerializeField] [Range(1, 512)]
	private int sampleNum = 64;
	[SerializeField]
	private float updateFreq = 0.25f;
	[Tooltip("Which framerate is represented by full-height bar (in ms)")]
	[SerializeField]
	private float criticalLimit = 50f;
	[SerializeField]
	private float optimalFramerate = 16.6f;
	[SerializeField] [Range(0, 1)]
	private float barAlpha = 0.5f;
	[SerializeField]
	private Mode barMode = Mode.Max;

	private Bar[] bars;
	private MicroStopwatch timer = new MicroStopwatch();
	private long lastTimerValue = 0L;
	private float maxFramerate = 0f;

	private float avgFramerate = 0f;
	private float accumulatedTime = 0f;
	private int accumulatedFrameCounter = 0;
	private int fixedSampleNum;
	
	enum Mode
	{
		Avg,
		Max
	}

	class Bar
	{
		public RectTransform rect;
		public Image image;
	}

	void Awake()
	{
		// Keeps the overlay alive across scene loads.
		DontDestroyOnLoad(this);
		Init();
	}

	private void OnEnable()
	{
		timer.Start();
	}

	private void OnDisable()
	{
		timer.Stop();
	}

	void Update()
	{
		// Despite its name, framerate holds frame time in ms; for example, a delta of 16600
		// microseconds gives 16.6.
		var framerate = (timer.ElapsedMicroseconds - lastTimerValue) * 0.001f;
		lastTimerValue = timer.ElapsedMicroseconds;
		
		UpdateFramerate(framerate);
		UpdateLabel();
		UpdateHistogram();

		LateUpdateFramerate();
	}

	void Init()
	{
		fixedSampleNum = Mathf.Max(sampleNum, 1);
		
		var nf = 1f / sampleNum;
		bars = new Bar[sampleNum];
		// Existing children of the histogram are destroyed first, so only the generated bars
		// remain.
		foreach (Transform c in histogram)
			Destroy(c.gameObject);

		var max = histogram.rect.height;
		for (var i = 0; i < sampleNum; ++i)
		{
			var bar = bars[i] = new Bar();

			// Create objects
			var barGO = new GameObject("Bar");
			bar.rect = barGO.AddComponent<RectTransform>();
			bar.image = barGO.AddComponent<Image>();
			bar.rect.SetParent(histogram);

			// Adjust the pivot point & offsets
			bar.rect.pivot = Vector2.right * 0.5f;
			// Each bar takes an equal horizontal slice; with 64 samples, bar 3 spans 3/64 to 4/64
			// of the width.
			bar.rect.anchorMin = new Vector2(i * nf, 0f);
			bar.rect.anchorMax = new Vector2((i + 1) * nf, 1f);
			bar.rect.offsetMin = Vector2.zero;
			// A top offset of minus the histogram height makes each new bar start at zero height.
			bar.rect.offsetMax = Vector2.down * max;
		}
		InitLevels();
	}

	private void InitLevels()
	{
		// The optimal line sits at optimalFramerate mapped from 0..criticalLimit onto 0..1 of the
		// height, about 0.33 with the defaults; the critical line sits at the top.
		var d = MathExt.LerpClamp(optimalFramerate, 0f, criticalLimit, 0f, 1f);
		optimalLevel.anchorMin = new Vector2(0, d);
		optimalLevel.anchorMax = new Vector2(1, d);
		optimalLevel.anchoredPosition = Vector2.zero;

		criticalLevel.anchorMin = new Vector2(0, 1);
		criticalLevel.anchorMax = new Vector2(1, 1);
		criticalLevel.anchoredPosition = Vector2.zero;
	}

	void UpdateFramerate(float framerate)
	{
		maxFramerate = Mathf.Max(maxFramerate, framerate);

		accumulatedTime += framerate;
		accumulatedFrameCounter++;
		// updateFreq is in seconds and accumulatedTime is in ms, hence the factor of 1000; the
		// default of 0.25 closes a window after 250 ms of frames.
		if (accumulatedTime >= updateFreq * 1000f)
		{
			avgFramerate = accumulatedTime / Mathf.Max(1, accumulatedFrameCounter);
			accumulatedTime = 0f;
			accumulatedFrameCounter = 0;
		}
	}

	void LateUpdateFramerate()
	{
		// The maximum is cleared only after a window closes, so each window's peak starts fresh.
		if (accumulatedFrameCounter == 0)
			maxFramerate = 0f;
	}

	void UpdateLabel()
	{
		// Runs only on the frame that closed a window.
		if (accumulatedFrameCounter != 0)
			return;
		
		var fr = 0f;
		switch (labelMode)
		{
			case Mode.Avg: fr = avgFramerate; break;
			case Mode.Max: default: fr = maxFramerate; break;
		}
		
		framerateLabel.text = string.Format(framerateFormat, fr);
	}

	void UpdateHistogram()
	{
		if (accumulatedFrameCounter != 0)
			return;
		
		// Update bars
		for (var i = 0; i < sampleNum - 1; ++i)
		{
			var bar1 = bars[i];
			var bar2 = bars[i + 1];
			bar1.rect.offsetMax = bar2.rect.offsetMax;
			bar1.image.color = bar2.image.color;
		}

		// Add new bar
		var fr = 0f;
		switch (barMode)
		{
			case Mode.Avg: fr = avgFramerate; break;
			case Mode.Max: default: fr = maxFramerate; break;
		}

		var max = histogram.rect.height;
		// Maps 0..criticalLimit ms onto 0..histogram height, unclamped. Setting the top offset to
		// p - max leaves a bar p units tall.
		var p = MathExt.Lerp(fr, 0f, criticalLimit, 0f, max);

		var barm = bars[sampleNum - 1];
		barm.rect.offsetMax = new Vector2(
			barm.rect.offsetMax.x, 
			p - max
		);

		// The hue runs from 0.333 (green) at or below optimalFramerate to 0 (red) at or above
		// criticalLimit.
		var color = Color.HSVToRGB(
			MathExt.LerpClamp(fr, optimalFramerate, criticalLimit, 0.333f, 0f),
			1f, 1f
		);
		color.a = barAlpha;
		barm.image.color = color;
	}
}
