/*
 * Wraps one pooled AudioSource for a single playback. InitialiseAudio stores the type, owner and
 * location, scales the volume and pitch set by the Sound, and plays at once or after a delay
 * counted in Update. While active, Update follows the location and fades out loops whose location
 * is hidden or gone. Once nothing plays, RemoveSound starts any queued end-of-loop track and
 * returns the object to the manager's pool.
 */
using UnityEngine;
using System.Collections;
using System;

public class AudioSourceObject : MonoBehaviour
{
    public AudioType m_type = AudioType.None;

    AudioPlayer m_player;

    AudioSource m_source;

    bool m_isActive;

    float m_timer;

    float m_delay;
    bool m_isDelay;

    Transform m_location;

    private bool m_resetLoop;

    /// <summary>
    /// This is set only by StopAudioAtEndOfLoop and cleared on each InitialiseAudio.
    /// </summary>
    AudioSourceObject m_endLoopTrack;

    bool m_isFadingOut;

    public AudioType GetAudioType()
    {
        return m_type;
    }

    public bool IsActive()
    {
        return m_isActive;
    }

    public AudioPlayer GetPlayer()
    {
        return m_player;
    }

    public float GetVolume()
    {
        if(m_source != null)
        {
            return m_source.volume;
        }
        return 0;
    }

    public void SetVolume(float vol)
    {
        if(m_source != null)
        {
            m_source.volume = vol;
        }
    }

    public bool IsLoop()
    {
        return m_source.loop;
    }

    public AudioSource GetAudioSource()
    {
        return m_source;
    }

    public void SetAudioSource(AudioSource s)
    {
        m_source = s;
    }

    public void InitialiseAudio(AudioType type, float delay, Transform trans, float volumeModifier, float pitchModifier, AudioPlayer player)
    {
        m_type = type;
        m_isActive = true;
        m_location = trans;

        if(trans != null)
        transform.localPosition = trans.position;

        m_player = player;

        if (volumeModifier <= 0)
        {
             Debug.Log(volumeModifier.ToString());
        }
     
        volumeModifier = Mathf.Clamp(volumeModifier, 0, 1);
        // Both modifiers are clamped to 0–1, so they can only lower or keep the Sound's base
        // volume and pitch.
        m_source.volume *= volumeModifier;

        pitchModifier = Mathf.Clamp(pitchModifier, 0, 1);
        m_source.pitch *= pitchModifier;

        m_timer = 0;
        m_delay = delay;

        if(m_delay > 0)
        {
            m_isDelay = true;
        }
        else
        {
            PlayAudio();
        }

        // These are reset here because a reused object may still carry a queued track or a fade
        // flag from its last use.
        m_endLoopTrack = null;
        m_isFadingOut = false;
    }

    public void PlayAudio()
    {
        m_source.Play();
        m_isDelay = false;
    }

    public void StopAudio()
    {
        m_source.Stop();
    }


    IEnumerator StopAudioAfterSeconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        StopAudio();
    }

    public void StopAudioAfterFade(float seconds)
    {
        if (m_source == null || !m_source.isPlaying)
            return;

        // The manager fades the volume to zero over the same seconds the coroutine waits before
        // stopping, and the flag keeps Update from starting this again.
        AudioManager.Instance.FadeAudioClip(this, 0, seconds);
        m_isFadingOut = true;

        StartCoroutine(StopAudioAfterSeconds(seconds));
    }


    public void StopAudioAtEndOfLoop(AudioType trackToPlayOnEnd = AudioType.None)
    {
        if (m_source == null || !m_source.isPlaying || !m_source.loop)
            return;

        if (trackToPlayOnEnd != AudioType.None)
        {
            if (m_location == null)
                m_location = transform;

            // The track is queued with a long delay rather than played, so it stays silent until
            // this loop ends.
            m_endLoopTrack = AudioManager.Instance.PlaySound(m_location, trackToPlayOnEnd, AudioPlaybackType.Random, 1, 1, 100);
        }

        // With loop off, the clip plays to its end. Update then sees it stopped, and RemoveSound
        // starts the queued track, whose PlayAudio also ends its delay.
        m_source.loop = false;
    }

    private void Update()
    {
        if (m_isActive)
        {
            if(m_isDelay)
            {
                m_timer += Time.deltaTime;
                if(m_timer >= m_delay)
                {
                    PlayAudio();
                }
                // Returning during the delay keeps the not-yet-playing source from being treated
                // as finished and recycled.
                return;
            }

            if (m_location != null)
            {
                transform.position = m_location.position;

               

                // A loop attached to a hidden object fades out over a second rather than playing
                // on unseen; a fade-out already under way is not started again.
                if (!m_location.gameObject.activeSelf)
                {
                    if(m_source.loop && !m_isFadingOut)
                    {
                        StopAudioAfterFade(1);
                    }
                }
                    
                   
            }
            else // end attached and its in a loop
            {
                if (m_source.loop && !m_isFadingOut)
                {
                    StopAudioAfterFade(1);
                }
            }

            // Any source that has stopped, by ending, fading or being stopped, goes back to the
            // pool; one paused by its AudioPlayer stays held until resumed or stopped.
            if(!m_source.isPlaying && (m_player == null || !m_player.IsPaused()))
            {
                RemoveSound();
            }          
        }
    }

    void RemoveSound()
    {
        if (m_endLoopTrack != null)
            m_endLoopTrack.PlayAudio();

        // This must run before m_type is reset below, because the manager uses the type to lower
        // the right Sound's playing count. It also deactivates this object, which stops Update.
        AudioManager.Instance.ReturnAudioSourceToList(this);

        if (m_player != null)
        {
            m_player.RemoveSound();
        }

        m_source.clip = null;
        m_player = null;

        m_isActive = false;
        m_type = AudioType.None;
    }
}
