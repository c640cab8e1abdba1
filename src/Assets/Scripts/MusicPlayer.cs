using UnityEngine;

/// <summary>
/// 音乐播放 (skeleton: issue 9 fills it in)
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    public string path;
    public bool is_onplay;

    public void load() { }
    public void play() { }
    public void pause() { }
    public void stop() { }
    public float GetVolume() { return 1f; }
    public void SetVolume(float volume) { }
}
