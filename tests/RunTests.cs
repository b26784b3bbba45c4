/*
 * Checks the endless-run side of the scene. These checks cover how ChunkSpawner places and clears
 * chunks and how Chunk.LoadChunk fills collectable spawners by level. They also cover the player's
 * run and bounce, the camera's follow, and picking up a collectable. Each test advances time, then
 * reads public fields such as m_spawnedChunks, m_endOfLastChunk and m_itemsCollected, or the
 * printed Output.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : SceneTest
{
    ChunkSpawner Spawner
    {
        get { return m_scene.m_chunkSpawner; }
    }

    [Fact]
    public void SpawnerKeepsAtMostSixPiecesEndToEndAheadOfThePlayer()
    {
        Run(Host.FrameTime);
        Chunk[] first = Spawner.m_spawnedChunks.ToArray();
        Assert.Equal(3, first.Length);
        // After one frame there are three chunks, and the first starts at x = 100.
        Assert.Equal(100, first[0].transform.position.x);

        Run(40);
        Chunk[] held = Spawner.m_spawnedChunks.ToArray();
        Assert.Equal(6, held.Length);
        // Unity's == reports a destroyed object as null, so the earliest chunk has been removed
        // while six remain.
        Assert.True(first[0] == null);
        // Each chunk starts exactly where the one before it ends, at its x plus its width, so
        // there are no gaps or overlaps.
        for (int i = 1; i < held.Length; i++)
        {
            Assert.Equal(held[i - 1].transform.position.x + held[i - 1].width, held[i].transform.position.x);
        }
        Assert.Equal(held[5].transform.position.x + held[5].width, Spawner.m_endOfLastChunk);
        // The player stays between 300 and 450 units behind the end of the last chunk.
        Assert.InRange(m_scene.m_player.transform.position.x, Spawner.m_endOfLastChunk - 450, Spawner.m_endOfLastChunk - 300);

        Spawner.StopSpawning();
        int end = Spawner.m_endOfLastChunk;
        // Once spawning has stopped, 20 more seconds must leave the end point unchanged.
        Run(20);
        Assert.Equal(end, Spawner.m_endOfLastChunk);

        Spawner.RemoveChunks();
        Run(Host.FrameTime);
        Assert.Empty(Spawner.m_spawnedChunks);
        Assert.All(held, c => Assert.True(c == null));
    }

    Chunk NewPiece()
    {
        // This clones the first chunk template, so LoadChunk runs on a fresh copy that is apart
        // from the chunks the spawner placed.
        return UnityEngine.Object.Instantiate(Spawner.m_allChunks[0].gameObject).GetComponent<Chunk>();
    }

    // Spawners of each group that hold a collectable at their own position.
    static int[] Filled(Chunk chunk)
    {
        return chunk.m_spawnerGroups.Select(g => g.m_spawners.Count(s => s.transform.m_children.Any(
            t => t.gameObject.GetComponent<Collectable>() != null && t.position.x == s.transform.position.x))).ToArray();
    }

    [Fact]
    public void LoadChunkFillsEverySpawnerOfOneGroupOfTheLevel()
    {
        Chunk chunk = NewPiece();
        chunk.LoadChunk(m_scene.m_runManager.m_collectable, 2);

        // Level 2 fills all three spawners of the second group and none of the others.
        Assert.Equal(new[] { 0, 3, 0 }, Filled(chunk));
        Assert.All(chunk.m_spawnerGroups.SelectMany(g => g.m_spawners), s => Assert.Same(chunk.transform, s.transform.parent));
    }

    [Fact]
    public void LoadChunkFallsBackToLowerLevelsAndLogsItsErrors()
    {
        Collectable collectable = m_scene.m_runManager.m_collectable;
        Chunk chunk = NewPiece();
        chunk.LoadChunk(collectable, 5);
        // Level 5 is above every group, yet the third group is still filled.
        Assert.Equal(new[] { 0, 0, 3 }, Filled(chunk));

        chunk = NewPiece();
        // There are two levels for three groups, so group 0 gets level 2 and group 1 gets level 1.
        // A request for level 1 therefore fills the second group and also logs the missing-level
        // error.
        chunk.m_collectableLevel = new[] { 2, 1 };
        chunk.LoadChunk(collectable, 1);
        Assert.Equal(new[] { 0, 3, 0 }, Filled(chunk));
        Assert.Contains("Error: Each Spawner group needs a Level", Output);

        chunk = NewPiece();
        // Level 0 fills nothing and logs that no level 1 spawns exist.
        chunk.LoadChunk(collectable, 0);
        Assert.Equal(new[] { 0, 0, 0 }, Filled(chunk));
        Assert.Contains("Error: No Level 1 spawns available", Output);
    }

    [Fact]
    public void PlayerRunsAndBouncesAndTheBounceObjectJumpsAhead()
    {
        Transform player = m_scene.m_player.transform;
        float highest = 0;
        for (int i = 0; i < 150; i++)
        {
            Host.RunFrame();
            // The highest point reached across the 150 frames shows the player bounced above 2
            // before it landed back at y = 0.
            highest = Math.Max(highest, player.position.y);
        }

        Assert.Equal(60, player.position.x, 2);
        Assert.True(highest > 2);
        Assert.Equal(0, player.position.y);
        Assert.Equal(30, m_scene.m_bounceObject.transform.position.x);

        Run(2.5f);
        Assert.Equal(150, m_scene.m_bounceObject.transform.position.x);
    }

    [Fact]
    public void CameraEasesTowardThePlayer()
    {
        Run(5);
        Vector3 camera = m_scene.m_camera.transform.position;
        // After 5 s the camera trails the player in x but keeps a fixed y of 5 and z of -10.
        Assert.InRange(camera.x, 110, 120);
        Assert.Equal(5, camera.y);
        Assert.Equal(-10, camera.z);
    }

    [Fact]
    public void TouchingACollectableCountsDestroysAndSoundsIt()
    {
        Run(Host.FrameTime);
        // This picks the collectable with the lowest x after the first frame, the first one the
        // running player reaches.
        Collectable first = Host.Active<Collectable>().OrderBy(c => c.transform.position.x).First();
        string at = " at " + first.transform.position;

        // The loop runs until the first pickup, up to 500 frames.
        for (int i = 0; i < 500 && m_scene.m_runManager.m_itemsCollected == 0; i++)
        {
            Host.RunFrame();
        }

        Assert.Equal(1, m_scene.m_runManager.m_itemsCollected);
        Assert.True(first == null);
        // Regex.Escape is needed because the printed position holds parentheses and dots.
        Assert.Matches("AudioSource.Play: Collect\\d volume 1.00 pitch 1.00" + Regex.Escape(at), Output);
    }
}
