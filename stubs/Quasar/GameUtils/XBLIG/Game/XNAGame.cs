// Stand-in for the engine's XNA host (Quasar.GameUtils.XBLIG.Game): a headless fixed-step loop of
// 60 frames per simulated second fed by the pad script on stdin (Quasar.Input.PadScript).
using System;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Game;
using Quasar.Global;
using Quasar.Input;

namespace Quasar.GameUtils.XBLIG.Game
{
    public class XNAGame
    {
        public XNAGame(int width, int height, bool fullScreen, bool multiSampling, bool fixedTimeStep)
        {
            Engine.BackBufferSize = new Vector2(width, height);
        }

        /// <summary>Starts the game, then runs frames until it finishes or the pad script ends; then disposes it.</summary>
        public void Run(BaseGame game)
        {
            PadScript pad = new PadScript(Console.In, Console.Out);
            Engine.Game = game;
            game.Start();
            while (!game.Finished)
            {
                PadScript.Buttons buttons;
                if (!pad.NextFrame(game, out buttons))
                {
                    game.FinishGame();
                    break;
                }
                Timer.DefaultTimer.Clock(1000f / 60f);
                InputManager.NextFrame(buttons);
                game.MainLoop();
                if (!game.Finished) game.SwitchSection();
            }
            game.Dispose();
        }
    }

    public static class XBLIGGamerManager
    {
        public static void Init(XNAGame game) { }
    }
}
