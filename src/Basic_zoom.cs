/*
 * Moves the object along its own forward axis at zoomSpeed units per second and rolls it one
 * degree per second about its local z axis; every 120 seconds of frame time the speed flips
 * between -0.25 and 0.25.
 */
using UnityEngine;

public class Basic_zoom : MonoBehaviour
{
    public float zoomSpeed;
    public float zoomTime ;


    void Start()
    {
        zoomTime = 0;

    }

    void Update()
    {
        zoomTime = zoomTime + Time.deltaTime;
        if (zoomTime>120)
        {
            zoomTime = 0;
            // Any starting speed other than exactly -0.25 becomes -0.25 at the first flip, so an
            // inspector value such as 1 lasts only 120 seconds.
            if (zoomSpeed==-0.25f)
            {
                zoomSpeed = 0.25f;
            }
            else
            {
                zoomSpeed =-0.25f;
            }
        }
        transform.position += transform.forward * (zoomSpeed * Time.deltaTime);
        transform.Rotate(Vector3.forward , -1 * Time.deltaTime);
    }
}
