// Stand-in for the engine's avatar mesh and description helpers (Quasar.GameUtils.XBLIG.Avatar): keeps values, plays and draws nothing.
using System.Collections.Generic;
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

    /// <summary>A pool of descriptions: fetched ones are taken out, inserted ones come back.</summary>
    public static class AvatarDescriptionManager
    {
        private static readonly Queue<AvatarDescription> pool = new Queue<AvatarDescription>();

        public static void GrabFriendDescriptions(int min, int max) { }

        public static AvatarDescription FetchDescription()
        {
            return pool.Count > 0 ? pool.Dequeue() : new AvatarDescription();
        }

        public static void InsertDescription(AvatarDescription description) { pool.Enqueue(description); }
    }

    public static class AvatarUtils
    {
        public static AvatarDescription GetAvatarDescription(PlayerIndex index) { return new AvatarDescription(); }
    }
}
