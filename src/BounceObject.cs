/*
 * Relays the player's trigger contact to PlayerController.inst. With teleportForward set, it jumps
 * 120 units ahead once it falls more than 50 behind the player.
 */
using UnityEngine;

public class BounceObject : MonoBehaviour {

    public bool teleportForward;

    public float m_bounceFactor = 1.0f;

    void FixedUpdate()
    {
        if (teleportForward)
        {
            Vector3 pos = transform.position;

            // For example, a player at x 100 and an object at x 40 give −60, so the object moves
            // to 160.
            if (pos.x - PlayerController.inst.transform.position.x < -50)
            {
                pos.x += 120;
                transform.position = pos;
            }
            
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            PlayerController.inst.OnBounceObjectEnter(this);
        }
    }

    void OnTriggerStay2D(Collider2D col)
    {
        // Stay repeats the enter call on every physics step of overlap.
        if (col.tag == "Player")
        {
            PlayerController.inst.OnBounceObjectEnter(this);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            PlayerController.inst.OnBounceObjectExit(this);
        }
    }

}
