using UnityEngine;
using UnityEngine.UI;

namespace BELROREN
{
    /// <summary>
    /// Graphic that builds no mesh. It can still act as a raycast target for input without drawing
    /// anything.
    /// </summary>
    public class NonDrawingGraphic : Graphic
    {

        /// <summary>
        /// Empty overrides stop the dirty flags from queuing material and mesh rebuilds.
        /// </summary>
        public override void SetMaterialDirty() { }
        public override void SetVerticesDirty() { }

        /// <summary>
        /// Probably not necessary since the chain of calls `LayoutComplete`-`GraphicUpdateComplete`-`SetMaterialDirty` won't happen.
        /// So the Graphic mesh will not be built, which is what we want.
        /// But kept this here just to be sure. *NotNecessary, but does not hurt.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            return;
        }

    } // NonDrawingGraphic
}
