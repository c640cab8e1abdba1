/*
 * Drives the sound and video panels against objects they create in the editor scene. The sound
 * tests write wave files with NAudio into the project's Source folder and create a sound object
 * through SoundUI.Instance. They then follow its MusicPlayer and AudioSource as the panel's
 * buttons and slider are used, reading the playback time after fixed runs of the game clock. The
 * video test fills VideoEditPanel's fields and checks that they land in VideoModel and come back
 * through SetOBJ. It then clicks cubes tagged with RelationObject to show that only the related
 * one starts the media player.
 */
using System;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Sound objects play through MusicPlayer from SoundUI's buttons; video objects keep their settings and start on a click.</summary>
public class SoundAndVideoTests : GameTest
{
    /// <summary>
    /// Sound paths are resolved against this folder, so the tests set the player's path to a bare
    /// file name.
    /// </summary>
    string Source { get { return all_project.btn_path + "Source/"; } }

    // A panel as its asset bundle prefab gives it.
    static T Panel<T>(string name) where T : Component
    {
        // The placeholder builds the named prefab, and one frame lets its components initialise
        // before use.
        T panel = GameObject.Placeholder(name, true).GetComponent<T>();
        Runtime.Frame();
        return panel;
    }

    static void Wav(string file, int seconds)
    {
        // The format is 8 kHz, 16-bit mono, so 8000 samples make one second and a 2-second file
        // holds 16000 samples, each of value 0.5.
        using (var w = new WaveFileWriter(file, new WaveFormat(8000, 16, 1)))
            for (int i = 0; i < 8000 * seconds; i++) w.WriteSample(0.5f);
    }

    /// <summary>
    /// The button is found by its child name under the panel and clicked through the event system.
    /// </summary>
    static void Click(Component panel, string button) { EventSystem.Click(panel.transform.Find(button).gameObject); }

    [Fact]
    public void SoundUIPlaysPausesStopsAndSetsTheVolume()
    {
        LoadScene("UI");   // the editor on a new project (its Source folder holds the sounds)
        SoundUI ui = Panel<SoundUI>("SoundUI");
        Wav(Source + "beep.wav", 2);
        // Create needs SoundUI to exist, which is why Panel runs first; it returns the object that
        // carries MusicPlayer and AudioSource.
        GameObject sound = SoundUI.Instance.Create();
        MusicPlayer player = sound.GetComponent<MusicPlayer>();
        AudioSource output = sound.GetComponent<AudioSource>();
        // Setting the name field is enough for the player's path to follow it and for the clip to
        // load, without pressing Play.
        ui.nameInputField.text = "beep.wav";
        Assert.Equal("beep.wav", player.path);
        Assert.Equal(2f, output.clip.length, 3);
        // 16000 is the 8000 Hz rate times the 2 seconds written.
        float[] heard = new float[16000];   // the file's samples, to be heard
        output.clip.GetData(heard, 0);
        Assert.All(heard, s => Assert.Equal(0.5f, s, 3));

        Click(ui, "PlayButton");
        Runtime.Run(0.5f);
        Assert.True(player.is_onplay);
        Assert.True(output.isPlaying);
        // Half a second of running after Play leaves the source at 0.5 s.
        Assert.Equal(0.5f, output.time, 2);

        Click(ui, "PauseButton");
        Runtime.Run(0.5f);
        Assert.False(player.is_onplay);
        Assert.False(output.isPlaying);
        // Pause holds the position, so another half second passes without the time moving.
        Assert.Equal(0.5f, output.time, 2);

        ui.transform.Find("VolumeSlider").GetComponent<Slider>().value = 0.4f;
        // The slider maps straight onto the player's volume, and the label shows it as a
        // percentage, so 0.4 becomes 40%.
        Assert.Equal(0.4f, player.GetVolume());
        Assert.Equal("40%", ui.transform.Find("VolumeText").GetComponent<Text>().text);

        Click(ui, "PlayButton");
        Runtime.Run(0.5f);
        // Play resumes from 0.5 s, so another half second brings the time to 1 s, and the volume
        // set while paused is kept.
        Assert.Equal(1f, output.time, 2);
        Assert.Equal(0.4f, player.GetVolume());

        Click(ui, "StopButton");
        Assert.False(player.is_onplay);
        Assert.False(output.isPlaying);
        // Unlike Pause, Stop rewinds the source to 0.
        Assert.Equal(0f, output.time);
    }

