// Stand-in for Unity's engine (UnityEngine): AudioClip and AudioSource as state only, nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        private AudioClip() { }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime, oneShotUntil = -1;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length) || Time.time < oneShotUntil;

        public void Play() { playing = true; startTime = Time.time; }
        public void Stop() { playing = false; oneShotUntil = -1; }
        public void PlayOneShot(AudioClip clip) { if (clip != null && Time.time + clip.length > oneShotUntil) oneShotUntil = Time.time + clip.length; }
    }
}
