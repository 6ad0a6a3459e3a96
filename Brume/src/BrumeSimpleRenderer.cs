using System.Collections.Generic;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Brume
{
    /// <summary>
    /// Default renderer for geometry, it renders visible objects and their children.
    /// </summary>
    internal class BrumeSimpleRenderer : BrumeRenderer
    {
        private Brume brume;

        // Simple Renderer
        public BrumeSimpleRenderer(Brume brume)
            : base()
        {
            this.brume = brume;
        }

        public void Render(List<BrumeObject> list)
        {
            // Depth-first, so an invisible object hides its whole subtree, even children that are
            // visible themselves. Childs must form a tree, since a cycle would recurse without
            // end.
            foreach (BrumeObject obj in list) {
                if (obj.IsVisible())
                {
                    // Set per object world matrix
                    brume.GraphicApi.SetWorld(obj.WorldTransformation);
                    brume.ComputeObjectStates(obj);

                    // Render mesh
                    obj.Render();

                    // If the object has a boundng volume and we should show it
                    if (obj.HasBoundingVolume && obj.ShowBoundingVolumes)
                        obj.RenderBoundingVolumes();

                    // Children are drawn after the parent's bounding volumes, and each sets its
                    // own world matrix.
                    if (obj.Childs.Count > 0)
                        Render(obj.Childs);
                }
            }
        }
    }
}
