/*
 * Plays game audio through one lazily created singleton that survives scene loads. One-shot
 * effects go through an AudioSource added to the scene's audio listener, background music through
 * a source on the manager itself, and numbered dedicated channels through child objects kept in a
 * dictionary. Each play path first checks the player's effect or music setting from the player
 * data manager, so a disabled setting makes playing a no-op that returns null. A channel must be
 * set up with setDedicatedClipChannel before it can be played, stopped or queried; for unknown ids
 * the other channel methods return null or false or do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Pairs a dedicated source with the type that decides which player setting gates it; later setup
/// calls with a clip can change the type.
/// </summary>
public class AudioChannel
{
    public AudioType channelType;
    public AudioSource audioSource;
    
    public AudioChannel(AudioType cType, AudioSource cSource)
    {
        channelType = cType;
        audioSource = cSource;
    }
}

public class AudioManager : MonoBehaviour
{
    // Channel ids of the dedicated looping sources
    public static class DedicatedLoopId
    {
        /// <summary>
        /// Key for the ambient loop in the dedicated channel dictionary; channel ids are plain
        /// ints, so this just names the value 0.
        /// </summary>
        public const int AMBIENT = 0;
    }

    private AudioSource bgmAudioSource;
    /// <summary>
    /// Stays null until the first setDedicatedClipChannel call, and every channel accessor treats
    /// null as having no channels.
    /// </summary>
    public Dictionary<int, AudioChannel> dedicatedAudioSource;
    /// <summary>
    /// Cached by playOneShot and looked up again whenever it compares equal to null, such as after
    /// its object is destroyed.
    /// </summary>
    public static AudioListener audioListener;
    private AudioBank audioBank;
    private static PlayerDataManager pdm;

    private static AudioManager instance = null;
    
    /// <summary>
    /// Holds the last music fade so it can be killed before a new fade starts, keeping two fades
    /// from driving the volume together.
    /// </summary>
    private Tweener bgmFadeTweener;

    public static AudioManager Instance
    {
        get
        {
            // First access builds the manager on a new object, loads the audio bank as its child
            // and keeps the object across scene loads.
            if (instance == null)
            {
                GameObject go = new GameObject();
                instance = go.AddComponent<AudioManager>();
                go.name = "singleton_audiomanager";
                instance.getAudioBank();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }

    // SFX
    public static AudioSource playOneShot(AudioClip clip)
    {
        return playOneShot(clip, 1.0f, 1.0f);
    }
    
    public static AudioSource playOneShot(AudioClip clip, float cPitch)
    {
        return playOneShot(clip, cPitch, 1.0f);
    }
    
    // volume 0.0f - 1.0f
    public static AudioSource playOneShot(AudioClip clip, float cPitch, float cVolume)
    {
        // The effects setting is checked before the clip, so with effects off even a valid clip
        // returns null.
        if(!getPdm().playerData.settingSFX) return null;

        if(clip != null)
        {
            // Prefers a listener under the object tagged MainCamera and falls back to any listener
            // in the scene.
            if(audioListener == null)
            {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                if(camera == null)
                {
                    audioListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
                }
                else
                {
                    audioListener = camera.GetComponentInChildren<AudioListener>();
                }
            }
            if(audioListener != null)
            {
                // Every one-shot shares one AudioSource on the listener's object, added the first
                // time none is found.
                AudioSource audio = audioListener.GetComponent<AudioSource>();
                if(audio == null)
                {
                    audio = audioListener.gameObject.AddComponent<AudioSource>();
                }
                
                float vol = cVolume;
                // Zero or negative volume is raised to 0.1, so a request for 0 plays quietly
                // rather than silently.
                if(vol <= 0.0f)
                {
                    vol = 0.1f;
                }
                
                audio.rolloffMode = AudioRolloffMode.Linear;
                // Pitch belongs to the shared source, so this value stays set for later one-shots
                // until another call changes it.
                audio.pitch = cPitch;
                audio.PlayOneShot(clip, vol);
                return audio;
            }
        }
        return null;
    }

    public AudioBank getAudioBank()
    {
        // Instantiated once under the manager through the helper and cached, so later calls return
        // the same bank.
        if(audioBank == null)
        {
            GameObject go = DrararioHelper.Instance.createGameObjectPrefab("Prefabs/Game/AudioBank", this.transform);
            audioBank = go.GetComponent<AudioBank>();
        }
        return audioBank;
    }

    private static PlayerDataManager getPdm()
    {
        if(pdm == null)
        {
            pdm = PlayerDataManager.Instance;
        }
        return pdm;
    }

    // BGM
    public void setBGMVolume(float volumeValue)
    {
        if(bgmAudioSource != null)
        {
            bgmAudioSource.volume = volumeValue;
        }
    }

    public void playBGM(AudioClip bgmClip, float volume = 1.0f, bool isLoop = true)
    {
        // The music source is created on first use and reused, so later calls swap its clip rather
        // than add sources.
        if(bgmAudioSource == null) 
        {
            bgmAudioSource = gameObject.AddComponent<AudioSource>();
        }

        // A null clip leaves the source as it was and starts nothing.
        if(bgmClip != null)
        {
            bgmAudioSource.volume = volume;
            bgmAudioSource.loop = isLoop;
            bgmAudioSource.rolloffMode = AudioRolloffMode.Linear;
            bgmAudioSource.clip = bgmClip;
            bgmAudioSource.playOnAwake = false;
            // With music off the clip is still loaded and configured, only not started.
            if(getPdm().playerData.settingBGM)
            {
                bgmAudioSource.Play();
            }
        }
    }

    public void stopBGM()
    {
        if(bgmAudioSource != null)
        {
            bgmAudioSource.Stop();
        }
    }

    public void pauseBGM()
    {
        if(bgmAudioSource != null)
        {
            bgmAudioSource.Pause();
        }
    }

    public float getBGMPlaybackTimeLapsed()
    {
        if(bgmAudioSource != null)
        {
            return bgmAudioSource.time;
        }
        // -1 means no music source exists yet; otherwise the value is the source's playback
        // position in seconds.
        return -1;
    }

    public AudioClip getLoadedBGMClip()
    {
        if(bgmAudioSource != null)
        {
            return bgmAudioSource.clip;
        }
        return null;
    }

    public bool isBGMPlaying()
    {
        if(bgmAudioSource != null)
        {
            return bgmAudioSource.isPlaying;
        }
        return false;
    }

    public void fadeBGM(float fadeTo, float duration, TweenCallback callback=null)
    {
        if(bgmFadeTweener != null)
        {
            // Killing without completing means the old fade's callback does not run.
            bgmFadeTweener.Kill(false);
        }
        // When music is off or no source exists no tween starts, so the callback is not invoked in
        // that case.
        if(bgmAudioSource != null && getPdm().playerData.settingBGM)
        {
            // Tweens the source volume from its current value to fadeTo over duration seconds.
            bgmFadeTweener = bgmAudioSource.DOFade(fadeTo, duration).OnComplete(callback);
        }
    }

    /// <summary>
    /// Creates or reconfigures a channel without playing it; playDedicatedClip starts it.
    /// </summary>
    public AudioSource setDedicatedClipChannel(int clipChannel, AudioClip clip, AudioType channelType, float volume=1.0f, bool isLoop = false)
    {
        if(dedicatedAudioSource == null)
        {
            dedicatedAudioSource = new Dictionary<int, AudioChannel>();
        }

        AudioChannel channelObj = null;
        AudioSource channel = null;
        if(!this.dedicatedAudioSource.ContainsKey(clipChannel))
        {
            // A new channel gets a child object named after its id, with playOnAwake off so
            // nothing sounds until it is played.
            GameObject go = new GameObject("DedicatedAudioSrc_"+clipChannel);
            go.transform.SetParent(gameObject.transform);
            channel = go.AddComponent<AudioSource>();
            channel.playOnAwake = false;
            channelObj = new AudioChannel(channelType, channel);
            this.dedicatedAudioSource.Add(clipChannel, channelObj);
        }
        else
        {
            channelObj = this.dedicatedAudioSource[clipChannel];
            channel = channelObj.audioSource;
        }

        // A null clip keeps an existing channel's clip, volume, loop and type; a new channel still
        // takes channelType from its constructor.
        if(clip != null)
        {
            channel.volume = volume;
            channel.rolloffMode = AudioRolloffMode.Linear;
            channel.loop = isLoop;
            channel.clip = clip;
            channelObj.channelType = channelType;
        }
        return channel;
    }

    public AudioSource getDedicatedClipChannel(int clipChannel)
    {
        if(dedicatedAudioSource == null){ return null; }
        
        if(!this.dedicatedAudioSource.ContainsKey(clipChannel))
        {
            return null;
        }
        return dedicatedAudioSource[clipChannel].audioSource;
    }

    public AudioSource playDedicatedClip(int clipChannel, float volume = -1.0f)
    {
        if(dedicatedAudioSource == null){ return null; }

        if(!this.dedicatedAudioSource.ContainsKey(clipChannel))
        {
            return null;
        }
        
        AudioChannel audioChannel = dedicatedAudioSource[clipChannel];
        //play here. check for bgm and sfx settings
        if(audioChannel != null)
        {
            // The channel type picks which player setting must be on; a disabled setting, or a
            // type that is neither BGM nor SFX, falls through to null without playing.
            if(audioChannel.channelType == AudioType.BGM && getPdm().playerData.settingBGM)
            {
                // The default -1 keeps the volume set at channel setup; any other value replaces
                // it before playing.
                if(volume != -1f)
                {
                    audioChannel.audioSource.volume = volume;
                }
                audioChannel.audioSource.Play();
                return audioChannel.audioSource;
            }
            if(audioChannel.channelType == AudioType.SFX && getPdm().playerData.settingSFX)
            {
                if(volume != -1f)
                {
                    audioChannel.audioSource.volume = volume;
                }
                audioChannel.audioSource.Play();
                return audioChannel.audioSource;
            }
        }

        return null;
    }

    public void stopDedicatedClip(int clipChannel)
    {
        if(dedicatedAudioSource == null){ return; }
        
        if(!this.dedicatedAudioSource.ContainsKey(clipChannel))
        {
            return;
        }

        dedicatedAudioSource[clipChannel].audioSource.Stop();
    }

    public bool isDedicatedClipPlaying(int clipChannel)
    {
        if(dedicatedAudioSource == null) return false;

        if(this.dedicatedAudioSource.ContainsKey(clipChannel))
        {
            return dedicatedAudioSource[clipChannel].audioSource.isPlaying;
        }
        return false;
    }
}
