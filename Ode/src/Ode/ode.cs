#define DEBUG

using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Diagnostics;

namespace Ode
{
    /// <summary>
    /// Representation of a vector.
    /// </summary>
    /// <remarks>Type: column-vector.</remarks>
    public partial struct Vector3
    {
        private dxVector4 _data;
    }

    /// <summary>
    /// Representation of a quaternion.
    /// </summary>
    public struct Vector4 {
        private dxVector4 _data;
    }

    /// <summary>
    /// Representation of a 3x3 matrix.
    /// </summary>
    public partial struct Matrix3 {
        private dxMatrix3 _data;

        /// <summary>
        /// Initialize from an ODE-native pointer to a matrix.
        /// </summary>
        internal unsafe Matrix3(float* m) : this()
        {
            FromInternalOde(m);
        }
    }

    /// <summary>
    /// Representation of a quaternion.
    /// </summary>
    /// <remarks>Not initialized automatically.</remarks>
    public partial struct Quaternion {
        private dxVector4 _data;

        /// <summary>
        /// Initialize from an ODE-native pointer to an array of four floats.
        /// </summary>
        internal unsafe Quaternion(float* q) : this()
        {
            FromInternalOde(q);
        }
    }

    /// <summary>
    /// Mass parameters of a rigid body.
    /// </summary>
    /// <remarks>Not initialized automatically.</remarks>
    /// <threadsafety>Two physics threads can not create and manage bodies in the
    /// same world at the same time. Independent worlds support concurrent calls.</threadsafety>
    public struct Mass
    {
        private unsafe dMass* _mass;

        /// <summary>
        /// Set parameters of the mass to:
        /// zero mass, CoG at (0,0,0), and inertia of zero.
        /// </summary>
        public unsafe void SetZero() {
            // Init zeroes a freshly allocated block already. The explicit call is still needed
            // when the mass was allocated earlier or is wrapped.
            Init();
            NativeMethods.dMassSetZero(_mass);
        }

        /// <summary>
        /// Set parameters of the mass.
        /// </summary>
        /// <remarks>
        /// Given mass and inertia matrix (about center of mass), and optional offset,
        /// set all the parameters.
        /// </remarks>
        /// <param name="themass">Total mass.</param>
        /// <param name="cgx">Center of mass, X coordinate.</param>
        /// <param name="cgy">Center of mass, Y coordinate.</param>
        /// <param name="cgz">Center of mass, Z coordinate.</param>
        /// <param name="I11">Principle moment of inertia around the
        /// body X axis.</param>
        /// <param name="I22">Principle moment of inertia around the
        /// body Y axis.</param>
        /// <param name="I33">Principle moment of inertia around the
        /// body Z axis.</param>
        /// <param name="I12">Off-diagonal inertia.</param>
        /// <param name="I13">Off-diagonal inertia.</param>
        /// <param name="I23">Off-diagonal inertia.</param>
        public unsafe void SetParameters(float themass, float cgx, float cgy, float cgz,
                                  float I11, float I22, float I33,
                                  float I12, float I13, float I23) {
            Init();
            NativeMethods.dMassSetParameters(_mass, themass, cgx, cgy, cgz, I11, I22, I33, I12, I13, I23);
        }

        /// <summary>
        /// Set mass parameters for a sphere.
        /// </summary>
        /// <param name="density">Density of the sphere.</param>
        /// <param name="radius">Radius of the sphere.</param>
        public unsafe void SetSphere(float density, float radius) {
            Init();
            NativeMethods.dMassSetSphere(_mass, density, radius);
        }

        /// <summary>
        /// Set mass parameters for a sphere.
        /// </summary>
        /// <param name="totalMass">Total mass of the sphere.</param>
        /// <param name="radius">Radius of the sphere.</param>
        public unsafe void SetSphereTotal(float totalMass, float radius) {
            Init();
            NativeMethods.dMassSetSphereTotal(_mass, totalMass, radius);
        }

