using UnityEngine;

/// <summary>
/// Begins the run and counts the items collected.
/// </summary>
public class RunManager : MonoBehaviour
{
    public static RunManager inst;

    public ChunkSpawner m_chunkSpawner;

    public Collectable m_collectable;

    public int m_itemsCollected;

    void Awake()
    {
        inst = this;
    }

    void Start()
    {
        m_chunkSpawner.InitialiseChunks(m_collectable);
    }

    public void CollectItem()
    {
        m_itemsCollected++;
    }
}
