// Stand-ins for UnityEngine.GL, Graphics.DrawTexture and Debug.DrawLine: nothing is drawn; GL and
// Graphics calls are recorded (GL.Calls, Graphics.Drawn, cleared by Host.Reset) so that what was
// asked can be read back.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static partial class GL
    {
        public const int TRIANGLES = 4;
        public static readonly List<string> Calls = new List<string>();

        static GL() { Host.Resetting += Calls.Clear; }

        static void Record(string call, params float[] args)
        {
            Calls.Add(call + "(" + string.Join(", ", System.Array.ConvertAll(args, a => a.ToString("0.###", CultureInfo.InvariantCulture))) + ")");
        }

        public static void PushMatrix() { Record("PushMatrix"); }
        public static void PopMatrix() { Record("PopMatrix"); }
        public static void LoadOrtho() { Record("LoadOrtho"); }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { Record("LoadPixelMatrix", left, right, bottom, top); }
        public static void Begin(int mode) { Record("Begin", mode); }
        public static void End() { Record("End"); }
        public static void Color(Color c) { Record("Color", c.r, c.g, c.b, c.a); }
        public static void Vertex3(float x, float y, float z) { Record("Vertex3", x, y, z); }
    }

    public static partial class Graphics
    {
        // One DrawTexture call: the render target it went to, and the material's colour at the time.
        public sealed partial class Drawing
        {
            public RenderTexture target;
            public Rect screenRect;
            public Texture texture;
            public Material material;
            public Color color;
        }

        public static readonly List<Drawing> Drawn = new List<Drawing>();

        static Graphics() { Host.Resetting += Drawn.Clear; }

        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            Drawn.Add(new Drawing { target = RenderTexture.active, screenRect = screenRect, texture = texture, material = mat, color = mat.color });
        }
    }

    public partial class Debug
    {
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