        /// <summary>
        /// Set mass parameters for a capsule.
        /// </summary>
        /// <param name="density">Density of the capsule.</param>
        /// <param name="direction">Long axis direction (1=x, 2=y, 3=z).
        /// </param>
        /// <param name="radius">Radius of the capsule.</param>
        /// <param name="length">Length of central shaft of capsule along length axis.
        /// Total length is length+(2*radius).</param>
        public unsafe void SetCapsule(float density, int direction, float radius, float length) {
            Init();
            NativeMethods.dMassSetCapsule(_mass, density, direction, radius, length);
        }

        /// <summary>
        /// Set mass parameters for a capsule.
        /// </summary>
        /// <param name="totalMass">Total mass of the capsule.</param>
        /// <param name="direction">Long axis direction (1=x, 2=y, 3=z).
        /// </param>
        /// <param name="radius">Radius of the capsule.</param>
        /// <param name="length">Length of central shaft of capsule along length axis.
        /// Total length is length+(2*radius).</param>
        public unsafe void SetCapsuleTotal(float totalMass,
                                    int direction,
                                    float radius,
                                    float length) {
            Init();
            NativeMethods.dMassSetCapsuleTotal(_mass, totalMass, direction, radius, length);
        }

        /// <summary>
        /// Set mass parameters for a box.
        /// </summary>
        /// <param name="density">Density of the box.</param>
        /// <param name="lx">X-length of the box.</param>
        /// <param name="ly">Y-length of the box.</param>
        /// <param name="lz">Z-length of the box.</param>
        public unsafe void SetBox(float density, float lx, float ly, float lz) {
            Init();
            NativeMethods.dMassSetBox(_mass, density, lx, ly, lz);
        }

        /// <summary>
        /// Set mass parameters for a box.
        /// </summary>
        /// <param name="totalMass">Total mass of the box.</param>
        /// <param name="lx">X-length of the box.</param>
        /// <param name="ly">Y-length of the box.</param>
        /// <param name="lz">Z-length of the box.</param>
        public unsafe void SetBoxTotal(float totalMass, float lx, float ly, float lz) {
            Init();
            NativeMethods.dMassSetBoxTotal(_mass, totalMass, lx, ly, lz);
        }

        /// <summary>
        /// Set mass parameters for a cylinder.
        /// </summary>
        /// <param name="density">Density of the cylinder.</param>
        /// <param name="direction">Long axis direction (1=x, 2=y, 3=z).
        /// </param>
        /// <param name="radius">Radius of the cylinder.</param>
        /// <param name="length">Length of the cylinder along length axis.</param>
        public unsafe void SetCylinder(float density, int direction, float radius, float length) {
            Init();
            NativeMethods.dMassSetCylinder(_mass, density, direction, radius, length);
        }

        /// <summary>
        /// Set mass parameters for a cylinder.
        /// </summary>
        /// <param name="totalMass">Total mass of the cylinder.</param>
        /// <param name="direction">Long axis direction (1=x, 2=y, 3=z).
        /// </param>
        /// <param name="radius">Radius of the cylinder.</param>
        /// <param name="length">Length of the cylinder along length axis.</param>
        public unsafe void SetCylinderTotal(float totalMass,
                                     int direction,
                                     float radius,
                                     float length) {
            Init();
            NativeMethods.dMassSetCylinderTotal(_mass, totalMass, direction, radius, length);
        }

        /// <summary>
        /// Adjust the mass to be a particular new value, keeping the
        /// same shape (and hence inertia.)
        /// </summary>
        public unsafe void Adjust(float newmass) {
            Init();
            NativeMethods.dMassAdjust(_mass, newmass);
        }

        /// <summary>
        /// Translate the mass parameters by a vector.
        /// </summary>
        public unsafe void Translate(float x, float y, float z) {
            Init();
            NativeMethods.dMassTranslate(_mass, x, y, z);
        }

        /// <summary>
        /// Rotate the mass parameters by a rotation matrix.
        /// </summary>
        public unsafe void Rotate(Matrix3 rotation) {
            Init();
            // The managed matrix is converted to ODE's native 3x3 layout before the call.
            NativeMethods.dMassRotate(_mass, rotation.TodMatrix3());
        }

