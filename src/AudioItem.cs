using UnityEngine;

//Enum for the kind of sound an AudioItem plays. Declared here in the global namespace so it is used instead of UnityEngine.AudioType
public enum AudioType
{
    Music,
    SFX,
    Loop
}

public class AudioItem : MonoBehaviour 
{
    [SerializeField]
    private AudioSource m_audioSource;
    
    [SerializeField]
    private AudioType m_audioType;

    /// <summary>
    /// A Loop sound is left running if it is already playing. Any other type restarts on each
    /// PlaySound call.
    /// </summary>
    public AudioType SoundType
    {
        get
        {
            return this.m_audioType;
        }
    }

    public bool IsPlaying
    {
        get
        {
            return this.m_audioSource.isPlaying;
        }
    }

    private void Awake()
    {
        // Awake replaces the serialized reference, so the AudioSource must sit on this same
        // GameObject.
        this.m_audioSource = GetComponent<AudioSource>();
    }

    public void PlaySound()
    {
        if(this.m_audioType == AudioType.Loop)
        {
            if(!this.m_audioSource.isPlaying)
            {
                this.m_audioSource.Play();
            }
        }
        else
        {
            if(!this.m_audioSource.isPlaying)
            {
                this.m_audioSource.Stop();
            }
            
            this.m_audioSource.Play();
        }
    }
    
    public void StopSound()
    {
        // This pauses rather than stops the source. IsPlaying reads false while it is paused.
        this.m_audioSource.Pause();
    }

    // Use this for initialization
    private void Start () 
    {
	    
	}
    
    // Update is called once per frame
    private void Update () 
    {
	
	}
}
