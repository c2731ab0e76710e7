// Stand-in for XNA's GamerServices (Guide, avatar description types): the game is unpaid, no guide shows, avatars are plain values.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>True (unpaid) unless a test sets it to false; nothing else changes it.</summary>
        public static bool SimulateTrialMode { get; set; } = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }
        public static bool IsVisible { get { return false; } }
    }

    public class AvatarDescription { }

    public enum AvatarEye { Neutral }
    public enum AvatarMouth { Smile }
    public enum AvatarEyebrow { Confused }

    public struct AvatarExpression
    {
        public AvatarEye LeftEye { get; set; }
        public AvatarEye RightEye { get; set; }
        public AvatarMouth Mouth { get; set; }
        public AvatarEyebrow LeftEyebrow { get; set; }
        public AvatarEyebrow RightEyebrow { get; set; }
    }
}
