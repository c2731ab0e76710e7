/*
 * Background scene showing one avatar that follows the signed-in players: it uses the first
 * signed-in player among the active input indices, or a random description when no one is signed
 * in. UpdateAvatarOwner tracks hasOwner and avatarOwner and reports changes, and Update swaps the
 * avatar's description only when it reports one.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Quasar;
using Quasar.GameUtils.XBLIG.Avatar;
using Quasar.Global;
using Quasar.Input;
using Quasar.GameUtils.Player;


namespace AvatarNinja2.Scenes
{
    class BGAvatarScene : Scene
    {
        Avatar avatar;
        AvatarDescription randomDescription;
        bool hasOwner;
        PlayerIndex avatarOwner;

        public BGAvatarScene()
        {
            // Fetched once, so the fallback look stays the same each time the owner is lost.
            randomDescription = AvatarDescriptionManager.FetchDescription();
            UpdateAvatarOwner();
            avatar = new Avatar(hasOwner ? AvatarUtils.GetAvatarDescription(avatarOwner) : randomDescription);
            AvatarExpression expresion = new AvatarExpression();
            expresion.LeftEye = expresion.RightEye = AvatarEye.Neutral;
            expresion.Mouth = AvatarMouth.Smile;
            expresion.LeftEyebrow = expresion.RightEyebrow = AvatarEyebrow.Confused;
            avatar.Expression = expresion;
            avatar.StartAnimation(Engine.ContentManager.Load<Quasar.ContentPipeline.AvatarColladaAnimation>("Animations/WarmUp"), true);
            RenderItem renderItem = new RenderItem(avatar);
            // Half a turn about the Y axis turns the avatar around.
            renderItem.Transform.Rotation = Quaternion.CreateFromAxisAngle(Vector3.UnitY, MathHelper.Pi);
            Add(renderItem);
        }

        /// <summary>
        /// Returns true only when the owner changed. The current owner is kept while still signed
        /// in and active; otherwise the first signed-in active index takes over, and if no active
        /// index is signed in, hasOwner is cleared.
        /// </summary>
        bool UpdateAvatarOwner()
        {
            if (hasOwner && Quasar.GameUtils.Player.Player.IsSignedIn(avatarOwner) && InputManager.PlayerIndices.Contains(avatarOwner))
            {
                return false;
            }
            foreach (PlayerIndex index in InputManager.PlayerIndices)
            {
                if (Quasar.GameUtils.Player.Player.IsSignedIn(index))
                {
                    if (hasOwner && avatarOwner == index)
                    {
                        return false;
                    }
                    hasOwner = true;
                    avatarOwner = index;
                    return true;
                }
            }
            if (hasOwner)
            {
                hasOwner = false;
                return true;
            }
            return false;
        }

        public override void Update()
        {
            if (UpdateAvatarOwner())
            {
                avatar.ChangeDescription((hasOwner) ? AvatarUtils.GetAvatarDescription(avatarOwner) : randomDescription);
            }
            avatar.Update();
            base.Update();
        }

        public override void Dispose()
        {
            if (avatar != null)
            {
                avatar.Dispose();
                // Nulled so a repeated Dispose skips the avatar.
                avatar = null;
            }
            base.Dispose();
        }

    }
}
