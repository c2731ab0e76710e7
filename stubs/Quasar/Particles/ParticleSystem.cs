// Stand-in for the engine's particle systems (Quasar.Particles): blank systems that emit nothing.
using Microsoft.Xna.Framework;

namespace Quasar.Particles
{
    public class ParticleSystem : Element
    {
        public static ParticleSystem Load(string name) { return new ParticleSystem { Name = name }; }

        public bool EnableEmitters { get; set; }
        public void Burst() { }
        public void Burst(Vector3 position) { }

        public BillboardGroup getParticleGroup(string name) { return new BillboardGroup(); }
    }

    public class BillboardGroup
    {
        public ParticleValue color { get; } = new ParticleValue();
    }

    /// <summary>A particle parameter; values set on it are dropped.</summary>
    public class ParticleValue
    {
        public void SetValue(int index, Vector3 value) { }
    }
}
