/*
 * Eases this camera, in its parent's local space, toward a lead offset equal to the parent
 * Rigidbody2D's velocity times movementScale, capped at maxDist.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour
{
    private Rigidbody2D player;
    public float movementScale = 50;

    public float maxDist = 10;
    public float CAMERA_SPEED = 0.05f;

    void Start()
    {
        player = gameObject.GetComponentInParent<Rigidbody2D>();
    }

    void Update()
    {
        if (player != null)
        {
            Vector3 delta = player.velocity * movementScale;
            if(delta.magnitude > maxDist)
            {
                delta.Normalize();
                delta *= maxDist;
            }
            delta -= transform.localPosition;
            delta.z = 0;
            // With CAMERA_SPEED at 0.05, the camera covers 5% of the remaining gap each frame.
            delta *= CAMERA_SPEED;
            transform.localPosition += delta;
        }
    }
}
