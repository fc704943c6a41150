using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Plays the background music and the sounds through AudioSources on its own object. Clips load from
/// Resources by their bare name (e.g. "Button", "BGM_Hallow").
/// </summary>
public class AudioController : Singleton_Normal<AudioController>
{
    // Sounds take the sources in turn, so up to this many can overlap.
    const int SoundSourceCount = 8;

    private AudioSource _bgmSource;
    private AudioSource[] _soundSources;
    private int _soundIndex = 0;

    void Awake()
    {
        _bgmSource = gameObject.AddComponent<AudioSource>();
        _soundSources = new AudioSource[SoundSourceCount];
        for (int i = 0; i < SoundSourceCount; i++)
        {
            _soundSources[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    #region < BGM >

    public void BGMPlay(string name, float volume, float fadeTime)
    {
        // 128 is the AudioSource default priority.
        BGMPlay(new string[] { name }, volume, fadeTime, 128, 0, 0);
    }

    /// <summary>
    /// Plays the clips one after another, each once but the last, which loops (an intro before its
    /// loop). The music starts after delay, startTime seconds into the first clip, and fades in from 0
    /// to volume over fadeTime. priority is the source's AudioSource priority (0 highest, 256 lowest).
    /// </summary>
    public void BGMPlay(string[] names, float volume, float fadeTime, int priority, float delay, float startTime)
    {
        StopAllCoroutines();
        _bgmSource.DOKill();
        _bgmSource.priority = priority;
        _bgmSource.volume = 0;
        StartCoroutine(BGMChain(names, delay, startTime));
        _bgmSource.DOFade(volume, fadeTime).SetDelay(delay);
    }

    IEnumerator BGMChain(string[] names, float delay, float startTime)
    {
        for (int i = 0; i < names.Length; i++)
        {
            _bgmSource.clip = Resources.Load<AudioClip>(names[i]);
            _bgmSource.loop = i == names.Length - 1;
            _bgmSource.time = startTime;
            _bgmSource.PlayDelayed(delay);
            if (!_bgmSource.loop)
            {
                yield return new WaitForSeconds(delay + _bgmSource.clip.length - startTime);
            }
            // Only the first clip waits and starts late.
            delay = startTime = 0;
        }
    }

    /// <summary>
    /// Fades the music out over fadeTime, then stops it.
    /// </summary>
    public void BGMStop(float fadeTime)
    {
        StopAllCoroutines();
        _bgmSource.DOKill();
        _bgmSource.DOFade(0, fadeTime).OnComplete(_bgmSource.Stop);
    }

    /// <summary>
    /// Fades the music to volume over fadeTime; it keeps playing at 0.
    /// </summary>
    public void BGMSetVolume(float volume, float fadeTime)
    {
        _bgmSource.DOKill();
        _bgmSource.DOFade(volume, fadeTime);
    }

    #endregion

    #region < Sound >

    public void SoundPlay(string name, float volume = 1, float pitch = 1, float delay = 0)
    {
        AudioSource source = _soundSources[_soundIndex];
        _soundIndex = (_soundIndex + 1) % SoundSourceCount;
        source.clip = Resources.Load<AudioClip>(name);
        source.volume = volume;
        source.pitch = pitch;
        source.PlayDelayed(delay);
    }

    #endregion
}
