// Stand-in for AVPro Video's MediaPlayer (the plug-in is not served here): no decoding; it keeps the opened file, the play
// state and the volume, and the playback time runs on with the stand-in clock while it plays.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        bool IsPlaying();
        bool IsPaused();
        float GetCurrentTimeMs();
        void SetVolume(float volume);
        float GetVolume();
    }

    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation { AbsolutePathOrURL, RelativeToProjectFolder, RelativeToStreamingAssetsFolder, RelativeToDataFolder, RelativeToPeristentDataFolder }

        public FileLocation m_VideoLocation = FileLocation.RelativeToStreamingAssetsFolder;
        public string m_VideoPath;
        public bool m_AutoStart = true, m_Loop;

        readonly MediaControl control = new MediaControl();

        public IMediaControl Control { get { return control; } }

        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            m_VideoLocation = location;
            m_VideoPath = path;
            m_AutoStart = autoPlay;
            if (string.IsNullOrEmpty(path)) { Debug.LogError("[AVProVideo] No file path specified"); return false; }
            control.open = true;
            control.timeMs = 0;
            control.playing = autoPlay;
            control.paused = false;
            return true;
        }

        public void Play()
        {
            if (control.open) { control.playing = true; control.paused = false; }
            else m_AutoStart = true;
        }

        public void Pause()
        {
            if (!control.open) return;
            control.playing = false;
            control.paused = true;
        }

        public void CloseVideo()
        {
            control.open = control.playing = control.paused = false;
            control.timeMs = 0;
        }

        void Update()
        {
            // The time grows without end while playing: there is no clip length, m_Loop is never
            // read, and playback never finishes, unlike AVPro, where a clip stops or loops at its
            // end.
            if (control.playing) control.timeMs += Time.deltaTime * 1000f;
        }
    }

    class MediaControl : IMediaControl
    {
        internal bool open, playing, paused;
        internal float timeMs, volume = 1f;

        public bool IsPlaying() { return playing; }
        public bool IsPaused() { return paused; }
        public float GetCurrentTimeMs() { return timeMs; }
        public void SetVolume(float v) { volume = Mathf.Clamp01(v); }
        public float GetVolume() { return volume; }
    }
}