        /// <summary>
        /// Add two masses.
        /// </summary>
        /// <param name="b">The mass to add to this one.</param>
        public unsafe void Add(Mass b) {
            Init();
            // Only this instance goes through Init. A default other mass is passed as a zeroed
            // mass on the stack.
            dMass zero;
            dMass* other = b._mass;
            if (other == null) {
                NativeMethods.dMassSetZero(&zero);
                other = &zero;
            }
            NativeMethods.dMassAdd(_mass, other);
        }

        /// <summary>
        /// This wraps a dMass that already exists on the native side. Because the pointer is
        /// non-null, Init never allocates over it.
        /// </summary>
        internal unsafe Mass(dMass* mass)
        {
            _mass = mass;
        }

        /// <summary>
        /// This returns the raw pointer. It is null if no setter has run yet on this copy.
        /// </summary>
        internal unsafe dMass* TodMassPtr()
        {
            return _mass;
        }

        private unsafe void Init() {
            // A default(Mass) has a null pointer. Every public setter calls Init first, so a Mass
            // can be used without an explicit constructor.
            if (_mass == null) {
                // The native dMass block is allocated lazily on the first setter call and zeroed
                // so that it never holds garbage. Mass is a struct, so copies made after this
                // point share the same native block. Copies made before it each allocate their own
                // block.
                _mass = (dMass*) Marshal.AllocHGlobal(sizeof(dMass)).ToPointer();
                NativeMethods.dMassSetZero(_mass);
            }
        }
    } // End of Mass.

    /// <summary>
    /// Dynamics world representation, which stores the list of bodies and joints
    /// that have been initialized.
    /// </summary>
    /// <threadsafety>Two physics threads can not create and manage bodies in the
    /// same world at the same time. Independent worlds support concurrent calls.</threadsafety>
    public partial class World : IDisposable
    {
        private unsafe dxWorld* _id;
        /// <summary>
        /// Create a new dynamics world.
        /// </summary>
        public unsafe World() {
            _id = NativeMethods.dWorldCreate();
        }

        /// <summary>
        /// Set the gravity constant.
        /// </summary>
        public unsafe void SetGravity(float x, float y, float z) {
            NativeMethods.dWorldSetGravity(_id, x, y, z);
        }

        /// <summary>
        /// Get or set the "constraint force mixing".
        /// </summary>
        public unsafe float CFM {
            get {
                return NativeMethods.dWorldGetCFM(_id);
            }
            set {
                // The value is written straight through to the native world. No range check is
                // done here.
                NativeMethods.dWorldSetCFM(_id, value);
            }
        }

        /// <summary>
        /// Gets or sets the Error Reduction Parameter.
        /// </summary>
        /// <value>ERP can be any value between 0 and 1.</value>
        public unsafe float ERP {
            get {
                return NativeMethods.dWorldGetERP(_id);
            }
            set {
                // Per the property docs, ERP is meant to be between 0 and 1. The setter does not
                // enforce this.
                NativeMethods.dWorldSetERP(_id, value);
            }
        }

        /// <summary>
        /// Perform a simulation step.
        /// </summary>
        /// <param name="stepSize">Positive step size.</param>
        public unsafe void Step(float stepSize) {
            // The step size must be positive.
            NativeMethods.dWorldStep(_id, stepSize);
        }

        /// <summary>
        /// Quickstep based perform a simulation step (several iterations + 
        /// bounce elimination
        /// </summary>
        /// <param name="stepSize">Positive step size.</param>
        public unsafe void QuickStep(float stepSize) {
            // This is the iterative solver. It trades accuracy for speed compared with Step.
            NativeMethods.dWorldQuickStep(_id, stepSize);
        }

        /// <summary>
        /// Close the ODE library.
        /// </summary>
        public void CloseOde() {
            // This shuts down the whole library, not just this world. Other worlds must not be
            // used afterwards.
            NativeMethods.dCloseODE();
        }


        /// <summary>
        /// Mimics dInfinity
        /// </summary>
        public static float Infinity { get { return float.MaxValue; } }

        /// <summary>
        /// Perform a simulation step with the StepFast1 method.
        /// </summary>
        /// <param name="stepSize">Positive step size.</param>
        /// <param name="maxIterations">Count of iterations</param>
        public unsafe void StepFast1(float stepSize,
            int maxIterations)
        {
            // maxIterations bounds the work done per step.
            NativeMethods.dWorldStepFast1(_id, stepSize, maxIterations);
        }

