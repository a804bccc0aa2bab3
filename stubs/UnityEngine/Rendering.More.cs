// Stand-ins for more of UnityEngine's render data: shaders missing from the build (Shader.Find gives
// null for them), material passes, and RenderTexture's active target (Create and Release have nothing to do).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader
    {
        // A setting of the stand-in: names of shaders the build does not hold; every other name is found.
        public static readonly HashSet<string> Missing = new HashSet<string>();

        static Shader() { Host.Resetting += Missing.Clear; }
    }

    public partial class Material
    {
        public int passCount { get { return 1; } }
        public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }
    }

    public partial class RenderTexture
    {
        public static RenderTexture active;

        public bool Create() { return true; }
        public void Release() { }
    }
}
