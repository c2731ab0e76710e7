/*
 * Arcade game config for a single player: it keeps a one-entry list of controller indices and a
 * list of numeric player ids.
 */
namespace AvatarNinja2.Logic.Mode.Arcade.Solo
{
    using global::AvatarNinja2.Logic.Mode;
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    class SoloGameConfig : ArcadeGameConfig
    {
        private List<PlayerIndex> indices = new List<PlayerIndex>();
        private List<uint> playerIds = new List<uint>();

        private uint nextId;

        public SoloGameConfig(PlayerIndex index)
            : base(GameMode.ArcadeSolo)
        {
            this.SetPlayer(index);
        }


        public override List<PlayerIndex> PlayerIndices
        {
            get
            {
                return this.indices;
            }
        }

        public PlayerIndex PlayerIndex
        {
            get
            {
                // Falls back to PlayerIndex.One if the index list has been emptied.
                if (this.indices.Count == 0)
                    return PlayerIndex.One;

                return this.indices[0];
            }
        }

        public override List<uint> PlayerIds
        {
            get
            {
                return this.playerIds;
            }
        }

        /// <summary>
        /// Replaces the sole index rather than adding one, yet always appends a new id from the
        /// counter. The constructor gives id 0, and a second call leaves one index but the ids 0
        /// and 1.
        /// </summary>
        public void SetPlayer(PlayerIndex index)
        {
            if (this.indices.Count == 0)
                this.indices.Add(index);
            else
                this.indices[0] = index;

            this.playerIds.Add(this.nextId++);
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
