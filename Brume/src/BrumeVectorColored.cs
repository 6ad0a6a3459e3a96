/*
 * Builds scene objects for a colored vector and a colored sphere, each with a bounding sphere and
 * a generated mesh.
 */
namespace Brume
{
    /// <summary>
    /// Class that implement a shortcut to build a colored vector.
    /// </summary>
    public class BrumeVectorColored : BrumeObject
    {
        /// <summary>
        /// Per-class counter appended to mesh names so each instance gets a distinct mesh name,
        /// e.g. BrumeVectorMeshColored0, then BrumeVectorMeshColored1.
        /// </summary>
        private static int count = 0;

        public BrumeVectorColored(Brume brume, string name, BrumeVector v)
            : this(brume, name, v, System.Drawing.Color.White)
        { }

        public BrumeVectorColored(Brume brume, string name, BrumeVector v, System.Drawing.Color color)
            : base(brume, name)
        {
            // The bounding sphere is centered halfway along v with radius half its length,
            // covering the segment from the origin to v; for v = (2, 0, 0) that is center (1, 0,
            // 0) and radius 1.
            BrumeVector center = v;
            center.X = center.X / 2;
            center.Y = center.Y / 2;
            center.Z = center.Z / 2;

            float radius = center.Length();

            AddBoundingSphere(new BrumeBoundingSphere(center, radius));

            Mesh = new BrumeVectorMeshColored(brume, "BrumeVectorMeshColored" + count++, v, color);
        }
    }

    /// <summary>
    /// Class that implement a shortcut to build a colored sphere.
    /// </summary>
    public class BrumeSphereColored : BrumeObject
    {
        private static int count = 0;

        public BrumeSphereColored(Brume brume, string name)
            : this(brume, name, 0.5f, 20, 20, System.Drawing.Color.White)
        { }
        
        public BrumeSphereColored(Brume brume, string name, float radius, int slices, int stacks, System.Drawing.Color color)
            : base(brume, name)
        {
            AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0, 0, 0), radius));
            Mesh = new BrumeSphereMeshColored(brume, "BrumeSphereMeshColored" + count++, radius, slices, stacks, color);
        }
    }
}
