/*
 * Base for meshes whose vertex and index arrays are built in code and drawn through a DirectX 9
 * mesh implementation created in the constructor. A subclass sets the vertex declaration,
 * primitive type and counts, then Init uploads its arrays and fires the Init event. Render fires
 * the Render event, asks the implementation to draw and, when it drew, adds the counts to the
 * engine statistics. RenderSelected draws the same mesh again as a scaled wireframe overlay and
 * then restores the states it changed.
 */
using System;
using System.Drawing;

namespace Brume
{
    /// <summary>
    /// Easy implementation to build and draw a simple object.
    /// </summary>
    public class BrumeSimpleMesh : BrumeMesh
    {
        private bool vbDynamic;

        public override bool VbDynamic
        {
            get { return vbDynamic; }
            set { vbDynamic = value; }
        }

        private bool ibDynamic;

        public override bool IbDynamic
        {
            get { return ibDynamic; }
            set { ibDynamic = value; }
        }

        // Brume Implementation
        private BrumeMeshImplementation meshImpl;

        /// <summary>
        /// LineList remains the type unless a subclass sets another, as the cone and sphere meshes
        /// do.
        /// </summary>
        public BrumePrimitiveType PrimitiveType = BrumePrimitiveType.LineList;

        public BrumeVertexDeclaration VertexDeclaration; // contains vertex type and declaration

        public int StartVertex;		// Offset from start of buffer
        public int MinVertexIndex;	// Start of range we're using
        public int NbrVertices;		// Size of range
        public int NbrIndices;
        public int StartIndex;
        public int PrimitiveCount;

        protected float initialSize = 0.5f;
        public float InitialSize
        {
            get { return initialSize; }
            set { initialSize = value; }
        }

        public BrumeSimpleMesh(Brume brume, string name)
            : base(brume, name)
        {
            meshImpl = new DirectX9MeshImplementation(brume);
        }

        public override void Render()
        {
            // Render event handlers run before the implementation draws.
            base.Render();

            bool render = meshImpl.Render(this);

            if (render && brume.Statistics.Enabled)
            { // if this is a mesh selection object, then don't compute stat
                brume.Statistics.NbrVertices += GetNumVertices();
                brume.Statistics.NbrFaces += GetNumFaces();
                brume.Statistics.NbrIndices += GetNumIndexes();
            }
        }

        public override void ReleaseDefaultResources()
        {
            // Releases the implementation's resources without firing the Destroy event.
            meshImpl.Dispose();
        }

        public override void Destroy()
        {
            base.Destroy();
            meshImpl.Dispose();
        }

        public override int GetNumVertices()
        {
            return NbrVertices;
        }

        public override int GetNumFaces()
        {
            return PrimitiveCount;
        }

        public override int GetNumIndexes()
        {
            return NbrIndices;
        }

        public override Array GetVertexBuffer(Type vertexType)
        {
            Array vb = null;
            // Returns null unless VbDynamic is set, so callers must check before writing into the
            // array.
            if (VbDynamic == true)
            {
                vb = meshImpl.GetVertexBuffer(vertexType);
            }

            return vb;
        }
        public override void SetVertexBuffer(Array vertices)
        {
            // A null array is ignored and nothing is passed to the implementation.
            if (vertices != null)  {
                meshImpl.SetVertexBuffer(vertices);
            }
        }

        public override Array GetIndexBuffer()
        {
            Array ib = null;
            if (IbDynamic == true)
            {
                ib = meshImpl.GetIndexBuffer();
            }

            return ib;
        }

        public override void SetIndexBuffer(Array indexes)
        {
            if (indexes != null)
            {
                meshImpl.SetIndexBuffer(indexes);
            }
        }

        /// <summary>
        /// Render the mesh selection
        /// </summary>
        /// <param name="width">Scalar on the base mesh</param>
        /// <param name="col">Color of the selection</param>
        public virtual void RenderSelected(float width, Color col)
        {
            BrumeMatrix mat = brume.GraphicApi.GetWorld();

            BrumeMatrix newMat = mat;
            // Only the diagonal is multiplied, so with an unrotated, unscaled world matrix width =
            // 1.1 draws the mesh 10% larger than the base render.
            newMat.M11 *= width;
            newMat.M22 *= width;
            newMat.M33 *= width;

            // Saving these four states lets the end of the method put back exactly what was active
            // before the overlay.
            bool oldLighted = brume.EngineRenderStates.Lighted;
            BrumeRenderParams oldFillMode = brume.EngineRenderStates.FillMode;
            BrumeRenderParams oldAlpha = brume.EngineRenderStates.AlphaBlending;
            BrumeMaterial oldMaterial = brume.EngineRenderStates.material;

            brume.GraphicApi.SetLighted(true);
            brume.GraphicApi.SetFillMode(BrumeRenderParams.FILL_WIREFRAME);
            brume.GraphicApi.SetWorld(newMat);
            brume.GraphicApi.SetAlphaBlending(BrumeRenderParams.ALPHABLENDING_INVERTSOURCE);

            BrumeMaterial mat2 = null;
            // An existing material with this name is reused as is, so col only takes effect when
            // no such material exists yet.
            if (brume.Materials.ContainsKey("BrumeSimpleMeshSelection"))
            {
                mat2 = brume.Materials["BrumeSimpleMeshSelection"];
            }
            else
            {
                mat2 = new BrumeMaterial(brume, "BrumeSimpleMeshSelection");
                mat2.SetGlobalReflection(col.R, col.G, col.B);
                mat2.SetGlobalTransparency(col.A);
            }

            brume.GraphicApi.SetMaterial(mat2);

            bool renderStat = brume.Statistics.Enabled;
            // Statistics are switched off around the inner Render so the overlay is not counted a
            // second time, then the previous flag is restored.
            brume.Statistics.Enabled = false;
            Render();

            brume.Statistics.Enabled = renderStat;

            brume.GraphicApi.SetLighted(oldLighted);
            brume.GraphicApi.SetFillMode(oldFillMode);
            brume.GraphicApi.SetWorld(mat);
            brume.GraphicApi.SetAlphaBlending(oldAlpha);
            brume.GraphicApi.SetMaterial(oldMaterial);
        }

        public void Init(Array vertices, short[] indexes)
        {
            // The implementation gets the arrays before the Init event fires, so handlers see a
            // mesh with its buffers in place.
            meshImpl.Init(this, vertices, indexes);
            base.Init();
        }
    }
}
