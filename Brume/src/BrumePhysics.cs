/*
 * Wraps an ODE world and an ODE space for bodies and collision shapes. BrumePhysics owns the
 * world: bodies are created in it, MoveObject copies a body's Position and the rows of its
 * Rotation onto an object's Pos, Right, Up and Dir, and Destroy disposes it. A BrumePhysicsObject
 * registers the geoms of the shapes it is given with its ODE body and removes them again as a
 * group. BrumeCollisions moves the shapes of an object and collects objects to roll back. The
 * remaining types hold shape sizes or mesh data, and particle interfaces and data.
 */
using System.Collections.Generic;

namespace Brume
{
    /// <summary>
    /// The physics world (an ODE world). Bodies keep the pose they were given; no step is
    /// simulated (nothing in the suite turns physics on).
    /// </summary>
    public class BrumePhysics
    {
        private readonly Brume brume;
        /// <summary>
        /// Every BrumePhysicsObject builds its ODE body in this world, so bodies must be made
        /// before Destroy disposes it.
        /// </summary>
        public Ode.World OdeWorld = new Ode.World();

        public BrumePhysics(Brume brume)
        {
            this.brume = brume;
        }

        public void Move(float fElapsedTime)
        {
        }

        /// <summary>Puts the object where its body is.</summary>
        public void MoveObject(BrumeObject obj)
        {
            BrumePhysicsObject body = obj.PhysicsBody;
            // Pos takes the Position field stored on the physics object.
            obj.Pos = body.Position;
            // Row 1 of Rotation becomes Right, row 2 Up and row 3 Dir. With the default identity
            // Rotation these are the unit X, Y and Z axes.
            obj.Right = new BrumeVector(body.Rotation.M11, body.Rotation.M12, body.Rotation.M13);
            obj.Up = new BrumeVector(body.Rotation.M21, body.Rotation.M22, body.Rotation.M23);
            obj.Dir = new BrumeVector(body.Rotation.M31, body.Rotation.M32, body.Rotation.M33);
        }

        public void Destroy()
        {
            // Disposes the world the bodies were created in.
            OdeWorld.Dispose();
        }
    }

    public class BrumePhysicsSurface
    {
    }

    public class BrumePhysicsObject
    {
        public Ode.Body OdeBody;
        public BrumeVector Position;
        /// <summary>
        /// Identity by default, so an object placed from an unrotated body keeps the world axes.
        /// </summary>
        public BrumeMatrix Rotation = BrumeMatrix.Identity;
        /// <summary>
        /// Shapes added through AddCollisionShapes, kept so RemoveCollisionShapes can take their
        /// geoms off the body again.
        /// </summary>
        private readonly List<BrumeCollisionShape> shapes = new List<BrumeCollisionShape>();

        /// <summary>
        /// The brume argument is not stored; only the physics world is used, to create the ODE
        /// body.
        /// </summary>
        public BrumePhysicsObject(Brume brume, BrumePhysics physics)
        {
            OdeBody = new Ode.Body(physics.OdeWorld);
        }

        /// <summary>The shapes follow the body.</summary>
        public void AddCollisionShapes(List<BrumeCollisionShape> list)
        {
            // A null list adds nothing. A shape without a geom is still listed but adds nothing to
            // the body, and adding the same shape twice lists it twice.
            if (list == null) return;
            foreach (BrumeCollisionShape shape in list)
            {
                shapes.Add(shape);
                if (shape.CollisionShape != null) OdeBody.Geoms.Add(shape.CollisionShape);
            }
        }

        public void RemoveCollisionShapes()
        {
            // Removes only the geoms of listed shapes; geoms added to OdeBody.Geoms by other means
            // stay.
            foreach (BrumeCollisionShape shape in shapes)
            {
                if (shape.CollisionShape != null) OdeBody.Geoms.Remove(shape.CollisionShape);
            }
            shapes.Clear();
        }
    }

    public class BrumePhysicsBox : BrumePhysicsObject
    {
        public BrumePhysicsBox(Brume brume, BrumePhysics physics, float lx, float ly, float lz) : base(brume, physics) { }
    }

    public class BrumePhysicsSphere : BrumePhysicsObject
    {
        public BrumePhysicsSphere(Brume brume, BrumePhysics physics, float radius) : base(brume, physics) { }
    }