        /// <summary>
        /// Get or set the auto-enable depth used by StepFast1.
        /// </summary>
        public unsafe int AutoEnableDepthSF1
        {
            get { return NativeMethods.dWorldGetAutoEnableDepthSF1(_id); }
            set { NativeMethods.dWorldSetAutoEnableDepthSF1(_id, value); } 
        }

        internal unsafe dxWorld* Id {
            get {
                return _id;
            }
        }

        /// <summary>
        /// Destroy the world.
        /// </summary>
        public void Dispose() {
            // The finalizer is suppressed before the native object is destroyed, so it cannot
            // destroy it a second time.
            GC.SuppressFinalize(this);
            DestroyOdeObject();
        }
    } // End of World class.

    /// <summary>
    /// Constraint force feedback struct.
    /// </summary>
    public struct JointFeedback {
        /// <summary>
        /// Force applied to body 1.
        /// </summary>
        public Vector3 f1;

        /// <summary>
        /// Torque applied to body 1.
        /// </summary>
        public Vector3 t1;

        /// <summary>
        /// Force applied to body 2.
        /// </summary>
        public Vector3 f2;

        /// <summary>
        /// Torque applied to body 2.
        /// </summary>
        public Vector3 t2;
    }

    /// <summary>
    /// A container for joints.
    /// </summary>
    /// <remarks>Joint groups are useful for contact joint groups, which represent contact
    /// between the bodies in a world during a simulation step. You can create a joint group,
    /// add joints, and then empty or dispose of the joint group.</remarks>
    public partial class JointGroup : IDisposable
    {
        private unsafe dxJointGroup* _id;

        /// <summary>
        /// Create a new JointGroup.
        /// </summary>
        /// <remarks>Joint groups are useful for contact joint groups, which represent contact
        /// between the bodies in a world during a simulation step. You can create a joint group,
        /// add joints, and then empty or dispose of the joint group.</remarks>
        public unsafe JointGroup()
        {
            // The argument is the group's size hint. Zero is passed, as is usual with ODE.
            _id = NativeMethods.dJointGroupCreate(0);
        }

        /// <summary>
        /// Destroy every joint in a joint group.
        /// </summary>
        public unsafe void Empty()
        {
            // This destroys the joints but keeps the group. It is typically called after each step
            // so that contact joints do not pile up.
            NativeMethods.dJointGroupEmpty(_id);
        }

        internal unsafe dxJointGroup* Id {
            get {
                return _id;
            }
        }

        /// <summary>
        /// Destroy the joint group.
        /// </summary>
        public void Dispose() {
            // This uses the same order as World.Dispose: suppress finalization, then destroy the
            // native group.
            GC.SuppressFinalize(this);
            DestroyOdeObject();
        }
    } // End of JointGroup

    /// <summary>
    /// A three-degree-of-freedom orientation motor.
    /// </summary>
    public class AngularMotor : Joint
    {
        /// <summary>
        /// The angular motor's mode.
        /// </summary>
        public unsafe AngularMotorMode Mode
        {
            get {
                // Any native mode other than user is reported as Euler. Callers only ever see
                // these two values.
                return (AngularMotorMode)(NativeMethods.dJointGetAMotorMode(Id) != (int)AngularMotorMode.MotorUser ? (int)AngularMotorMode.MotorEuler : (int)AngularMotorMode.MotorUser);
            }
            set {
                // Any value other than MotorUser is stored as Euler. Other enum members therefore
                // collapse to Euler when written.
                NativeMethods.dJointSetAMotorMode(Id, (value != AngularMotorMode.MotorUser ? (int)AngularMotorMode.MotorEuler : (int)AngularMotorMode.MotorUser));
            }
        }

        /// <summary>
        /// The angular motor's axis count.
        /// </summary>
        public unsafe int AxisCount
        {
            get {
                return NativeMethods.dJointGetAMotorNumAxes(Id);
            }
            set {
                NativeMethods.dJointSetAMotorNumAxes(Id, value);
            }
        }

