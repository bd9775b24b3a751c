using UnityEngine;

public class BasicRotation : MonoBehaviour
{
    /// <summary>
    /// Degrees per second around y. A negative value spins the other way.
    /// </summary>
    public float turnSpeed;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        //turn it around y axis
        transform.Rotate(Vector3.up * (Time.deltaTime * turnSpeed));
	}
}
