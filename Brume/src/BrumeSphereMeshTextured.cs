/*
 * Builds a UV sphere with positions, normals and texture coordinates, drawn as one indexed
 * triangle strip, and registers it in the engine's mesh table. The constructor fills the arrays
 * ring by ring from the top pole down, and Init passes them to BrumeSimpleMesh.Init for upload.
 */
using System;

namespace Brume
{
    /// <summary>
    /// Class that contains a sphere configured to display with a texture.
    /// </summary>
    public class BrumeSphereMeshTextured : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormTex1[] vertices;
        public short[] indexes;

        private float radius;
        public float Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        private int rings;
        public int Rings
        {
            get { return rings; }
            set { rings = value; }
        }

        private int segments;
        public int Segments
        {
            get { return segments; }
            set { segments = value; }
        }

        /// <summary>
        /// Create a new textured sphere mesh
        /// </summary>
        /// <param name="brume">Engine</param>
        /// <param name="name">Name</param>
        /// <param name="radius">Radius</param>
        /// <param name="rings">Rings</param>
        /// <param name="segments">Segments</param>
        public BrumeSphereMeshTextured(Brume brume, string name, float radius, int rings, int segments)
            : base(brume, name)
        {
            this.radius = radius;
            this.rings = rings;
            this.segments = segments;

            // Each ring holds segments + 1 vertices so the seam column repeats with Tu = 1.
            // Example: rings = 2, segments = 4 gives 15 vertices, 20 indices and 18 strip
            // triangles.
            NbrVertices = (rings + 1) * (segments + 1);
            NbrIndices  = (2 * rings) * (segments + 1);

            VertexDeclaration = brume.GraphicApi.CreateVertexDeclaration();

            VertexDeclaration.AddElement(0, BrumeVertexElementType.Position);
            VertexDeclaration.AddElement(0, BrumeVertexElementType.Normal);
            VertexDeclaration.AddElement(0, BrumeVertexElementType.TexCoords);

            PrimitiveType = BrumePrimitiveType.TriangleStrip;
            PrimitiveCount = NbrIndices - 2;

            this.brume.Meshes.Add(name, this);

            vertices = new BrumeVertex_PosNormTex1[NbrVertices];
            indexes = new short[NbrIndices];

            // Ring angles run from 0 to π and segment angles from 0 to 2π, so the first and last
            // vertex of a ring share a position.
            float deltaRingAngle = (float)Math.PI / rings;
            float deltaSegAngle = (float)(Math.PI * 2.0) / segments;
            int verticeIndex = 0;
            int indiceIndex = 0;

            short offset = 0;
            float r0, r1, x, y;
            for (int ring = 0; ring < rings + 1; ring++)
            {
                r0 = (float)(Math.Sin(ring * deltaRingAngle));
                r1 = (float)(Math.Cos(ring * deltaRingAngle));

                for (int seg = 0; seg < segments + 1; seg++)
                {
                    x = r0 * (float)(Math.Sin(seg * deltaSegAngle));
                    y = r0 * (float)(Math.Cos(seg * deltaSegAngle));
                    
                    // The cosine of the ring angle gives the height on the Y axis, ring 0 at y =
                    // radius and the last ring at y = -radius, while its sine gives that ring's
                    // circle radius.
                    vertices[verticeIndex].Position = new BrumeVector(x * radius, r1 * radius, y * radius);
                    // On a sphere centered at the origin the normalized position is the outward
                    // normal.
                    vertices[verticeIndex].Normal = BrumeVector.Normalize(vertices[verticeIndex].Position);
                    vertices[verticeIndex].Tu = (float)seg / (float)segments;
                    vertices[verticeIndex].Tv = (float)ring / (float)rings;
                    verticeIndex++;

                    // Every ring but the last adds one index pair per vertex, joining it to the
                    // vertex segments + 1 further on, the same column on the next ring. Indices
                    // are shorts, so vertex numbers must stay below 32768.
                    if (ring != rings)
                    {
                        indexes[indiceIndex] = offset;
                        indexes[indiceIndex + 1] = (short)(offset + segments + 1);

                        offset++;
                        indiceIndex += 2;
                    }
                }
            }
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }
}
