/*
 * Plays the sprites of a RawSpriteContainer on a SpriteRenderer at a set rate, in edit mode as
 * well. A coroutine adds up elapsed time, turns it into whole frames, wraps the index and assigns
 * a sprite every frame. It ends after one pass unless looped. Stop ends it by clearing _isPlaying,
 * which the Wait instruction also watches. The seconds per frame are recomputed from samples in
 * Awake, in OnValidate and in the samples setter.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

[ExecuteInEditMode]
public class SimpleFrameAnimator : MonoBehaviour
{
    public class Wait : CustomYieldInstruction
    {
        private SimpleFrameAnimator _owner;

        public Wait(SimpleFrameAnimator owner) 
        {
            _owner = owner; 
        }

        /// <summary>
        /// This is false before the coroutine starts, so yielding on wait before Play has set the
        /// flag does not wait.
        /// </summary>
        public override bool keepWaiting => _owner._isPlaying;
    }

    private const float kDefaultSamples = 60f;
    
    [SerializeField]
    private bool _isLooped;
    [SerializeField]
    private bool _autoPlay;
    [SerializeField]
    private int _startFrame;
    [SerializeField]
    private bool _disableRendererAtEnd = true;
    /// <summary>
    /// Frames per second. A value of zero freezes the animation on its current frame.
    /// </summary>
    [SerializeField]
    private float _samples = kDefaultSamples;

    [Space, 
        SerializeField]
    private SpriteRenderer _renderer;
    [SerializeField]
    private RawSpriteContainer _spriteContainer;
    
    private Wait _wait;

    private float _framerate;

    private bool _isPlaying;

    private int _currentFrame;

    protected SimpleFrameAnimator()
    {
        _wait = new Wait(this);
    }

    public Wait wait => _wait;

    #region Properties

    public bool isLooped
    {
        get => _isLooped;
        set => _isLooped = value;
    }

    public bool autoPlay
    {
        get => _autoPlay;
        set => _autoPlay = value;
    }

    public bool disableRendererAtEnd
    {
        get => _disableRendererAtEnd;
        set => _disableRendererAtEnd = value;
    }

    /// <summary>
    /// Per second
    /// </summary>
    public float samples
    {
        get => _samples;
        set
        {
            if(value != _samples)
            {
                _samples = value;
                RecalculateFramerate();
            }
        }
    }

    public int startFrame
    {
        get => _startFrame;
        set
        {
            // The value wraps into the range 0 to frameCount-1.
            float frame = Mathf.Repeat(value, frameCount);

            _startFrame = (int)frame;
        }
    }

    public int currentFrame
    {
        get => _currentFrame;
        set
        {
            // Wraps the same way as startFrame. Example with 10 frames: -1 becomes 9 and 12
            // becomes 2.
            float frame = Mathf.Repeat(value, frameCount);

            _currentFrame = (int)frame;
        }
    }

    public int frameCount => _spriteContainer.sprites.Length;

    #endregion

    
    private void Awake()
    {
        RecalculateFramerate();
		CheckStartFrame();
    }

    private void OnEnable()
	{
		if (_autoPlay)
        {
            Play();
        }
	}

	private void OnDisable()
	{
		if (_autoPlay)
        {
            Stop();
        }
        // Unity stops coroutines when the object is disabled. Clearing the flag lets a later Play
        // start a fresh coroutine instead of being refused.
        _isPlaying = false;
    }

    private void OnValidate()
	{
		RecalculateFramerate();
		CheckStartFrame();
    }

    private void RecalculateFramerate()
    {
        // Stores seconds per frame. Example: 60 samples gives about 0.0167 s, and zero samples
        // gives 0 instead of a division by zero.
        _framerate = Mathf.Approximately(_samples, 0f) ? 0f : (1f / _samples);
    }

    private void CheckStartFrame()
    {
        // Passes the serialized value through the setter so that it is wrapped into range.
        startFrame = _startFrame;
    }

    [BitStrap.Button]
    public void Play()
    {
        // The flag guard keeps a second coroutine from running alongside the first.
        if(!_isPlaying)
        {
            StartCoroutine(PlayCoroutine());
        }
    }

    [BitStrap.Button]
    public void Stop()
    {
        _isPlaying = false;
    }

    IEnumerator PlayCoroutine()
    {
        Sprite[] sprites = _spriteContainer.sprites;
        int count = sprites.Length;

        // With an empty container the coroutine ends without enabling the renderer or setting
        // _isPlaying.
        if (count <= 0) yield break;

        _renderer.enabled = true;
        _isPlaying = true;
        _currentFrame = _startFrame;

        do
        {
            // Each pass of a loop restarts the frame count and the time accumulator.
            int playedCount = 0;
            float time = 0f;

            while(playedCount < count && _isPlaying)
            {
                // Example at 60 samples: an accumulated 0.04 s is 2.4 frames, so it advances 2
                // frames and keeps about 0.0067 s for the next check. With zero samples no frame
                // is counted, so the sprite holds until Stop or disable.
                if (time > _framerate)
                {
                    int integer = Mathf.Approximately(_framerate, 0f) ? 0 : Mathf.FloorToInt(time / _framerate);

                    playedCount += integer;
                    _currentFrame += integer;
                    // The double modulo keeps the index in 0 to count-1 even for negatives.
                    // Example with 5 frames: -1 gives 4.
                    _currentFrame = (_currentFrame % count + count) % count;
                    time -= _framerate * integer;
                }

                _renderer.sprite = sprites[_currentFrame];

                float deltaTime = Time.deltaTime;
                time += deltaTime;

                // On the last frame of a pass that does not loop, there is no yield, so the final
                // sprite is set and the coroutine finishes in that same frame.
                if(playedCount < count || _isLooped)
                {
                    if(_isPlaying)
                        yield return null;
                }
            }
        }
        while (_isLooped && _isPlaying);

        _isPlaying = false;

        if(_disableRendererAtEnd)
        {
            _renderer.enabled = false;
        }
    }
}
