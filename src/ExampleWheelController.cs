/*
 * Spins a rigidbody about its local x axis from arrow-key input and passes the resulting spin
 * rate, scaled and clamped, to a material float on an optional renderer.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;
	public Renderer motionVectorRenderer;
	private Rigidbody m_Rigidbody;

	private static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Rigidbody.maxAngularVelocity = 100;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.VelocityChange);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.VelocityChange);
		}

		// The sign is flipped so Up-arrow spin gives a positive value, and dividing by 100 brings
		// the x spin into the -0.25 to 0.25 clamp range, which is reached at 25 rad/s.
		float motion = -m_Rigidbody.angularVelocity.x / 100.0f;

		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motion, -0.25f, 0.25f));
		}
	}
}
