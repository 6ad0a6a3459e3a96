using System;

using System.Drawing;

namespace Brume
{
    /* Mesh */

    /// <summary>
    /// Public delegate for event use in the engine
    /// </summary>
    public delegate void BrumeMeshSimpleDelegate(BrumeMesh mesh);

    /// <summary>
    /// Class mesh object.
    /// Complete object usable with the engine, it's the geometry.
    /// </summary>
    public abstract class BrumeMesh
    {
        public bool firstInitDone = false;
        public bool initDone = false;

        public Brume brume;
        public string name;

        public virtual bool VbDynamic
        {
            get { return false; }
            set { }
        }

        public virtual bool IbDynamic
        {
            get { return false; }
            set { }
        }

        public void ResetPreviousMaterial()
        {
            previousMaterial = -1;
        }

        /// <summary>
        /// -1 stands for no previous material, the state ResetPreviousMaterial returns to.
        /// </summary>
        protected int previousMaterial = -1;

        public BrumeMesh(Brume brume, string name)
        {
            this.brume = brume;
            this.name = name;
        }

        #region Events
        /// <summary>
        /// First initialization occures once at startup.
        /// This event is not resetted if we lost the device.
        /// </summary>
        private BrumeMeshSimpleDelegate FirstInitEventList;
        public event BrumeMeshSimpleDelegate FirstInitEvent
        {
            add { FirstInitEventList += value; }
            remove { FirstInitEventList -= value; }
        }

        /// <summary>
        /// Overrides must call base.FirstInit, or FirstInitEvent subscribers stop being notified;
        /// the same holds for the other event methods below.
        /// </summary>
        public virtual void FirstInit()
        {
            if (FirstInitEventList != null) {
                FirstInitEventList(this);
            }
        }

        /// <summary>
        /// Initialization event, to reset mesh for example
        /// </summary>
        private BrumeMeshSimpleDelegate InitEventList;
        public event BrumeMeshSimpleDelegate InitEvent
        {
            add { InitEventList += value; }
            remove { InitEventList -= value; }
        }

        public virtual void Init()
        {
            if (InitEventList != null) {
                InitEventList(this);
            }
        }

        /// <summary>
        /// Render event, when mesh should be rendered
        /// </summary>
        private BrumeMeshSimpleDelegate RenderEventList;
        public event BrumeMeshSimpleDelegate RenderEvent
        {
            add { RenderEventList += value; }
            remove { RenderEventList -= value; }
        }

        /// <summary>
        /// BrumeSimpleMesh calls this before drawing, so handlers run ahead of the draw call.
        /// </summary>
        public virtual void Render()
        {
            if (RenderEventList != null)
            {
                RenderEventList(this);
            }
        }

        /// <summary>
        /// When all were lost in the device
        /// </summary>
        public virtual void ReleaseDefaultResources()
        {
        }

        /// <summary>
        /// Destroy event
        /// </summary>
        private BrumeMeshSimpleDelegate DestroyEventList;
        public event BrumeMeshSimpleDelegate DestroyEvent
        {
            add { DestroyEventList += value; }
            remove { DestroyEventList -= value; }
        }

        public virtual void Destroy()
        {
            if (DestroyEventList != null)
            {
                DestroyEventList(this);
            }
        }

        /// <summary>
        /// Last destruction event
        /// </summary>
        private BrumeMeshSimpleDelegate LastDestroyEventList;
        public event BrumeMeshSimpleDelegate LastDestroyEvent
        {
            add { LastDestroyEventList += value; }
            remove { LastDestroyEventList -= value; }
        }

        public virtual void LastDestroy()
        {
            if (LastDestroyEventList != null)
            {
                LastDestroyEventList(this);
            }
        }
        #endregion

        // Utils functions for computing geometry and points transformation

        /// <summary>
        /// Compute 3 * 3 transformation on a vector with a matrix 
        /// </summary>
        /// <param name="dest">Vector computed</param>
        /// <param name="source">Source vector</param>
        /// <param name="rot">Matrix used to transform one vector to the other one</param>
        public void TransformPoint3x3(ref BrumeVector dest, BrumeVector source, BrumeMatrix rot)
        {
            // Multiplies a row vector by the upper 3x3 only, so translation is ignored; suited to
            // directions rather than positions. source is passed by value, so dest may be the same
            // vector.
            dest.X = source.X * rot.M11 + source.Y * rot.M21 + source.Z * rot.M31;
            dest.Y = source.X * rot.M12 + source.Y * rot.M22 + source.Z * rot.M32;
            dest.Z = source.X * rot.M13 + source.Y * rot.M23 + source.Z * rot.M33;
        }

        /// <summary>
        /// Compute the constant scale needed to make an object drawn always with the same size, independently of its depth from the rendering eye of the camera.
        /// </summary>
        /// <param name="pos">Position to compute the scale for.</param>
        /// <param name="view">View matrix of the camera.</param>
        /// <param name="proj">Projection of the camera.</param>
        /// <param name="width">Width of the destination renderer.</param>
        public float ComputeConstantScale(BrumeVector pos, BrumeMatrix view, BrumeMatrix proj, float width)
        {
            // Projects pos and a point one view-space unit to its right, then inverts their
            // projected X gap. Example: if that unit spans 0.004 in projected X, s is 250, and a
            // width of 1000 gives 0.25.
            BrumeVector vc = BrumeVector.Transform(pos, view);
            BrumeVector vo = vc;
            vo.X = vo.X + 1;

            // project the coordinates
            float t;
            // w comes from the projection's fourth column. A point in the eye plane makes w zero
            // and the result infinite or NaN.
            t = 1f / (vc.X * proj.M14 + vc.Y * proj.M24 + vc.Z * proj.M34 + proj.M44);
            float xd = (vc.X * proj.M11 + vc.Y * proj.M21 + vc.Z * proj.M31 + proj.M41) * t;

            t = 1f / (vo.X * proj.M14 + vo.Y * proj.M24 + vo.Z * proj.M34 + proj.M44);
            float xdo = (vo.X * proj.M11 + vo.Y * proj.M21 + vo.Z * proj.M31 + proj.M41) * t;

            float s = 1f / (xdo - xd);
            return s / width;
        }

