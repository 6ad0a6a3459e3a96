// Stands in for the native ODE library (ode.dll / libode) that the managed Ode wrapper calls: its
// handle structs and the functions the wrapper uses. Plain: worlds, bodies, geoms, spaces and
// joints keep the values set on them; no simulation or collision is computed (Quiz Show adds no physics objects).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Ode
{
    public struct dxVector4 { public float X, Y, Z, W; }

    /// <summary>ODE's 3x4 row-major rotation (each row padded to four floats).</summary>
    public struct dxMatrix3 { public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34; }

    public struct dMass { public float Mass; public dxVector4 C; public dxMatrix3 I; }

    public struct dxWorld { public dxVector4 Gravity; public float CFM, ERP; public int AutoEnableDepth; }

    public struct dxBody { public int Enabled; }

    public unsafe struct dxGeom { public dxVector4 Position; public dxMatrix3 Rotation; public int Enabled; public dxBody* Body; public dxVector4 Lengths; }

    public struct dxSpace { public int Id; }

    public unsafe struct dxJoint { public int Mode, NumAxes; public fixed int AxisRel[3]; public fixed float Angle[3]; public fixed float Param[16]; public dxVector4 Anchor; }

    public struct dxJointGroup { public int Count; }

    public struct dxTriMeshData { public int Id; }

    public static unsafe class NativeMethods
    {
        private static readonly Dictionary<IntPtr, List<IntPtr>> spaces = new Dictionary<IntPtr, List<IntPtr>>();

        private static T* Alloc<T>() where T : unmanaged
        {
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
            *p = default(T);
            return p;
        }

        private static void Free(void* p) { if (p != null) Marshal.FreeHGlobal((IntPtr)p); }

        private static dxMatrix3 IdentityRotation() { return new dxMatrix3 { M11 = 1, M22 = 1, M33 = 1 }; }

        // World
        public static dxWorld* dWorldCreate() { dxWorld* w = Alloc<dxWorld>(); w->ERP = 0.2f; w->CFM = 1e-5f; return w; }
        public static void dWorldDestroy(dxWorld* w) { Free(w); }
        public static void dWorldSetGravity(dxWorld* w, float x, float y, float z) { w->Gravity = new dxVector4 { X = x, Y = y, Z = z }; }
        public static float dWorldGetCFM(dxWorld* w) { return w->CFM; }
        public static void dWorldSetCFM(dxWorld* w, float cfm) { w->CFM = cfm; }
        public static float dWorldGetERP(dxWorld* w) { return w->ERP; }
        public static void dWorldSetERP(dxWorld* w, float erp) { w->ERP = erp; }
        /// <summary>
        /// Does nothing here, whereas ODE advances every body in the world by stepSize; the quick
        /// and fast steps below are empty too.
        /// </summary>
        public static void dWorldStep(dxWorld* w, float stepSize) { }
        public static void dWorldQuickStep(dxWorld* w, float stepSize) { }
        public static void dWorldStepFast1(dxWorld* w, float stepSize, int maxIterations) { }
        public static int dWorldGetAutoEnableDepthSF1(dxWorld* w) { return w->AutoEnableDepth; }
        public static void dWorldSetAutoEnableDepthSF1(dxWorld* w, int depth) { w->AutoEnableDepth = depth; }
        public static void dCloseODE() { }

        // Bodies
        public static dxBody* dBodyCreate(dxWorld* w) { dxBody* b = Alloc<dxBody>(); b->Enabled = 1; return b; }
        public static void dBodyDestroy(dxBody* b) { Free(b); }
        public static void dBodyEnable(dxBody* b) { b->Enabled = 1; }
        public static void dBodyDisable(dxBody* b) { b->Enabled = 0; }
        public static int dBodyIsEnabled(dxBody* b) { return b->Enabled; }

        // Mass
        public static void dMassSetZero(dMass* m) { *m = default(dMass); }
        public static void dMassSetParameters(dMass* m, float mass, float cgx, float cgy, float cgz, float I11, float I22, float I33, float I12, float I13, float I23)
        {
            m->Mass = mass;
            m->C = new dxVector4 { X = cgx, Y = cgy, Z = cgz };
            m->I = new dxMatrix3 { M11 = I11, M12 = I12, M13 = I13, M21 = I12, M22 = I22, M23 = I23, M31 = I13, M32 = I23, M33 = I33 };
        }
        public static void dMassSetSphere(dMass* m, float density, float radius) { dMassSetSphereTotal(m, density * 4f / 3f * (float)Math.PI * radius * radius * radius, radius); }
        public static void dMassSetSphereTotal(dMass* m, float total, float radius) { float i = 0.4f * total * radius * radius; dMassSetParameters(m, total, 0, 0, 0, i, i, i, 0, 0, 0); }
        public static void dMassSetBox(dMass* m, float density, float lx, float ly, float lz) { dMassSetBoxTotal(m, density * lx * ly * lz, lx, ly, lz); }
        public static void dMassSetBoxTotal(dMass* m, float total, float lx, float ly, float lz)
        {
            dMassSetParameters(m, total, 0, 0, 0, total / 12 * (ly * ly + lz * lz), total / 12 * (lx * lx + lz * lz), total / 12 * (lx * lx + ly * ly), 0, 0, 0);
        }
        public static void dMassSetCylinder(dMass* m, float density, int direction, float radius, float length) { dMassSetCylinderTotal(m, density * (float)Math.PI * radius * radius * length, direction, radius, length); }
        /// <summary>
        /// Inertia stays zero and direction is ignored here and in dMassSetCapsuleTotal, whereas
        /// ODE computes the inertia tensor.
        /// </summary>
        public static void dMassSetCylinderTotal(dMass* m, float total, int direction, float radius, float length) { dMassSetParameters(m, total, 0, 0, 0, 0, 0, 0, 0, 0, 0); }
        public static void dMassSetCapsule(dMass* m, float density, int direction, float radius, float length)
        {
            dMassSetCapsuleTotal(m, density * (float)Math.PI * radius * radius * (length + 4f / 3f * radius), direction, radius, length);
        }
        public static void dMassSetCapsuleTotal(dMass* m, float total, int direction, float radius, float length) { dMassSetParameters(m, total, 0, 0, 0, 0, 0, 0, 0, 0, 0); }
        public static void dMassAdjust(dMass* m, float newMass)
        {
            float s = m->Mass == 0 ? 0 : newMass / m->Mass;
            m->Mass = newMass;
            m->I.M11 *= s; m->I.M12 *= s; m->I.M13 *= s; m->I.M21 *= s; m->I.M22 *= s; m->I.M23 *= s; m->I.M31 *= s; m->I.M32 *= s; m->I.M33 *= s;
        }
        /// <summary>
        /// Only the centre moves, whereas ODE also shifts the inertia tensor.
        /// </summary>
        public static void dMassTranslate(dMass* m, float x, float y, float z) { m->C.X += x; m->C.Y += y; m->C.Z += z; }
        public static void dMassRotate(dMass* m, float* rotation) { }
        /// <summary>
        /// Only mass and centre are combined, whereas ODE also adds the inertia tensors.
        /// </summary>
        public static void dMassAdd(dMass* a, dMass* b)
        {
            float total = a->Mass + b->Mass;
            if (total != 0)
            {
                a->C.X = (a->C.X * a->Mass + b->C.X * b->Mass) / total;
                a->C.Y = (a->C.Y * a->Mass + b->C.Y * b->Mass) / total;
                a->C.Z = (a->C.Z * a->Mass + b->C.Z * b->Mass) / total;
            }
            a->Mass = total;
        }

        // Joints
        public static dxJointGroup* dJointGroupCreate(int maxSize) { return Alloc<dxJointGroup>(); }
        /// <summary>
        /// Only the count resets, whereas ODE destroys every joint in the group.
        /// </summary>
        public static void dJointGroupEmpty(dxJointGroup* g) { g->Count = 0; }
        public static void dJointGroupDestroy(dxJointGroup* g) { Free(g); }
        public static void dJointDestroy(dxJoint* j) { Free(j); }
        public static int dJointGetAMotorMode(dxJoint* j) { return j->Mode; }
        public static void dJointSetAMotorMode(dxJoint* j, int mode) { j->Mode = mode; }
        public static int dJointGetAMotorNumAxes(dxJoint* j) { return j->NumAxes; }
        public static void dJointSetAMotorNumAxes(dxJoint* j, int num) { j->NumAxes = num; }
        public static void dJointSetAMotorAxis(dxJoint* j, int anum, int rel, float x, float y, float z) { j->AxisRel[anum % 3] = rel; }
        public static int dJointGetAMotorAxisRel(dxJoint* j, int anum) { return j->AxisRel[anum % 3]; }
        public static void dJointSetAMotorAngle(dxJoint* j, int anum, float angle) { j->Angle[anum % 3] = angle; }
        public static float dJointGetAMotorAngle(dxJoint* j, int anum) { return j->Angle[anum % 3]; }
        public static float dJointGetAMotorAngleRate(dxJoint* j, int anum) { return 0; }
        /// <summary>
        /// Masking with 15 folds ODE's per-axis parameter groups onto one slot, so all axes share
        /// values here.
        /// </summary>
        public static float dJointGetAMotorParam(dxJoint* j, int parameter) { return j->Param[parameter & 15]; }
        public static void dJointSetAMotorParam(dxJoint* j, int parameter, float value) { j->Param[parameter & 15] = value; }
        public static void dJointSetBallAnchor(dxJoint* j, float x, float y, float z) { j->Anchor = new dxVector4 { X = x, Y = y, Z = z }; }

        // Geoms and spaces
        public static dxSpace* dSimpleSpaceCreate(dxSpace* parent)
        {
            dxSpace* s = Alloc<dxSpace>();
            spaces[(IntPtr)s] = new List<IntPtr>();
            if (parent != null) dSpaceAdd(parent, (dxGeom*)s);
            return s;
        }
        /// <summary>
        /// ODE by default also destroys the geoms in the space, whereas here they stay allocated.
        /// </summary>
        public static void dSpaceDestroy(dxSpace* s) { spaces.Remove((IntPtr)s); Free(s); }
        public static void dSpaceAdd(dxSpace* s, dxGeom* g) { spaces[(IntPtr)s].Add((IntPtr)g); }
        public static void dSpaceRemove(dxSpace* s, dxGeom* g) { spaces[(IntPtr)s].Remove((IntPtr)g); }
        public static int dSpaceQuery(dxSpace* s, dxGeom* g) { return spaces[(IntPtr)s].Contains((IntPtr)g) ? 1 : 0; }
        public static int dSpaceGetNumGeoms(dxSpace* s) { return spaces[(IntPtr)s].Count; }
        public static dxGeom* dSpaceGetGeom(dxSpace* s, int i) { return (dxGeom*)spaces[(IntPtr)s][i]; }

        public static dxGeom* dCreateBox(dxSpace* s, float lx, float ly, float lz)
        {
            dxGeom* g = Alloc<dxGeom>();
            g->Rotation = IdentityRotation();
            g->Enabled = 1;
            g->Lengths = new dxVector4 { X = lx, Y = ly, Z = lz };
            if (s != null) dSpaceAdd(s, g);
            return g;
        }
        public static void dGeomDestroy(dxGeom* g)
        {
            foreach (List<IntPtr> geoms in spaces.Values) geoms.Remove((IntPtr)g);
            Free(g);
        }
        public static void dGeomSetBody(dxGeom* g, dxBody* b) { g->Body = b; }
        public static float* dGeomGetPosition(dxGeom* g) { return &g->Position.X; }
        public static void dGeomSetPosition(dxGeom* g, float x, float y, float z) { g->Position = new dxVector4 { X = x, Y = y, Z = z }; }
        public static float* dGeomGetRotation(dxGeom* g) { return &g->Rotation.M11; }
        public static void dGeomSetRotation(dxGeom* g, float* r) { g->Rotation = *(dxMatrix3*)r; }
        public static void dGeomEnable(dxGeom* g) { g->Enabled = 1; }
        public static void dGeomDisable(dxGeom* g) { g->Enabled = 0; }
        public static int dGeomIsEnabled(dxGeom* g) { return g->Enabled; }
    }
}
