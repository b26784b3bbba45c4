/*
 * Plays typed sounds through a pool of reusable AudioSourceObjects held by one manager, which
 * callers reach through Instance. A play call takes an idle source from the pool or builds one,
 * lets the Sound at the type's index fill in the clip and settings, then hands the source to
 * InitialiseAudio. When the source stops, it returns itself through ReturnAudioSourceToList, which
 * also lowers that Sound's playing count. Volume fades queued by FadeAudioClip are stepped in
 * Update, and mixer snapshots are switched by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;


public class AudioManager : MonoBehaviour
{
    public string m_folderPath;
    public AudioMixer m_audioMixer;

    public AudioMixerGroup m_defaultMixGroup;

    public bool m_debugLog;

    [HideInInspector]
    public Sound[] m_allSounds;

    private bool m_disabled;

    private string m_currentSnapshot;

    /// <summary>
    /// Holds idle sources only; a source leaves this list while it plays and is added back when it
    /// finishes.
    /// </summary>
    private List<AudioSourceObject> m_allAudioSources = new List<AudioSourceObject>();
    private GameObject m_objectParent;

    private List<AudioFade> m_allAudioFades = new List<AudioFade>();

    private static AudioManager m_instance = null;

    public static AudioManager Instance
    {
        get
        {
            // Lookup order is the cached instance, then any AudioManager in the scene, then one
            // built from the "AudioManager" prefab in Resources.
            if (m_instance == null)
            {
                m_instance = FindObjectOfType<AudioManager>();

                if (m_instance == null)
                {
                    GameObject go = Instantiate(Resources.Load("AudioManager")) as GameObject;
                    m_instance = go.GetComponent<AudioManager>();

                    if (m_instance == null)
                    {
                        Debug.LogError("Error loading AudioManager Prefab. Ensure that a prefab is made with the audio manager attached and is saved.");
                    }
                }
            }


            return m_instance;
        }
    }

    //For Moving between scenes - Different Manager loaded
    public void DisablePlay()
    {
        m_disabled = true;
    }

    //For Moving between scene - same mangager movng between scenes
    public void EnablePlay()
    {
        m_disabled = false;

    }

    void Awake()
    {
        // When a manager already exists, this second one removes itself at once and skips creating
        // its own source parent.
        if (Instance != null && Instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }



        if (m_objectParent == null)
        {
            m_objectParent = new GameObject();
            m_objectParent.transform.SetParent(transform);
            m_objectParent.name = "AudioSourceParent";
        }
    }

    private void OnDestroy()
    {
        // Clearing the static reference lets the next Instance access search or load afresh
        // instead of returning a destroyed object.
        if(m_instance == this)
        {
            m_instance = null;
        }
    }

    private void OnApplicationQuit()  // this message only called when quitting game
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void ResetSoundSequence(AudioType soundType)
    {
        // This assumes the type's index lies within m_allSounds; resetting makes the next Sequence
        // play start from the first clip.
        Sound s = GetSound(soundType);

        s.ResetSequence();
    }

    AudioSourceObject CreateNewAudioSource()
    {
        GameObject obj = new GameObject();
        AudioSourceObject source = obj.AddComponent<AudioSourceObject>();
        AudioSource audioS = obj.AddComponent<AudioSource>();
        audioS.rolloffMode = AudioRolloffMode.Linear;

        source.SetAudioSource(audioS);
        obj.name = "AudioSourceObject";

        // New sources start inactive and stay so until PlaySound switches them on.
        obj.SetActive(false);

        if (m_objectParent != null)
        {
            obj.transform.SetParent(m_objectParent.transform);
        }
        else
        {
            obj.transform.SetParent(transform);
        }

        return source;
    }

    public void ReturnAudioSourceToList(AudioSourceObject audSource)
    {
        // Only sources that got a clip keep a real type; a refused play was set to None, so
        // returning it does not lower the count a second time.
        if (audSource.GetAudioType() != AudioType.None)
        {
            Sound s = m_allSounds[(int)audSource.GetAudioType()];

            s.FinishedPlayingSound();
        }

        audSource.gameObject.SetActive(false);

        audSource.transform.localPosition = Vector3.zero;

        
            m_allAudioSources.Add(audSource);
        
        
    }

    public void CleanUpUnusedAudioSourceObjects()
    {
        // Only idle pooled sources are destroyed; a source that is still playing is not in this
        // list and survives.
        for(int i = 0; i < m_allAudioSources.Count; i ++)
        {
            DestroyImmediate(m_allAudioSources[i].gameObject);
        }

        m_allAudioSources.Clear();
    }

    [Obsolete("This Method is Obsolete - Pass in AudioSound instead of string")]
    public AudioSourceObject PlaySound(Transform location, string type, AudioPlaybackType playbackType = AudioPlaybackType.Random, float volumeModifier = 1, float pitchModifier = 1, float delay = 0)
    {
        if (m_disabled)
        {
            if (m_debugLog)
            {
                Debug.Log("Play Sound Disabled - " + type);
            }
            return null;
        }
          
        // An unknown name is logged and falls through as None, which the typed overload rejects,
        // so the call returns null.
        AudioType t = AudioType.None;
        try
        {
            t = (AudioType)Enum.Parse(typeof(AudioType), type);

        }
        catch
        {
            t = AudioType.None;
            Debug.LogError("Audio string cannot convert to AudioType: " + type, location.gameObject);
        }

        return PlaySound(location, t, playbackType, volumeModifier, pitchModifier, delay);
    }

    public AudioSourceObject PlaySound(Transform location, AudioSound sound, AudioPlaybackType playbackType = AudioPlaybackType.Random, float pitchModifier = 1, float delay = 0, AudioPlayer player = null)
    {
        if (m_disabled)
        {
            if (m_debugLog)
            {
                Debug.Log("Play Sound Disabled - " + sound.GetAudioType().ToString());
            }
            return null;
        }

          
     

        // The AudioSound's own volume becomes the volume modifier, scaling the Sound's base
        // volume.
        return PlaySound(location, sound.GetAudioType(), playbackType, sound.GetVolume(), pitchModifier, delay, player);
    }

    public AudioSourceObject PlaySound(Transform location, AudioType type, AudioPlaybackType playbackType = AudioPlaybackType.Random, float volumeModifier = 1, float pitchModifier = 1, float delay = 0, AudioPlayer player = null)
    {           
        if (m_disabled || type == AudioType.None)
            return null;
       
        AudioSourceObject a;
        // The first idle source is reused, and a new one is built only when the pool is empty, so
        // the pool grows to the largest number of sources in use at once.
        if (m_allAudioSources.Count == 0)
        {    
            a = CreateNewAudioSource();
        }
        else
        {
            
            a = m_allAudioSources[0];
            m_allAudioSources.Remove(a);
        }



        // The source is activated here; if the play is refused, ReturnAudioSourceToList
        // deactivates it again.
        a.gameObject.SetActive(true);

        Sound sound = GetSound(type);

        if (sound.ApplySoundInformation(type, playbackType, ref a))
        {
            // This call must follow ApplySoundInformation, which sets the Sound's base volume and
            // pitch for InitialiseAudio to multiply: a base of 0.8 with a modifier of 0.5 plays at
            // 0.4.
            a.InitialiseAudio(type, delay, location, volumeModifier, pitchModifier, player);

            return a;
        }
        else
        {
            // The cap for this type was reached, or it has no clips; the source goes straight back
            // to the pool and callers get null.
            ReturnAudioSourceToList(a);
            return null;
        }
    }

    public Sound GetSound(AudioType type)
    {
        return m_allSounds[(int)type];
    }

    public string GetCurrentSnapshot()
    {
        return m_currentSnapshot;
    }

    public void TransitioinToSnapshot(string name, float transitionTime)
    {
        if (m_audioMixer == null)
        {
            Debug.LogError("No Audio mixer on Audio manager, Ensure Mixer is dragged onto the Manager", gameObject);
            return;
        }

        AudioMixerSnapshot snap = m_audioMixer.FindSnapshot(name);

        if (snap == null)
        {
            Debug.LogError("Audio Snapshot could not be found: " + name);
            return;

        }

        // The name is recorded only after the snapshot is found, so a failed call leaves the
        // previous name in place.
        m_currentSnapshot = snap.name;

        AudioMixerSnapshot[] snapshots = new AudioMixerSnapshot[] { snap };
        float[] weights = new float[] { 1f };

        // A single snapshot with weight 1 blends fully to it over transitionTime seconds.
        m_audioMixer.TransitionToSnapshots(snapshots, weights, transitionTime);
    }

    public void FadeAudioClip(AudioSourceObject sourceObj, float toValue, float time)
    {
        toValue = Mathf.Clamp(toValue, 0, 1);

        if (sourceObj == null)
        {
            return;
        }

        if (time <= 0)
        {
            // The volume is set at once and the fade is still queued, but the fade starts from
            // this new volume, so it holds toValue.
            sourceObj.SetVolume(toValue);
        }

        if (m_allAudioFades == null)
        {
            m_allAudioFades = new List<AudioFade>();
        }

        m_allAudioFades.Add(new AudioFade(sourceObj, toValue, time));
    }

    private void Update()
    {
        for(int i = 0; i < m_allAudioFades.Count; i ++)
        {
            // A finished fade is removed and i stepped back, so the element shifted into slot i is
            // not skipped.
            if(!m_allAudioFades[i].UpdateParam(Time.deltaTime))
            {
                m_allAudioFades.RemoveAt(i);
                i--;
            }
        }
    }
}
