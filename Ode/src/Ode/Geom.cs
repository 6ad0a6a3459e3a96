/*
 * Wraps native collision geoms and keeps a static map from native ids back to the managed objects.
 * Each concrete geom's constructor creates the native object and passes its id to Init. Init
 * registers the geom in GeomStore, so GeomFromId can later turn a native pointer into its Geom.
 * Disposing runs once: it takes the geom off its body, drops it from GeomStore while its id is
 * still the registered key, then destroys the native object.
 */
using System;
using System.Collections.Generic;

namespace Ode
{
    /// <summary>
    /// A collision shape. It can be placed in a space and attached to a body.
    /// </summary>
    public abstract class Geom : IDisposable
    {
        private unsafe dxGeom* _id;
        private Body _body;
        private bool _disposed;

        /// <summary>Any object the user links to this geom.</summary>
        public object UserData;

        internal unsafe dxGeom* Id { get { return _id; } }

        /// <summary>
        /// Must be called once from each subclass constructor; without it Id stays null and
        /// GeomStore never learns about the geom.
        /// </summary>
        protected unsafe void Init(dxGeom* id)
        {
            _id = id;
            GeomStore.Add(this);
        }

        public Body Body { get { return _body; } }

        internal unsafe void SetBody(Body body)
        {
            _body = body;
            // A null body is passed on as a null native pointer, which detaches the geom from any
            // body.
            NativeMethods.dGeomSetBody(_id, body == null ? null : body.Id);
        }

        public unsafe bool Enabled
        {
            get { return NativeMethods.dGeomIsEnabled(_id) != 0; }
            set
            {
                if (value) NativeMethods.dGeomEnable(_id);
                else NativeMethods.dGeomDisable(_id);
            }
        }

        public unsafe Vector3 Position
        {
            get
            {
                // The native call returns a pointer to three floats, which are copied into a new
                // Vector3.
                float* p = NativeMethods.dGeomGetPosition(_id);
                return new Vector3(p[0], p[1], p[2]);
            }
            set { NativeMethods.dGeomSetPosition(_id, value.X, value.Y, value.Z); }
        }

        public unsafe Matrix3 Rotation
        {
            get { return new Matrix3(NativeMethods.dGeomGetRotation(_id)); }
            set { NativeMethods.dGeomSetRotation(_id, value.TodMatrix3()); }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (_body != null)
                {
                    // Keeps the body's list from holding a geom whose native object is about to be
                    // freed.
                    _body.Geoms.Remove(this);
                }
                GeomStore.Remove(this);
                DestroyOdeObject();
            }
            _disposed = true;
        }

        protected virtual unsafe void DestroyOdeObject()
        {
            NativeMethods.dGeomDestroy(_id);
        }
    }

    /// <summary>A box of the given side lengths, centred on its position.</summary>
    public class BoxGeom : Geom
    {
        public unsafe BoxGeom(Space space, float lx, float ly, float lz)
        {
            // A null space creates the box outside any space.
            Init(NativeMethods.dCreateBox(space == null ? null : space.Id, lx, ly, lz));
        }
    }

    /// <summary>A space that tests every pair of its geoms.</summary>
    public class SimpleSpace : Space
    {
        public unsafe SimpleSpace()
        {
            Init(NativeMethods.dSimpleSpaceCreate(null));
        }
    }

    /// <summary>Maps native geom ids back to their managed geoms.</summary>
    public static class GeomStore
    {
        private static readonly Dictionary<IntPtr, Geom> geoms = new Dictionary<IntPtr, Geom>();

        internal static unsafe void Add(Geom geom)
        {
            // Keyed by the pointer value; registering the same id again replaces the earlier geom.
            geoms[(IntPtr)geom.Id] = geom;
        }

        internal static unsafe void Remove(Geom geom)
        {
            geoms.Remove((IntPtr)geom.Id);
        }

        public static unsafe Geom GeomFromId(dxGeom* id)
        {
            Geom geom;
            // TryGetValue leaves geom null when the id is not registered, so an unknown id gives
            // null.
            geoms.TryGetValue((IntPtr)id, out geom);
            return geom;
        }
    }
}
