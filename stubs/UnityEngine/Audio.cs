// Part of the Unity engine stand-in: audio (AudioSource, AudioClip). Nothing is heard; a source keeps its settings and
// whether it is playing: from Play until Stop or Pause (UnPause resumes a paused source).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        private float m_Volume = 1f;
        private bool m_Paused;
        public AudioClip clip;
        public bool loop;
        public bool mute;

        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        // Play starts again from the beginning, also after Pause.
        public void Play() { isPlaying = true; m_Paused = false; }
        public void Stop() { isPlaying = false; m_Paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { isPlaying = true; m_Paused = false; } }

        // A one-shot plays over whatever the source is playing and leaves clip and isPlaying alone.
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; oneShotCount++; }
    }
}
