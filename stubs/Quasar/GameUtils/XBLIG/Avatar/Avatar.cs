// Stand-in for the engine's avatar mesh and description helpers (Quasar.GameUtils.XBLIG.Avatar): keeps values, plays and draws nothing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Quasar.ContentPipeline;

namespace Quasar.GameUtils.XBLIG.Avatar
{
    public class Avatar : Quasar.Meshes.Mesh
    {
        public Avatar(AvatarDescription description) { Description = description; }

        public AvatarDescription Description { get; private set; }
        public AvatarExpression Expression { get; set; }
        public Quasar.Global.Timer Timer { get; set; }

        public void StartAnimation(AvatarColladaAnimation animation, bool loop, float startTime = 0, bool restart = true, bool blend = false) { }

        public void ChangeDescription(AvatarDescription description) { Description = description; }

        public void Update() { }

        public void Dispose() { }
    }

    /// <summary>Descriptions are blank: each fetch gives a new one, inserted ones are dropped.</summary>
    public static class AvatarDescriptionManager
    {
        public static void GrabFriendDescriptions(int min, int max) { }

        public static AvatarDescription FetchDescription() { return new AvatarDescription(); }

        public static void InsertDescription(AvatarDescription description) { }
    }

    public static class AvatarUtils
    {
        public static AvatarDescription GetAvatarDescription(PlayerIndex index) { return new AvatarDescription(); }
    }
}
