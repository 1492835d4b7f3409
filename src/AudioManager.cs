/*
 * Plays and stops the game's sounds by enum value through one instance that survives scene loads.
 * Awake maps each value to an AudioItem assigned in the inspector. PlayAudio gates each item by
 * its type, Music or SFX, against GameConfig's switches, while the switch-off handlers and the
 * StopAll methods stop every item of one type.
 */
using UnityEngine;
using System.Collections.Generic;

//Enum for every sound the game plays through the AudioManager
public enum GameSounds
{
    ShotSound,
    ButtonSound,
    LosePoint,
    OutSound,
    SmashSound,
    BackgroundSound,
    CrowdNoiseSound,
    WinPointSound,
    FireworksSound,
    PowershotSound,
    MachineEject,
    FaultSound
}

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later instance destroys its own GameObject.
    /// </summary>
    private static AudioManager _instance;
    public AudioItem m_audioShotSound;
    public AudioItem m_audioButtonSound;
    public AudioItem m_audioLosePointSound;
    public AudioItem m_audioOutSound;
    public AudioItem m_audioSmashSound;
    public AudioItem m_audioBackgroundSound;
    public AudioItem m_audioCrowdNoiseSound;
    public AudioItem m_audioWinPointSound;
    public AudioItem m_audioFireworksSound;
    public AudioItem m_audioPowershotSound;
    public AudioItem m_audioMachineEjectSound;
    public AudioItem m_audioFaultSound;

    /// <summary>
    /// Filled in Awake, so PlayAudio, StopAudio and the stop loops depend on Awake having run.
    /// </summary>
    private Dictionary<GameSounds, AudioItem> m_dictSounds;

    public static AudioManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);


        // Each of the 12 enum values is added exactly once. Dictionary.Add throws on a repeated
        // key, so a new GameSounds value needs its own field and a single Add here.
        m_dictSounds = new Dictionary<GameSounds, AudioItem>();
        m_dictSounds.Add(GameSounds.ShotSound, m_audioShotSound);
        m_dictSounds.Add(GameSounds.ButtonSound, m_audioButtonSound);
        m_dictSounds.Add(GameSounds.LosePoint, m_audioLosePointSound);
        m_dictSounds.Add(GameSounds.OutSound, m_audioOutSound);
        m_dictSounds.Add(GameSounds.SmashSound, m_audioSmashSound);
        m_dictSounds.Add(GameSounds.BackgroundSound, m_audioBackgroundSound);
        m_dictSounds.Add(GameSounds.CrowdNoiseSound, m_audioCrowdNoiseSound);
        m_dictSounds.Add(GameSounds.WinPointSound, m_audioWinPointSound);
        m_dictSounds.Add(GameSounds.FireworksSound, m_audioFireworksSound);
        m_dictSounds.Add(GameSounds.PowershotSound, m_audioPowershotSound);
        m_dictSounds.Add(GameSounds.MachineEject, m_audioMachineEjectSound);
        m_dictSounds.Add(GameSounds.FaultSound, m_audioFaultSound);


    }
    public void PlayAudio(GameSounds a_sound)
    {
        // Every named value is added, so this miss path only fires for an integer cast to
        // GameSounds that lies outside the enum.
        if (m_dictSounds.ContainsKey(a_sound))
        {
            AudioItem audioItem = m_dictSounds[a_sound];

            // An item whose type is neither Music nor SFX only logs a warning and is never played.
            if (audioItem.SoundType == AudioType.Music)
            {
                if (GameConfig.Instance.IsMusicOn)
                {
                    audioItem.PlaySound();
                }
            }
            else if (audioItem.SoundType == AudioType.SFX)
            {
                if (GameConfig.Instance.IsSFXOn)
                {
                    audioItem.PlaySound();
                }
            }
            else
            {
                Debug.LogWarning("AudioManager :: PlayAudio :: SoundType is invalid");
            }
        }
        else
        {
            Debug.LogWarning("AudioManager :: PlayAudio :: No sound : " + a_sound + " present in the dictionary");
        }
    }

    public void StopAudio(GameSounds a_sound)
    {
        if (m_dictSounds.ContainsKey(a_sound))
        {
            AudioItem audioItem = m_dictSounds[a_sound];
            // Stopping skips the GameConfig checks, so it works whatever the switches say.
            audioItem.StopSound();
        }
        else
        {
            Debug.LogWarning("AudioManager :: StopAudio :: No sound : " + a_sound + " present in the dictionary");
        }
    }

    /// <summary>
    /// Stops each Music item but leaves the GameConfig flag to the caller.
    /// </summary>
    public void OnMusicSwitchedOff()
    {
        foreach (AudioItem audioItem in m_dictSounds.Values)
        {
            if (audioItem.SoundType == AudioType.Music)
            {
                audioItem.StopSound();
            }
        }
    }

    public void OnMusicSwitchedOn()
    {
        // This goes through PlayAudio, so IsMusicOn must already be true or the background sound
        // stays silent.
        PlayAudio(GameSounds.BackgroundSound);
    }

    public void OnSFXSwitchedOff()
    {
        foreach (AudioItem audioItem in m_dictSounds.Values)
        {
            if (audioItem.SoundType == AudioType.SFX)
            {
                audioItem.StopSound();
            }
        }
    }

    public void OnSFXSwitchedOn()
    {
    }

    public void StopAllMusicAudio()
    {
        foreach (AudioItem audioItem in m_dictSounds.Values)
        {
            if (audioItem.SoundType == AudioType.Music)
            {
                audioItem.StopSound();
            }
        }
    }
    public void StopAllSFXAudio()
    {
        foreach (AudioItem audioItem in m_dictSounds.Values)
        {
            if (audioItem.SoundType == AudioType.SFX)
            {
                audioItem.StopSound();
            }
        }
    }

}
