// Stand-in for Unity's UnityEngine.AudioSource, AudioClip and AudioListener (the engine is not rebuilt here): no sound
// is made; a clip keeps its sample data, a source keeps its settings, and its play state and position follow the stand-in clock.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        internal int samplesValue, channelsValue = 1, frequencyValue = 44100;

        public int samples { get { return samplesValue; } }
        public int channels { get { return channelsValue; } }
        public int frequency { get { return frequencyValue; } }
        public float length { get { return (float)samplesValue / frequencyValue; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samplesValue = lengthSamples, channelsValue = channels, frequencyValue = frequency, data = new float[lengthSamples * channels] };
        }

        // The sample data, interleaved by channel, as Unity keeps it: SetData and GetData copy from and to it at a sample offset.
        float[] data;

        public bool SetData(float[] data, int offsetSamples)
        {
            System.Array.Copy(data, 0, this.data, offsetSamples * channelsValue, System.Math.Min(data.Length, this.data.Length - offsetSamples * channelsValue));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            // A read that runs past the clip's end stops there in this stub, unlike Unity, which
            // wraps around to the start of the clip.
            System.Array.Copy(this.data, offsetSamples * channelsValue, data, 0, System.Math.Min(data.Length, this.data.Length - offsetSamples * channelsValue));
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float offset, startedAt;
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float spread { get; set; }

        // Where playback is now: it moves on with Time.time while playing and stops at the clip's end unless looping.
        public float time
        {
            get
            {
                if (!playing || clip == null) return offset;
                float t = offset + (Time.time - startedAt);
                if (t < clip.length) return t;
                if (loop && clip.length > 0f) return t % clip.length;
                playing = false; offset = 0f;
                return 0f;
            }
            set { offset = value; startedAt = Time.time; }
        }
        public int timeSamples
        {
            get { return clip == null ? 0 : (int)(time * clip.frequency); }
            set { if (clip != null) time = (float)value / clip.frequency; }
        }
        public bool isPlaying { get { _ = time; return playing; } }

        // From where it is (the start, the paused place or a time set), or again from the start if already playing.
        public void Play()
        {
            if (clip == null) return;
            if (isPlaying) offset = 0f;
            playing = true; paused = false; startedAt = Time.time;
        }
        public void Pause()
        {
            if (!isPlaying) return;
            offset = time; playing = false; paused = true;
        }
        public void UnPause() { if (paused) Play(); }
        public void Stop() { playing = false; paused = false; offset = 0f; }
    }

    public sealed class AudioListener : Behaviour { }
}
