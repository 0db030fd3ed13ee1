/*
 * Keeps a fixed pool of 20 AudioSources on this object and lends the first one that is not playing
 * to each request. playSound and playSoundLoop configure that source and start it only when sound
 * is on, while getAudioSourceLoop only configures it. Each method returns the chosen source, or
 * null when all sources are busy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlay : MonoBehaviour
{
    List<AudioSource> SoundSourceList = new List<AudioSource>();

    // Use this for initialization
    void Start ()
    {
        // The pool is filled in Start, so a request made before Start runs finds an empty list and
        // gets null.
        for (int i = 0; i < 20; i++)
        {
            AudioSource _ac = gameObject.AddComponent<AudioSource>();
            _ac.clip = null;
            _ac.volume = 0.5f;
            _ac.loop = false;

            SoundSourceList.Add(_ac);

        }
	}
	/// <summary>
	/// 播放声音
	/// 
	/// </summary>
	/// <param name="audioName"></param>
	/// <param name="ac"></param>
	public AudioSource playSound(AudioClip ac, float volume)
    {
        AudioSource _as = getAS_idle();

        if (_as != null && ac != null)
        {
            _as.clip = ac;
            _as.volume = volume;
            _as.loop = false;
            // A source that is paused counts as idle, and Stop makes the new clip start from its
            // beginning.
            _as.Stop();

            if(GameBean.isSoundOn == 1)
            {
                _as.Play();
            }
        }

        // The source is returned even when the clip is null or sound is off, so a caller can
        // receive a source that is not playing.
        return _as;
    }

    /// <summary>
    /// 播放声音
    /// 
    /// </summary>
    /// <param name="audioName"></param>
    /// <param name="ac"></param>
    public AudioSource playSoundLoop(AudioClip ac, float volume)
    {
        AudioSource _as = getAS_idle();

        if (_as != null && ac != null)
        {
            _as.clip = ac;
            _as.volume = volume;
            _as.loop = true;
            _as.Stop();

            if (GameBean.isSoundOn == 1)
            {
                _as.Play();
            }

        }

        return _as;
    }

    /// <summary>
    /// 获取音效.
    /// </summary>
    /// <returns>The audio source loop.</returns>
    /// <param name="ac">Ac.</param>
    /// <param name="volume">Volume.</param>
    public AudioSource getAudioSourceLoop(AudioClip ac, float volume)
    {
        AudioSource _as = getAS_idle();

        if (_as != null && ac != null)
        {
            _as.clip = ac;
            _as.volume = volume;
            _as.loop = true;
        }

        return _as;
    }

    /// <summary>
    /// Scans in list order, so the earliest idle source is reused first.
    /// </summary>
    AudioSource getAS_idle()
    {
        //先看是否有空闲
        for (int i = 0; i < SoundSourceList.Count; i++)
        {
            AudioSource _ac = SoundSourceList[i];
            if (!_ac.isPlaying)
            {
                return _ac;
            }
        }
        return null;
    }
}
