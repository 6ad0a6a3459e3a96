/*
 * Wraps native physics bodies and joints as disposable objects that hold raw pointers. A Body is
 * created in a World and owns its Geoms list. Disposing a body first takes every geom out of that
 * list, then destroys the native body. It then nulls the pointer, so a repeat call does nothing.
 * Joint and the partial World and JointGroup classes also release their native objects.
 */
using System;
using System.Runtime.InteropServices;

namespace Ode
{
    /// <summary>A rigid body of a world.</summary>
    public class Body : IDisposable
    {
        private unsafe dxBody* _id;
        private readonly BodyGeoms _geoms;

        public unsafe Body(World world)
        {
            _id = NativeMethods.dBodyCreate(world.Id);
            _geoms = new BodyGeoms(this);
        }

        internal unsafe dxBody* Id { get { return _id; } }

        /// <summary>The geoms that follow this body.</summary>
        public BodyGeoms Geoms { get { return _geoms; } }

        public unsafe bool Enabled
        {
            get { return NativeMethods.dBodyIsEnabled(_id) != 0; }
            set
            {
                // A disabled body is left out of the native simulation steps until it is enabled
                // again.
                if (value) NativeMethods.dBodyEnable(_id);
                else NativeMethods.dBodyDisable(_id);
            }
        }

        public unsafe void Dispose()
        {
            if (_id != null)
            {
                // Counts down from the end, so a removal that shortens the list does not shift the
                // geoms still to be visited.
                for (int i = _geoms.Count - 1; i >= 0; i--)
                {
                    _geoms.Remove(_geoms[i]);
                }
                NativeMethods.dBodyDestroy(_id);
                _id = null;
            }
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>Base of the joints that connect two bodies.</summary>
    public abstract class Joint : IDisposable
    {
        private unsafe dxJoint* _id;

        protected unsafe Joint()
        {
            // The joint block is allocated zeroed on the managed side, as Mass does.
            _id = (dxJoint*)Marshal.AllocHGlobal(sizeof(dxJoint)).ToPointer();
            *_id = default(dxJoint);
        }

        internal unsafe dxJoint* Id { get { return _id; } }

        public unsafe void Dispose()
        {
            if (_id != null)
            {
                NativeMethods.dJointDestroy(_id);
                _id = null;
            }
            GC.SuppressFinalize(this);
        }
    }

    public partial class World
    {
        private unsafe void DestroyOdeObject()
        {
            NativeMethods.dWorldDestroy(_id);
        }
    }

    public partial class JointGroup
    {
        private unsafe void DestroyOdeObject()
        {
            NativeMethods.dJointGroupDestroy(_id);
        }
    }
}