    public class BrumePhysicsCylinder : BrumePhysicsObject
    {
        public BrumePhysicsCylinder(Brume brume, BrumePhysics physics, float radius, float height) : base(brume, physics) { }
    }

    /// <summary>The collision space (an ODE space that tests every pair).</summary>
    public class BrumeCollisionSpace : Ode.SimpleSpace
    {
    }

    /// <summary>
    /// Collision shapes follow their objects; no contacts are computed (nothing in the suite turns
    /// collisions on).
    /// </summary>
    public class BrumeCollisions
    {
        private readonly Brume brume;
        public BrumeCollisionSpace CollisionSpace = new BrumeCollisionSpace();
        /// <summary>
        /// Holds each object at most once, as List.Contains judges equality; nothing in this class
        /// removes entries.
        /// </summary>
        public readonly List<BrumeObject> ObjectsToRollback = new List<BrumeObject>();

        public BrumeCollisions(Brume brume)
        {
            this.brume = brume;
        }

        public void MoveShapes(BrumeObject obj)
        {
            // Shapes without an ODE geom are skipped; the others call MoveAsSource.
            foreach (BrumeCollisionShape shape in obj.GetCollisionShapes())
            {
                if (shape.CollisionShape != null) shape.MoveAsSource();
            }
        }

        /// <summary>The object went back to its last pose: its shapes must follow.</summary>
        public void AddShapesToRollback(BrumeObject obj)
        {
            if (!ObjectsToRollback.Contains(obj)) ObjectsToRollback.Add(obj);
        }
    }

    // Shapes that ODE would hold as sphere, cylinder and triangle-mesh geoms: only the box geom is
    // in the wrapper, so these keep their sizes without a geom.
    public class BrumeCollisionSphere : BrumeCollisionShape
    {
        public float Radius;

        public BrumeCollisionSphere(BrumeCollisionSpace space, float radius, BrumeObject obj) : base(space, obj)
        {
            Radius = radius;
        }
    }

    public class BrumeCollisionCylinder : BrumeCollisionShape
    {
        public float Radius, Height;

        public BrumeCollisionCylinder(BrumeCollisionSpace space, float radius, float height, BrumeObject obj) : base(space, obj)
        {
            Radius = radius;
            Height = height;
        }
    }

    public class BrumeCollisionTriMesh : BrumeCollisionShape
    {
        public BrumeVertex_PosNormTex1[] Vertices;
        public short[] Indexes;

        /// <summary>
        /// The geometryMesh argument is not read; the shape starts with empty vertex and index
        /// arrays.
        /// </summary>
        public BrumeCollisionTriMesh(BrumeCollisionSpace space, object geometryMesh, BrumeObject obj) : base(space, obj)
        {
            Vertices = new BrumeVertex_PosNormTex1[0];
            Indexes = new short[0];
        }

        public BrumeCollisionTriMesh(BrumeCollisionSpace space, BrumeVertex_PosNormTex1[] vertices, short[] indexes, BrumeObject obj) : base(space, obj)
        {
            // The arrays are kept by reference, so later changes made by the caller show through.
            Vertices = vertices;
            Indexes = indexes;
        }
    }

    public interface BrumeIParticleProcessor
    {
        void Initialize(BrumeParticle particle);
        void Process(BrumeParticle particle, float deltaTime);
        BrumeEParticleProcessorState CheckState(float particleNormalizedTime, BrumeEParticleProcessorState lastState);
    }

    public interface BrumeIParticleEmitter
    {
        BrumeVector Center { get; }
    }

    public class BrumeParticle
    {
        public BrumeVector Position;
        public BrumeVector Direction;
        public float Speed, Acceleration, LifeTime, CurrentLifeTime;
    }

    public class BrumeParticleProcessorTimer
    {
        public bool AlwaysActive;
        public float StartAt, EndAt;

        /// <summary>
        /// One shared instance with public mutable fields, so changing AlwaysActive, StartAt or
        /// EndAt on it changes it for every holder.
        /// </summary>
        public static readonly BrumeParticleProcessorTimer AlwaysActiveTimer = new BrumeParticleProcessorTimer { AlwaysActive = true };
    }
}
