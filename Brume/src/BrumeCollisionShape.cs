/*
 * Wraps Ode geometry so engine objects can take part in collision tests. A shape belongs to a
 * collision space and may follow a source object: MoveAsSource copies that object's unscaled world
 * rotation and its translation onto the Ode geom, converting the matrix with DirectX2OdeMatrix.
 * The base class never creates a geom; BrumeCollisionBox builds one in its constructor.
 * BrumeCollisionContact only carries the depth, normal, position and pair of shapes of one
 * contact.
 */
namespace Brume
{
    /**
     * Useful data for the collision.
     **/
    public class BrumeCollisionContact
    {
        public float             Depth;
        public BrumeCollisionShape    Shape1;
        public BrumeCollisionShape    Shape2;
        public BrumeVector            Normal;
        public BrumeVector            Position;
    }

    /**
     * Basic class for collision shapes.
     **/
    public class BrumeCollisionShape
    {
        /// <summary>
        /// Stays null after the base constructor; a subclass or caller must assign it before
        /// EnableCollisions, DisableCollisions or MoveAsSource are used.
        /// </summary>
        private Ode.Geom collisionShape;
        public Ode.Geom CollisionShape
        {
            get { return collisionShape; }
            set { collisionShape = value; }
        }

        public BrumeObject SourceObject;
        public BrumeCollisionSpace CollisionSpace;

        private BrumePhysicsSurface sufacePhysics;
        public BrumePhysicsSurface SufacePhysics
        {
            get { return sufacePhysics; }
            set { sufacePhysics = value; }
        }

        // Generate collision data : physics need that
        public bool GenerateContactInfo;

        public BrumeCollisionShape(BrumeCollisionSpace space, BrumeObject sourceObject)
        {
            this.CollisionSpace = space;
            // Each shape starts with its own default surface description.
            sufacePhysics = new BrumePhysicsSurface();
            SourceObject = sourceObject;
        }

        /**
         * Useful function to enable collision events on this object
         **/
        public void EnableCollisions()
        {
            collisionShape.Enabled = true;
        }

        /**
         * Useful function to disable collision events on this object
         **/
        public void DisableCollisions()
        {
            collisionShape.Enabled = false;
        }

        public void MoveAsSource()
        {
            if (SourceObject != null)
            {
                // The unscaled matrix keeps scale out of the Ode rotation, while the position is
                // read from the translation row M41..M43 of the full world transformation.
                BrumeMatrix mat = SourceObject.GetWorldMatrixUnscaled();
                collisionShape.Rotation = DirectX2OdeMatrix(mat);
                collisionShape.Position = new Ode.Vector3(SourceObject.WorldTransformation.M41, SourceObject.WorldTransformation.M42, SourceObject.WorldTransformation.M43);
            }
        }

        /// <summary>
        /// Copies the upper-left 3x3 element by element with the same row and column indices; the
        /// fourth row and column, translation included, are dropped.
        /// </summary>
        public static Ode.Matrix3 DirectX2OdeMatrix(BrumeMatrix mat)
        {
            Ode.Matrix3 ode = new Ode.Matrix3();
            ode.m11 = mat.M11;
            ode.m12 = mat.M12;
            ode.m13 = mat.M13;

            ode.m21 = mat.M21;
            ode.m22 = mat.M22;
            ode.m23 = mat.M23;

            ode.m31 = mat.M31;
            ode.m32 = mat.M32;
            ode.m33 = mat.M33;

            return ode;
        }
    }

	/**
     * Collision box using basic primitives
     **/
    public class BrumeCollisionBox : BrumeCollisionShape
    {
        private BrumePhysicsObject bodyPhysics;
        public BrumePhysicsObject BodyPhysics
        {
            get { return bodyPhysics; }
            set { bodyPhysics = value; }
        }

        public BrumeCollisionBox(Brume brume, float lx, float ly, float lz, BrumeObject obj)
            : this(brume.CollisionWorld.CollisionSpace, lx, ly, lz, obj)
        { }

        public BrumeCollisionBox(BrumeCollisionSpace space, float lx, float ly, float lz, BrumeObject obj)
            : base (space, obj)
        {
            CollisionShape = new Ode.BoxGeom(space, lx, ly, lz);
            // Storing the wrapper in UserData lets code that receives only the Ode geom get back
            // to this shape.
            CollisionShape.UserData = this;
        }
    }
}
