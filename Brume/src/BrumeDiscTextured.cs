namespace Brume
{
	/// <summary>
	/// Disc Textured.
	/// A disc is a 2D object with only one face.
	/// It's normal is pointing UP (0, 1, 0) and when looking flat at it on screen,
	/// u is pointing to the RIGHT and v is pointing UP.
	/// </summary>
	public class BrumeDiscTextured : BrumeLightedObject
	{
		/// <summary>
		/// Count of Discs...
		/// </summary>
		static int count;

		/// <summary>
		/// Construts a BrumeDiscTextured instance.
		/// </summary>
		/// <param name="brume">Brume.</param>
		/// <param name="name">Mesh name.</param>
		public BrumeDiscTextured(Brume brume, string name) :
			this (brume, name, 0.5f, 20)
		{}

		/// <summary>
		/// Construts a BrumeDiscTextured instance.
		/// </summary>
		/// <param name="brume">Brume.</param>
		/// <param name="name">Mesh name.</param>
		/// <param name="radius">Radius.</param>
		/// <param name="nbrSubdiv">Subdivisions number of the disc.</param>
		public BrumeDiscTextured(Brume brume, string name, float radius, int nbrSubdiv) :
			base(brume, name)
		{
			// The disc is flat, so its bounding radius equals the disc radius.
			AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0.0f, 0.0f, 0.0f), radius));
			// The static counter gives each disc mesh a unique name.
			Mesh = new BrumeDiscMeshTextured(brume, "BrumeDiscMeshTextured" + count++, radius, nbrSubdiv);
		}
	}
}
