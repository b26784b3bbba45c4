/*
 * In the editor only, key P plays the attached AudioPlayer, and keys Q and W move the mixer to the
 * "Game" and "MainMenu" snapshots over one second.
 */
using UnityEngine;

public class TestAudioFruit : MonoBehaviour {

    AudioPlayer player;

    AudioSourceObject soundObj;

    private void Awake()
    {
        player = gameObject.GetComponent<AudioPlayer>();

    }

    void Update () 
    {
        if (Application.isEditor && Input.GetKeyDown(KeyCode.P))
        {
            player.PlaySound();
        }


        if (Application.isEditor && Input.GetKeyDown(KeyCode.Q))
        {
            AudioManager.Instance.TransitioinToSnapshot("Game", 1);
        }


        if (Application.isEditor && Input.GetKeyDown(KeyCode.W))
        {
            AudioManager.Instance.TransitioinToSnapshot("MainMenu", 1);
        }

    }
}
