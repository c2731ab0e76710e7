// Stand-in for the engine's audio (Quasar.Audios): keeps values, plays nothing; sound effects are null.
using Microsoft.Xna.Framework.Audio;

namespace Quasar.Audios
{
    public static class SoundEffectManager
    {
        public static AssetCache<SoundEffect> SoundEffects { get; } = new AssetCache<SoundEffect>(name => null);
    }

    public class SimpleAudio
    {
        public SimpleAudio(SoundEffect sound) { }

        public float Volume { get; set; } = 1f;
        public float Speed { get; set; } = 1f;
        public bool Loop { get; set; }
        public void Start() { }
        public void Dispose() { }
    }

    public class PooledAudio : SimpleAudio
    {
        public PooledAudio(SoundEffect sound, int voices) : base(sound) { }
    }

    public class GroupedAudio : SimpleAudio
    {
        public GroupedAudio() : base(null) { }

        public bool AutoRandom { get; set; }
        public void AddAudio(SoundEffect sound) { }
        public void AddAudio(SimpleAudio audio) { }
    }
}
