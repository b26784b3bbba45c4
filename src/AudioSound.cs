/*
 * Pairs a sound type, kept as its enum name, with a volume, and parses the name back on each read.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AudioSound
{

    [SerializeField]
    string m_audioName = "None";
    [SerializeField]
    float m_volume = 1;

    public AudioSound()
    {
        m_audioName = AudioType.None.ToString();
        m_volume = 1;
    }

    public AudioSound(AudioType type)
    {
        m_audioName = type.ToString();
        m_volume = 1;
    }

    public AudioSound(AudioType type, float volume)
    {
        m_audioName = type.ToString();
        m_volume = volume;
    }

    public void SetSound(AudioType type)
    {
        m_audioName = type.ToString();
    }

    public AudioType GetAudioType()
    {
        AudioType t = AudioType.None;

        try
        {
            // A name that is not an AudioType member makes Enum.Parse throw; the stored name is
            // then reset to None and None is returned.
            t = (AudioType)Enum.Parse(typeof(AudioType), m_audioName);

        }
        catch
        {
            t = AudioType.None;
            m_audioName = AudioType.None.ToString();
        }

        return t;

    }

    public void SetVolume(float vol)
    {
        // Volume is limited to 0–1 here, while the three-argument constructor stores its value as
        // given.
        m_volume = Mathf.Clamp(vol, 0, 1);
    }

    public float GetVolume()
    {
        return m_volume;
    }
}