        /// <summary>
        /// Set an axis.
        /// </summary>
        /// <param name="axisNumber">A 1-indexed number that identifies an axis.</param>
        /// <param name="rel">The axis' relative orientation.</param>
        /// <param name="axis">The axis.</param>
        public unsafe void SetAxis(int axisNumber, AngularMotorRelativeOrientation rel,
                                   Vector3 axis) {
            // The axis is passed as three separate components. The int cast of rel must match the
            // native numbering used by the getter above.
            NativeMethods.dJointSetAMotorAxis(Id, axisNumber, (int)rel, axis.X, axis.Y, axis.Z);
        }

        /// <summary>
        /// Get an axis' relative orientation.
        /// </summary>
        /// <param name="axisNumber">A 1-indexed number that identifies an axis.</param>
        /// <returns>The axis' relative orientation.</returns>
        public unsafe AngularMotorRelativeOrientation GetAxisRelativeOrientation(int axisNumber) {
            // Native values 0, 1 and 2 map to global, first body and second body, in that order.
            int rel = NativeMethods.dJointGetAMotorAxisRel(Id, axisNumber);
            switch (rel) {
                case 0:
                    return AngularMotorRelativeOrientation.Global;
                case 1:
                    return AngularMotorRelativeOrientation.FirstBody;
                case 2:
                    return AngularMotorRelativeOrientation.SecondBody;
            }

            // DEBUG is defined at the top of this file, so this assert is active. An unknown value
            // fails here, then falls back to Global.
            Debug.Assert(false, "Unknown relative orientation value");
            return AngularMotorRelativeOrientation.Global;
        }

        /// <summary>
        /// Place the two bodies in a specified relative orientation.
        /// </summary>
        /// <param name="axisNumber">A 1-indexed number that identifies an axis.</param>
        /// <param name="angle">The relative angle in radians.</param>
        public unsafe void SetAngle(int axisNumber, float angle) {
            NativeMethods.dJointSetAMotorAngle(Id, axisNumber, angle);
        }

        /// <summary>
        /// Get an axis' angle.
        /// </summary>
        /// <param name="axisNumber">A 1-indexed number that identifies an axis.</param>
        public unsafe float GetAngle(int axisNumber) {
            return NativeMethods.dJointGetAMotorAngle(Id, axisNumber);
        }

        /// <summary>
        /// Get the angular velocity of an axis.
        /// </summary>
        /// <param name="axisNumber">A 1-indexed number that identifies an axis.</param>
        /// <returns>The angular velocity.</returns>
        public unsafe float GetAngleRate(int axisNumber) {
            return NativeMethods.dJointGetAMotorAngleRate(Id, axisNumber);
        }

        /// <summary>
        /// Gets a parameter by JointParam enumeration.
        /// </summary>
        /// <param name="param">A JointParam enumeration value</param>
        public unsafe float GetParam(JointParam param) {
            return NativeMethods.dJointGetAMotorParam(Id, (int)param);
        }

        /// <summary>
        /// Sets a parameter by JointParam enumeration.
        /// </summary>
        /// <param name="param">A JointParam enumeration value.</param>
        /// <param name="value">The value to set.</param>
        public unsafe void SetParam(JointParam param, float value) {
            NativeMethods.dJointSetAMotorParam(Id, (int)param, value);
        }
    } // End of AngularMotor class

    /// <summary>
    /// A ball-and-socket joint.
    /// </summary>
    public class BallAndSocketJoint : Joint
    {
        /// <summary>
        /// Set the joint anchors (the location where the two bodies are
        /// connected).
        /// </summary>
        /// <remarks>The anchor point is considered to be a point on each body that is
        /// initially coincident, and this function will align those points without
        /// causing a correction force to act on the bodies.
        /// </remarks>
        public unsafe Vector3 Anchor {
            set {
                // This property is write-only. The value is passed as three components in world
                // coordinates.
                NativeMethods.dJointSetBallAnchor(Id, value.X, value.Y, value.Z);
            }
        }
    } // End of BallAndSocketJoint class

