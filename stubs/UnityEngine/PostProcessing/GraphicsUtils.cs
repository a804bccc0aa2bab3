// Stand-in for GraphicsUtils of Unity's post-processing stack: Destroy, deferred while playing and
// at once otherwise, as Object.Destroy and DestroyImmediate allow.
namespace UnityEngine.PostProcessing
{
    public static partial class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (Application.isPlaying) Object.Destroy(obj);
            else Object.DestroyImmediate(obj);
        }
    }
}
