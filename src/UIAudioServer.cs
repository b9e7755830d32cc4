/*
 * Pool of 2D AudioSources on one GameObject for short UI sounds: each Play reuses a source that is
 * not playing or adds a new one, so the pool grows to the peak number of overlapping sounds and
 * never shrinks.
 */
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class UIAudioServer
{
    private const int kSourceListCapacity = 32;

    private AudioMixerGroup _mixerGroup;
    private GameObject _gameObject;
    private List<AudioSource> _sources;
    private bool _isLocked;

    public bool isLocked
    {
        get { return _isLocked; }
        set { _isLocked = value; }
    }

    /// <summary>
    /// Linear scan that returns the first idle source in list order; when all are busy it adds one,
    /// e.g. four playing sources produce a fifth.
    /// </summary>
    private AudioSource freeSource
    {
        get
        {
            for (int i = 0, imax = _sources.Count; i < imax; i++)
            {
                var source = _sources[i];
                if (!source.isPlaying)
                {
                    return source;
                }
            }

            return AddAudioSource();
        }
    }

    public void Init(int initialSourceCount, AudioMixerGroup mixerGroup, GameObject gameObject)
    {
        _mixerGroup = mixerGroup;
        _gameObject = gameObject;

        // Capacity is at least 32: a count of 4 reserves 32 slots, a count of 40 reserves 40.
        _sources = new List<AudioSource>(Math.Max(initialSourceCount, kSourceListCapacity));
        for (int i = 0; i < initialSourceCount; i++)
        {
            AddAudioSource();
        }
    }

    public void Play(AudioClip clip, Audio.Internal.UIAudioSettings settings)
    {
        Play(clip, settings.volume, settings.pitch);
    }

    public void Play(BaseAudioClipPreset clipPreset)
    {
        var clip = clipPreset.clip;
        var pitch = clipPreset.pitch;
        var volume = clipPreset.volume;
        Play(clip, volume, pitch);
    }

    public void Play(AudioClip clip, float volume = 1.0f, float pitch = 1.0f)
    {
        // Locked or null-clip requests return before touching the pool, so they neither play nor
        // add a source.
        if (_isLocked)
        {
            return;
        }

        if (null == clip)
        {
            return;
        }

        var source = freeSource;
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }

    private AudioSource AddAudioSource()
    {
        var source = _gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.spatialBlend = 0.0f;
        source.outputAudioMixerGroup = _mixerGroup;
        _sources.Add(source);

        return source;
    }
}