    /// <remarks>Contains the physical properties of a geom when it is part of
    /// material, of which there are up to two
    /// at a contact point.</remarks>
    public class SurfaceParameters
    {
        /// <remarks>Must always be defined, are used to select between different contact model
        /// algorithms to apply for a contact point.
        /// </remarks>
        public SurfaceMode mode = new SurfaceMode();
        /// <remarks>Coulomb friction coefficient, must be non-negative.</remarks>
        public float mu = 0f;
        /// <remarks>secondary Coulomb friction coefficient, only meaningful
        /// with dContactMu2
        /// </remarks>
        public float mu2 = 0f;
        /// <remarks>The bounce fraction</remarks>
        public float bounce = 0f;
        /// <remarks>The velocity threshold, normal velocities of magnitude less than bounce_vel
        /// are not considered to be a bounce.
        /// </remarks>
        public float bounce_vel = 0f;
        /// <remarks>Error Reduction Parameter(s).</remarks>
        public float soft_erp = 0f;
        /// <remarks>Constraint Force Mixing parameter(s).</remarks>
        public float soft_cfm = 0f;
        /// <remarks>the "motion" parameters cause the object to move in the primary
        /// contact direction, along the frictional surface plane.
        /// </remarks>
        public float motion1 = 0f;
        /// <remarks>secondary "motion" parameters which apply in the second friction direction
        /// </remarks>
        public float motion2 = 0f;
        /// <remarks>"slip" factor for the primary friction direction.
        /// </remarks>
        public float slip1 = 0f; // Nonnegative
        /// <remarks>slip factor for the secondary friction direction.
        /// </remarks>
        public float slip2 = 0f; // Nonnegative
    } // End of SurfaceParameters class

    /// <remarks>A Material has Surface parameters, which are interpreted by ODE to 
    /// determine the contact behavior between geoms.</remarks>
    public class Material
    {
        /// <summary>
        /// The Surface parameters.
        /// </summary>
        public SurfaceParameters Surface =
            new SurfaceParameters();

        /// <summary>
        /// These are static, so one World and one contact group are shared by every material user
        /// in the process.
        /// </summary>
        internal static World World;

        internal static JointGroup ContactGroup;

        /// <summary>
        /// Returns a Material with the default Surface parameters.
        /// </summary>
        public static Material Default {
            get {
                // All three lazy getters compare against null. Setting Default to null makes the
                // next read rebuild the built-in default.
                if (_default == null)
                    InitDefault();
                return _default;
            }
            set {
                _default = value;
            }
        }

        /// <summary>
        /// Returns a Material with no friction or bouncyness.
        /// </summary>
        public static Material NoCollision {
            get {
                if (_noCollision == null)
                    InitNoCollision();
                return _noCollision;
            }
        }

        /// <summary>
        /// Returns a Material that defers to another Material's Surface parameters,
        /// or the default if both geom's use this one.
        /// </summary>
        public static Material NotFussy {
            get {
                if (_notFussy == null)
                    InitNotFussy();
                return _notFussy;
            }
        }

        /// <summary>
        /// Mixes two Surfaces (primarily for internal use)).
        /// </summary>
        public static SurfaceParameters GetCombinedSurface(Material m1, Material m2) {
            SurfaceParameters result = new SurfaceParameters();
            SurfaceParameters s1, s2;
            Material mFussier;
            Material mLessFussy;

            // A null material on either side is treated as Default. This means a geom without a
            // material still gets a surface.
            if (m1 == null)
                mLessFussy = Default;
            else
                mLessFussy = m1;
            if (m2 == null)
                mFussier = Default;
            else
                mFussier = m2;

            // NotFussy defers to the other side. When both sides are NotFussy, the Default surface
            // is used.
            if (mLessFussy == NotFussy && mFussier == NotFussy)
                return Material.Default.Surface;
            // In the deferring cases the other material's own Surface object is returned, not a
            // copy. Changing the result changes that material.
            if (mLessFussy == NotFussy)
                return mFussier.Surface;
            if (mFussier == NotFussy)
                return mLessFussy.Surface;
            s1 = mLessFussy.Surface;
            s2 = mFussier.Surface;
            // Mode flags are ORed, so a contact uses every model that either side asks for. For
            // example, Bounce on one side and nothing on the other gives Bounce.
            result.mode = s2.mode | s1.mode; 
            // Each numeric field is the plain mean, computed in double and narrowed back to float.
            // For example, mu 100 and 0 give 50, and bounce 0.1 and 0.1 give 0.1.
            result.bounce = (float)(((double)s2.bounce + s1.bounce) * 0.5);
            result.bounce_vel = (float)(((double)s2.bounce_vel + s1.bounce_vel) * 0.5);
            result.motion1 = (float)(((double)s2.motion1 + s1.motion1) * 0.5);
            result.motion2 = (float)(((double)s2.motion2 + s1.motion2) * 0.5);
            result.mu = (float)(((double)s2.mu + s1.mu) * 0.5);
            result.mu2 = (float)(((double)s2.mu2 + s1.mu2) * 0.5);
            result.slip1 = (float)(((double)s2.slip1 + s1.slip1) * 0.5);
            result.slip2 = (float)(((double)s2.slip2 + s1.slip2) * 0.5);
            result.soft_cfm = (float)(((double)s2.soft_cfm + s1.soft_cfm) * 0.5);
            result.soft_erp = (float)(((double)s2.soft_erp + s1.soft_erp) * 0.5);
            return result;
        }

