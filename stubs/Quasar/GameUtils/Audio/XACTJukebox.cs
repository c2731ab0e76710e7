// Stand-in for the engine's music jukebox (Quasar.GameUtils.Audio): keeps the song list and volume, plays nothing.
namespace Quasar.GameUtils.Audio
{
    public class XACTJukebox
    {
        public static XACTJukebox Instance { get; } = new XACTJukebox();

        public float Volume { get; set; } = 1f;
        public string Songlist { get; private set; }
        public void StartSonglist(string name) { Songlist = name; }
        public void Stop() { Songlist = null; }
    }
}
