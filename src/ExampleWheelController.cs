/*
 * Demo rolling wheel. The Up and Down arrow keys add torque about the local X axis as an instant
 * angular-velocity change, with Up taking priority. Each frame the X angular velocity is negated,
 * divided by 100, clamped to plus or minus 0.25, and written to _MotionAmount on the motion vector
 * renderer's material when a renderer is set.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class ExampleWheelController : MonoBehaviour
{
    private static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the rigidbody's angular speed cap to 100 rad/s so the wheel can spin fast.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
        }

        float angularVelocity = -m_Rigidbody.angularVelocity.x / 100;

        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount,
                Mathf.Clamp(angularVelocity, -.25f, .25f));
        }
    }
}
