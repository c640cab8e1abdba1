/*
 * Decodes a wav or mp3 file fully into memory and plays it on this object's AudioSource. load
 * takes path relative to the project's Source folder, builds an AudioClip from the interleaved
 * float samples and remembers loadPath; play calls load only when path has changed since then.
 * Decode errors are logged as warnings instead of thrown. The other methods pass straight through
 * to the AudioSource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;
using NLayer;
using UnityEngine;

/// <summary>
/// 音乐播放: 用 NAudio (wav) 和 NLayer (mp3) 打开 path 处的声音文件 (工程 Source 文件夹下), 在同一物体的 AudioSource 上播放、暂停、停止, 调节音量
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
    public string path;
    public bool is_onplay;

    /// <summary>
    /// 已加载的文件
    /// </summary>
    private string loadPath;

    #region 加载
    /// <summary>
    /// 加载音乐: 读出声音文件的声道、采样率、长度和采样数据, 交给 AudioSource, 从头播放
    /// </summary>
    public void load()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.Stop();
        source.clip = null;
        // Recorded before the file is checked, so play does not retry a failed or empty path until
        // path changes.
        loadPath = path;
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        // Any extension other than .wav goes down the mp3 route.
        string file = Path.Combine(all_project.btn_path + "/Source", path);
        try
        {
            int samples = 0, channels = 1, frequency = 44100;
            float[] data = null;
            if (Path.GetExtension(file).ToLower() == ".wav")
            {
                using (WaveFileReader reader = new WaveFileReader(file))
                {
                    // SampleCount is per channel, so the buffer holds samples × channels
                    // interleaved floats; one second of 44100 Hz stereo is 88200 floats.
                    samples = (int)reader.SampleCount;
                    channels = reader.WaveFormat.Channels;
                    frequency = reader.WaveFormat.SampleRate;
                    data = new float[samples * channels];
                    reader.ToSampleProvider().Read(data, 0, data.Length);
                }
            }
            else
            {
                // mp3: NLayer 解码 (NAudio 的 Mp3FileReader 解码要用 Windows 的 ACM)
                using (MpegFile reader = new MpegFile(file))
                {
                    channels = reader.Channels;
                    frequency = reader.SampleRate;
                    List<float> all = new List<float>();
                    float[] buffer = new float[4096];
                    int read;
                    // Take(read) copies only the filled part of the last buffer.
                    while ((read = reader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                    {
                        all.AddRange(buffer.Take(read));
                    }
                    data = all.ToArray();
                    // Converts the interleaved float count back to samples per channel.
                    samples = data.Length / channels;
                }
                // No decoded samples is treated as not an mp3, which drops to the warning below
                // with no clip set.
                if (samples == 0)
                {
                    throw new FormatException("Not an MP3 file: " + file);
                }
            }
            // stream false builds the whole clip in memory, so SetData fills it from sample 0.
            source.clip = AudioClip.Create(path, samples, channels, frequency, false);
            if (data != null)
            {
                source.clip.SetData(data, 0);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
        }
    }
    #endregion

    #region 播放控制
    /// <summary>
    /// 播放 (暂停后从暂停处继续); path 换过就先加载新文件
    /// </summary>
    public void play()
    {
        if (path != loadPath)
        {
            load();
        }
        // After pause, Play continues from the paused spot; after stop or a new load it starts at
        // the beginning.
        GetComponent<AudioSource>().Play();
    }

    public void pause()
    {
        GetComponent<AudioSource>().Pause();
    }

    public void stop()
    {
        GetComponent<AudioSource>().Stop();
    }

    public float GetVolume()
    {
        return GetComponent<AudioSource>().volume;
    }

    public void SetVolume(float volume)
    {
        GetComponent<AudioSource>().volume = volume;
    }
    #endregion
}