        /// <summary>
        /// Compute a point according to transformation matrix and translation
        /// </summary>
        /// <param name="dest">Computed point</param>
        /// <param name="rot">Matrix transform</param>
        /// <param name="trans">Translation</param>
        public void ComputePoint(ref BrumeVector dest, float x, float y, BrumeMatrix rot, BrumeVector trans)
        {
            // Offsets along rot's first two rows. With an inverse view matrix those are the
            // camera's right and up axes, so the point lies in a plane facing the camera.
            dest.X = trans.X + x * rot.M11 + y * rot.M21;
            dest.Y = trans.Y + x * rot.M12 + y * rot.M22;
            dest.Z = trans.Z + x * rot.M13 + y * rot.M23;
        }

        /// <summary>
        /// Compute a quad face to point to the camera
        /// </summary>
        /// <param name="inverseview">Camera's inverse view matrix</param>
        /// <param name="view">Camera's view matrix</param>
        /// <param name="proj">Camera's projection matrix</param>
        /// <param name="verts">Vertices of the quad</param>
        /// <param name="uvs">UV coords of the quad</param>
        /// <param name="p0">Point0 of the quad</param>
        /// <param name="p1">Point1 of the quad</param>
        /// <param name="size">Size of the quad</param>
        /// <param name="constantsize">If true, then the quad will always have the same size</param>
        public void ComputeScreenQuad(BrumeMatrix inverseview, BrumeMatrix view, BrumeMatrix proj, ref BrumeVector[] verts, ref float[] uvs, BrumeVector p0, BrumeVector p1, float size, bool constantsize)
        {
            // verts must hold at least four elements. uvs is written only when it has exactly
            // eight, otherwise it is left unchanged.
            BrumeVector delta = new BrumeVector();

            // delta is the segment direction in view space, so the angles below measure its
            // on-screen direction.
            TransformPoint3x3(ref delta, (p1 - p0), view);

            float size0 = size;
            float size1 = size;

            // Each end is scaled by its own depth, so both ends keep a steady screen size.
            if (constantsize) {
                size0 *= ComputeConstantScale(p0, view, proj, brume.BrumeWidth) * 0.3f;
                size1 *= ComputeConstantScale(p1, view, proj, brume.BrumeWidth) * 0.3f;
            }

            // (adx, ady) is perpendicular to the projected segment. For delta (0, 1), a is pi and
            // verts 0 and 1 sit size0 to either side of p0 along the camera's right axis.
            float a = (float)Math.Atan2(-delta.X, -delta.Y);

            float adx = size0 * (float)Math.Cos(a);
            float ady = size0 * (float)Math.Sin(a);

            ComputePoint(ref verts[0], adx, -ady, inverseview, p0);
            ComputePoint(ref verts[1], -adx, ady, inverseview, p0);

            // b is a plus or minus pi, so the signs flip back: verts 2 and 0 lie on the same side
            // of the segment, as do 3 and 1.
            float b = (float)Math.Atan2(delta.X, delta.Y);

            float bdx = size1 * (float)Math.Cos(b);
            float bdy = size1 * (float)Math.Sin(b);

            ComputePoint(ref verts[2], -bdx, bdy, inverseview, p1);
            ComputePoint(ref verts[3], bdx, -bdy, inverseview, p1);

            // U runs from 0 at p0 to 1 at p1, and V runs across the width.
            if (uvs.Length == 8)
            {
                uvs[0] = 0.0f; uvs[1] = 1.0f;
                uvs[2] = 0.0f; uvs[3] = 0.0f;
                uvs[4] = 1.0f; uvs[5] = 1.0f;
                uvs[6] = 1.0f; uvs[7] = 0.0f;
            }
        }

        // Mesh informations for automatic mesh
        // Number of faces
        public virtual int GetNumFaces()
        {
            // These defaults report no geometry. BrumeSimpleMesh overrides them with its stored
            // counts.
            return 0;
        }

        // Number of vertices
        public virtual int GetNumVertices()
        {
            return 0;
        }

        // Number of indexes
        public virtual int GetNumIndexes()
        {
            return 0;
        }

        // Vertex buffer if dynamic
        public virtual Array GetVertexBuffer(Type vertexType)
        {
            // null means the mesh exposes no readable vertex buffer.
            return null;
        }

        // Set vertex buffer
        public virtual void SetVertexBuffer(Array vertices)
        {
        }

        // Index buffer if dynamic
        public virtual Array GetIndexBuffer()
        {
            return null;
        }

        // Set index buffer
        public virtual void SetIndexBuffer(Array indexes)
        {
        }

        public virtual void UpdateAlphas()
        {
        }
    }
}
