/*
 * Creates a 1280x720 game host, sets up the gamer manager for it, then runs the game on it.
 */
namespace AvatarNinja2
{
    using AvatarNinja2.Logic.Mode;
    using AvatarNinja2.Template;
    using Quasar.GameUtils.XBLIG.Game;
    using Quasar.Global;

    static class Program
    {
        static void Main(string[] args)
        {
            XNAGame game = new XNAGame(1280, 720, true, true, true);

            XBLIGGamerManager.Init(game);
            
            game.Run(new AvatarNinja2Game());
        }
    }
}