        /// <summary>
        /// Default is built on first use. It enables bouncing with friction 100, bounce 0.1 and
        /// bounce threshold 0.1. Every other field stays zero.
        /// </summary>
        private static void InitDefault() {
            _default = new Material();
            _default.Surface.mode = SurfaceMode.Bounce;
            // s refers to the same Surface object, so writes through it change the Default
            // material.
            var s = _default.Surface;
            s.mu = 100f;
            s.bounce = 0.1f;
            s.bounce_vel = 0.1f;
        }

        private static void InitNoCollision() {
            // NoCollision keeps every field at zero and the mode at the default SurfaceMode value.
            _noCollision = new Material();
        }

        private static void InitNotFussy() {
            // NotFussy carries no parameters of its own. It is recognised only by reference in
            // GetCombinedSurface.
            _notFussy = new Material();
        }

        private static Material _default;
        private static Material _noCollision;
        private static Material _notFussy;
    } // End of Material class

    /// <summary>
    /// EventArgs for Geom.Collided and Space collision events.
    /// </summary>
    public class GeomCollisionEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// The first, but not necessarily the primary, geom in the collision.
        /// </summary>
        public Geom Geom1;

        /// <summary>
        /// The second geom in the collision.
        /// </summary>
        public Geom Geom2;

        /// <remarks>
        /// A class that inherits "Geom".
        /// </remarks>
        public GeomCollisionEventArgs(Geom geom1,
                                      Geom geom2) {
            // Geom1 is not guaranteed to be the primary geom of the pair.
            Geom1 = geom1;
            Geom2 = geom2;
        }
    } // End of GeomCollisionEventArgs class

    /// <summary>
    /// A collection of geoms, automatically synchronized with a Body.
    /// </summary>
    public class BodyGeoms : CollectionBase
    {
        /// <summary>
        /// Indexer.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Geom")]
        public Geom this[int index] {
            set {
                List[index] = value;
            }
            get {
                return (Geom)List[index];
            }
        }

        /// <summary>
        /// Add a geom to this body (i.e. the geom will be transformed to fit over the body).
        /// </summary>
        /// <remarks>
        /// If the geom was already added to another body, it will be removed from that body before
        /// being added to this one.
        /// </remarks>
        public void Add(Geom geom) {
            // Remove the geom from any other body.
            if (geom.Body != null)
                geom.Body.Geoms.Remove(geom);
            // SetBody runs before the list is updated. The geom is attached natively before it
            // becomes visible in the collection.
            geom.SetBody(_body);
            List.Add(geom);
        }

        /// <summary>
        /// Remove the specified geom from this body collection.
        /// </summary>
        /// <param name="geom">the geom to remove</param>
        public void Remove(Geom geom) {
            // The geom is detached natively first, then removed from the list.
            geom.SetBody(null);
            List.Remove(geom);
        }


        /// <summary>
        /// Dispose all the geoms in this body.
        /// </summary>
        public void DisposeGeoms() {
            // This walks backwards because disposing a geom may remove it from this collection. A
            // forward index would skip entries.
            for (int i = Count - 1; i >= 0; i--) {
                this[i].Dispose();
            }
        }

        /// <summary>
        /// The owning body is attached to every geom added through this collection.
        /// </summary>
        internal BodyGeoms(Body body) {
            _body = body;
        }

        /// <summary>
        /// Here _body stays null, so Add passes null to SetBody.
        /// </summary>
        internal BodyGeoms() {
        }

        private Body _body;
    } // End of BodyGeoms class

    /// <summary>
    /// A contained of geoms who are able to detect which geoms contained in the space are colliding.
    /// </summary>
    public abstract class Space : Geom
    {
        /// <summary>
        /// If true, geoms contained in the space will be recursively disposed when the space is disposed.
        /// </summary>
        public bool AutoDisposeGeoms {
            // The bool is marshalled as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return _disposeGeoms;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set {
                _disposeGeoms = value;
            }
        }

        internal unsafe dxSpace* Id {
            get {
                return _id;
            }
        }

        // Init the space - protected.
        protected unsafe void Init(dxSpace* id) {
            // Derived spaces must call this with the created native space before any other member
            // is used.
            _id = id;
        }

        /// <summary>
        /// Add the specified geom to this space.
        /// </summary>
        /// <remarks>
        /// Manual manipulation of the space uses dSpaceAdd/dSpaceRemove
        /// </remarks>
        public unsafe void AddGeom(Geom geom) {
            // This adds the geom natively only. The managed side keeps no separate list.
            NativeMethods.dSpaceAdd(_id, geom.Id);
        }

        /// <summary>
        /// Remove the specified geom from this space.
        /// </summary>
        /// <remarks>
        /// Manual manipulation of the space uses dSpaceAdd/dSpaceRemove
        /// </remarks>
        public unsafe void RemoveGeom(Geom geom) {
            NativeMethods.dSpaceRemove(_id, geom.Id);
        }

        /// <summary>
        /// Determines if this space contains the specified geom.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ContainsGeom(Geom geom) {
            // Any nonzero native result counts as contained.
            return NativeMethods.dSpaceQuery(_id, geom.Id) != 0;
        }

        /// <summary>
        /// Returns the number of geoms that this space contains.
        /// </summary>
        public unsafe int GeomCount {
            get {
                return NativeMethods.dSpaceGetNumGeoms(_id);
            }
        }

        /// <summary>
        /// Returns the geom contained in this space at the specified index.
        /// </summary>
        public unsafe Geom GetGeom(int index) {
            // The native geom pointer is mapped back to its managed wrapper through GeomStore.
            return GeomStore.GeomFromId(NativeMethods.dSpaceGetGeom(_id, index));
        }

        protected Space() {
            // If anything in the constructor throws, the partly built object is disposed instead
            // of leaking.
            bool success = false;
            try {
                // Geoms are disposed together with the space unless the caller turns this off.
                _disposeGeoms = true;
                success = true;
            } finally {
                if (!success) Dispose();
            }
        }

        // Override Dispose.
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (!_disposed) {
                if (disposing && _disposeGeoms) {
                    // This walks backwards for the same reason: disposing a contained geom can
                    // remove it from the space and shift the indices. It runs only when called
                    // through Dispose, never from the finalizer.
                    for (int i = GeomCount - 1; i >= 0; i--) GetGeom(i).Dispose();
                }

                // Contained geoms are disposed before the base class destroys the space itself.
                base.Dispose(disposing);
            }
            // After the first call this flag makes later Dispose calls do nothing.
            _disposed = true;
        }

        protected override unsafe void DestroyOdeObject() {
            // Contained geoms are handled in Dispose before this native destroy runs.
            NativeMethods.dSpaceDestroy(_id);
        }

        internal unsafe delegate int CollideHandler(
            dxSpace* data, dxGeom* o1,
            dxGeom* o2);

        /// <summary>
        /// This is held in a static field so that the delegate stays reachable while native code
        /// may still call it.
        /// </summary>
        internal static CollideHandler CollideCallBack;

        private unsafe dxSpace* _id;
        private bool _disposeGeoms;
        private bool _disposed;
    } // End of Space class
} // End of Ode namespace
