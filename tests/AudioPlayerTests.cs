/*
 * Checks the AudioPlayer components of the runner scene that SceneTest builds. Each check looks
 * either at the pooled AudioSourceObject a player holds in m_source or at the console text the
 * scene prints, such as "AudioSource.Play: ..." and "Gizmos.DrawWireMesh: ..." lines. Time moves
 * forward through Run or Host.RunFrame, and Host.PressKey supplies input. Sequence checks first
 * reset the Collect sequence on the shared AudioManager so the clip order is known.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AudioPlayerTests : SceneTest
{
    [Fact]
    public void PlayersPlayOnAwakeAndViaCodeAndStopTheirLoopOnDisable()
    {
        AudioSourceObject music = m_scene.m_music.m_source;
        Assert.True(music.GetAudioSource().isPlaying && music.IsLoop());

        // Without this reset, the three plays below would not be sure to start at Collect0.
        AudioManager.Instance.ResetSoundSequence(AudioType.Collect);
        m_scene.m_fruit.m_playbackType = AudioPlaybackType.Sequence;
        string[] clips = Enumerable.Range(0, 3).Select(i =>
        {
            m_scene.m_fruit.PlaySound();
            return m_scene.m_fruit.m_source.GetAudioSource().clip.name;
        }).ToArray();
        Assert.Equal(new[] { "Collect0", "Collect1", "Collect2" }, clips);

        // Disabling the music object must stop its looping source, and one frame is enough for the
        // source to report inactive.
        m_scene.m_music.gameObject.SetActive(false);
        Run(Host.FrameTime);
        Assert.False(music.IsActive());
    }

    [Fact]
    public void AreaPlaysFromARandomPointAndItsGizmoIsDrawnWhenSelected()
    {
        AudioPlayer fruit = m_scene.m_fruit;
        Host.Select(fruit.gameObject);
        fruit.PlaySound();
        Vector3 d = fruit.m_source.transform.position - fruit.transform.position;
        // The squared distance is at most 1, so a sphere play lands within one unit of the player,
        // which matches the gizmo's scale of 2.
        Assert.True(d.x * d.x + d.y * d.y + d.z * d.z <= 1);
        Run(Host.FrameTime);
        // The gizmo is printed only after a frame has run while the object is selected, as set by
        // Host.Select above.
        Assert.Contains("Gizmos.DrawWireMesh: Sphere at (10.0, 2.0, 0.0) scale (2.0, 2.0, 2.0)", Output);

        // m_playInArea is private, so reflection sets it, and parsing with the field's own type
        // avoids naming its enum.
        FieldInfo area = typeof(AudioPlayer).GetField("m_playInArea", BindingFlags.Instance | BindingFlags.NonPublic);
        area.SetValue(fruit, Enum.Parse(area.FieldType, "Cube"));
        fruit.PlaySound();
        Vector3 sphere = d;
        d = fruit.m_source.transform.position - fruit.transform.position;
        Assert.False(d.x == sphere.x && d.y == sphere.y && d.z == sphere.z);
        // Each coordinate lies in [-1, 1], so a cube play stays inside a box of side 2 centred on
        // the player.
        Assert.All(new[] { d.x, d.y, d.z }, c => Assert.InRange(c, -1, 1));
        Run(Host.FrameTime);
        Assert.Contains("Gizmos.DrawWireMesh: Cube", Output);
    }

    [Fact]
    public void IntervalWaitsBetweenPlays()
    {
        AudioPlayer background = m_scene.m_background;
        background.gameObject.SetActive(true);
        float first = -1;
        float second = -1;
        AudioSourceObject held = null;
        // The loop is capped at 700 frames so a player that never plays cannot hang the test, and
        // it ends once the second start is found.
        for (int i = 0; i < 700 && second < 0; i++)
        {
            Host.RunFrame();
            // A play start is counted when m_source turns non-null after a frame in which it was
            // null; held keeps the previous frame's value.
            if (background.m_source != null && held == null)
            {
                if (first < 0)
                {
                    first = Time.time;
                }
                else
                {
                    second = Time.time;
                }
            }
            held = background.m_source;
        }

        Assert.InRange(first, 1, 5.1f);
        Assert.InRange(second - first, 3, 7.1f);
    }

    [Fact]
    public void PausedLoopResumesOnTheSameSourceOrStopsBackToThePool()
    {
        AudioPlayer music = m_scene.m_music;
        AudioSourceObject source = music.m_source;
        music.PauseSound();
        Run(0.5f);
        // Pausing keeps the same source and leaves it active rather than handing it back to the
        // pool.
        Assert.Same(source, music.m_source);
        Assert.True(source.IsActive());
        Assert.False(source.GetAudioSource().isPlaying);

        music.PlaySound();
        Run(0.5f);
        Assert.Same(source, music.m_source);
        Assert.True(source.GetAudioSource().isPlaying);
        // Only one "Play: Music0" line appears in all the output, including the play on awake, so
        // resuming did not log a new Play.
        Assert.Single(Output.Split('\n'), l => l.StartsWith("AudioSource.Play: Music0"));

        music.PauseSound();
        Run(0.5f);
        music.StopSound();
        // Stopping after a pause returns the source: the player drops its reference and the source
        // goes inactive.
        Run(Host.FrameTime);
        Assert.Null(music.m_source);
        Assert.False(source.IsActive());
    }

    [Fact]
    public void DemoKeysPlayAtRandomAndInSequence()
    {
        Host.PressKey(KeyCode.Space);
        Run(Host.FrameTime);
        Assert.Matches(@"AudioSource.Play: Collect\d volume 1.00 pitch 1.00 at \(0.0, 0.0, 0.0\)", Output);

        AudioManager.Instance.ResetSoundSequence(AudioType.Collect);
        Host.PressKey(KeyCode.LeftControl);
        // After 0.1 s the low-pitch play has not happened yet, and by 0.3 s Collect0 has played at
        // pitch 0.50.
        Run(0.1f);
        Assert.DoesNotContain("pitch 0.50", Output);
        Run(0.2f);
        Assert.Contains("AudioSource.Play: Collect0 volume 1.00 pitch 0.50", Output);
    }

    [Fact]
    public void FruitKeysPlayItsSoundAndSwitchSnapshots()
    {
        Host.PressKey(KeyCode.P);
        Run(Host.FrameTime);
        Assert.NotNull(m_scene.m_fruit.m_source);

        Host.PressKey(KeyCode.Q);
        Run(Host.FrameTime);
        Assert.Equal("Game", AudioManager.Instance.GetCurrentSnapshot());

        Host.PressKey(KeyCode.W);
        Run(Host.FrameTime);
        Assert.Equal("MainMenu", AudioManager.Instance.GetCurrentSnapshot());
    }
}
