using UnityEngine;

public class BASIC_rotation : MonoBehaviour
{
    /// <summary>
    /// Degrees per second around y. A negative value spins the other way.
    /// </summary>
    public float rotation_speed;

	
	// Update is called once per frame
	void Update ()
    {
        //turn it around y axis
        transform.Rotate(Vector3.up * (Time.deltaTime * rotation_speed));
	}
}
