/*
 * Groups the text meshes for one high-score row: gamertag, score and level. The pro variant adds a
 * position mesh in front of them.
 */
using Quasar.Meshes.Text;

namespace AvatarNinja2.Template.Controls
{
    struct HighScoreEntry
    {
        public TextMesh gamertag;
        public TextMesh score;
        public TextMesh level;

    }

    struct ProHighScoreEntry
    {
        public TextMesh pos;
        public TextMesh gamertag;
        public TextMesh score;
        public TextMesh level;
    }
}
