using UnityEngine;
using System;

public enum AudioPlaybackType
{
	First, // plays the first sound from the array
	/// <summary>
	/// Picks any entry, so repeats are possible.
	/// </summary>
	Random, // randomly choses from sounds array
	Sequence, // picks next sound from sounds array
}

public class DemoAudio : MonoBehaviour
{
	public AudioSound m_superAwesomeSound;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Skips input entirely when no AudioManager exists in the scene.
		if( AudioManager.Instance != null )
		{
			if( Input.GetKeyDown( KeyCode.Space ) ) AudioManager.Instance.PlaySound( transform, m_superAwesomeSound, AudioPlaybackType.Random );
			
			// Left Control steps through the sounds in order, passing 0.5 and 0.2 as extra
			// playback settings.
			if( Input.GetKeyDown( KeyCode.LeftControl ) ) AudioManager.Instance.PlaySound( transform, m_superAwesomeSound, AudioPlaybackType.Sequence, 0.5f, 0.2f );
		}
	}
}
