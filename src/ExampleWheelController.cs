/*
 * Drives a rigidbody wheel with torque while the arrow keys are held, and passes its spin to a
 * material's _MotionAmount value.
 */
using UnityEngine;

public class ExampleWheelController:MonoBehaviour
{
	static class Uniforms
	{
		/// <summary>
		/// Looked up once so each frame's SetFloat uses the integer ID instead of the name.
		/// </summary>
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	public float acceleration;
	public Renderer motionVectorRenderer;

	Rigidbody m_Rigidbody;

	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raising the spin limit to 100 is the reason the spin is divided by 100 below.
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update()
	{
		if( Input.GetKey( KeyCode.UpArrow ) )
		{
			m_Rigidbody.AddRelativeTorque( new Vector3( -1f * acceleration, 0f, 0f ), ForceMode.Acceleration );
		}
		else if( Input.GetKey( KeyCode.DownArrow ) )
		{
			m_Rigidbody.AddRelativeTorque( new Vector3( 1f * acceleration, 0f, 0f ), ForceMode.Acceleration );
		}

		// Normalize angular velocity
		float angularVelocity = -m_Rigidbody.angularVelocity.x / 100f;

		if( motionVectorRenderer )
		{
			// Clamp keeps the value within ±0.25, so spin above 25 units adds nothing more.
			motionVectorRenderer.material.SetFloat( Uniforms._MotionAmount, Mathf.Clamp( angularVelocity, -0.25f, 0.25f ) );
		}
	}
}
