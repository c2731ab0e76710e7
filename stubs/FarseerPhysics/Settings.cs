// Stand-in for the physics library's global settings (FarseerPhysics.Settings): keeps the value; nothing sleeps here.
namespace FarseerPhysics
{
    public static class Settings
    {
        public static bool AllowSleep;
    }
}
