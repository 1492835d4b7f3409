// Part of the Unity engine stand-in: audio (AudioSource). Nothing is heard; a source keeps whether it is playing:
// from Play until Stop or Pause.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        // Play starts again from the beginning, also after Pause.
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }
}
