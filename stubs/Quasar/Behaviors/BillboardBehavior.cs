// Stand-in for the engine's billboard behaviour (Quasar.Behaviors): a marker, nothing is turned.
namespace Quasar.Behaviors
{
    public class BillboardBehavior { }
}
