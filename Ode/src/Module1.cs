/*
 * Connects the managed program to the native ODE physics library and to the C++ runtime's
 * per-appdomain start-up and shutdown steps. Most members are extern entry points that take raw
 * pointers to native worlds, bodies, geoms, joints, spaces and mass records, with vectors passed
 * as float triples and results written into caller-owned float buffers. Two collision callbacks,
 * bu and bv, map the native geom pointers they receive back to managed Ode.Geom objects through
 * Ode.GeomStore. bu forwards each pair to Ode.Space, while bv raises contact events and builds
 * contact joints itself. The remaining members track load state in static fields, allocate the
 * at-exit function lists, keep a failure message in a GCHandle slot that the load routine reports
 * on error, and on unload run the exit callbacks behind interlocked counters.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Microsoft.VisualC;

internal partial class Module1
{
    /// <summary>
    /// db sets this from 0 to 1 with Interlocked.Exchange, so of the callers that find an nonzero
    /// only the first runs the exit callbacks; cl sets it back to 0. FixedAddressValueType keeps a
    /// static value-type field at one address for its whole lifetime, so native code can hold a
    /// pointer to it; every static in this class carries the attribute.
    /// </summary>
    [FixedAddressValueType]
    internal static int ad;

    /// <summary>
    /// ag, al, aq and au are Progress.State values; cq, co, cn and cp each reset one of them to its
    /// default.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State ag;

    /// <summary>
    /// Cleared to false by cm.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ai;

    [FixedAddressValueType]
    internal static Progress.State al;

    /// <summary>
    /// Gate for db: while this is 0 the unload handler returns without touching any counter or
    /// callback. ck resets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int an;

    [FixedAddressValueType]
    internal static Progress.State aq;

    [FixedAddressValueType]
    internal static Progress.State au;

    /// <summary>
    /// Capacity recorded for the appdomain exit list. _initatexit_app_domain sets it to 32 when it
    /// allocates the list's 128-byte block.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    [FixedAddressValueType]
    internal static s bo;

    /// <summary>
    /// __onexitbegin_app_domain and __onexitend_app_domain are pointers into an unmanaged array of
    /// function pointers. _initatexit_app_domain sets both to the start of a new block, so the
    /// range between them starts out empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Each extern below calls a native entry point directly. MethodImplOptions.Unmanaged with
    /// PreserveSig passes arguments and return values through unchanged, and
    /// SuppressUnmanagedCodeSecurity skips the security stack walk on every call. Handles are raw
    /// native pointers, so the managed side does not catch a null or destroyed object. Here the int
    /// selects one of ODE's joint parameter codes and the float is the new value for that parameter
    /// on an angular motor.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetAMotorParam(dxJoint* p0, int p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetAMotorParam(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetAMotorAngleRate(dxJoint* p0, int p1);

    /// <summary>
    /// ODE computes these angles itself only for Euler-mode motors. In user mode the value returned
    /// is whatever dJointSetAMotorAngle last stored for that axis index.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetAMotorAngle(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetAMotorAngle(dxJoint* p0, int p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dJointGetAMotorAxisRel(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetAMotorAxis(dxJoint* p0, int p1, float* p2);

    /// <summary>
    /// p1 is the axis index from 0 to 2. p2 is the relative mode: 0 for global, 1 for relative to
    /// the first attached body, 2 for relative to the second. p3 to p5 are the x, y and z of the
    /// axis direction.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetAMotorAxis(dxJoint* p0, int p1, int p2, float p3, float p4, float p5);

    /// <summary>
    /// An angular motor uses 0 to 3 axes. Only axis indices below this count are read by the motor.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetAMotorNumAxes(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dJointGetAMotorNumAxes(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetAMotorMode(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dJointGetAMotorMode(dxJoint* p0);

    /// <summary>
    /// A null joint group gives a joint that lives until dJointDestroy. With a group,
    /// dJointGroupEmpty or dJointGroupDestroy removes it together with the group's other joints.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateAMotor(dxWorld* p0, dxJointGroup* p1);

    /// <summary>
    /// Destroying the world also destroys its bodies and joints. Managed wrappers that still hold
    /// those pointers must not use them afterwards.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldDestroy(dxWorld* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxWorld* dWorldCreate();

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetBallAnchor(dxJoint* p0, float p1, float p2, float p3);

    /// <summary>
    /// ODE lays out the written vector as a dVector3 of four floats, so the buffer must have room
    /// for 4 even though only x, y and z carry data.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetBallAnchor(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateBall(dxWorld* p0, dxJointGroup* p1);

    /// <summary>
    /// Returns 1 when a joint links the two bodies and that joint is not of the type code given in
    /// p2, and 0 otherwise.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dAreConnectedExcluding(dxBody* p0, dxBody* p1, int p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dAreConnected(dxBody* p0, dxBody* p1);

    /// <summary>
    /// A mode of 0 makes the world's gravity skip this body, and any nonzero mode applies gravity.
    /// Forces added explicitly still act in both cases.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetGravityMode(dxBody* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dBodyGetGravityMode(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetFiniteRotationAxis(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyGetFiniteRotationAxis(dxBody* p0, float* p1);

    /// <summary>
    /// Mode 0 uses ODE's default infinitesimal rotation update. Mode 1 uses the finite update,
    /// which follows the axis set with dBodySetFiniteRotationAxis.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetFiniteRotationMode(dxBody* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dBodyGetFiniteRotationMode(dxBody* p0);

    /// <summary>
    /// A disabled body is not integrated by the step functions until dBodyEnable or a contact with
    /// an enabled body wakes it.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyDisable(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyEnable(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dBodyIsEnabled(dxBody* p0);

    /// <summary>
    /// The result is written to p4 as a four-float vector. FromWorld rotates a world-frame vector
    /// into the body frame, and dBodyVectorToWorld does the reverse.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyVectorFromWorld(dxBody* p0, float p1, float p2, float p3, float* p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyVectorToWorld(dxBody* p0, float p1, float p2, float p3, float* p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyGetPosRelPoint(dxBody* p0, float p1, float p2, float p3, float* p4);

    /// <summary>
    /// The input point is in world coordinates, and the velocity of the body at that point, linear
    /// plus angular contribution, goes into the four-float buffer p4.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyGetPointVel(dxBody* p0, float p1, float p2, float p3, float* p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyGetRelPointVel(dxBody* p0, float p1, float p2, float p3, float* p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyGetRelPointPos(dxBody* p0, float p1, float p2, float p3, float* p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetTorque(dxBody* p0, float p1, float p2, float p3);

    /// <summary>
    /// The returned pointer refers to the body's own accumulator inside the native library. Read
    /// the three values before the next world step, which clears them.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetTorque(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetForce(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetForce(dxBody* p0);

    /// <summary>
    /// The first three floats are the force in the body frame and the last three the point of
    /// application in the body frame. The AtPos and RelForceAtPos variants take a world-frame point
    /// instead.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddRelForceAtRelPos(dxBody* p0, float p1, float p2, float p3, float p4, float p5, float p6);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddRelForceAtPos(dxBody* p0, float p1, float p2, float p3, float p4, float p5, float p6);

    /// <summary>
    /// A force applied away from the centre of mass also adds the matching torque. For example,
    /// pushing a body at a point offset along x with a force along y adds a torque about z.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddForceAtPos(dxBody* p0, float p1, float p2, float p3, float p4, float p5, float p6);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddRelTorque(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddRelForce(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddTorque(dxBody* p0, float p1, float p2, float p3);

    /// <summary>
    /// Added forces accumulate until the next world step consumes them, so repeated calls in one
    /// frame add up rather than replace each other.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyAddForce(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetMass(dxBody* p0, dMass* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyGetMass(dxBody* p0, dMass* p1);

    /// <summary>
    /// bt uses this to zero a mass record before one of the dMassSet functions fills it.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetZero(dMass* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetAngularVel(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetAngularVel(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetLinearVel(dxBody* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetLinearVel(dxBody* p0);

    /// <summary>
    /// The quaternion is four floats ordered w, x, y, z.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetQuaternion(dxBody* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetQuaternion(dxBody* p0);

    /// <summary>
    /// A rotation matrix here is ODE's dMatrix3: three rows of four floats, twelve in total, with
    /// the fourth float of each row unused.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetRotation(dxBody* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetRotation(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodySetPosition(dxBody* p0, float p1, float p2, float p3);

    /// <summary>
    /// The pointer refers to native storage owned by the body. It becomes invalid once the body is
    /// destroyed, and the caller must not free it.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dBodyGetPosition(dxBody* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dBodyDestroy(dxBody* p0);

    /// <summary>
    /// The new body belongs to the given world. dBodyDestroy removes it before the world goes away.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxBody* dBodyCreate(dxWorld* p0);

    /// <summary>
    /// Writes six floats in the order min x, max x, min y, max y, min z, max z.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomGetAABB(dxGeom* p0, float* p1);

    /// <summary>
    /// The depth is positive for a point inside the box, zero on its surface and negative outside.
    /// The capsule, plane and sphere variants follow the same sign rule.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dGeomBoxPointDepth(dxGeom* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomBoxSetLengths(dxGeom* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomBoxGetLengths(dxGeom* p0, float* p1);

    /// <summary>
    /// p0 is the space the geom joins; with a null space the geom belongs to no space until
    /// dSpaceAdd. The three floats are the full side lengths, not half-extents.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreateBox(dxSpace* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dGeomCapsulePointDepth(dxGeom* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomCapsuleSetParams(dxGeom* p0, float p1, float p2);

    /// <summary>
    /// Writes the radius to p1 and the length of the straight middle section to p2.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomCapsuleGetParams(dxGeom* p0, float* p1, float* p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreateCapsule(dxSpace* p0, float p1, float p2);

    /// <summary>
    /// The contact structure supplies the surface settings and the contact point for the new joint.
    /// Contact joints are normally put in a group that is emptied after every step.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateContact(dxWorld* p0, dxJointGroup* p1, dContact* p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomCylinderSetParams(dxGeom* p0, float p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomCylinderGetParams(dxGeom* p0, float* p1, float* p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreateCylinder(dxSpace* p0, float p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetFixed(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateFixed(dxWorld* p0, dxJointGroup* p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// The low 16 bits of p2 give the most contacts to generate, p3 is the output array, and p4 is
    /// the byte stride between entries in that array. The return value is the number of contacts
    /// actually written, 0 when the geoms do not touch.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dCollide(dxGeom* p0, dxGeom* p1, int p2, dContactGeom* p3, int p4);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// Spaces are geoms too in ODE. This returns nonzero when the pointer refers to a space, which
    /// a collision callback can use to collide the space's contents recursively.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dGeomIsSpace(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dGeomGetClass(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomDisable(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomEnable(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dGeomIsEnabled(dxGeom* p0);

    /// <summary>
    /// During space collision two geoms are tested only if the category bits of either geom overlap
    /// the collide bits of the other. For example, category 1 and collide 2 on one geom, against
    /// category 2 and collide 0 on the other, gives 1 &amp; 0 = 0 and 2 &amp; 2 = 2, so the pair is
    /// tested.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSetCollideBits(dxGeom* p0, uint p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint dGeomGetCollideBits(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSetCategoryBits(dxGeom* p0, uint p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint dGeomGetCategoryBits(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomGetQuaternion(dxGeom* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSetQuaternion(dxGeom* p0, float* p1);

    /// <summary>
    /// Returns a pointer to the geom's twelve-float rotation matrix. For a geom attached to a body
    /// this is the body's rotation.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dGeomGetRotation(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSetRotation(dxGeom* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSetPosition(dxGeom* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float* dGeomGetPosition(dxGeom* p0);

    /// <summary>
    /// Once attached, the geom's position and rotation follow the body. A null body detaches it,
    /// and the geom keeps its own position.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSetBody(dxGeom* p0, dxBody* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomDestroy(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomTransformSetInfo(dxGeom* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dGeomTransformGetInfo(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomTransformSetGeom(dxGeom* p0, dxGeom* p1);

    /// <summary>
    /// A transform geom wraps another geom, set through dGeomTransformSetGeom, so that geom can be
    /// offset from the body the transform is attached to.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreateGeomTransform(dxSpace* p0);

    /// <summary>
    /// Cell sizes range from 2 to the power p1 up to 2 to the power p2. For example, levels -1 and
    /// 4 give cells from 0.5 to 16 units.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dHashSpaceSetLevels(dxSpace* p0, int p1, int p2);

    /// <summary>
    /// A null parent gives a top-level space. Otherwise the new space is inserted into the parent
    /// like any other geom.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxSpace* dHashSpaceCreate(dxSpace* p0);

    /// <summary>
    /// Codes for the second axis are the first-axis codes plus ODE's dParamGroup, 0x100.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHinge2Param(dxJoint* p0, int p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHinge2Param(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHinge2Angle2Rate(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHinge2Angle1Rate(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHinge2Angle1(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHinge2Axis2(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetHinge2Axis2(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHinge2Axis1(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetHinge2Axis1(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHinge2Anchor(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetHinge2Anchor(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateHinge2(dxWorld* p0, dxJointGroup* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHingeParam(dxJoint* p0, int p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHingeParam(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHingeAngleRate(dxJoint* p0);

    /// <summary>
    /// The angle is in radians, measured relative to the orientation of the two bodies when the
    /// anchor and axis were set.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetHingeAngle(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHingeAxis(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetHingeAxis(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetHingeAnchor(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetHingeAnchor(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateHinge(dxWorld* p0, dxJointGroup* p1);

    /// <summary>
    /// The native library writes the forces and torques on both bodies into this struct after every
    /// step. The struct must stay at a fixed address for as long as the joint exists or feedback is
    /// switched off.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetFeedback(dxJoint* p0, dJointFeedback* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dJointGetType(dxJoint* p0);

    /// <summary>
    /// Either body may be null, which attaches that side of the joint to the static environment.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointAttach(dxJoint* p0, dxBody* p1, dxBody* p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointDestroy(dxJoint* p0);

    /// <summary>
    /// Destroys every joint in the group but keeps the group so it can be reused. This is the usual
    /// way to drop each step's contact joints.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGroupEmpty(dxJointGroup* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGroupDestroy(dxJointGroup* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJointGroup* dJointGroupCreate(int p0);

    /// <summary>
    /// Builds a rotation whose x axis follows the first vector and whose y axis follows the part of
    /// the second vector perpendicular to the first. The output is written to the twelve-float
    /// buffer p0.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dRFrom2Axes(float* p0, float p1, float p2, float p3, float p4, float p5, float p6);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dRFromEulerAngles(float* p0, float p1, float p2, float p3);

    /// <summary>
    /// The angle in p4 is in radians, and the rotation goes to the twelve-float matrix p0.
    /// dQFromAxisAndAngle fills a four-float quaternion with the same inputs.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dRFromAxisAndAngle(float* p0, float p1, float p2, float p3, float p4);

    /// <summary>
    /// The output quaternion is the first argument and the source matrix the second; dRfromQ has
    /// the same order the other way round.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dQfromR(float* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dRSetIdentity(float* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dGeomPlanePointDepth(dxGeom* p0, float p1, float p2, float p3);

    /// <summary>
    /// The plane is a*x + b*y + c*z = d with (a, b, c) as the normal, which should be unit length.
    /// For example, (0, 1, 0, 0) is the ground plane y = 0 with its solid side below.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomPlaneSetParams(dxGeom* p0, float p1, float p2, float p3, float p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomPlaneGetParams(dxGeom* p0, float* p1);

    /// <summary>
    /// Planes are not placeable, so they must not be given a body or a position.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreatePlane(dxSpace* p0, float p1, float p2, float p3, float p4);

    /// <summary>
    /// p1 and p2 are the centre and the extents of the root block, each a four-float vector, and p3
    /// is the tree depth.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxSpace* dQuadTreeSpaceCreate(dxSpace* p0, float* p1, float* p2, int p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dQFromAxisAndAngle(float* p0, float p1, float p2, float p3, float p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dRfromQ(float* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dQSetIdentity(float* p0);

    /// <summary>
    /// The first three floats are the start point and the last three the direction. dGeomRayGet
    /// writes the same two vectors into the buffers p1 and p2.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomRaySet(dxGeom* p0, float p1, float p2, float p3, float p4, float p5, float p6);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomRayGet(dxGeom* p0, float* p1, float* p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomRaySetLength(dxGeom* p0, float p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dGeomRayGetLength(dxGeom* p0);

    /// <summary>
    /// Hits beyond this length are not reported.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreateRay(dxSpace* p0, float p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxSpace* dSimpleSpaceCreate(dxSpace* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetSliderParam(dxJoint* p0, int p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetSliderParam(dxJoint* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetSliderPositionRate(dxJoint* p0);

    /// <summary>
    /// Position along the slider axis, relative to where the bodies were when the axis was set.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dJointGetSliderPosition(dxJoint* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetSliderAxis(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetSliderAxis(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateSlider(dxWorld* p0, dxJointGroup* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dSpaceDestroy(dxSpace* p0);

    /// <summary>
    /// The index must lie from 0 to dSpaceGetNumGeoms minus 1.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dSpaceGetGeom(dxSpace* p0, int p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dSpaceGetNumGeoms(dxSpace* p0);

    /// <summary>
    /// Returns 1 if the geom is directly in this space, otherwise 0.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dSpaceQuery(dxSpace* p0, dxGeom* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dSpaceRemove(dxSpace* p0, dxGeom* p1);

    /// <summary>
    /// A geom can be in only one space at a time, so dSpaceRemove is needed before adding it to
    /// another.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dSpaceAdd(dxSpace* p0, dxGeom* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dGeomSpherePointDepth(dxGeom* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomSphereSetRadius(dxGeom* p0, float p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dGeomSphereGetRadius(dxGeom* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxGeom* dCreateSphere(dxSpace* p0, float p1);

    /// <summary>
    /// The Total variants take the whole mass and derive the inertia. The plain variants take a
    /// density instead, so the mass grows with the shape's volume.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetSphereTotal(dMass* p0, float p1, float p2);

    /// <summary>
    /// p2 is the long-axis direction, 1 for x, 2 for y and 3 for z, followed by radius and length.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetCapsuleTotal(dMass* p0, float p1, int p2, float p3, float p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetCylinderTotal(dMass* p0, float p1, int p2, float p3, float p4);

    /// <summary>
    /// The order is total mass, centre of gravity x, y, z, then the inertia terms I11, I22, I33,
    /// I12, I13 and I23.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetParameters(dMass* p0, float p1, float p2, float p3, float p4, float p5, float p6, float p7, float p8, float p9, float p10);

    /// <summary>
    /// Adds the second mass into the first, which combines both masses and their inertia.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassAdd(dMass* p0, dMass* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetCapsule(dMass* p0, float p1, int p2, float p3, float p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassTranslate(dMass* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetCylinder(dMass* p0, float p1, int p2, float p3, float p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetBoxTotal(dMass* p0, float p1, float p2, float p3, float p4);

    /// <summary>
    /// Rescales the record to the given total mass while keeping its shape-derived inertia
    /// proportions.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassAdjust(dMass* p0, float p1);

    /// <summary>
    /// Density comes first, then the three side lengths. For example, density 2 with a 1 by 1 by 1
    /// box gives a mass of 2.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetBox(dMass* p0, float p1, float p2, float p3, float p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassSetSphere(dMass* p0, float p1, float p2);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dMassRotate(dMass* p0, float* p1);

    /// <summary>
    /// Vertices are read as four-float rows, p2 is the vertex count, p3 the index array and p4 the
    /// index count, three per triangle. The native data keeps referring to both arrays, so they
    /// must stay pinned and alive as long as any mesh geom uses the data.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomTriMeshDataBuildSimple(dxTriMeshData* p0, float* p1, int p2, int* p3, int p4);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dGeomTriMeshDataDestroy(dxTriMeshData* p0);

    /// <summary>
    /// Each data object from dGeomTriMeshDataCreate is released with dGeomTriMeshDataDestroy once
    /// no mesh geom uses it.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxTriMeshData* dGeomTriMeshDataCreate();

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetUniversalAxis2(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetUniversalAxis2(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetUniversalAxis1(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetUniversalAxis1(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointSetUniversalAnchor(dxJoint* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dJointGetUniversalAnchor(dxJoint* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe dxJoint* dJointCreateUniversal(dxWorld* p0, dxJointGroup* p1);

    /// <summary>
    /// Depth setting for the auto-enable behaviour used only by dWorldStepFast1.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int dWorldGetAutoEnableDepthSF1(dxWorld* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldSetAutoEnableDepthSF1(dxWorld* p0, int p1);

    /// <summary>
    /// Advances the world by step size p1 using the StepFast1 method with at most p2 iterations.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldStepFast1(dxWorld* p0, float p1, int p2);

    /// <summary>
    /// Frees the library's global data. Call it only after every world, space and geom has been
    /// destroyed.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void dCloseODE();

    /// <summary>
    /// The world defaults for ERP, the error reduction parameter, and CFM, constraint force mixing,
    /// which joints without their own values use.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dWorldGetERP(dxWorld* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldSetERP(dxWorld* p0, float p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe float dWorldGetCFM(dxWorld* p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldSetCFM(dxWorld* p0, float p1);

    /// <summary>
    /// QuickStep solves iteratively, trading accuracy for speed on large scenes. dWorldStep solves
    /// the constraints exactly at a higher cost. Both take the step size in seconds.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldQuickStep(dxWorld* p0, float p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldStep(dxWorld* p0, float p1);

    /// <summary>
    /// Converts an impulse applied over step size p1 into the force that has the same effect,
    /// written to the four-float buffer p5.
    /// </summary>
    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldImpulseToForce(dxWorld* p0, float p1, float p2, float p3, float p4, float* p5);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldGetGravity(dxWorld* p0, float* p1);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void dWorldSetGravity(dxWorld* p0, float p1, float p2, float p3);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);

    [MethodImplAttribute(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// Win32 Sleep: blocks the calling thread for the given number of milliseconds.
    /// </summary>
    [DllImport("", CallingConvention = CallingConvention.StdCall, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void eb(string p0, Exception p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void eb(string p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ec();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ed(Exception p0, Exception p1);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void ee(EventHandler p0);

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("", CallingConvention = CallingConvention.Cdecl, EntryPoint = "", SetLastError = true)]
    [MethodImplAttribute(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Zeroes the mass record in place and returns the same pointer, so a freshly declared dMass
    /// can be cleared and used in one expression.
    /// </summary>
    internal static unsafe dMass* bt(dMass* a)
    {
        dMassSetZero(a);
        return a;
    }

    /// <summary>
    /// Its signature matches ODE's near callback: a user data pointer, ignored here, and two geom
    /// pointers. It looks up both managed wrappers in Ode.GeomStore and leaves all handling to
    /// Ode.Space.CollideCallBack.
    /// </summary>
    internal static unsafe void bu(void* __unnamed000, dxGeom* o1, dxGeom* o2)
    {
        Ode.Space.CollideCallBack(Ode.GeomStore.GeomFromId(o1), Ode.GeomStore.GeomFromId(o2));
    }

    /// <summary>
    /// A near callback that makes contact joints directly: it looks up the managed geoms, collides
    /// them, lets listeners cancel, and adds one joint per contact to the shared contact group.
    /// </summary>
    internal static unsafe void bv(void* __unnamed000, dxGeom* ob1, dxGeom* ob2)
    {
        Ode.Geom first = Ode.GeomStore.GeomFromId(ob1);
        Ode.Geom second = Ode.GeomStore.GeomFromId(ob2);
        // Pairs where neither geom has a body are skipped before any collision test. Two static
        // geoms never get contact joints.
        if (first.Body != null || second.Body != null)
        {
            // Passes 3 as the contact count, so each pair contributes a small, fixed number of
            // contact joints at most.
            Ode.ContactGeom[] contactGeoms = first.Collide(second, 3);
            if (contactGeoms.Length > 0)
            {
                // Both geoms receive the same event object, the first geom's handlers before the
                // second's. A Cancel set by either one applies to the whole pair.
                Ode.GeomCollisionEventArgs e = new Ode.GeomCollisionEventArgs(first, second);
                first.RaiseOnBeforeCreateContact(e);
                second.RaiseOnBeforeCreateContact(e);
                // The event is raised before this check, so handlers also see pairs whose material
                // is Material.NoCollision. Those pairs are then dropped by reference comparison
                // with that shared instance.
                if (!e.Cancel && (object)first.Material != (object)Ode.Material.NoCollision && (object)second.Material != (object)Ode.Material.NoCollision)
                {
                    Ode.Contact[] contacts = Ode.Contact.FromContactGeomArray(contactGeoms);
                    // The combined surface is computed once per pair and assigned to every
                    // contact, so all contacts of a pair share the same friction and bounce
                    // settings.
                    Ode.SurfaceParameters surface = Ode.Material.GetCombinedSurface(first.Material, second.Material);
                    for (int i = 0; i < contacts.Length; i++)
                    {
                        contacts[i].Surface = surface;
                        // Each joint goes into Material.World and Material.ContactGroup and links
                        // the bodies of the geoms stored in that contact. A static geom
                        // contributes a null body here.
                        new Ode.ContactJoint(Ode.Material.World, Ode.Material.ContactGroup, contacts[i]).Attach(contacts[i].Geom.Geom1.Body, contacts[i].Geom.Geom2.Body);
                    }
                }
            }
        }
    }

    /// <summary>
    /// uint.MaxValue marks __native_dllmain_reason as unset, so this is true only while a DllMain
    /// reason has been recorded.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool bw()
    {
        return __native_dllmain_reason != uint.MaxValue;
    }

    /// <summary>
    /// Win32 defines 1 and 0 as the process attach and process detach reasons passed to DllMain; ca
    /// tests for attach and cb for detach.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ca()
    {
        return __native_dllmain_reason == 1u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cb()
    {
        return __native_dllmain_reason == 0u;
    }

    /// <summary>
    /// True once __native_vcclrit_reason holds a value other than the uint.MaxValue sentinel.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cc()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// True when no DllMain reason is recorded, when a vcclrit reason is set, or when the DllMain
    /// reason is neither attach nor detach. For example, a reason of 2 with no vcclrit reason gives
    /// true, while reason 1 with the vcclrit reason at uint.MaxValue gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cd()
    {
        return __native_dllmain_reason == uint.MaxValue || __native_vcclrit_reason != uint.MaxValue || (__native_dllmain_reason != 1u && __native_dllmain_reason != 0u);
    }

    /// <summary>
    /// The cookie is not used, and the result is always 0.
    /// </summary>
    internal static unsafe int ce(void* cookie)
    {
        GC.KeepAlive(2147483647);
        return 0;
    }

    /// <summary>
    /// True when cf() holds while aw is clear, or when cg() holds while bb is clear and the native
    /// startup state is still uninitialized.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ch()
    {
        return (cf() && !aw) || (cg() && !bb && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ci()
    {
        return ba;
    }

    /// <summary>
    /// ck, cl, cm, cn, co, cp and cq each put one of the static fields back to its initial value
    /// and touch nothing else.
    /// </summary>
    internal static void ck()
    {
        an = 0;
    }

    internal static void cl()
    {
        ad = 0;
    }

    internal static void cm()
    {
        ai = false;
    }

    internal static void cn()
    {
        aq = default(Progress.State);
    }

    internal static void co()
    {
        al = default(Progress.State);
    }

    internal static void cp()
    {
        au = default(Progress.State);
    }

    internal static void cq()
    {
        ag = default(Progress.State);
    }

    /// <summary>
    /// Stores the message in the GCHandle slot before calling cj. If cj throws, a handler that
    /// reads the slot with dj gets text that names this stage.
    /// </summary>
    internal static unsafe void cs(LanguageSupport* a)
    {
        di((n*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        cj();
    }

    /// <summary>
    /// Records the registration-stage message before passing db to ee. A failure inside ee is then
    /// reported with this text.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void cw(LanguageSupport* a)
    {
        di((n*)a, "The C++ module failed to load during registration for the unload events.\n");
        ee(db);
    }

    internal static void cy()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Calls _exit_callback and clears aw. If bk is set, it also runs the CRT's _cexit and marks
    /// the native startup state uninitialized so a later load starts from scratch, then clears bk.
    /// Always returns 0.
    /// </summary>
    internal static unsafe int cz(void* cookie)
    {
        _exit_callback();
        aw = false;
        if (bk)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            bk = false;
        }
        bb = false;
        return 0;
    }

    /// <summary>
    /// PrePrepareMethod and the reliability contract let the runtime prepare this handler ahead of
    /// time, so it can run during unload without JIT work that might fail.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void db(object source, EventArgs arguments)
    {
        // Acts only when an is nonzero. The exchange returns the old value of ad, so only the
        // first caller to see 0 continues, and ad stays 1 until cl resets it.
        if (an != 0 && Interlocked.Exchange(ref ad, 1) == 0)
        {
            // The count bc is decremented before the exit callback runs, and the result is saved
            // so da runs only for the caller that brought it to zero. For example, bc at 2 becomes
            // 1 and skips da, while bc at 1 becomes 0 and runs da after the callback.
            bool lastReference = Interlocked.Decrement(ref bc) == 0;
            _app_exit_callback();
            if (lastReference)
            {
                da();
            }
        }
    }

    /// <summary>
    /// Cleanup after a failed load: the same decrement, exit callback and conditional da sequence
    /// as db, without the an and ad gate.
    /// </summary>
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void dc(LanguageSupport* a, Exception innerException)
    {
        try
        {
            bool lastReference = Interlocked.Decrement(ref bc) == 0;
            cy();
            if (lastReference)
            {
                da();
            }
        }
        catch (Exception exception)
        {
            // A failure during cleanup does not escape. It is passed to ed together with the
            // exception that caused the cleanup.
            ed(innerException, exception);
        }
        catch
        {
            // Exceptions that do not derive from System.Exception land here; ed receives null in
            // place of the cleanup exception.
            ed(innerException, null);
        }
    }

    /// <summary>
    /// Load routine: sets a default failure message, counts this load in bc, then calls cx. On any
    /// failure it undoes the count through dc and calls eb with the current message.
    /// </summary>
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void dd(LanguageSupport* a)
    {
        bool complete = false;
        // PrepareConstrainedRegions marks the try that follows as a constrained region, so its
        // handlers and finally blocks are prepared before the protected code runs.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            di((n*)a, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            // The increment sits in the finally block of an empty try because a finally in a
            // constrained region cannot be interrupted by a thread abort. Incrementing bc and
            // setting complete therefore happen together or not at all.
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref bc);
                complete = true;
            }
            // cx runs only after bc has been incremented. Any exception from it reaches the
            // handlers below with complete already true.
            cx(a);
        }
        catch (Exception exception)
        {
            // dc undoes the increment only if it happened. Without this flag a failure before the
            // increment would decrement bc wrongly.
            if (complete)
            {
                dc(a, exception);
            }
            // The message passed on is whatever the slot holds at this point. That is the default
            // set above unless a later step replaced it with di.
            eb(dj((n*)a), exception);
        }
        catch
        {
            if (complete)
            {
                dc(a, null);
            }
            eb(dj((n*)a), (Exception)null);
        }
    }

    /// <summary>
    /// de creates the message slot through dg and returns the same pointer. df frees it through dh.
    /// di and dj are valid only between these two calls.
    /// </summary>
    internal static unsafe LanguageSupport* de(LanguageSupport* a)
    {
        dg((n*)a);
        return a;
    }

    internal static unsafe void df(LanguageSupport* a)
    {
        dh((n*)a);
    }

    /// <summary>
    /// Creates a GCHandle with no target and stores its value as a 32-bit int in the first four
    /// bytes of the slot. di later sets the handle's target.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe n* dg(n* a)
    {
        IntPtr value = (IntPtr)GCHandle.Alloc(null);
        *(int*)a = (int)value.ToPointer();
        return a;
    }

    /// <summary>
    /// Reads the handle back from the slot, frees it, and zeroes the slot. Converting a zero value
    /// to GCHandle throws InvalidOperationException, so a second call on the same slot fails.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void dh(n* a)
    {
        nint value = new IntPtr(*(int*)a);
        GCHandle handle = (GCHandle)value;
        handle.Free();
        *(int*)a = 0;
    }

    /// <summary>
    /// Replaces the handle's target with the message. Because the handle is strong, the string
    /// stays alive until dh frees the handle.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe n* di(n* a, string t)
    {
        nint value = new IntPtr(*(int*)a);
        GCHandle handle = (GCHandle)value;
        handle.Target = t;
        return a;
    }

    /// <summary>
    /// Returns the current message, or null if di was never called on this slot.
    /// </summary>
    internal static unsafe string dj(n* a)
    {
        nint value = new IntPtr(*(int*)a);
        return (string)((GCHandle)value).Target;
    }

    /// <summary>
    /// Hands the address of dq to _atexit_m_appdomain, which adds it to the appdomain exit list.
    /// </summary>
    internal static unsafe void dp()
    {
        _atexit_m_appdomain(&dq);
    }

    /// <summary>
    /// Calls dk only when dl reports false. It then asks dl again and returns that second answer,
    /// so a dk that did not succeed gives false.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool dt()
    {
        if (!dl())
        {
            dk();
        }
        return dl();
    }

    /// <summary>
    /// If dt succeeds, allocates a 128-byte unmanaged block, points br and bs at its start, records
    /// a capacity of 32 in bq and returns 1. Otherwise it allocates nothing and returns 0.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (dt())
        {
            br = bs = (delegate*<void>*)Marshal.AllocHGlobal(128).ToPointer();
            bq = 32;
            result = 1;
        }
        return result;
    }

    /// <summary>
    /// Sets up the appdomain exit list the same way: 128 bytes and a capacity of 32. Unlike
    /// _initatexit_m it returns 1 even when dt fails and nothing is allocated.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (dt())
        {
            __onexitbegin_app_domain = (__onexitend_app_domain = (delegate*<void>*)Marshal.AllocHGlobal(128).ToPointer());
            __exit_list_size_app_domain = 32;
        }
        return 1;
    }

    /// <summary>
    /// Zeroes the slot before handing it and the value to dy, so dy never sees a leftover handle
    /// value.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe void du(s* a, object value)
    {
        *(int*)a = 0;
        dy(a, value);
    }

    /// <summary>
    /// Reads the slot as an unsigned handle value. Zero means empty and gives null.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe ValueType dx(s* a)
    {
        uint num = (uint)(*(int*)a);
        if (num != 0)
        {
            nint intPtr = new IntPtr(num);
            // Returns the GCHandle itself, boxed as a ValueType, and not the handle's target
            // object.
            return (ValueType)GCHandle.FromIntPtr(intPtr);
        }
        return null;
    }

    /// <summary>
    /// The handle of the module that holds the ThisModule type, which ea uses to resolve tokens.
    /// </summary>
    [DebuggerStepThrough]
    internal static ModuleHandle dz()
    {
        return typeof(ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the function-pointer value as a metadata token, resolves it to a method in this
    /// module, and returns that method's native entry point. The value must be a valid method token
    /// for this module or the resolve call throws.
    /// </summary>
    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ea(delegate*<void*> methodToken)
    {
        return (delegate*<void*>)dz().ResolveMethodHandle((int)methodToken).GetFunctionPointer().ToPointer();
    }
}