    [Fact]
    public void LoadDecodesMp3SkipsBadFilesAndPlayTakesANewPath()
    {
        LoadScene("UI");   // the editor on a new project (its Source folder holds the sounds)
        Panel<SoundUI>("SoundUI");
        GameObject sound = SoundUI.Instance.Create();
        MusicPlayer player = sound.GetComponent<MusicPlayer>();
        AudioSource output = sound.GetComponent<AudioSource>();

        // The template project's sample: two MPEG-1 layer III frames of 1152 samples at 44.1 kHz, mono.
        File.Copy(Application.dataPath + "/LightPrefabs/Mp4Prefabs/示例音频.mp3", Source + "示例音频.mp3");
        player.path = "示例音频.mp3";
        player.load();
        // 2 × 1152 = 2304, so the clip holds the decoded frames with nothing padded or trimmed.
        Assert.Equal(2304, output.clip.samples);
        Assert.Equal(44100, output.clip.frequency);
        Assert.Equal(1, output.clip.channels);
        // A tone (a quarter second of 440 Hz at 22.05 kHz, mono): its decoded samples are in the clip, to be heard.
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tone.mp3"), Source + "tone.mp3");
        player.path = "tone.mp3";
        player.load();
        float[] heard = new float[output.clip.samples];
        output.clip.GetData(heard, 0);
        // The clip takes the tone's own 22050 Hz rate rather than a fixed rate.
        Assert.Equal(22050, output.clip.frequency);
        // A peak above 0.3 shows that real audio was decoded, not silence.
        Assert.True(heard.Max(Math.Abs) > 0.3f);

        File.WriteAllText(Source + "bad.wav", "not a wave file");
        player.path = "bad.wav";
        // Calling play on an unreadable file does not throw; it leaves no clip and does not start
        // playback.
        player.play();
        Assert.Null(output.clip);
        Assert.False(output.isPlaying);

        Wav(Source + "long.wav", 3);
        player.path = "long.wav";
        // play loads the new path by itself, so no separate load call is needed.
        player.play();
        Assert.Equal(3f, output.clip.length, 3);
        Assert.True(output.isPlaying);
    }

    /// <summary>SoundUI's \u codes turn back into their characters; a path's \users is no code and stays.</summary>
    [Fact]
    public void UnicodeCodesTurnBackIntoCharactersInAUsersPath()
    {
        Assert.Equal(@"C:\users\声音.mp3", SoundUI.UnicodeToGB(@"C:\users\" + SoundUI.StringToUnicode("声音") + ".mp3"));
    }

    [Fact]
    public void VideoKeepsItsSettingsAndTheRelatedObjectStartsIt()
    {
        LoadScene("UI");   // the editor on a new project (its Source folder holds the sounds)
        // GetObjName gives the panel object from the asset bundle, and the frame after it runs the
        // panel's setup.
        VideoEditPanel panel = GetAssetBundle.Instance.GetObjName("VideoEditPanel").GetComponent<VideoEditPanel>();   // as AttributeUI.SetVideo makes it
        Runtime.Frame();

        GameObject video = panel.Create();
        Runtime.Frame();
        VideoModel model = video.GetComponent<VideoModel>();
        // Each field writes through to the model as it changes: dropdown index 1 becomes Sphere,
        // and the ToObject toggle sets the trigger.
        panel.input_path.text = "Avi/lesson.mp4";
        panel.dropDown_shape.value = 1;
        panel.toggle_loop.isOn = true;
        panel.trigger_toObject.isOn = true;
        panel.input_objectID.text = "door";
        Assert.Equal("Avi/lesson.mp4", model.url);
        Assert.Equal(VideoShapeType.Sphere, model.shape);
        Assert.True(model.isLoop);
        Assert.Equal(VideoTriggerType.ToObject, model.trigger);
        Assert.Equal("door", model.relationObjectID);

        GameObject other = panel.Create();
        Runtime.Frame();
        // A new video starts with the Auto trigger, so the first video's settings do not carry
        // over to other objects.
        Assert.Equal(VideoTriggerType.Auto, other.GetComponent<VideoModel>().trigger);
        // SetOBJ fills the panel back from the first video's model.
        panel.SetOBJ(video);
        Assert.Equal("Avi/lesson.mp4", panel.input_path.text);
        Assert.Equal(1, panel.dropDown_shape.value);
        Assert.True(panel.toggle_loop.isOn);
        Assert.True(panel.trigger_toObject.isOn);
        Assert.Equal("door", panel.input_objectID.text);

        GameObject door = ClickableCube("door", new Vector3(2, 0, 10)), window = ClickableCube("window", new Vector3(-2, 0, 10));
        // Clicking a cube whose id differs from relationObjectID leaves the player stopped;
        // clicking door starts it with the model's url and loop setting.
        ClickOn(window);
        Assert.False(panel.mediaPlayer.Control.IsPlaying());
        ClickOn(door);
        Assert.True(panel.mediaPlayer.Control.IsPlaying());
        Assert.Equal("Avi/lesson.mp4", panel.mediaPlayer.m_VideoPath);
        Assert.True(panel.mediaPlayer.m_Loop);
        Assert.True(model.isOpen);

        // The pause, play and stop toggles drive the media player directly, and after stop a short
        // run clears isOpen.
        panel.toggle_pause.isOn = true;
        Assert.False(panel.mediaPlayer.Control.IsPlaying());
        panel.toggle_play.isOn = true;
        Assert.True(panel.mediaPlayer.Control.IsPlaying());
        panel.toggle_stop.isOn = true;
        Runtime.Run(0.2f);
        Assert.False(model.isOpen);
        // Nothing may be logged as an error during the whole sequence.
        Assert.Empty(Runtime.Errors);
    }

    static GameObject ClickableCube(string id, Vector3 at)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.position = at;
        // The clicks in the test are matched against this id.
        cube.AddComponent<RelationObject>().object_id = id;
        return cube;
    }

    static void ClickOn(GameObject go)
    {
        // The pointer goes to the cube's screen position through the main camera, and the press
        // and release fall on separate frames so that together they register as a click.
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(go.transform.position));
        Input.PressMouse(0);
        Runtime.Frame();
        Input.ReleaseMouse(0);
        Runtime.Frame();
    }
}
