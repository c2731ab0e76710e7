// Stand-in for the engine's cameras and lights (Quasar.Elements): keep their values, project nothing.
using Microsoft.Xna.Framework;

namespace Quasar.Elements
{
    public class Camera : Element
    {
        protected Matrix projection;
        protected Transform cameraTransform = new Transform();

        /// <summary>Maps a point seen by one camera to the other; here the point is kept as is.</summary>
        public static bool TransformProjections(Camera from, Camera to, Vector3 position, out Vector3 result)
        {
            result = position;
            return true;
        }
    }

    public class Light : Element
    {
        public Light() { }
        public Light(Vector3 color) { }

        public Vector3 Ambient { get; set; }
        public Vector3 Diffuse { get; set; }
        public Vector3 Specular { get; set; }
        public Vector3 Attenuation { get; set; }
    }
}
