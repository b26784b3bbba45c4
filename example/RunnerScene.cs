/*
 * Builds the runner scene in code, the way a loaded scene would have it. It first registers an
 * AudioManager prefab as the resource "AudioManager". It then creates each object inactive, adds
 * and wires its components, and activates the objects in one pass at the end, so every field is
 * set before any Awake or OnEnable runs. Collectable, chunk and audio-manager objects are made
 * into prefabs and never activated here. Run advances whole frames through Host, and Status
 * reports the scene in one line after each input.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Plays the part of the runner scene and its prefabs: builds each object inactive, sets its
/// components and fields, then activates it, as a loaded scene has them.
/// </summary>
public class RunnerScene
{
    public PlayerController m_player;
    public CameraMove m_camera;
    public BounceObject m_bounceObject;
    public RunManager m_runManager;
    public ChunkSpawner m_chunkSpawner;
    public AudioPlayer m_fruit;
    public DemoAudio m_demo;
    public AudioPlayer m_music;
    public AudioPlayer m_background;

    public static RunnerScene Build()
    {
        RunnerScene scene = new RunnerScene();

        // Registered before any object is activated, so the prefab can be loaded from the first
        // Awake on.
        Host.AddResource("AudioManager", BuildAudioManagerPrefab());

        GameObject player = Make("Player", Vector3.zero);
        player.tag = "Player";
        player.AddComponent<BoxCollider2D>();
        scene.m_player = player.AddComponent<PlayerController>();

        GameObject cam = Make("Camera", new Vector3(0, 5, -10));
        scene.m_camera = cam.AddComponent<CameraMove>();
        scene.m_camera.m_player = player.transform;

        GameObject bounce = Make("BounceObject", new Vector3(30, 0, 0));
        // A 2×1 box at x 30: by BoxCollider2D.Overlaps, the player's default 1×1 box overlaps it
        // while |x − 30| < 1.5 and |y| < 1.
        bounce.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        scene.m_bounceObject = bounce.AddComponent<BounceObject>();
        scene.m_bounceObject.teleportForward = true;

        GameObject collectable = Make("Collectable", Vector3.zero);
        collectable.AddComponent<BoxCollider2D>();
        collectable.AddComponent<Collectable>().m_collectSound = new AudioSound(AudioType.Collect);
        // Kept out of the activation list below; RunManager receives its Collectable as the
        // template to hand to the spawner.
        Host.MakePrefab(collectable);

        GameObject run = Make("RunManager", Vector3.zero);
        scene.m_chunkSpawner = run.AddComponent<ChunkSpawner>();
        scene.m_chunkSpawner.m_allChunks = new Chunk[] { BuildChunkPrefab(100), BuildChunkPrefab(150) };
        scene.m_runManager = run.AddComponent<RunManager>();
        // Both references are set while the object is inactive, so RunManager.Start sees them when
        // it calls InitialiseChunks.
        scene.m_runManager.m_chunkSpawner = scene.m_chunkSpawner;
        scene.m_runManager.m_collectable = collectable.GetComponent<Collectable>();

        GameObject fruit = Make("Fruit", new Vector3(10, 2, 0));
        scene.m_fruit = MakePlayer(fruit, AudioPlayer.Type.PlayViaCode, AudioType.Collect);
        // The field is non-public, so it is set by reflection, and its enum value is parsed by the
        // field's own type, since that type is not named here.
        FieldInfo area = typeof(AudioPlayer).GetField("m_playInArea", BindingFlags.Instance | BindingFlags.NonPublic);
        area.SetValue(scene.m_fruit, Enum.Parse(area.FieldType, "Sphere"));
        fruit.AddComponent<TestAudioFruit>();

        GameObject demo = Make("DemoAudio", Vector3.zero);
        scene.m_demo = demo.AddComponent<DemoAudio>();
        scene.m_demo.m_superAwesomeSound = new AudioSound(AudioType.Collect);

        scene.m_music = MakePlayer(Make("Music", Vector3.zero), AudioPlayer.Type.PlayOnAwake, AudioType.Music);
        scene.m_background = MakePlayer(Make("Background", Vector3.zero), AudioPlayer.Type.PlayOnInterval, AudioType.Background);

        // Each SetActive wakes the behaviours of that object and its active children, so Awake
        // order follows this array: the player first, the audio players last.
        foreach (GameObject go in new[] { player, cam, bounce, run, fruit, demo, scene.m_music.gameObject, scene.m_background.gameObject })
        {
            go.SetActive(true);
        }

        return scene;
    }

    // Runs the frames of that many seconds.
    public static void Run(double seconds)
    {
        // The bound is recomputed each pass and rounded half to even: with a frame time of 0.02,
        // 0.5 s runs 25 frames and 0.01 s runs none; a negative time runs none.
        for (int i = 0; i < Math.Round(seconds / Host.FrameTime); i++)
        {
            Host.RunFrame();
        }
    }

    public string Status()
    {
        // Invariant culture keeps dots as decimal points, and "none" stands in when there is no
        // current snapshot.
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "t {0:F2} s | player {1} | camera x {2:F1} | pieces {3}, end {4} | collected {5} | snapshot {6}",
            Time.time, m_player.transform.position, m_camera.transform.position.x, m_chunkSpawner.m_spawnedChunks.Count,
            m_chunkSpawner.m_endOfLastChunk, m_runManager.m_itemsCollected, AudioManager.Instance.GetCurrentSnapshot() ?? "none");
    }

    static GameObject Make(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        // Made inactive before any component is added, because AddComponent wakes a behaviour at
        // once on an active object.
        go.SetActive(false);
        go.transform.position = position;
        return go;
    }

    static AudioPlayer MakePlayer(GameObject go, AudioPlayer.Type timing, AudioType sound)
    {
        AudioPlayer player = go.AddComponent<AudioPlayer>();
        player.m_playbackTiming = timing;
        player.m_sound = sound.ToString();
        return player;
    }

    // A piece: spawner groups of levels 1 to 3, their spawners spread along the player's path.
    static Chunk BuildChunkPrefab(int width)
    {
        GameObject go = Make("Chunk" + width, Vector3.zero);
        Chunk chunk = go.AddComponent<Chunk>();
        chunk.width = width;
        chunk.m_collectableLevel = new int[] { 1, 2, 3 };
        chunk.m_spawnerGroups = new SpawnerGroup[3];

        for (int group = 0; group < 3; group++)
        {
            chunk.m_spawnerGroups[group] = new SpawnerGroup { m_spawners = new GameObject[3] };
            for (int i = 0; i < 3; i++)
            {
                GameObject spawner = new GameObject("Spawner");
                spawner.transform.SetParent(go.transform);
                // Integer arithmetic, with i × width divided by 3: for width 100, group 1 and i 2,
                // x = 10 + 5 + 200/3 = 81.
                spawner.transform.localPosition = new Vector3(10 + group * 5 + i * width / 3, 0, 0);
                chunk.m_spawnerGroups[group].m_spawners[i] = spawner;
            }
        }

        Host.MakePrefab(go);
        return chunk;
    }

    // One Sound per AudioType in the enum's order, with blank clips.
    static GameObject BuildAudioManagerPrefab()
    {
        GameObject go = Make("AudioManager", Vector3.zero);
        AudioManager manager = go.AddComponent<AudioManager>();
        manager.m_audioMixer = new AudioMixer("Game", "MainMenu");
        manager.m_defaultMixGroup = new AudioMixerGroup { name = "Master" };

        // The values come in underlying order 0 to 3, so (int)type is a valid index into
        // m_allSounds.
        AudioType[] types = (AudioType[])Enum.GetValues(typeof(AudioType));
        manager.m_allSounds = new Sound[types.Length];
        foreach (AudioType type in types)
        {
            Sound sound = go.AddComponent<Sound>();
            sound.m_fileName = type.ToString();
            sound.m_loop = type == AudioType.Music;
            // Collect gets three clips, Collect0 to Collect2, and None gets none. At 44100 Hz,
            // Music clips are 4 s (176400 samples), Background 2 s, and the rest 0.2 s (8820
            // samples).
            int clips = type == AudioType.Collect ? 3 : type == AudioType.None ? 0 : 1;
            for (int i = 0; i < clips; i++)
            {
                float seconds = type == AudioType.Music ? 4 : type == AudioType.Background ? 2 : 0.2f;
                sound.AddAudioClip(AudioClip.Create(type.ToString() + i, (int)(seconds * 44100), 1, 44100, false));
            }
            manager.m_allSounds[(int)type] = sound;
        }

        Host.MakePrefab(go);
        return go;
    }
}
