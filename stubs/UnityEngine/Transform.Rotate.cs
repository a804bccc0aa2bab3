// Stand-in for UnityEngine.Transform (turning): Rotate about the local axes and RotateAround a
// world point, as the run's obstacles and ball turn.
namespace UnityEngine
{
    public partial class Transform
    {
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
