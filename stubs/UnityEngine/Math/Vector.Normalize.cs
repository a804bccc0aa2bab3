// Stands in for the Unity engine's maths types: Normalize of Vector2 and Vector3, in place.
namespace UnityEngine
{
    public partial struct Vector2 { public void Normalize() { this = normalized; } }
    public partial struct Vector3 { public void Normalize() { this = normalized; } }
}
