/*
 * Spins the object about its own position on a world axis by speed degrees each frame, so the rate
 * follows the frame rate. Up is used unless forward or right is chosen.
 */
using UnityEngine;

public class RotateConstantSpeed : MonoBehaviour
{

    public float speed = 1.0f;
    public enum axis
    {
        up,
        right,
        forward
    };
    public axis rotateAxis;

    // Update is called once per frame
    void Update()
    {
        Vector3 direction = Vector3.up;
        if (rotateAxis == axis.forward)
        {
            direction = Vector3.forward;
        }
        else if (rotateAxis == axis.right)
        {
            direction = Vector3.right;
        }
        transform.RotateAround(transform.position, direction, speed);
    }
}
