// Stand-in for the engine's render-item behaviours (Quasar.RenderItem.addBehavior): ignored, never run.
using Quasar.Behaviors;

namespace Quasar
{
    public partial class RenderItem
    {
        public void addBehavior(BillboardBehavior behavior) { }
    }
}
