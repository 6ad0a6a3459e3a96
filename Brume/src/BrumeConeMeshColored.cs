/*
 * Builds a colored truncated cone as an indexed triangle list and registers it in the engine's
 * mesh table under its name. The constructor fills all vertex and index data at once: two summit
 * vertices on the axis, then one vertex pair per subdivision, one vertex on each end ring. Side
 * quads join neighbouring pairs, and two triangle fans close the ends around the summits. Init
 * hands the kept arrays to BrumeSimpleMesh.Init, which uploads them.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing;

namespace Brume
{
    public class BrumeConeMeshColored : BrumeSimpleMesh
    {
        private BrumeVertex_PosNormalDiff[] vertices;
        private short[] indexes; 

        private float radiusUp;
        public float RadiusUp
        {
            get { return radiusUp; }
            set { radiusUp = value; }
        }

        private float radiusDown;
        public float RadiusDown
        {
            get { return radiusDown; }
            set { radiusDown = value; }
        }

        private float height;
        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        private int nbrSubdiv;
        public int NbrSubdiv
        {
            get { return nbrSubdiv; }
            set { nbrSubdiv = value; }
        }

        private int color;
        public int Color
        {
            get { return color; }
            set { color = value; }
        }

        /// <summary>
        /// Colored cone mesh, for example to preview the cone of a light
        /// </summary>
        /// <param name="brume">The engine instance</param>
        /// <param name="name">Name of the mesh</param>
        /// <param name="radiusUp">Radius of the upper part of the cone</param>
        /// <param name="radiusDown">Radius of the lower part of the cone</param>
        /// <param name="height">Height of the cone</param>
        /// <param name="nbrSubdiv">Number of vertices for each circles</param>
        /// <param name="color">Color of the cone</param>
        public BrumeConeMeshColored(Brume brume, string name, float radiusUp, float radiusDown, float height, int nbrSubdiv, System.Drawing.Color color)
            : base(brume, name)
        {
            this.radiusUp = radiusUp;
            this.radiusDown = radiusDown;
            this.height = height;
            this.nbrSubdiv = nbrSubdiv;
            // Stored as a packed ARGB integer, the form written into each vertex's Diffuse.
            this.color = color.ToArgb();

            // Example: nbrSubdiv = 8 gives 18 vertices, 96 indices and a PrimitiveCount of 32
            // triangles.
            NbrVertices = nbrSubdiv * 2 + 2;
            NbrIndices = nbrSubdiv * 6 + nbrSubdiv * 3 * 2; // 2 triangles per side and 2 cap triangles per subdivision

            VertexDeclaration = brume.GraphicApi.CreateVertexDeclaration();

            VertexDeclaration.AddElement(0, BrumeVertexElementType.Position);
            VertexDeclaration.AddElement(0, BrumeVertexElementType.Normal);
            VertexDeclaration.AddElement(0, BrumeVertexElementType.Diffuse);

            PrimitiveType = BrumePrimitiveType.TriangleList;
            PrimitiveCount = NbrIndices / 3;

            this.brume.Meshes.Add(name, this);

            vertices = new BrumeVertex_PosNormalDiff[NbrVertices];

            float a = 0;

            // Two summits
            vertices[0].Position = new BrumeVector(0, 0, -height / 2);
            vertices[0].Diffuse = this.color;

            vertices[1].Position = new BrumeVector(0, 0, +height / 2);
            vertices[1].Diffuse = this.color;

            // Vertices
            for (int n = 0; n < nbrSubdiv; n++)
            {
                // Dividing by nbrSubdiv - 1 makes the last step reach a full turn, so the final
                // pair repeats the first pair's position; the index loops then join column n to n
                // + 1 only up to nbrSubdiv - 2 and never wrap back to column 0. Example: nbrSubdiv
                // = 5 gives angles 0, π/2, π, 3π/2 and 2π.
                a = (float)(2.0 * Math.PI * n) / (nbrSubdiv - 1);

                // Even vertices 2 + 2n lie on the radiusUp ring at z = -height/2 beside summit 0;
                // odd vertices 2 + 2n + 1 lie on the radiusDown ring at z = +height/2 beside
                // summit 1.
                vertices[2 + 2 * n].Position = new BrumeVector((float)Math.Sin(a) * radiusUp, (float)Math.Cos(a) * radiusUp, -height / 2);
                vertices[2 + 2 * n].Diffuse = this.color;

                vertices[2 + 2 * n + 1].Position = new BrumeVector((float)Math.Sin(a) * radiusDown, (float)Math.Cos(a) * radiusDown, height / 2);
                vertices[2 + 2 * n + 1].Diffuse = this.color;
            }

            indexes = new short[NbrIndices];

            int indexCount = 0;

            // Inner triangles
            for (int n = 0; n < nbrSubdiv - 1; n++)
            {
                // Each side quad between columns n and n + 1 is split into two triangles sharing
                // the edge from 2 + 2n + 1 to 2 + 2(n + 1); for n = 0 that is 2, 3, 4 and 4, 3, 5.
                indexes[indexCount++] = (short)(2 + 2 * n + 0);
                indexes[indexCount++] = (short)(2 + 2 * n + 1);
                indexes[indexCount++] = (short)(2 + 2 * (n + 1));

                indexes[indexCount++] = (short)(2 + 2 * (n + 1));
                indexes[indexCount++] = (short)(2 + 2 * n + 1);
                indexes[indexCount++] = (short)(2 + 2 * (n + 1) + 1);
            }

            // Outer triangles
            for (int n = 0; n < nbrSubdiv - 1; n++)
            {
                // End caps are fans: summit 0 with the even ring, and summit 1 with the odd ring
                // in reverse order so its triangles wind the other way; for n = 0 that is 0, 2, 4
                // and 1, 5, 3.
                indexes[indexCount++] = 0;
                indexes[indexCount++] = (short)(2 + 2 * (n + 0));
                indexes[indexCount++] = (short)(2 + 2 * (n + 1));

                indexes[indexCount++] = 1;
                indexes[indexCount++] = (short)(2 + 2 * (n + 1) + 1);
                indexes[indexCount++] = (short)(2 + 2 * (n + 0) + 1);
            }
        }

        public override void Init()
        {
            // The arrays stay in fields, so every Init call uploads the same data again.
            Init(vertices, indexes);
        }
    }
}
