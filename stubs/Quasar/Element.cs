// Stand-in for the engine's element tree (Quasar): nodes with children, a transform, visibility
// and a per-frame Update that runs DoUpdate down the tree. Nothing is drawn.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.Meshes;

namespace Quasar
{
    public partial class Element : IDisposable
    {
        protected Transform transform = new Transform();
        readonly List<Element> children = new List<Element>();

        public Element Parent { get; private set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public Transform Transform { get { return transform; } }
        /// <summary>The element's children in tree order (the screen print walks them).</summary>
        public IList<Element> Children { get { return children; } }

        public void addChild(Element child)
        {
            if (child == null) return;
            if (child.Parent != null) child.Parent.removeChild(child);
            child.Parent = this;
            child.transform.ParentTransform = transform;
            children.Add(child);
        }

        public void removeChild(Element child)
        {
            if (child != null && children.Remove(child))
            {
                child.Parent = null;
                child.transform.ParentTransform = null;
            }
        }

        public Element FindNodeWithName(string name)
        {
            if (Name == name) return this;
            foreach (Element c in children)
            {
                Element found = c.FindNodeWithName(name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Runs this element's DoUpdate, then its children's.</summary>
        public void Update()
        {
            DoUpdate();
            foreach (Element c in children.ToArray())
            {
                if (c.Parent == this) c.Update();
            }
        }

        protected virtual void DoUpdate() { }

        public virtual void Dispose()
        {
            foreach (Element c in children.ToArray()) c.Dispose();
        }
    }

    public partial class RenderItem : Element
    {
        readonly List<Mesh> meshes = new List<Mesh>();

        public RenderItem() { }
        public RenderItem(Mesh mesh) { addMesh(mesh); }

        public IList<Mesh> Meshes { get { return meshes; } }
        public Mesh Mesh { get { return meshes.Count > 0 ? meshes[0] : null; } set { meshes.Clear(); addMesh(value); } }
        public float Alpha { get; set; } = 1f;

        public void addMesh(Mesh mesh) { if (mesh != null) meshes.Add(mesh); }
        public void clearMeshes() { meshes.Clear(); }
        internal string Layer { get; private set; }
        public void setLayer(string name) { Layer = name; }

        protected virtual void DoRender() { }
    }

    /// <summary>Position, rotation and scale of an element, optionally under a parent.</summary>
    public partial class Transform
    {
        public Vector3 Translation { get; set; }
        public Quaternion Rotation { get; set; } = Quaternion.Identity;
        public Vector3 Scale { get; set; } = Vector3.One;
        public bool IgnoreParent { get; set; }
        internal Transform ParentTransform;

        /// <summary>A parent given as a transform or, through the conversion below, as a matrix.</summary>
        public Transform Parent { set { ParentTransform = value; } }

        public Matrix Matrix
        {
            get { return Matrix.CreateScale(Scale) * Matrix.CreateFromQuaternion(Rotation) * Matrix.CreateTranslation(Translation); }
            set
            {
                Vector3 s, t; Quaternion r;
                if (value.Decompose(out s, out r, out t)) { Scale = s; Rotation = r; Translation = t; }
            }
        }

        public Matrix WorldMatrix
        {
            get
            {
                Matrix m = Matrix;
                if (!IgnoreParent && ParentTransform != null) m *= ParentTransform.WorldMatrix;
                return m;
            }
        }

        public void Reset()
        {
            Translation = Vector3.Zero; Rotation = Quaternion.Identity; Scale = Vector3.One;
            ParentTransform = null;
        }

        public static implicit operator Transform(Matrix m)
        {
            Transform t = new Transform();
            t.Matrix = m;
            return t;
        }
    }

    /// <summary>A mesh's material: colours and shader parameters kept as set.</summary>
    public partial class Material
    {
        public enum Priority { Opaque, Transparent, Transparent2, TransparencyEffect1 }

        public Vector3 Diffuse { get; set; } = Vector3.One;
        public float Alpha { get; set; } = 1f;
        public Vector4 DiffuseWithAlpha { set { Diffuse = new Vector3(value.X, value.Y, value.Z); Alpha = value.W; } }
        public float AlphaTest { get; set; }
        public Priority RenderPriority { get; set; }
        public List<float> FloatParameters { get; } = new List<float>();
        public List<Vector4> Vector4Parameters { get; } = new List<Vector4>();
        internal bool ForcedAlpha { get; private set; }
        public void SetForcedAlpha(bool forced) { ForcedAlpha = forced; }
    }
}
