// Stands in for Unity's AudioClip and AudioSource. There is no sound device: a source keeps what it
// plays and for how long, on the stand-in's game clock.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }

        /// <summary>Length in seconds.</summary>
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        bool started;
        float startTime;
        float delaySeconds;

        /// <summary>
        /// True from Play until Stop; a clip that does not loop ends after the delay and its length.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (!started || clip == null) return false;
                return loop || Time.time - startTime < delaySeconds + clip.length;
            }
        }

        /// <summary>The delay is in samples at 44100 Hz, as in Unity.</summary>
        public void Play(ulong delay)
        {
            started = true;
            startTime = Time.time;
            delaySeconds = delay / 44100f;
        }

        public void Stop()
        {
            started = false;
        }
    }
}
