/*
 * A chunk prefab picks one spawner group by level and places a copy of the collectable at every
 * spawner in it.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerGroup
{
    public GameObject[] m_spawners;
}

public class Chunk : MonoBehaviour {

    Collectable m_collectType; 

    public int[] m_collectableLevel;

    public SpawnerGroup[] m_spawnerGroups;

    public int width;

	public void LoadChunk(Collectable col, int level)
    {
        m_collectType = col;

        if (m_collectableLevel.Length != m_spawnerGroups.Length)
            Debug.LogError("Each Spawner group needs a Level");

        //get level probability
        //chose spanwer
        System.Collections.Generic.List<int> poss = new System.Collections.Generic.List<int>();

        // The search runs from the requested level downward: with levels [1, 2, 2], a request for
        // 3 finds nothing, then level 2 gives indices 1 and 2. If the counter drops below zero, it
        // logs an error and spawns nothing.
        while(poss.Count == 0)
        {

            for (int i = 0; i < m_collectableLevel.Length; i++)
            {
                if (m_collectableLevel[i] == level)
                {
                    poss.Add(i);

                }
            }

            level--;

            if (level < 0)
            {
                Debug.LogError("No Level 1 spawns available");
                return;

            }
        }

        int groupIndex = poss[Random.Range(0, poss.Count)];

        //instaniate
        foreach(GameObject obj in m_spawnerGroups[groupIndex].m_spawners)
        {
            // Each copy is parented to its spawner and placed at the spawner's origin.
            GameObject newSpawn = Instantiate(m_collectType.gameObject, obj.transform);
            newSpawn.transform.localPosition = Vector3.zero;
        }



    }

}
