/*
 * Keeps one music player and two mixer channels, one for music and one for sound effects. It loads
 * named music clips from Resources and exposes a progress value that a loading screen can poll. It
 * also writes the music and sound on/off flags into the save data. A playback request swaps the
 * clip at once, but Stop and then Play run in the next Update, while a coroutine fades the source
 * volume in. The switches drive exposed mixer parameters between 0 and -80, and save and load
 * listeners are registered in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : Singleton<AudioManager>
{
    public string[] nameClips;
    public AudioMixer mixer;

    int _numMusicClips;
    /// <summary>
    /// Loading progress in percent. LoadMusic raises it and GetCurrentProgress reads it, and it
    /// reaches exactly 100 once every clip is loaded.
    /// </summary>
    float percAct;
    AudioClip[] _musicClips;
    public AudioClip menuClip;

    AudioSource _listenerMusic;

    /// <summary>
    /// Request flags that Update consumes once each, stopping before playing, so a new clip
    /// restarts from its set position on the next frame.
    /// </summary>
    bool stopMusic;
    bool playMusic;

    [HideInInspector]
    public string paramMusic = "MusicVolume";
    [HideInInspector]
    public string paramSound = "SFXVolume";

    bool isMusicOn = true;
    bool isSoundOn = true;

    /// <summary>
    /// Reads and writes the exposed mixer parameter named by paramMusic; the switches below use 0
    /// for full level and -80 for silence.
    /// </summary>
    protected float ParameterMusic
    {
        get { float current;
            mixer.GetFloat(paramMusic, out current);
            return current;
        }
        set { mixer.SetFloat(paramMusic, value); }
    }

    protected float ParameterSound
    {
        get
        {
            float current;
            mixer.GetFloat(paramSound, out current);
            return current;
        }
        set { mixer.SetFloat(paramSound, value); }
    }

    void Awake ()
    {
        base.Awake();
        Singleton<SaveManager>.Instance.AddOnSaveListener(OnSave);
        Singleton<SaveManager>.Instance.AddOnLoadListener(OnLoad);
    }

    private void Start()
    {
        // The clip count comes from nameClips; with no names, neither the AudioSource nor the clip
        // array is set up.
        if (nameClips != null)
            _numMusicClips = nameClips.Length;
        if (_numMusicClips > 0)
        {
            _listenerMusic = gameObject.GetComponent<AudioSource>();
            _musicClips = new AudioClip[_numMusicClips];
        }
    }

    private void Update()
    {
        if (stopMusic) {
            _listenerMusic.Stop();
            stopMusic = false;
        }
        if (playMusic){
            _listenerMusic.Play();
            playMusic = false;
        }
    }

    void OnSave()
    {
        Singleton<SaveManager>.Instance.saveData.MusicOn = isMusicOn;
        Singleton<SaveManager>.Instance.saveData.SoundOn = isSoundOn;
    }
    void OnLoad()
    {
        isMusicOn = Singleton<SaveManager>.Instance.saveData.MusicOn;
        isSoundOn = Singleton<SaveManager>.Instance.saveData.SoundOn;

        // Start fetches the AudioSource only when clip names exist, so this makes sure it is set
        // once saved state arrives.
        if (_listenerMusic == null)
        {
            _listenerMusic = GetComponent<AudioSource>();
        }
    }

    // corrutina load music
    public void StartLoadingAudio()
    {
        StartCoroutine(LoadMusic());
    }
    public IEnumerator LoadMusic()
    {
        // Each clip adds an equal share: with 4 names, progress climbs 25, 50, 75, 100. The final
        // assignment pins it at exactly 100 so float rounding cannot leave a caller waiting just
        // below that value.
        float percSong = 100f / _numMusicClips;
        for (int i = 0; i < _numMusicClips; ++i)
        {
            // Clips are looked up under a "Music/" folder of Resources by the names in nameClips,
            // index for index.
            _musicClips[i] = Resources.Load<AudioClip>("Music/" + nameClips[i]);
            percAct += percSong;
            yield return percAct;
        }

        percAct = 100f;
        yield return percAct;
    }

    public float GetCurrentProgress()
    {
        return percAct;
    }

    #region MusicManager
    public void PlaySong(AudioClip newClip)
    {
        // The clip swap is immediate and Stop and Play follow in the next Update; the fade
        // coroutine zeroes the volume first so the restart is not heard at full level.
        stopMusic = true;
        _listenerMusic.clip = newClip;
        playMusic = true;
        StartCoroutine(PlayFadeIn());
    }

    public void PlayMenuSong()
    {
        stopMusic = true;
        _listenerMusic.clip = menuClip;
        playMusic = true;
        StartCoroutine(PlayFadeIn());
    }

    public void PlayScheduled(AudioClip newClip, float time)
    {
        stopMusic = true;
        _listenerMusic.clip = newClip;
        // The start position is clamped just under the clip length, so a time at or past the end
        // still gives a position inside the clip.
        _listenerMusic.time = Mathf.Min(time, newClip.length - 0.01f);
        playMusic = true;
        StartCoroutine(PlayFadeIn());
    }

    /// <summary>
    /// Raises the volume by 2/3 per second, from 0 to 1 in about 1.5 seconds, one step per frame.
    /// </summary>
    IEnumerator PlayFadeIn()
    {
        _listenerMusic.volume = 0f;
        float rate = 2f / 3f;
        while( _listenerMusic.volume < 1f)
        {
            if(_listenerMusic.volume > 1f)
            {
                _listenerMusic.volume = 1f;
                yield return null;
            }
            _listenerMusic.volume += Time.deltaTime * rate;
            yield return null;
        }

    }

    public bool CompareMusicClips(int num)
    {
        // True only when the source is playing and its clip is the one loaded at index num of the
        // music list.
        if (_listenerMusic.isPlaying && _listenerMusic.clip == _musicClips[num])
        {
            return true;
        }
        return false;
    }
    
    public void PauseSong()
    {
        _listenerMusic.Pause();
    }

    void EndPauseSong()
    {
        if (_listenerMusic.isPlaying)
        {
            _listenerMusic.Pause();
        }
    }

    public void ResumeSong(bool withFade = true)
    {
        if (!_listenerMusic.isPlaying)
        {
            _listenerMusic.UnPause();
        }
    }

    void EndResumeSong()
    {
        if (!_listenerMusic.isPlaying)
        {
            _listenerMusic.Play();
        }
    }

    public void StopSong(bool withFade = true)
    {
        // The source is both stopped and silenced; the fade started by the next play request
        // brings the volume back up.
        _listenerMusic.volume = 0f;
        _listenerMusic.Stop();
    }

    void EndStopSong()
    {
        if (_listenerMusic.isPlaying)
        {
            _listenerMusic.Stop();
        }
    }

    public float GetMusicTime()
    {
        return _listenerMusic.time;
    }

    public void SetMusicTime(float time)
    {
        _listenerMusic.time = time;
    }

    public void MusicChange(bool value, bool withFade=true)
    {
        isMusicOn = value;
        // 0 restores the channel and -80 silences it; turning music off also pauses the song, so
        // turning it back on resumes from the same spot.
        ParameterMusic = isMusicOn ? 0 : -80;
        if (!isMusicOn)
        {
            PauseSong();
        }
        else
        {
            ResumeSong(withFade);
        }
    }
    #endregion

    #region SoundManager

    public void SoundChange(bool value)
    {
        isSoundOn = value;
        // Uses the same mixer values as the music switch, but there is no source to pause for
        // sound effects.
        ParameterSound = isSoundOn ? 0 : -80;
    }

    #endregion

    /// <summary>
    /// Mute All Sounds and Music from the game,
    /// this does not save the info and do not change the flag
    /// ON/OFF in the mixer manager.
    /// </summary>
    /// <param name="mute"></param>
    /// <argument name="mute"> set to true if wants to mute or false
    /// if wants to set the audio to the default </argument>
    public void MuteAllSoundsAndMusic(bool mute)
    {
        // Only channels that are switched on are touched, so unmuting never brings back a channel
        // the player turned off.
        if (isMusicOn)
        {
            ParameterMusic = mute ? -80 : 0;
        }
        if (isSoundOn)
        {
            ParameterSound = mute ? -80 : 0;
        }
    }

    public bool GetMusicOn()
    {
        return isMusicOn;
    }

    public bool GetSoundOn()
    {
        return isSoundOn;
    }
}
