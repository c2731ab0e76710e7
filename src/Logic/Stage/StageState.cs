/*
 * Lifecycle states of a stage; the HUD hides itself while a stage is Starting or Finished.
 */
namespace AvatarNinja2.Logic.Stage
{
    public enum StageState
    {
        Created,
        Starting,
        Playing,
        Finished,
        Paused
    }
}
