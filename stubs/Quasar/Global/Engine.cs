// Stand-in for the engine's globals (Quasar.Global.Engine): the running game, the back-buffer
// size, a content loader that hands out blank placeholders, and the handlers run at game dispose.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Quasar.GameUtils.Game;

namespace Quasar.Global
{
    public static class Engine
    {
        static readonly List<Action> disposeHandlers = new List<Action>();

        public static BaseGame Game { get; internal set; }
        public static Vector2 BackBufferSize { get; internal set; } = new Vector2(1280, 720);
        public static float AspectRatio { get { return BackBufferSize.X / BackBufferSize.Y; } }
        public static Loader ContentManager { get; } = new Loader();

        public static void RegisterDisposeHandler(Action handler) { disposeHandlers.Add(handler); }

        internal static void RunDisposeHandlers()
        {
            foreach (Action handler in disposeHandlers.ToArray()) handler();
            disposeHandlers.Clear();
        }

        /// <summary>Content loader without content: every asset is a blank placeholder.</summary>
        public sealed class Loader
        {
            public T Load<T>(string assetName) where T : new() { return new T(); }
        }
    }
}
