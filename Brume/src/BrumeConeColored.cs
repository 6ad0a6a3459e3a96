using System.Drawing;

namespace Brume
{
	/// <summary>
	/// Colored Cone...
	/// </summary>
	public class BrumeConeColored : BrumeObject
	{
		/// <summary>
		/// Count of cones...
		/// </summary>
		static int count;

		/// <summary>
		/// Construts a BrumeConeColored instance.
		/// </summary>
		/// <param name="brume">Brume.</param>
		/// <param name="name">Mesh name.</param>
		public BrumeConeColored(Brume brume, string name) :
			this(brume, name,     0, 0.5f, 1, 20, Color.White)
		{}

		/// <summary>
		/// Construts a BrumeConeColored instance.
		/// </summary>
		/// <param name="brume">Brume.</param>
		/// <param name="name">Mesh name.</param>
		/// <param name="radiusUp">Radius (up face).</param>
		/// <param name="radiusDown">Radius(down face).</param>
		/// <param name="height">Height.</param>
		/// <param name="nbrSubdiv">Subdivisions number for cylinder transformation into cone.</param>
		/// <param name="color">Color.</param>
		public BrumeConeColored(Brume brume, string name, float radiusUp, float radiusDown, float height, int nbrSubdiv, Color color) :
			base(brume, name)
		{
			// The larger of the two radii bounds the shape.
			float radius = radiusUp;

			if (radiusDown > radiusUp)
				radius = radiusDown;

			// The sphere is centered at the origin and reaches a rim point at half height: sqrt(r²
			// + (h/2)²). The defaults r=0.5 and h=1 give about 0.707.
			BrumeVector v = new BrumeVector(radius, height/2, 0.0f);
			radius = v.Length();

			AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0.0f, 0.0f, 0.0f), radius));
			// The static counter shared by all cones keeps mesh names unique, e.g.
			// BrumeConeMeshColored0, then 1.
			Mesh = new BrumeConeMeshColored(brume, "BrumeConeMeshColored" + count++, radiusUp, radiusDown, height, nbrSubdiv, color);
		}
	}
}
