// Stand-in for the engine's mesh types (Quasar.Meshes): keep what the game reads back, draw nothing;
// model and mesh lookups give blank meshes.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Quasar.Shaders;

namespace Quasar.Meshes
{
    public static class MeshManager
    {
        public static AssetCache<Mesh> Meshes { get; } = new AssetCache<Mesh>(name => new Mesh());
    }

    public static class ModelLoader
    {
        public static void LoadModelDefinition(string modelName, RenderItem target) { target.Mesh = new Mesh(); }
    }

    public class InstancedMesh : Mesh
    {
        public InstancedMesh(string meshName) { }

        public void ClearInstances() { }
        public void AddInstance(Matrix world, bool visible) { }
        public void AddInstance(Transform transform, bool visible) { }
        public void UpdateData() { }
    }

    public class PseudoInstancedMesh : InstancedMesh
    {
        public PseudoInstancedMesh(Mesh source, int maxInstances) : base(null) { }
    }

    public struct Particle
    {
        public Vector3 Position;
        public Vector3 Color;
        public float Alpha;
        public float Size;
    }

    public class ParticleMesh : Mesh
    {
        public ParticleMesh(Texture2D texture, int capacity, Shader shader) { ParticleData = new Particle[capacity]; }

        public Particle[] ParticleData { get; }
        public int ParticleNumber { get; set; }
    }

    public class BorderedRectangle : Mesh
    {
        public BorderedRectangle(Texture2D texture, Vector2 size, float[] borders) : this(texture, size, Vector2.Zero, borders, borders) { }
        public BorderedRectangle(Texture2D texture, Vector2 size, Vector2 offset, float[] borders, float[] textureBorders)
        {
            Size = size;
            Offset = offset;
        }

        public Vector2 Size { get; set; }
        public Vector2 Offset { get; set; }
        public Vector3 Diffuse { set { FirstMaterial.Diffuse = value; } }
        public float Alpha { set { FirstMaterial.Alpha = value; } }
    }

    public class Sized2DRectangleMesh : Mesh
    {
        public Sized2DRectangleMesh(Vector2 size, Texture2D texture) { }
        public Sized2DRectangleMesh(Layout2D.LayoutData layout, Texture2D texture) { Offset = layout.Offset; }

        public Vector2 Offset { get; set; }
        public Vector3 Diffuse { set { FirstMaterial.Diffuse = value; } }
    }
}
