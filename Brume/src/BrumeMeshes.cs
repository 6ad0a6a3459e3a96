/*
 * Builds vertex and index arrays for simple generated meshes (grid, cubes, sphere, line, glyph
 * quads, disc) and holds the frame and geometry data of loaded meshes. Each generated mesh fills
 * its arrays in the constructor and then calls BrumeMeshes.Setup. Setup records the counts and
 * primitive type, creates a vertex declaration of position, normal and one last element, and adds
 * the mesh to brume.Meshes. Each Init override passes those same arrays to the base class's Init.
 * Every quad-based mesh splits a quad into two triangles in the same corner order.
 */
using System;
using System.Drawing;

namespace Brume
{
    /// <summary>A grid of xSubdivisions x ySubdivisions cells on the unit square of the XY plane, facing -Z.</summary>
    public class BrumeSquareMeshTextured : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormTex1[] vertices;
        public short[] indexes;

        public BrumeSquareMeshTextured(Brume brume, string name) : this(brume, name, 1, 1) { }

        public BrumeSquareMeshTextured(Brume brume, string name, int xSubdivisions, int ySubdivisions)
            : base(brume, name)
        {
            // Counts below 1 are raised to 1, so a zero or negative subdivision still yields one
            // cell.
            int nx = Math.Max(1, xSubdivisions), ny = Math.Max(1, ySubdivisions);
            // Row-major grid of (nx + 1) x (ny + 1) vertices, with vertex (i, j) at index j * (nx
            // + 1) + i. The indexes are shorts, so they address the grid correctly only up to
            // 32768 vertices. For nx = 2 and ny = 1 there are 6 vertices and 12 indexes.
            vertices = new BrumeVertex_PosNormTex1[(nx + 1) * (ny + 1)];
            indexes = new short[nx * ny * 6];
            for (int j = 0, v = 0; j <= ny; j++)
            {
                for (int i = 0; i <= nx; i++, v++)
                {
                    float u = (float)i / nx, t = (float)j / ny;
                    // u maps to X in -0.5..0.5, and t maps to Y from 0.5 down to -0.5. Texture V
                    // therefore grows downward, and vertex 0 is the top-left corner (-0.5, 0.5).
                    vertices[v] = new BrumeVertex_PosNormTex1(new BrumeVector(u - 0.5f, 0.5f - t, 0), new BrumeVector(0, 0, -1), u, t);
                }
            }
            for (int j = 0, k = 0; j < ny; j++)
            {
                for (int i = 0; i < nx; i++)
                {
                    // bottomLeft is the vertex one row below. Each cell becomes (topLeft,
                    // topLeft+1, bottomLeft) and (topLeft+1, bottomLeft+1, bottomLeft), which
                    // share the top-right to bottom-left diagonal.
                    short topLeft = (short)(j * (nx + 1) + i), bottomLeft = (short)(topLeft + nx + 1);
                    indexes[k++] = topLeft; indexes[k++] = (short)(topLeft + 1); indexes[k++] = bottomLeft;
                    indexes[k++] = (short)(topLeft + 1); indexes[k++] = (short)(bottomLeft + 1); indexes[k++] = bottomLeft;
                }
            }
            BrumeMeshes.Setup(this, vertices.Length, indexes.Length, BrumePrimitiveType.TriangleList, BrumeVertexElementType.TexCoords);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    /// <summary>A unit cube centred on the origin, four vertices per face.</summary>
    public class BrumeCubeMeshTextured : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormTex1[] vertices = new BrumeVertex_PosNormTex1[24];
        public short[] indexes;

        public BrumeCubeMeshTextured(Brume brume, string name)
            : base(brume, name)
        {
            // CubeFaces creates a new index array through the out parameter, along with the 24
            // corners.
            BrumeVector[] corners = BrumeMeshes.CubeFaces(out indexes);
            for (int i = 0; i < 24; i++)
            {
                // i & 1 and (i >> 1) & 1 repeat the corner bits that CubeFaces used, so each face
                // shows the whole texture, with U growing along the face's u direction and V along
                // -v.
                vertices[i] = new BrumeVertex_PosNormTex1(corners[i], BrumeMeshes.CubeNormal(i), i & 1, (i >> 1) & 1);
            }
            BrumeMeshes.Setup(this, 24, 36, BrumePrimitiveType.TriangleList, BrumeVertexElementType.TexCoords);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    /// <summary>A unit cube whose faces take the given colours in turn.</summary>
    public class BrumeCubeMeshColored : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormalDiff[] vertices = new BrumeVertex_PosNormalDiff[24];
        public short[] indexes;

        public BrumeCubeMeshColored(Brume brume, string name, Color[] faceColors)
            : base(brume, name)
        {
            BrumeVector[] corners = BrumeMeshes.CubeFaces(out indexes);
            for (int i = 0; i < 24; i++)
            {
                vertices[i].Position = corners[i];
                vertices[i].Normal = BrumeMeshes.CubeNormal(i);
                // The four vertices of a face share one colour, cycling through the array. With
                // two colours, faces 0, 2 and 4 take the first and faces 1, 3 and 5 the second. An
                // empty array makes the modulo throw DivideByZeroException.
                vertices[i].Diffuse = faceColors[(i / 4) % faceColors.Length].ToArgb();
            }
            BrumeMeshes.Setup(this, 24, 36, BrumePrimitiveType.TriangleList, BrumeVertexElementType.Diffuse);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    public class BrumeCylinderMeshTextured : BrumeSimpleMesh
    {
        public BrumeCylinderMeshTextured(Brume brume, string name) : base(brume, name) { }
    }

    public class BrumeCylinderMeshColored : BrumeSimpleMesh
    {
        public BrumeCylinderMeshColored(Brume brume, string name) : base(brume, name) { }
    }

    /// <summary>A coloured sphere of stacks x slices quads.</summary>
    public class BrumeSphereMeshColored : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormalDiff[] vertices;
        public short[] indexes;

        public BrumeSphereMeshColored(Brume brume, string name, float radius, int slices, int stacks, Color color)
            : base(brume, name)
        {
            // The extra column at theta = 2π repeats theta = 0, so the seam gets its own vertices.
            // The rows at phi = 0 and phi = π each collapse to one pole point.
            vertices = new BrumeVertex_PosNormalDiff[(stacks + 1) * (slices + 1)];
            indexes = new short[stacks * slices * 6];
            for (int j = 0, v = 0; j <= stacks; j++)
            {
                double phi = Math.PI * j / stacks;
                for (int i = 0; i <= slices; i++, v++)
                {
                    double theta = 2 * Math.PI * i / slices;
                    // phi runs from the +Y pole (0) to the -Y pole (π), and theta runs around Y
                    // starting at +Z. The vector has unit length, so it is the normal, and scaled
                    // by radius it is the position.
                    BrumeVector normal = new BrumeVector((float)(Math.Sin(phi) * Math.Sin(theta)), (float)Math.Cos(phi), (float)(Math.Sin(phi) * Math.Cos(theta)));
                    vertices[v].Position = normal * radius;
                    vertices[v].Normal = normal;
                    vertices[v].Diffuse = color.ToArgb();
                }
            }
            for (int j = 0, k = 0; j < stacks; j++)
            {
                for (int i = 0; i < slices; i++)
                {
                    // Same cell split as the square grid, with a and b as the top-left and
                    // bottom-left vertices of the cell.
                    short a = (short)(j * (slices + 1) + i), b = (short)(a + slices + 1);
                    indexes[k++] = a; indexes[k++] = (short)(a + 1); indexes[k++] = b;
                    indexes[k++] = (short)(a + 1); indexes[k++] = (short)(b + 1); indexes[k++] = b;
                }
            }
            BrumeMeshes.Setup(this, vertices.Length, indexes.Length, BrumePrimitiveType.TriangleList, BrumeVertexElementType.Diffuse);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    /// <summary>A line from the origin to the vector (the Z axis by default).</summary>
    public class BrumeVectorMeshColored : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormalDiff[] vertices = new BrumeVertex_PosNormalDiff[2];
        public short[] indexes = { 0, 1 };

        public BrumeVectorMeshColored(Brume brume, string name, Color color) : this(brume, name, new BrumeVector(0, 0, 1), color) { }

        public BrumeVectorMeshColored(Brume brume, string name, BrumeVector vector, Color color)
            : base(brume, name)
        {
            // Vertex 0 keeps its default zero position, so the line starts at the origin; both
            // normals stay zero.
            vertices[1].Position = vector;
            vertices[0].Diffuse = vertices[1].Diffuse = color.ToArgb();
            BrumeMeshes.Setup(this, 2, 2, BrumePrimitiveType.LineList, BrumeVertexElementType.Diffuse);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    /// <summary>
    /// One quad of cellWidth x cellHeight per cell, textured with the cells of a texture of
    /// textureWidth x textureHeight read left to right, top to bottom (a font's glyphs).
    /// </summary>
    public class BrumeQuadGridMeshTextured : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormTex1[] vertices;
        public short[] indexes;

        public BrumeQuadGridMeshTextured(Brume brume, string name, float cellWidth, float cellHeight, float textureWidth, float textureHeight, int cells)
            : base(brume, name)
        {
            vertices = new BrumeVertex_PosNormTex1[cells * 4];
            indexes = new short[cells * 6];
            // Gives how many cells fit across the texture, at least 1; cell c lies in column c %
            // columns and row c / columns. With a 256-wide texture and 16-wide cells there are 16
            // columns, and cell 17 is at column 1, row 1, with u = 0.0625.
            int columns = Math.Max(1, (int)(textureWidth / cellWidth));
            float du = cellWidth / textureWidth, dv = cellHeight / textureHeight;
            BrumeVector normal = new BrumeVector(0, 0, -1);
            for (int c = 0; c < cells; c++)
            {
                float u = (c % columns) * du, v = (c / columns) * dv;
                // Every quad has its top-left corner at the origin and extends toward +X and -Y,
                // so the quads differ only in their texture coordinates.
                vertices[c * 4] = new BrumeVertex_PosNormTex1(new BrumeVector(0, 0, 0), normal, u, v);
                vertices[c * 4 + 1] = new BrumeVertex_PosNormTex1(new BrumeVector(cellWidth, 0, 0), normal, u + du, v);
                vertices[c * 4 + 2] = new BrumeVertex_PosNormTex1(new BrumeVector(0, -cellHeight, 0), normal, u, v + dv);
                vertices[c * 4 + 3] = new BrumeVertex_PosNormTex1(new BrumeVector(cellWidth, -cellHeight, 0), normal, u + du, v + dv);
                // The indexes are shorts, so first stays valid only while cells * 4 is at most
                // 32768.
                short first = (short)(c * 4);
                indexes[c * 6] = first; indexes[c * 6 + 1] = (short)(first + 1); indexes[c * 6 + 2] = (short)(first + 2);
                indexes[c * 6 + 3] = (short)(first + 1); indexes[c * 6 + 4] = (short)(first + 3); indexes[c * 6 + 5] = (short)(first + 2);
            }
            BrumeMeshes.Setup(this, vertices.Length, indexes.Length, BrumePrimitiveType.TriangleList, BrumeVertexElementType.TexCoords);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    /// <summary>A disc of the given radius in the XY plane, as a fan of subdivisions triangles.</summary>
    public class BrumeDiscMeshTextured : BrumeSimpleMesh
    {
        public BrumeVertex_PosNormTex1[] vertices;
        public short[] indexes;

        public BrumeDiscMeshTextured(Brume brume, string name, float radius, int subdivisions)
            : base(brume, name)
        {
            vertices = new BrumeVertex_PosNormTex1[subdivisions + 1];
            indexes = new short[subdivisions * 3];
            BrumeVector normal = new BrumeVector(0, 0, -1);
            // The centre takes the middle of the texture. Rim vertex i maps (x, y) to (0.5 + x/2,
            // 0.5 - y/2), flipping Y because texture V grows downward.
            vertices[0] = new BrumeVertex_PosNormTex1(new BrumeVector(0, 0, 0), normal, 0.5f, 0.5f);
            for (int i = 0; i < subdivisions; i++)
            {
                double a = 2 * Math.PI * i / subdivisions;
                float x = (float)Math.Cos(a), y = (float)Math.Sin(a);
                vertices[i + 1] = new BrumeVertex_PosNormTex1(new BrumeVector(x * radius, y * radius, 0), normal, 0.5f + x / 2, 0.5f - y / 2);
                indexes[i * 3] = 0;
                indexes[i * 3 + 1] = (short)(i + 1);
                // The last triangle wraps back to rim vertex 1: with subdivisions = 4 the
                // triangles are (0,1,2), (0,2,3), (0,3,4) and (0,4,1).
                indexes[i * 3 + 2] = (short)((i + 1) % subdivisions + 1);
            }
            BrumeMeshes.Setup(this, vertices.Length, indexes.Length, BrumePrimitiveType.TriangleList, BrumeVertexElementType.TexCoords);
        }

        public override void Init()
        {
            Init(vertices, indexes);
        }
    }

    /// <summary>Shared set-up of the generated meshes.</summary>
    internal static class BrumeMeshes
    {
        /// <summary>Declares position, normal and the given last element; registers the mesh in brume.Meshes.</summary>
        public static void Setup(BrumeSimpleMesh mesh, int vertexCount, int indexCount, BrumePrimitiveType type, BrumeVertexElementType last)
        {
            mesh.NbrVertices = vertexCount;
            mesh.NbrIndices = indexCount;
            mesh.PrimitiveType = type;
            // A line list uses two indexes per primitive and a triangle list three: the 1x1
            // square's 6 indexes give 2 triangles, and the vector's 2 indexes give 1 line.
            mesh.PrimitiveCount = type == BrumePrimitiveType.LineList ? indexCount / 2 : indexCount / 3;
            mesh.VertexDeclaration = mesh.brume.GraphicApi.CreateVertexDeclaration();
            // Elements go into stream 0 in the order position, normal, last, where last is
            // TexCoords or Diffuse depending on the mesh.
            mesh.VertexDeclaration.AddElement(0, BrumeVertexElementType.Position);
            mesh.VertexDeclaration.AddElement(0, BrumeVertexElementType.Normal);
            mesh.VertexDeclaration.AddElement(0, last);
            // Every generating constructor calls Setup as its final step, so the mesh is
            // registered only after its arrays are filled.
            mesh.brume.Meshes.Add(mesh.name, mesh);
        }

        /// <summary>
        /// Face order shared by CubeNormal and CubeFaces: -Z, +Z, -X, +X, +Y, -Y. Vertices 4f to 4f
        /// + 3 belong to face f.
        /// </summary>
        private static readonly BrumeVector[] normals =
        {
            new BrumeVector(0, 0, -1), new BrumeVector(0, 0, 1), new BrumeVector(-1, 0, 0),
            new BrumeVector(1, 0, 0), new BrumeVector(0, 1, 0), new BrumeVector(0, -1, 0)
        };

        public static BrumeVector CubeNormal(int vertex)
        {
            // vertex / 4 is the face index; vertex 9, for example, gives face 2, the -X normal.
            return normals[vertex / 4];
        }

        /// <summary>The 24 corners of the unit cube, four per face in face order, and the 36 indexes.</summary>
        public static BrumeVector[] CubeFaces(out short[] indexes)
        {
            BrumeVector[] corners = new BrumeVector[24];
            indexes = new short[36];
            for (int face = 0; face < 6; face++)
            {
                BrumeVector n = normals[face];
                // u and v span the face. For the side faces u is Y × n; for the ±Y faces that
                // product would be zero, so u is +X instead. Then v is n × u, so face 0 (-Z) gets
                // u = (-1, 0, 0) and v = (0, 1, 0).
                BrumeVector u = Math.Abs(n.Y) > 0 ? new BrumeVector(1, 0, 0) : BrumeVector.Cross(new BrumeVector(0, 1, 0), n);
                BrumeVector v = BrumeVector.Cross(n, u);
                for (int c = 0; c < 4; c++)
                {
                    // Bit 0 of c picks -u or +u, bit 1 picks +v or -v, and halving puts the
                    // corners on the unit cube. Face 0 with c = 0 gives (0.5, 0.5, -0.5).
                    corners[face * 4 + c] = (n + u * ((c & 1) == 0 ? -1 : 1) + v * ((c & 2) == 0 ? 1 : -1)) * 0.5f;
                }
                short first = (short)(face * 4);
                // Same two-triangle split as the grids, with the shared diagonal running from
                // corner 1 to corner 2.
                short[] quad = { first, (short)(first + 1), (short)(first + 2), (short)(first + 1), (short)(first + 3), (short)(first + 2) };
                Array.Copy(quad, 0, indexes, face * 6, 6);
            }
            return corners;
        }
    }

    /// <summary>A mesh loaded with a frame hierarchy (e.g. from an .x file).</summary>
    public class BrumeComplexMesh : BrumeMesh
    {
        public BrumeMeshFrame rootFrame;
        public BrumeMeshFrame firstAnimFrame;

        public BrumeComplexMesh(Brume brume, string name)
            : base(brume, name)
        {
            // Adds itself to brume.Meshes in the constructor, as the generated meshes do through
            // Setup.
            brume.Meshes.Add(name, this);
        }

        public void RenderFrame(BrumeMeshFrame frame)
        {
            // Walks only this frame's own geometry list through nextGeometry, passing subset 0 of
            // each; FirstChild and NextSibling are not followed here.
            for (BrumeMeshGeometry geometry = frame.Geometry; geometry != null; geometry = geometry.nextGeometry)
            {
                RenderSubset(geometry, 0);
            }
        }

        public void RenderSubset(BrumeMeshGeometry geometry, int subset)
        {
        }
    }

    /// <summary>
    /// Frames form a tree through FirstChild and NextSibling links, and InitialTransformation
    /// defaults to the identity.
    /// </summary>
    public class BrumeMeshFrame
    {
        public string Name;
        public BrumeMeshFrame FirstChild;
        public BrumeMeshFrame NextSibling;
        public BrumeMeshGeometry Geometry;
        public BrumeMatrix InitialTransformation = BrumeMatrix.Identity;
    }

    public class BrumeMeshGeometry
    {
        public BrumeMeshGeometry nextGeometry;
        public SkinningInfo skinningInfo;
        public float boundingSphereRadius;
        public BrumeVector minPt, maxPt;
        /// <summary>The geometry's mesh data.</summary>
        public object mesh;
    }

    public class BrumeBoneCombination
    {
        public int[] BoneId;
    }

    public class SkinningInfo
    {
        public BrumeBoneCombination[] boneCombinationTable;
        public BrumeMatrix[] offsetMatrices;
        public BrumeObject[] skinningBuffer;
        public BrumeMeshFrame[] frames;
    }
}
