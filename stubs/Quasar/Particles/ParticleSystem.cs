// Stand-in for the engine's particle systems (Quasar.Particles): blank systems that keep their
// settings and emit nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Quasar.Particles
{
    public class ParticleSystem : Element
    {
        readonly Dictionary<string, BillboardGroup> groups = new Dictionary<string, BillboardGroup>();

        public static ParticleSystem Load(string name) { return new ParticleSystem { Name = name }; }

        public bool EnableEmitters { get; set; } = true;
        public void Burst() { }
        public void Burst(Vector3 position) { }

        public BillboardGroup getParticleGroup(string name)
        {
            BillboardGroup group;
            if (!groups.TryGetValue(name, out group)) groups[name] = group = new BillboardGroup();
            return group;
        }
    }

    public class BillboardGroup
    {
        public ParticleValue color { get; } = new ParticleValue();
    }

    /// <summary>A particle parameter's values by key index.</summary>
    public class ParticleValue
    {
        public Dictionary<int, Vector3> Values { get; } = new Dictionary<int, Vector3>();
        public void SetValue(int index, Vector3 value) { Values[index] = value; }
    }
}
