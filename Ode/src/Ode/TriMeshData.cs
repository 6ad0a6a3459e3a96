/*
 * Wraps a native ODE triangle-mesh data object. The constructor creates the native object. Build
 * copies managed vertices and indices into unmanaged buffers and passes them to the native
 * builder. Disposal destroys the native object and frees those buffers, so the buffers stay
 * allocated from Build until then.
 */
using System;
using System.Runtime.InteropServices;

namespace Ode
{
    public class TriMeshData : IDisposable
    {
        #region Fields

        private unsafe dxTriMeshData* _id;
        private unsafe float* dvertices;
        private unsafe int* indiciesPass;
        private bool _disposed;
        #endregion


        #region Constructors

        public unsafe TriMeshData()
        {

            // create a new OdeObject and store the ODE-id
            _id = NativeMethods.dGeomTriMeshDataCreate();
        }



        public unsafe void Build(Vector3[] vertices, short[] indices)
        {

            // Build output structures for triangle mesh
            int indiciesLength = indices.Length;
            int vertexCount = vertices.Length;

            // Each vertex gets 16 bytes (four 4-byte floats), so 3 vertices allocate 48 bytes;
            // FilldVector3 writes at the start of each 4-float slot.
            dvertices = (float*)Marshal.AllocHGlobal(vertexCount * 16);
            int vIndex = 0;                    // x (1 float out of 4)
            for (int i = 0; i < vertexCount; i++)
            {
                    vertices[i].FilldVector3(dvertices + vIndex);
                    vIndex += 4;                // stride of one 4-float vector
            }

            // Each short index is widened to a 4-byte int, so 2 triangles (6 indices) allocate 24
            // bytes; the native call receives the index count, not the triangle count.
            indiciesPass = (int*)Marshal.AllocHGlobal(indiciesLength * sizeof(int));
            for (int i = 0; i < indiciesLength; i++)
            {

                indiciesPass[i] = indices[i];
            }

            // Build the TriMesh
            NativeMethods.dGeomTriMeshDataBuildSimple(_id, dvertices, vertexCount, indiciesPass, indiciesLength);
        }
        #endregion


        /// <summary>
        /// The disposing flag is not consulted. Destruction runs at most once, any exception from
        /// it is swallowed, and _disposed is set either way.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!this._disposed)
            {
                try
                {
                    this.DestroyOdeObject();
                }
                catch (Exception)
                {
                }
            }
             
            this._disposed = true;
        }

        /// <summary>Disposes the TriMeshData, removing it from memory.</summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);   
        }

        /// <summary>Destroys the underlying ODE-Object.</summary>
        protected virtual unsafe void DestroyOdeObject()
        {
                // The native object is destroyed before the buffers it was built from are
                // released; nulling each pointer keeps a later call from freeing it again.
                NativeMethods.dGeomTriMeshDataDestroy(this._id);
                if (dvertices != null)
                {
                    Marshal.FreeHGlobal((IntPtr)dvertices);
                    dvertices = null;
                }
                if (indiciesPass != null)
                {
                    Marshal.FreeHGlobal((IntPtr)indiciesPass);
                    indiciesPass = null;
                }
        }

        /// <summary>
        /// Lets other classes in the assembly pass the native handle to ODE calls.
        /// </summary>
        internal unsafe dxTriMeshData* Id { get { return _id; } }


        /// <summary>
        /// Only suppresses finalization; it releases nothing.
        /// </summary>
        public void ff()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// P/Invoke entry points into the native "ode" library, using the cdecl calling convention.
        /// </summary>
        private static unsafe class NativeMethods
        {
            [DllImport("ode", CallingConvention = CallingConvention.Cdecl)]
            internal static extern dxTriMeshData* dGeomTriMeshDataCreate();

            [DllImport("ode", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void dGeomTriMeshDataDestroy(dxTriMeshData* g);

            [DllImport("ode", CallingConvention = CallingConvention.Cdecl)]
            internal static extern void dGeomTriMeshDataBuildSimple(dxTriMeshData* g, float* vertices, int vertexCount, int* indices, int indexCount);
        }
    }
}
