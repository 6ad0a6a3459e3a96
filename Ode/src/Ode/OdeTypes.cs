using System;

namespace Ode
{
    public partial struct Vector3
    {
        public Vector3(float x, float y, float z) : this()
        {
            _data.X = x;
            _data.Y = y;
            _data.Z = z;
        }

        public float X { get { return _data.X; } set { _data.X = value; } }
        public float Y { get { return _data.Y; } set { _data.Y = value; } }
        public float Z { get { return _data.Z; } set { _data.Z = value; } }

        /// <summary>
        /// Writes the vector into ODE's native 4-float layout.
        /// </summary>
        internal unsafe void FilldVector3(float* v)
        {
            v[0] = _data.X;
            v[1] = _data.Y;
            v[2] = _data.Z;
            v[3] = 0f;
        }
    }

    public partial struct Matrix3
    {
        public float m11 { get { return _data.M11; } set { _data.M11 = value; } }
        public float m12 { get { return _data.M12; } set { _data.M12 = value; } }
        public float m13 { get { return _data.M13; } set { _data.M13 = value; } }
        public float m21 { get { return _data.M21; } set { _data.M21 = value; } }
        public float m22 { get { return _data.M22; } set { _data.M22 = value; } }
        public float m23 { get { return _data.M23; } set { _data.M23 = value; } }
        public float m31 { get { return _data.M31; } set { _data.M31 = value; } }
        public float m32 { get { return _data.M32; } set { _data.M32 = value; } }
        public float m33 { get { return _data.M33; } set { _data.M33 = value; } }

        internal unsafe void FromInternalOde(float* m)
        {
            _data = *(dxMatrix3*)m;
        }

        /// <summary>
        /// Pointer to the native 3x4 layout. It stays valid while this copy lives, which covers the
        /// native call it is handed to (the copy is the caller's by-value argument).
        /// </summary>
        internal unsafe float* TodMatrix3()
        {
            fixed (dxMatrix3* p = &_data)
            {
                return (float*)p;
            }
        }
    }

    public partial struct Quaternion
    {
        internal unsafe void FromInternalOde(float* q)
        {
            _data = *(dxVector4*)q;
        }
    }

    /// <summary>Contact models a surface asks for (ODE's dContact flags).</summary>
    [Flags]
    public enum SurfaceMode
    {
        Bounce = 0x004
    }

    /// <summary>Joint parameter numbers of ODE.</summary>
    public enum JointParam
    {
        LoStop = 0, HiStop, Vel, FMax, FudgeFactor, Bounce, CFM, StopERP, StopCFM, SuspensionERP, SuspensionCFM
    }

    public enum AngularMotorMode
    {
        MotorUser = 0,
        MotorEuler = 1
    }

    public enum AngularMotorRelativeOrientation
    {
        Global = 0,
        FirstBody = 1,
        SecondBody = 2
    }
}
