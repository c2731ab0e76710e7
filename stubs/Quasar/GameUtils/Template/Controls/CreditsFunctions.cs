// Stand-in for the engine's credits roles (Quasar.GameUtils.Template.Controls.CreditsFunctions).
using System;

namespace Quasar.GameUtils.Template.Controls
{
    [Flags]
    public enum CreditsFunctions { Mode = 1, Game = 2, Music = 4, SeaGG = 8 }
}
