// Stand-in for the engine's render-item behaviours (Quasar.RenderItem.addBehavior): kept, never run.
using System.Collections.Generic;
using Quasar.Behaviors;

namespace Quasar
{
    public partial class RenderItem
    {
        readonly List<BillboardBehavior> behaviors = new List<BillboardBehavior>();
        public void addBehavior(BillboardBehavior behavior) { behaviors.Add(behavior); }
    }
}
