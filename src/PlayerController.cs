using UnityEngine;

/// <summary>
/// The player: runs right each physics step and is launched upward by the bounce object it is over.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController inst;

    public float m_runSpeed = 20.0f;

    public float m_bounceSpeed = 15.0f;

    public float m_gravity = 30.0f;

    BounceObject m_bounceObject;

    float m_verticalSpeed;

    void Awake()
    {
        inst = this;
    }

    public void OnBounceObjectEnter(BounceObject obj)
    {
        m_bounceObject = obj;
    }

    public void OnBounceObjectExit(BounceObject obj)
    {
        m_bounceObject = null;
    }

    void FixedUpdate()
    {
        Vector3 pos = transform.position;
        pos.x += m_runSpeed * Time.deltaTime;

        // Launched only from the ground, then falls back to it under gravity.
        if (m_bounceObject != null && pos.y <= 0)
        {
            m_verticalSpeed = m_bounceSpeed * m_bounceObject.m_bounceFactor;
        }

        m_verticalSpeed -= m_gravity * Time.deltaTime;
        pos.y += m_verticalSpeed * Time.deltaTime;

        if (pos.y <= 0)
        {
            pos.y = 0;
            m_verticalSpeed = 0;
        }

        transform.position = pos;
    }
}
