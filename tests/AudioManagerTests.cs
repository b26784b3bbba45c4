/*
 * Exercises AudioManager on the scene built by RunnerScene, through the SceneTest base, which
 * provides m_scene, Manager, Run and the captured console Output. Each test starts or changes
 * sounds, advances simulated time with Run, and then checks source state, volumes, clip names or
 * printed lines. Timings follow the built clips: Collect clips last 0.2 s and the looping Music
 * clip 4 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioManagerTests : SceneTest
{
    Transform Player
    {
        get { return m_scene.m_player.transform; }
    }

    [Fact]
    public void InstanceComesFromTheResourcesPrefabAndASecondManagerDestroysItself()
    {
        AudioManager manager = AudioManager.Instance;
        Assert.Equal("AudioManager(Clone)", manager.gameObject.name);

        // Instantiate wakes the copy inside SetActive, and by then the copy has already destroyed
        // itself, so it compares equal to null.
        GameObject second = UnityEngine.Object.Instantiate(Resources.Load("AudioManager")) as GameObject;
        Assert.True(second == null);
        Assert.Same(manager, AudioManager.Instance);
    }

    [Fact]
    public void PlaySoundPlaysAPooledSourceThatFollowsItsLocationAndReturns()
    {
        Manager.GetSound(AudioType.Collect).m_volume = 0.8f;
        AudioSourceObject a = Manager.PlaySound(Player, AudioType.Collect, AudioPlaybackType.First, 0.5f, 0.5f);
        AudioSource source = a.GetAudioSource();
        Assert.True(source.isPlaying);
        Assert.Equal("Collect0", source.clip.name);
        // The result is the sound's 0.8 times the requested 0.5.
        Assert.Equal(0.4f, source.volume, 3);
        Assert.Equal(0.5f, source.pitch, 3);
        Assert.Same(Manager.m_defaultMixGroup, source.outputAudioMixerGroup);

        // At pitch 0.5 the clip clock advances half as fast, so after 0.2 s only 0.1 s of the 0.2
        // s clip has played. By 0.5 s it has reached 0.25 s and finished.
        Run(0.2f);
        Assert.True(a.IsActive());
        Assert.Equal(Player.position.x, a.transform.position.x);

        Run(0.3f);
        Assert.False(a.IsActive());
        // The finished object is handed out again from the pool instead of a new one being made.
        Assert.Same(a, Manager.PlaySound(Player, new AudioSound(AudioType.Collect)));
        AudioSourceObject b = Manager.PlaySound(Player, "Collect");
        Assert.True(b.GetAudioSource().isPlaying);

        Run(0.3f);
        AudioSourceObject playing = Manager.PlaySound(Player, AudioType.Collect);
        Manager.CleanUpUnusedAudioSourceObjects();
        Assert.True(playing != null);
        // After cleanup, only the object reused by the last play is left; the idle one compares
        // equal to null.
        Assert.True(playing == a ? b == null : a == null);
    }

    [Fact]
    public void SequenceStepsAndWrapsAndResetStartsAtTheFirstClip()
    {
        string[] clips = Enumerable.Range(0, 4).Select(i => Manager.PlaySound(Player, AudioType.Collect, AudioPlaybackType.Sequence).GetAudioSource().clip.name).ToArray();
        // With three clips, the sequence starts at the second clip and wraps after the third.
        Assert.Equal(new[] { "Collect1", "Collect2", "Collect0", "Collect1" }, clips);

        Manager.ResetSoundSequence(AudioType.Collect);
        Assert.Equal("Collect0", Manager.PlaySound(Player, AudioType.Collect, AudioPlaybackType.Sequence).GetAudioSource().clip.name);
    }

    [Fact]
    public void CapRefusesUntilASlotIsFreed()
    {
        Manager.GetSound(AudioType.Collect).m_maxPlayingAtOnce = 2;
        Assert.NotNull(Manager.PlaySound(Player, AudioType.Collect));
        Assert.NotNull(Manager.PlaySound(Player, AudioType.Collect));
        Assert.Null(Manager.PlaySound(Player, AudioType.Collect));

        // After 0.3 s both 0.2 s clips have ended, which frees the slots.
        Run(0.3f);
        Assert.NotNull(Manager.PlaySound(Player, AudioType.Collect));
    }

    [Fact]
    public void DelayHoldsTheStart()
    {
        // The start is delayed by 0.5 s: the source is still silent at 0.4 s and playing by 0.6 s.
        AudioSourceObject a = Manager.PlaySound(Player, AudioType.Collect, AudioPlaybackType.First, 1, 1, 0.5f);
        Run(0.4f);
        Assert.True(a.IsActive());
        Assert.False(a.GetAudioSource().isPlaying);

        Run(0.2f);
        Assert.True(a.GetAudioSource().isPlaying);
    }

    [Fact]
    public void DisabledPlayNoneAndUnknownNamesAreRefused()
    {
        Manager.DisablePlay();
        Assert.Null(Manager.PlaySound(Player, AudioType.Collect));
        Assert.Null(Manager.PlaySound(Player, new AudioSound(AudioType.Collect)));
        Assert.Null(Manager.PlaySound(Player, "Collect"));

        Manager.EnablePlay();
        Assert.NotNull(Manager.PlaySound(Player, AudioType.Collect));
        Assert.Null(Manager.PlaySound(Player, AudioType.None));
        Assert.Null(Manager.PlaySound(Player, "Nothing"));
        // LogError writes its message to the console with the prefix "Error: ", and Output
        // collects those lines.
        Assert.Contains("Error: Audio string cannot convert to AudioType: Nothing", Output);
    }

    [Fact]
    public void FadeReachesItsTargetAndStopAfterFadeReturnsTheSource()
    {
        AudioSourceObject music = m_scene.m_music.m_source;
        // The fade goes to 0.2 over 1 s: halfway through, the volume is between 0.3 and 0.9, and
        // after 1.1 s it holds 0.2.
        Manager.FadeAudioClip(music, 0.2f, 1);
        Run(0.5f);
        Assert.InRange(music.GetVolume(), 0.3f, 0.9f);
        Run(0.6f);
        Assert.Equal(0.2f, music.GetVolume(), 3);

        music.StopAudioAfterFade(0.5f);
        Run(0.6f);
        Assert.Equal(0, music.GetVolume(), 3);
        Assert.False(music.IsActive());
        Assert.Null(m_scene.m_music.m_source);
    }

    [Fact]
    public void LoopFadesOutWhenItsLocationIsHiddenOrGone()
    {
        GameObject hidden = new GameObject("Hidden");
        GameObject gone = new GameObject("Gone");
        AudioSourceObject a = Manager.PlaySound(hidden.transform, AudioType.Music);
        AudioSourceObject b = Manager.PlaySound(gone.transform, AudioType.Music);
        hidden.SetActive(false);
        // Removed at once, unlike Destroy, which acts only at the end of the frame.
        UnityEngine.Object.DestroyImmediate(gone);

        Run(0.9f);
        Assert.True(a.IsActive() && b.IsActive());
        Assert.InRange(a.GetVolume() + b.GetVolume(), 0, 0.3f);
        Run(0.2f);
        Assert.False(a.IsActive() || b.IsActive());
    }

    [Fact]
    public void StopAtEndOfLoopFinishesThePassThenPlaysTheEndTrack()
    {
        AudioSourceObject music = m_scene.m_music.m_source;
        music.StopAudioAtEndOfLoop(AudioType.Collect);
        // The 4 s music pass is not over at 3.9 s; by 4.1 s it has ended and the Collect end track
        // has been played.
        Run(3.9f);
        Assert.True(music.IsActive());
        Assert.DoesNotContain("AudioSource.Play: Collect", Output);

        Run(0.2f);
        Assert.False(music.IsActive());
        Assert.Contains("AudioSource.Play: Collect", Output);
    }

    [Fact]
    public void SnapshotsSwitchAndLogTheirTwoErrors()
    {
        Manager.TransitioinToSnapshot("MainMenu", 1);
        Assert.Equal("MainMenu", Manager.GetCurrentSnapshot());

        Manager.TransitioinToSnapshot("Lobby", 1);
        Assert.Equal("MainMenu", Manager.GetCurrentSnapshot());
        Assert.Contains("Error: Audio Snapshot could not be found: Lobby", Output);

        Manager.m_audioMixer = null;
        Manager.TransitioinToSnapshot("Game", 1);
        Assert.Contains("Error: No Audio mixer on Audio manager", Output);
    }
}
