/*
 * Names the integer codes 10 through 19 for game screens and states, each a distinct compile-time
 * constant that other code can compare or switch on.
 */
namespace AvatarNinja2
{
    static class ExtendedGameState
    {
        public const int Playing = 10;
        public const int Loading = 11;
        public const int Settings = 12;
        public const int Extras = 13;
        public const int PlayerSelect = 14;
        public const int ResumeGame = 15;
        public const int NewGame = 16;
        public const int Controls = 17;
        public const int Shop = 18;
        public const int HighScores = 19;


    }
}
