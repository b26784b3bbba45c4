/*
 * Holds one sound type's clips and playback settings, and limits how many sources of that type
 * play together. ApplySoundInformation checks the cap, picks a clip and configures a pooled
 * source, counting it as playing. The manager calls FinishedPlayingSound when the source returns,
 * which lowers the count.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Sound : MonoBehaviour
{
    public string m_fileName;

    [SerializeField]
    List<AudioClip> m_allAudioClips = new List<AudioClip>();
    public AudioMixerGroup m_audioMixerGroup;

    public bool m_loop = false;

    public int m_maxPlayingAtOnce = 10;

    private int m_lastClipPlayed = 0;
    /// <summary>
    /// Counts the sources of this type now playing; once it reaches m_maxPlayingAtOnce, new plays
    /// are refused.
    /// </summary>
    private int m_numberPlayingInScene = 0;

    public bool m_3dSound = true;

    public float m_volume = 1.0f;

    public float m_dopplerLevel = 1f;

    public Vector2 m_minMaxPitch = new Vector2(1, 1);

    public Vector2 m_minMaxDistance = new Vector2(5, 30);

    public void AddAudioClip(AudioClip clip)
    {
        m_allAudioClips.Add(clip);
    }

    public int GetNumberOfClips()
    {
        return m_allAudioClips.Count;
    }

    public void ClearAllAudioClips()
    {
        m_allAudioClips.Clear();
    }

    public bool ApplySoundInformation(AudioType type, AudioPlaybackType playbackType, ref AudioSourceObject sourceObject)
    {
        AudioSource source = sourceObject.GetAudioSource();

        if (source.outputAudioMixerGroup == null)
        {
            // A missing mixer group is filled in first, so even a refused source has one.
            source.outputAudioMixerGroup = AudioManager.Instance.m_defaultMixGroup;
        }

        // Cap reached, or no clip to play: the source is cleared and typed None so returning it
        // does not lower the count again.
        if(m_numberPlayingInScene >= m_maxPlayingAtOnce || m_allAudioClips.Count == 0)
        {
            sourceObject.m_type = AudioType.None;
            source.clip = null;
            source.loop = false;
            return false;
        }


        int clip = 0;

        switch (playbackType)
        {
            case AudioPlaybackType.First:
                clip = 0;
                break;
            case AudioPlaybackType.Random:
                clip = UnityEngine.Random.Range(0, m_allAudioClips.Count);
                break;
            case AudioPlaybackType.Sequence:
                // Sequence steps on from the last clip and wraps: with three clips and a last clip
                // of 2, index 3 becomes 0.
                clip = m_lastClipPlayed + 1;
                if (clip >= m_allAudioClips.Count) { clip = 0; }
                break;
            default:
                break;
        }

        {
            // Keeps the index within the clip list for every playback type.
            clip = Mathf.Clamp(clip, 0, m_allAudioClips.Count - 1);
        }

        m_lastClipPlayed = clip;
        m_numberPlayingInScene++;

        source.clip = m_allAudioClips[clip];

        // The Sound's own group wins; the manager's default is used when none is set.
        source.outputAudioMixerGroup = m_audioMixerGroup != null ? m_audioMixerGroup : AudioManager.Instance.m_defaultMixGroup;

      
        source.loop = m_loop;
        source.spatialBlend = m_3dSound ? 1 : 0;
        source.volume = m_volume;
        // Random.Range with floats can return either bound, so equal limits give a fixed pitch.
        source.pitch = UnityEngine.Random.Range(m_minMaxPitch.x, m_minMaxPitch.y);
        source.dopplerLevel = m_dopplerLevel;
        source.minDistance = m_minMaxDistance.x;
        source.maxDistance = m_minMaxDistance.y;

        return true;
    }

    public void FinishedPlayingSound()
    {
        m_numberPlayingInScene--;
    }

    public void ResetSequence()
    {
        // Setting the last clip to the final index makes the next Sequence play wrap to clip 0.
        m_lastClipPlayed = m_allAudioClips.Count-1;
    }

}
