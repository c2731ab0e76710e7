// Stand-in for the engine's special cameras (Quasar.Elements.Cameras): keep their values, project nothing.
using Microsoft.Xna.Framework;

namespace Quasar.Elements.Cameras
{
    public static class Camera2D
    {
        public static float PseudoBackBufferWidth { get { return 1280f; } }
        public static float PseudoBackBufferHeight { get { return 720f; } }
    }

    public class LookAtCamera : Camera
    {
        public Vector3 Target { get; set; }
    }

    public class InvertedCamera : Camera
    {
        public InvertedCamera(Camera source) { }
    }
}
