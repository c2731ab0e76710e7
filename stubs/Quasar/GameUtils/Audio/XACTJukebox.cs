// Stand-in for the engine's music jukebox (Quasar.GameUtils.Audio): keeps the volume, plays nothing.
namespace Quasar.GameUtils.Audio
{
    public class XACTJukebox
    {
        public static XACTJukebox Instance { get; } = new XACTJukebox();

        public float Volume { get; set; }
        public void StartSonglist(string name) { }
        public void Stop() { }
    }
}
