/*
 * On a Player-tagged 2D trigger entry, reports the pickup to the run manager, destroys itself and
 * plays a random collect sound when an audio manager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collectable : MonoBehaviour
{
    // AUDIO
    public AudioSound m_collectSound;

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Player")
        {
            Collect();
        }
    }

    public void Collect()
    {
        RunManager.inst.CollectItem();
        // Unity defers Destroy until the frame ends, so the sound call below can still use this
        // transform.
        Destroy(gameObject);

        // AUDIO : PLAY SOUND
        if( AudioManager.Instance != null ) AudioManager.Instance.PlaySound( transform, m_collectSound, AudioPlaybackType.Random );
    }
}
