/*
 * Plays one configured sound through the manager, either when enabled, when called from code, or
 * repeatedly after random waits. When an area shape is set, each play first moves a child location
 * object to a random point in a unit sphere or box around this object. The returned source is held
 * in m_source until the source object calls RemoveSound on finishing, and the interval timer
 * pauses while a source is held. Held looping sources can be paused, resumed or stopped, and
 * disabling the component stops them.
 */
using UnityEngine;
using System;

public class AudioPlayer : MonoBehaviour
{
    public Type m_playbackTiming;

    [HideInInspector]
    public string m_sound = "None";
    AudioSound m_audioSound = new AudioSound();

    [Range(0,1)]
    public float m_volumeModifier = 1.0f;
    public float m_pitchModifier = 1.0f;


    public enum Type
    {
        PlayOnAwake, //Damage Hurt
        PlayViaCode, //Buttons / Reward Screen
        PlayOnInterval, //Background Sounds
    }

    public AudioPlaybackType m_playbackType = AudioPlaybackType.Random;

    public float m_playOnDelay = 0;


    enum Shape
    {
        None,
        Sphere,
        Cube,
    }

    [SerializeField]
    Shape m_playInArea = Shape.None;

    // transform where sound is played from
    private Transform m_locObj;
    /// <summary>
    /// With no shape the sound plays from this object; otherwise a child is made once at the local
    /// origin and reused.
    /// </summary>
    Transform m_locationObject
    {
        get
        {
            if (m_playInArea == Shape.None)
                return transform;

            if (m_locObj == null)
            {
                m_locObj = new GameObject("Location Object").transform;
                m_locObj.SetParent(transform);
                m_locObj.localPosition = Vector3.zero;
                m_locObj.localScale = Vector3.one;
            }

            return m_locObj;
        }
    }


    public AudioSourceObject m_source;
    bool m_isPaused = false;

    [SerializeField]
    float m_intervalMinTime = 1;

    [SerializeField]
    float m_intervalMaxTime = 5;

    Mesh m_gizmoMesh;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(0.2f, 0.5f, 1f);

        if (m_playInArea == Shape.None)
            return;

        if (m_gizmoMesh == null)
        {
            GameObject shape = null;
            switch (m_playInArea)
            {
                case Shape.Sphere:
                    shape = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    break;
                case Shape.Cube:
                    shape = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    break;
            }

            m_gizmoMesh = shape.GetComponent<MeshFilter>().sharedMesh;

            if (shape != null)
                DestroyImmediate(shape);
        }
        else if (m_gizmoMesh.name != m_playInArea + "")
        {
            GameObject shape = null;
            switch (m_playInArea)
            {
                case Shape.Sphere:
                    shape = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                    break;
                case Shape.Cube:
                    shape = GameObject.CreatePrimitive(PrimitiveType.Cube);
                    break;
            }

            m_gizmoMesh = shape.GetComponent<MeshFilter>().sharedMesh;

            if (shape != null)
                DestroyImmediate(shape);
        }

        // Unity primitives are one unit across, so doubling the scale matches the play area: a
        // sphere of radius 1, or a box from -1 to 1 on each axis.
        Gizmos.DrawWireMesh(m_gizmoMesh, 0, transform.position, transform.rotation, transform.localScale * 2);
    }

    private void OnEnable()
    {
        switch (m_playbackTiming)
        {
            case Type.PlayOnAwake:
                PlaySound();
                break;
            case Type.PlayOnInterval:
                // The first interval also waits m_playOnDelay: a delay of 2 with limits 1 and 5
                // gives a first play 3 to 7 seconds after enabling.
                m_timer = m_playOnDelay + UnityEngine.Random.Range(m_intervalMinTime, m_intervalMaxTime);
                break;
            default:
                break;
        }
    }

    private void OnDisable()
    {
        StopSound();
    }

    private void Update()
    {
        
        if (m_playbackTiming == Type.PlayOnInterval)
        {
            // Up to five slow frames (over 0.05 s) are ignored so a long hitch does not use up the
            // wait; once frameSkips reaches zero, every frame counts.
            if (frameSkips > 0 && Time.unscaledDeltaTime > 0.05f)
            {
                frameSkips--;
                return;
            }                

            // The countdown runs only while no source is held, so the next wait starts after the
            // current sound has finished. Unscaled time keeps it running when the time scale
            // changes.
            if (m_source == null)
            {
                m_timer -= Time.unscaledDeltaTime;
                if (m_timer <= 0)
                {
                    PlaySound();

                    m_timer = UnityEngine.Random.Range(m_intervalMinTime, m_intervalMaxTime);
                }
            }
            else if (m_source.IsLoop())
            {
                Debug.LogError("Interval should not be used for looping sound: " + m_source.m_type.ToString());
            }
        }
    }

    int frameSkips = 5;

    float m_timer;

    public void PlaySound()
    {
        AudioType t = AudioType.None;

        try
        {
            // An unknown name is logged and leaves t as None, so the manager returns null and
            // m_source is cleared.
            t = (AudioType)Enum.Parse(typeof(AudioType), m_sound);
        }
        catch
        {
            Debug.LogError("Audio String cannot convert to AudioType: " + m_sound);

        }
       
        m_audioSound.SetSound(t);
        m_audioSound.SetVolume(m_volumeModifier);

        switch (m_playInArea)
        {
            case Shape.Sphere:
                m_locationObject.localPosition = UnityEngine.Random.insideUnitSphere;
                break;
            case Shape.Cube:
                m_locationObject.localPosition = RandomInBox();
                    break;
            default:
                break;
        }

        // A looping source that is still held is resumed, if paused, rather than starting a second
        // copy.
        if (m_source != null && m_source.IsLoop())
        {
            ResumeSound();
            return;
        }

        m_source = AudioManager.Instance.PlaySound(m_locationObject, m_audioSound, m_playbackType, m_pitchModifier, m_playOnDelay, this);
    }

    private Vector3 RandomInBox()
    {
        return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
    }

    public void PauseSound()
    {
        if (m_source != null && m_source.IsLoop())
        {
            m_isPaused = true;
            m_source.GetAudioSource().Pause();
        }
    }

    public bool IsPaused()
    {
        return m_isPaused;
    }

    void ResumeSound()
    {
        if (m_isPaused && m_source != null)
        {
            m_isPaused = false;
            m_source.GetAudioSource().UnPause();
        }
    }

    public void StopSound()
    {
        // Only loops are stopped; a one-shot plays to its end and releases itself.
        if (m_source != null && m_source.IsLoop())
        {
            m_source.StopAudio();
            RemoveSound();
        }
    }

    /// <summary>
    /// The source object calls this as it returns to the pool, so this player no longer refers to a
    /// recycled source.
    /// </summary>
    public void RemoveSound()
    {
        m_source = null;
        m_isPaused = false;
    }
}
