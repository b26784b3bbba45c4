/*
 * Each physics step moves the camera's x a fraction m_moveSpeed × deltaTime toward a point 20
 * units ahead of the player.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

    public Transform m_player;

    public float m_moveSpeed = 5.0f;

    void FixedUpdate()
    {

        Vector3 p = transform.position;
        p.x = Mathf.Lerp(p.x, m_player.transform.position.x + 20, m_moveSpeed * Time.deltaTime);
        transform.position = p;
    }

}
