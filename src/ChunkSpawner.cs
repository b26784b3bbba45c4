/*
 * Builds an endless row of chunks along x: three at the start, then one more whenever the player
 * comes within 300 units of the end. Each chunk is placed at m_endOfLastChunk, which then advances
 * by the chunk's width, and only the six newest chunks are kept.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChunkSpawner : MonoBehaviour 
{
    public Chunk[] m_allChunks;

    public Queue<Chunk> m_spawnedChunks;

    public int m_chunkBuffer = 50;

    public int m_endOfLastChunk = 100;
    Collectable m_collectable;

    bool m_spawning;

    public void InitialiseChunks(Collectable col)
    {
        m_spawning = true;

        m_spawnedChunks = new Queue<Chunk>();
        m_collectable = col;

        CreateChunk();
        CreateChunk();
        CreateChunk();
    }

    void CreateChunk()
    {
        //Randomly spawn different chunks
        int level = Random.Range(0, 10);

        if(level > 8)
        {
            level = 3;
        }
        else if(level > 4)
        {
            level = 2;
        }
        else
        {
            level = 1;
        }

        Chunk chunk = m_allChunks[Random.Range(0, m_allChunks.Length)];

        Chunk newChunk = Instantiate(chunk.gameObject, new Vector3(m_endOfLastChunk, 0, 0), chunk.transform.rotation).GetComponent<Chunk>();

        newChunk.LoadChunk(m_collectable, level);

        m_spawnedChunks.Enqueue(newChunk);
       

        // For example, an end of 100 and a width of 40 put the next chunk at 140.
        m_endOfLastChunk += newChunk.width;

        if (m_spawnedChunks.Count > 6)
        {
            Destroy(m_spawnedChunks.Dequeue().gameObject);
        }
    }

    public void RemoveChunks()
    {
        while(m_spawnedChunks.Count > 0)
        {
            Destroy(m_spawnedChunks.Dequeue().gameObject);
        }
    }

    public void StopSpawning()
    {
        m_spawning = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (!m_spawning)
            return;

        if (PlayerController.inst.transform.position.x > m_endOfLastChunk-300)
        {
            CreateChunk();
        }
		
	}
}
