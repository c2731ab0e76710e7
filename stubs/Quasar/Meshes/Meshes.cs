// Stand-in for the engine's mesh types (Quasar.Meshes): keep what is set on them, draw nothing;
// model and mesh lookups give blank meshes.
using System.Collections.Generic;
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
        protected InstancedMesh() { }

        public List<Matrix> Instances { get; } = new List<Matrix>();
        public void ClearInstances() { Instances.Clear(); }
        public void AddInstance(Matrix world, bool visible) { Instances.Add(world); }
        public void AddInstance(Transform transform, bool visible) { Instances.Add(transform.WorldMatrix); }
        public void UpdateData() { }
    }

    public class PseudoInstancedMesh : InstancedMesh
    {
        public PseudoInstancedMesh(Mesh source, int maxInstances) { Source = source; }
        public Mesh Source { get; }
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
        public ParticleMesh(Texture2D texture, int capacity, Shader shader)
        {
            Texture = texture;
            Shader = shader;
            ParticleData = new Particle[capacity];
        }

        public Particle[] ParticleData { get; }
        public int ParticleNumber { get; set; }
    }

    public class BorderedRectangle : Mesh
    {
        public BorderedRectangle(Texture2D texture, Vector2 size, float[] borders) : this(texture, size, Vector2.Zero, borders, borders) { }
        public BorderedRectangle(Texture2D texture, Vector2 size, Vector2 offset, float[] borders, float[] textureBorders)
        {
            Texture = texture;
            Size = size;
            Offset = offset;
        }

        public Vector2 Size { get; set; }
        public Vector2 Offset { get; set; }
        public Vector3 Diffuse { get { return FirstMaterial.Diffuse; } set { FirstMaterial.Diffuse = value; } }
        public float Alpha { get { return FirstMaterial.Alpha; } set { FirstMaterial.Alpha = value; } }
    }

    public class Sized2DRectangleMesh : Mesh
    {
        public Sized2DRectangleMesh(Vector2 size, Texture2D texture) { Size = size; Texture = texture; }
        public Sized2DRectangleMesh(Layout2D.LayoutData layout, Texture2D texture) : this(layout.Size, texture) { Offset = layout.Offset; }

        public Vector2 Size { get; set; }
        public Vector2 Offset { get; set; }
        public Vector3 Diffuse { get { return FirstMaterial.Diffuse; } set { FirstMaterial.Diffuse = value; } }
    }
}
