using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.DirectX.Direct3D;
using Ode;

namespace Brume
{

    /// <summary>
    /// Scene node with a parent/child hierarchy, local axes, position and size. It also holds
    /// bounding volumes, collision shapes, an optional physics body and animation state.
    /// </summary>
    [DebuggerDisplay("{name}, visible={visibility}, parent={Parent}")]
    public class BrumeObject
    {
        /// <summary>
        /// Signal if the object was initialized
        /// </summary>
        public bool IsInitDone;

        /// <summary>
        /// Object visibility
        /// </summary>
        protected bool visibility;
        /// <summary>
        /// Force the visibility
        /// </summary>
        public bool ForcedVisibility;
        /// <summary>
        /// Forced visibility state
        /// </summary>
        public bool ForcedVisibilityState;

        /// <summary>
        /// Object name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected string name;

        /// <summary>
        /// Brume object
        /// </summary>
        public Brume brume;

        /// <summary>
        /// Direction vector
        /// </summary>
        public BrumeVector Dir;
        /// <summary>
        /// Up vector
        /// </summary>
        public BrumeVector Up;
        /// <summary>
        /// Right vector
        /// </summary>
        public BrumeVector Right;
        /// <summary>
        /// Position vector
        /// </summary>
        public BrumeVector Pos;
        /// <summary>
        /// Globals Size
        /// </summary>
        public bool HasGlobalSize;
        /// <summary>
        /// Size
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float size;
        /// <summary>
        /// X Size
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float xSize;
        /// <summary>
        /// Y Size
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float ySize;
        /// <summary>
        /// Z Size
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private float zSize;
        /// <summary>
        /// Last Local transformation
        /// </summary>
        public BrumeMatrix LastLocalTransformation;
        /// <summary>
        /// Local transformation
        /// </summary>
        public BrumeMatrix LocalTransformation;
        /// <summary>
        /// Last World transformation
        /// </summary>
        public BrumeMatrix LastWorldTransformation;
        /// <summary>
        /// World transformation
        /// </summary>
        public BrumeMatrix WorldTransformation;
        /// <summary>
        /// Object has a bounding volume
        /// </summary>
        public bool HasBoundingVolume;
        /// <summary>
        /// Show bounding volumes
        /// </summary>
        public bool ShowBoundingVolumes;
        /// <summary>
        /// Show collision shapes
        /// </summary>
        public bool ShowCollisionShapes;
        /// <summary>
        /// Object parents later to be taken into account in its trans)formations
        /// </summary>
        public bool ComputeParentTransformation;
        /// <summary>
        /// Object already transformed
        /// </summary>
        public bool AlreadyTransformed;
        /// <summary>
        /// Static Object
        /// </summary>
        public bool StaticObject;
        /// <summary>
        /// SQRT Visibility Distance, -1 is unlimited
        /// </summary>
        public int SqVisibilityDistance;
        /// <summary>
        /// Bounding sphere
        /// </summary>
        public BrumeBoundingSphere BoundingSphere;
        /// <summary>
        /// Bounding box
        /// </summary>
        public BrumeBoundingBox BoundingBox;
        /// <summary>
        /// Render states
        /// </summary>
        public BrumeRenderStates RenderStates;
        /// <summary>
        /// Tells if use the parent render states
        /// </summary>
        public bool UseParentRenderStates;
        /// <summary>
        /// Avoid to recompute the render states
        /// </summary>
        public bool SkipRenderStatesComputation;
        /// <summary>
        /// Billboard the object
        /// </summary>
        public bool Billboarding;


        /// <summary>
        /// Parent
        /// </summary>
        public BrumeObject Parent;
        /// <summary>
        /// Childs
        /// </summary>
        public List<BrumeObject> Childs = new List<BrumeObject>(20);


        /// <summary>
        /// attached mesh
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeMesh mesh;
        /// <summary>
        /// The first objectt of an object hierarchy bound to one mesh.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeObject firstAnimationObject;
        /// <summary>
        /// Reference to meshFrame if it is used as a clone hierarchy instance
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeMeshFrame meshFrame;
        /// <summary>
        /// The skinning buffer
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeObject[] skinningBuffer;


        /// <summary>
        /// root object
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeObject rootObject;


        /// <summary>
        /// Object has collision shapes
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool hasCollisions;
        /// <summary>
        /// Object has physics AND collisions
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool hasPhysicsAndCollisions;
        /// <summary>
        /// Object shape(s)
        /// </summary>
        private List<BrumeCollisionShape> collisionShapes;
        /// <summary>
        /// Body physics
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumePhysicsObject physicsBody;


        /// <summary>
        /// Animation
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeAnimation animation;



        /// <summary>
        /// Animation states
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BrumeAnimationStates animationStates = new BrumeAnimationStates();


        // Constructor
        public BrumeObject(Brume brume, string name)
        {
            // brume must be set first, because RenderStates.Init below reads its graphics card
            // caps and the object registers itself with it at the end.
            this.brume = brume;

            RenderStates = new BrumeRenderStates();

            this.name = name;
            this.mesh = null;
            this.meshFrame = null;

            // Defaults to this object. The Mesh setter replaces it with the object for the mesh's
            // first animated frame.
            this.firstAnimationObject = this;

            this.Pos = new BrumeVector(0f, 0f, 0f);
            this.Dir = new BrumeVector(0f, 0f, 1f);
            this.Up = new BrumeVector(0f, 1f, 0f);
            this.Right = new BrumeVector(1f, 0f, 0f);

            this.HasGlobalSize = true;
            // The size setters call UpdateBoundingVolumes. rootObject is still null here, so they
            // run on this object alone and find nothing to build.
            this.Size = 1f;
            this.XSize = 1f;
            this.YSize = 1f;
            this.ZSize = 1f;

            this.HasBoundingVolume = false;
            this.ShowBoundingVolumes = false;
            this.ShowCollisionShapes = false;

            this.AlreadyTransformed = false;
            this.StaticObject = false;
            this.ComputeParentTransformation = true;
            SqVisibilityDistance = -1;

            this.BoundingSphere = null;
            this.BoundingBox = null;

            this.LocalTransformation = BrumeMatrix.Identity;
            this.WorldTransformation = BrumeMatrix.Identity;

            this.Parent = null;
            this.RenderStates.Init(this.brume.GraphicCardCaps);
            this.Billboarding = false;

            this.visibility = true;
            this.ForcedVisibility = false;
            this.ForcedVisibilityState = true;

            // Every new object registers with the engine. AddChild takes it back off the list, so
            // only objects without a parent stay registered directly.
            this.brume.AddObject(this);
        }

        // Name
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        public string HierarchicalName
        {
            get
            {
                if (Parent != null)
                {
                    // Names are joined with backslashes from the root down, for example
                    // "root\arm\hand".
                    return Parent.HierarchicalName + "\\" + name;
                }
                else
                {
                    return name;
                }
            }
        }


        // Size
        public float Size
        {
            get { return size; }
            set
            {
                size = value;
                // Resizing one object in a copied hierarchy rebuilds the volumes from its root.
                // Child boxes are merged through their scaled local matrices, so every ancestor
                // box must follow. An object without a root only recomputes its own volumes.
                if (rootObject != null)
                {
                    rootObject.UpdateBoundingVolumes();
                }
                else
                {
                    UpdateBoundingVolumes();
                }
            }
        }
        public float XSize
        {
            get { return xSize; }
            set
            {
                xSize = value;
                if (rootObject != null)
                {
                    rootObject.UpdateBoundingVolumes();
                }
                else
                {
                    UpdateBoundingVolumes();
                }
            }
        }
        public float YSize
        {
            get { return ySize; }
            set
            {
                ySize = value;
                if (rootObject != null)
                {
                    rootObject.UpdateBoundingVolumes();
                }
                else
                {
                    UpdateBoundingVolumes();
                }
            }
        }
        public float ZSize
        {
            get { return zSize; }
            set
            {
                zSize = value;
                if (rootObject != null)
                {
                    rootObject.UpdateBoundingVolumes();
                }
                else
                {
                    UpdateBoundingVolumes();
                }
            }
        }

        /// <summary>
        /// The first object of an object hierarchy bound to one mesh.
        /// </summary>
        public BrumeObject FirstAnimationObject
        {
            get { return firstAnimationObject; }
            set { firstAnimationObject = value; }
        }
        /// <summary>
        /// Frame of clone hierarchy.
        /// </summary>
        public BrumeMeshFrame MeshFrame
        {
            get { return meshFrame; }
        }
        /// <summary>
        /// SKinning Buffer
        /// </summary>
        public BrumeObject[] SkinningBuffer
        {
            get { return skinningBuffer; }
        }
        /// <summary>
        /// Get the root object
        /// </summary>
        public BrumeObject RootObject
        {
            get { return rootObject; }
        }


        /// <summary>
        /// Object has collision shapes
        /// </summary>
        public bool HasCollisions
        {
            get { return hasCollisions; }
            set
            {
                // True appends freshly generated shapes to the current list; false clears the
                // list. The flag is stored only after the shapes are changed.
                if (value)
                {
                    AddCollisionShapes(brume.GenerateCollisionShapes(this));
                }
                else
                {
                    RemoveCollisionShapes();
                }
                hasCollisions = value;
            }
        }
        /// <summary>
        /// Object has physics AND collisions
        /// </summary>
        public bool HasPhysicsAndCollisions
        {
            get { return hasPhysicsAndCollisions; }
            set
            {
                if (value)
                {
                    // Plain collision shapes are removed first so the shapes live either on the
                    // object or on the physics body, not both.
                    if (hasCollisions)
                    {
                        // There can be collisions only with physics OR (exclusive) without physics
                        HasCollisions = false;
                    }
                    // The PhysicsBody setter disposes any body already attached before the new one
                    // is stored.
                    PhysicsBody = brume.GeneratePhysicsBody(this);
                    // If no physics body can be generated, the shapes go on the object itself, as
                    // with plain collisions.
                    if (PhysicsBody != null)
                    {
                        PhysicsBody.AddCollisionShapes(brume.GenerateCollisionShapes(this));
                    }
                    else
                    {
                        AddCollisionShapes(brume.GenerateCollisionShapes(this));
                    }
                }
                else if (PhysicsBody != null)
                {
                    PhysicsBody.RemoveCollisionShapes();
                    PhysicsBody = null;
                }
                else
                {
                    RemoveCollisionShapes();
                }
                hasPhysicsAndCollisions = value;
            }
        }


        public BrumeMesh Mesh
        {
            get { return mesh; }
            set
            {
                mesh = value;
                // Order matters here. meshFrame and rootObject must be set before
                // CopyMeshHierarchy, because each copied child takes this.rootObject and
                // this.mesh. Bounding volumes, skinning buffers and the first animation object can
                // only be resolved once the whole frame hierarchy exists as child objects.
                if (mesh is BrumeComplexMesh)
                {
                    BrumeComplexMesh complexMesh = (BrumeComplexMesh)mesh;
                    this.meshFrame = complexMesh.rootFrame;
                    this.rootObject = this;
                    SetLocalMatrix(complexMesh.rootFrame.InitialTransformation);
                    // The root frame is represented by this object, so copying starts at its first
                    // child.
                    CopyMeshHierarchy(complexMesh.rootFrame.FirstChild);
                    UpdateBoundingVolumes();
                    SetupSkinningBuffers(this);
                    firstAnimationObject = FindChildByMeshFrame(complexMesh.firstAnimFrame);
                }
                else
                {
                    this.meshFrame = null;
                    this.rootObject = null;
                }
            }
        }

        /// <summary>
        /// Copy mesh hierarchy inside current object
        /// </summary>
        private void CopyMeshHierarchy(BrumeMeshFrame meshFrame)
        {
            if (meshFrame != null)
            {
                BrumeObject obj = new BrumeObject(brume, meshFrame.Name);
                // Copies belong to this hierarchy, so they are taken off the engine's object list
                // at once.
                brume.RemoveObject(obj);
                obj.meshFrame = meshFrame;
                // Each copy gets its own render states copied from this object, but
                // UseParentRenderStates makes RetrieveShader walk up to the parent's shader.
                obj.RenderStates = new BrumeRenderStates(this.RenderStates);
                obj.UseParentRenderStates = true;
                obj.mesh = this.mesh;
                obj.rootObject = this.rootObject;
                obj.SetLocalMatrix(meshFrame.InitialTransformation);
                AddChild(obj);
                if (meshFrame.NextSibling != null)
                {
                    // Siblings are added to the same parent (this object), while the frame's own
                    // children recurse into the new object. Recursion depth grows with the sibling
                    // count as well as the tree depth.
                    CopyMeshHierarchy(meshFrame.NextSibling);
                }
                if (meshFrame.FirstChild != null)
                {
                    obj.CopyMeshHierarchy(meshFrame.FirstChild);
                }
            }
        }

        public void UpdateBoundingVolumes()
        {
            // An object gets its own box only when its frame has geometry with a positive sphere
            // radius. Frames without geometry rely on their children's boxes.
            if (meshFrame != null && meshFrame.Geometry != null && meshFrame.Geometry.boundingSphereRadius > 0)
            {
                AddBoundingBox(new BrumeBoundingBox(meshFrame.Geometry.minPt, meshFrame.Geometry.maxPt));
            }
            foreach (BrumeObject child in this.Childs)
            {
                // Children are updated first, so their boxes are final before being merged into
                // this one.
                child.UpdateBoundingVolumes();
                if (child.BoundingBox != null)
                {
                    // Only the Min and Max corners are moved by the child's local matrix, which
                    // includes its Size scaling. Example: child box (-1,-1,-1)-(1,1,1) with Size 2
                    // and Pos (5,0,0) gives (3,-2,-2)-(7,2,2) in this object's space.
                    BrumeVector childMin = BrumeVector.Transform(child.BoundingBox.Min, child.GetLocalMatrix());
                    BrumeVector childMax = BrumeVector.Transform(child.BoundingBox.Max, child.GetLocalMatrix());
                    if (this.BoundingBox == null)
                    {
                        AddBoundingBox(new BrumeBoundingBox(childMin, childMax));
                    }
                    else
                    {
                        BoundingBox.Min.X = System.Math.Min(BoundingBox.Min.X, childMin.X);
                        BoundingBox.Min.Y = System.Math.Min(BoundingBox.Min.Y, childMin.Y);
                        BoundingBox.Min.Z = System.Math.Min(BoundingBox.Min.Z, childMin.Z);
                        BoundingBox.Max.X = System.Math.Max(BoundingBox.Max.X, childMax.X);
                        BoundingBox.Max.Y = System.Math.Max(BoundingBox.Max.Y, childMax.Y);
                        BoundingBox.Max.Z = System.Math.Max(BoundingBox.Max.Z, childMax.Z);
                        BoundingBox.Update();
                    }
                }
            }
            if (BoundingBox != null)
            {
                // The sphere is centred on the box and its radius is half the box diagonal, so it
                // encloses the box. Example: box (0,0,0)-(4,2,0) gives half-extent (2,1,0), centre
                // (2,1,0) and radius √5 ≈ 2.24.
                BrumeVector radius = (BoundingBox.Max - BoundingBox.Min) / 2;
                AddBoundingSphere(new BrumeBoundingSphere(BoundingBox.Min + radius, radius.Length()));
            }

        }


        /// <summary>
        /// Return the first collision shape
        /// </summary>
        public BrumeCollisionShape GetCollisionShape()
        {
            return GetCollisionShape(0);
        }
        /// <summary>
        /// Return the collision shape at the specified index
        /// </summary>
        public BrumeCollisionShape GetCollisionShape(int index)
        {
            // Returns null when no list exists or the index is past the end.
            if (collisionShapes != null && collisionShapes.Count > index)
            {
                return collisionShapes[index];
            }
            return null;
        }
        /// <summary>
        /// Return all collision shapes
        /// </summary>
        public List<BrumeCollisionShape> GetCollisionShapes()
        {
            // Can be null until a shape has been added.
            return collisionShapes;
        }
        /// <summary>
        /// Returns true if there are collision shapes
        /// </summary>
        public bool HasCollisionShapes()
        {
            if (collisionShapes == null)
            {
                return false;
            }
            else
            {
                return collisionShapes.Count > 0;
            }
        }
        /// <summary>
        /// Add one collision shape
        /// </summary>
        public void AddCollisionShape(BrumeCollisionShape shape)
        {
            if (collisionShapes == null)
            {
                collisionShapes = new List<BrumeCollisionShape>(1);
            }
            collisionShapes.Add(shape);
        }
        /// <summary>
        /// Add all collision shapes
        /// </summary>
        public void AddCollisionShapes(List<BrumeCollisionShape> shapes)
        {
            if (shapes == null)
            {
                return;
            }
            if (collisionShapes == null)
            {
                collisionShapes = new List<BrumeCollisionShape>(shapes.Count);
            }
            collisionShapes.AddRange(shapes);
        }
        /// <summary>
        /// Remove a collision shape.
        /// </summary>
        public void RemoveCollisionShape(BrumeCollisionShape shape)
        {
            // Remove drops only the first occurrence of the shape.
            if (collisionShapes != null && collisionShapes.Contains(shape))
            {
                collisionShapes.Remove(shape);
            }
        }
        /// <summary>
        /// Remove all collision shapes
        /// </summary>
        public void RemoveCollisionShapes()
        {
            if (collisionShapes != null)
            {
                collisionShapes.Clear();
            }
        }

        /// <summary>
        /// Return or set the physics body
        /// </summary>
        public BrumePhysicsObject PhysicsBody
        {
            get { return physicsBody; }
            set
            {
                // The old body's shapes are removed and the ODE body is disabled before being
                // disposed, so it no longer takes part in the simulation.
                if (physicsBody != null)
                {
                    physicsBody.RemoveCollisionShapes();
                    physicsBody.OdeBody.Enabled = false;
                    physicsBody.OdeBody.Dispose();
                    physicsBody = null;
                }
                physicsBody = value;
            }
        }


        public BrumeAnimation Animation
        {
            get { return animation; }
            set
            {
                BrumeAnimation oldAnimation = animation;
                // The old animation's cache for this object is reset before it is replaced.
                if (oldAnimation != null)
                {
                    oldAnimation.ResetCache(this);
                }
                animation = value;
                // A new animation restarts from the frames' initial transformations, and the
                // object is registered with the animation manager at speed 1. Null unregisters it.
                if (animation != null)
                {
                    ResetLocalTransformationsToInitial(this);
                    BrumeAnimationManager.AddObject(this);
                    AnimationStates.TargetAnimation = animation;
                    AnimationStates.Speed = 1;
                }
                else
                {
                    BrumeAnimationManager.RemoveObject(this);
                    AnimationStates.TargetAnimation = null;
                }
                // Time and the terminated flag are reset in both cases, and AnimationChange fires
                // last with the previous animation.
                AnimationStates.CurrentTime = 0;
                AnimationStates.Terminated = false;
                OnAnimationChange(oldAnimation);
            }
        }

        /// <summary>
        /// Reset orientation to default
        /// </summary>
        /// <param name="resetChilds"></param>
        public void ResetOrientation(bool resetChilds)
        {
            // Z direction and Y up rebuild Right as (1,0,0), the same axes the constructor sets.
            Orient(BrumeTools.Z_AXIS, BrumeTools.Y_AXIS);
            if (resetChilds)
            {
                foreach (BrumeObject child in Childs)
                {
                    child.ResetOrientation(resetChilds);
                }
            }

        }

        /// <summary>
        /// Reset local transformations to initial values.
        /// </summary>
        public void ResetLocalTransformationsToInitial(BrumeObject obj)
        {
            // Recurses over obj's whole subtree. Only objects that carry a mesh frame are reset.
            if (obj.MeshFrame != null && this.MeshFrame != null)
            {
                obj.LocalTransformation = obj.MeshFrame.InitialTransformation;
            }
            foreach (BrumeObject child in obj.Childs)
            {
                ResetLocalTransformationsToInitial(child);
            }
        }


        /// <summary>
        /// Animation states
        /// </summary>
        public BrumeAnimationStates AnimationStates
        {
            get { return animationStates; }
            set { animationStates = value; }
        }



        /// <summary>
        /// Occurs when animation ends
        /// </summary>
        public event BrumeAnimationHandler AnimationEnd;
        /// <summary>
        /// Method raising the AnimationEnd event
        /// </summary>
        public virtual void OnAnimationEnd()
        {
            if (AnimationEnd != null)
            {
                AnimationEnd(this);
            }
        }

        /// <summary>
        /// Occurs when a key a frame appens (not every time step).
        /// </summary>
        public event BrumeAnimationHandler AnimationKeyFrame;
        /// <summary>
        /// Method raising the AnimationKeyFrame event
        /// </summary>
        public virtual void OnAnimationKeyFrame()
        {
            if (AnimationKeyFrame != null)
            {
                AnimationKeyFrame(this);
            }
        }

        /// <summary>
        /// Occurs after an animation key frame happened
        /// </summary>
        public event BrumeAnimationHandler AfterAnimationKeyFrame;
        /// <summary>
        /// Method raising the AfterAnimationKeyFrame event
        /// </summary>
        public virtual void OnAfterAnimationKeyFrame()
        {
            if (AfterAnimationKeyFrame != null)
            {
                AfterAnimationKeyFrame(this);
            }
        }

        /// <summary>
        /// Occurs when animation changes
        /// </summary>
        public event BrumeAnimationChangeHandler AnimationChange;
        /// <summary>
        /// Method raising the AnimationChange event
        /// </summary>
        public virtual void OnAnimationChange(BrumeAnimation oldAnimation)
        {
            if (AnimationChange != null)
            {
                AnimationChange(this, oldAnimation);
            }
        }




        /// <summary>
        /// Add a child object
        /// </summary>
        /// <param name="child"></param>
        public void AddChild(BrumeObject child)
        {
            // A child is drawn through its parent, so it leaves the engine's own object list.
            brume.RemoveObject(child);
            this.Childs.Add(child);
            child.Parent = this;
        }
        /// <summary>
        /// Remove a child object
        /// </summary>
        /// <param name="child"></param>
        public void RemoveChild(BrumeObject child)
        {
            // The removed child is not put back on the engine's object list.
            this.Childs.Remove(child);
            child.Parent = null;
        }
        /// <summary>
        /// Add a bounding sphere to the object
        /// </summary>
        /// <param name="vol">Sphere</param>
        public void AddBoundingSphere(BrumeBoundingSphere vol)
        {
            HasBoundingVolume = true;
            BoundingSphere = vol;
        }
        /// <summary>
        /// Add a bounding box to the object
        /// </summary>
        /// <param name="vol">Box</param>
        public void AddBoundingBox(BrumeBoundingBox vol)
        {
            HasBoundingVolume = true;
            BoundingBox = vol;
        }
        /// <summary>
        /// Get a child by its name
        /// </summary>
        /// <param name="name">Name of the object</param>
        public BrumeObject GetChild(string name)
        {
            if (Childs != null)
            {
                foreach (BrumeObject child in Childs)
                {
                    // Only direct children are searched, with an exact name match. The first match
                    // wins.
                    if (child.name == name)
                    {
                        return child;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Get the first object child
        /// </summary>
        public BrumeObject GetFirstChild()
        {
            if (Childs != null && Childs.Count > 0)
            {
                return Childs[0];
            }
            return null;
        }
        /// <summary>
        /// Transform the orientation of the object
        /// </summary>
        /// <param name="dir">Direction</param>
        /// <param name="up">Up</param>
        public virtual void Orient(BrumeVector dir, BrumeVector up)
        {
            this.Dir = dir;
            this.Up = up;
            // Dir and Up are stored as given. Only Right is normalized. Example: dir (0,0,1) and
            // up (0,1,0) give right (1,0,0).
            this.Right = BrumeVector.Cross(up, dir);
            this.Right.Normalize();
        }

        /// <summary>
        /// Orient object in a certain direction. You also need to call GetLocalMatrix
        /// if you need to take objects orientation into account.
        /// </summary>
        /// <param name="dir">Direction vector</param>
        public virtual void OrientInDirection(BrumeVector dir)
        {
            OrientInDirection(dir, 0);
        }
        /// <summary>
        /// Orient object in a certain direction. You also need to call GetLocalMatrix
        /// if you need to take objects orientation into account.
        /// </summary>
        /// <param name="dir">Direction vector</param>
        /// <param name="angle">Rotation angle about direction vector</param>
        public virtual void OrientInDirection(BrumeVector dir, float angle)
        {
            // A helper axis is needed to build a vector perpendicular to dir. Y replaces X when
            // dir equals the X axis exactly, since the cross product would then be zero.
            BrumeVector arbitraryAxis = BrumeVector.XAXIS;
            if (dir == BrumeVector.XAXIS)
            {
                arbitraryAxis = BrumeVector.YAXIS;
            }
            // With angle 0 and dir (0,0,1), Cross(dir, X) is (0,1,0), which becomes the up vector.
            BrumeVector right = BrumeVector.Cross(dir, arbitraryAxis);
            // Turning the perpendicular vector about dir by angle rolls the object around its
            // direction.
            BrumeMatrix m = BrumeMatrix.RotationQuaternion(BrumeQuaternion.RotationAxis(dir, angle));
            BrumeVector up = BrumeVector.Transform(right, m);
            up.Normalize();
            Orient(dir, up);
        }

        /// <summary>
        /// Orient object in the camera's direction.
        /// You also need to call GetLocalMatrix
        /// if you need to take objects orientation into account.
        /// </summary>
        /// <param name="angle">Rotation angle about direction vector</param>
        public virtual void OrientInCameraDir(float angle)
        {
            // Requires an active camera. The object copies the camera direction and rolls the
            // camera's up vector by angle.
            BrumeMatrix m = BrumeMatrix.RotationQuaternion(BrumeQuaternion.RotationAxis(brume.ActiveCamera.Dir, angle));
            BrumeVector up = BrumeVector.Transform(brume.ActiveCamera.Up, m);
            up.Normalize();
            Orient(brume.ActiveCamera.Dir, up);
        }

        /// <summary>
        /// Orient object toward the camera.
        /// You also need to call GetLocalMatrix
        /// if you need to take objects orientation into account.
        /// </summary>
        /// <param name="angle">Rotation angle about direction vector</param>
        public virtual void OrientToCameraPos(float angle)
        {
            // The position comes from the translation row of WorldTransformation, so this uses the
            // last computed world pose, not Pos.
            BrumeVector worldPos = new BrumeVector(WorldTransformation.M41, WorldTransformation.M42, WorldTransformation.M43);
            BrumeVector dir = this.brume.ActiveCamera.Pos - worldPos;
            dir.Normalize();
            OrientInDirection(dir, angle);
        }
        /// <summary>
        /// Return the squared distance between two vectors
        /// </summary>
        /// <param name="point1">First vector</param>
        /// <param name="point2">Second vector</param>
        /// <returns>Squared distance</returns>
        protected static float SqDistance(BrumeVector point1, BrumeVector point2)
        {
            // Squared distance avoids a square root. Example: (0,0,0) and (3,4,0) give 25.
            return (point1.X - point2.X) * (point1.X - point2.X) +
                   (point1.Y - point2.Y) * (point1.Y - point2.Y) +
                   (point1.Z - point2.Z) * (point1.Z - point2.Z);
        }
        /// <summary>
        /// Return the distance of a point from a plane
        /// </summary>
        /// <param name="plane">Plane</param>
        /// <param name="pt">Point</param>
        /// <returns>Distance</returns>
        protected static float DistanceToPoint(BrumePlane plane, BrumeVector pt)
        {
            // Signed plane distance: positive on the side the normal points to, which the culling
            // treats as inside. It equals the true distance only when (A, B, C) has unit length.
            return plane.A * pt.X + plane.B * pt.Y + plane.C * pt.Z + plane.D;
        }
        /// <summary>
        /// Return true if object is visible
        /// The culling (bounding box and bounding sphere tests are performed)
        /// </summary>
        /// <returns>If object is visible</returns>
        public virtual bool IsVisible()
        {
            if (brume.ActiveCamera == null)
            {
                visibility = false;
            }
            else
            {
                // When the camera's ShowOnlyVisibleObjects is set, nothing is recomputed and the
                // last stored visibility is returned unchanged.
                if (!brume.ActiveCamera.ShowOnlyVisibleObjects)
                {
                    // During a render-to-texture pass, objects not flagged for texture output and
                    // HUD objects are always hidden.
                    if (brume.IsRenderingOnTexture)
                    {
                        if (!RenderStates.RenderOnTexture ||
                             RenderStates.Perspective == BrumeRenderParams.PERSPECTIVE_HUD)
                        {
                            visibility = false;
                            return visibility;
                        }
                    }
                    // ForcedVisibility overrides every test below, but not the missing-camera and
                    // texture-pass checks above.
                    if (ForcedVisibility)
                    {
                        visibility = ForcedVisibilityState;
                    }
                    else if (meshFrame != null && rootObject.IsFrameVisible(this) == false)
                    {
                        visibility = false;
                    }
                    else if (brume.ActiveCamera.FrustumCulling == false
                              || RenderStates.Perspective != BrumeRenderParams.PERSPECTIVE_DEFAULT
                              || this == null // Or no object
                              || HasBoundingVolume == false) // No bounding volumes
                    {
                        visibility = true;
                    }
                    else
                    {
                        float distance;
                        BrumeVector objWorldPos;
                        // SqVisibilityDistance is compared with a squared distance, so it holds
                        // the square of the range. Example: 100 culls objects farther than 10
                        // units from the camera; -1 disables the test.
                        if (SqVisibilityDistance != -1)
                        {
                            objWorldPos = new BrumeVector(WorldTransformation.M41,
                                                           WorldTransformation.M42,
                                                           WorldTransformation.M43);
                            if (SqDistance(brume.ActiveCamera.Pos, objWorldPos) > SqVisibilityDistance)
                            {
                                visibility = false;
                                return visibility;
                            }
                        }
                        // If there are bounding spheres enabled, cull them 
                        if (brume.ActiveCamera.BoundingSphere != null && // Camera is a bounding sphere
                            BoundingSphere != null)
                        {
                            if (brume.ActiveCamera.BoundingSphere.IntersectsTransformedSphere(this.BoundingSphere) == false)
                            {
                                visibility = false;
                                return visibility;
                            }
                        }
                        // Init visbility test
                        BrumePlane plane;
                        bool isVisibilityNotTested = false;
                        // Test every "frustrum" plane
                        if (BoundingSphere != null)
                        {
                            // The sphere is wholly outside when it lies behind one plane by more
                            // than its radius. Example: radius 2 at distance -3 is culled, while
                            // at distance -1 it straddles the plane and the box test is requested.
                            for (int i = 0; i < 6; ++i)
                            {
                                plane = brume.ActiveCamera.FrustumPlanes[i];
                                // Culling uses the transformed centre, radius and corners, not
                                // Min/Max, so those transformed values must already match this
                                // frame.
                                distance = DistanceToPoint(plane, BoundingSphere.TransformedCenter);
                                // If the distance to the center of the sphere is < negative radius then the sphere is out
                                if (distance + BoundingSphere.TransformedRadius < 0)
                                {
                                    visibility = false;
                                    return visibility;
                                }
                                // If distance < radius, we are to near of the frustrum plane so don't check bounding box.
                                else if (System.Math.Abs(distance) - BoundingSphere.TransformedRadius < 0)
                                {
                                    isVisibilityNotTested = true;
                                }
                            }
                        }
                        // If there are bounding boxes enabled, cull them 
                        if (BoundingBox != null)
                        {
                            // The box test runs only when there is no sphere or the sphere
                            // straddles a plane. An object whose sphere is fully inside skips the
                            // per-corner work.
                            if ((BoundingSphere != null && isVisibilityNotTested != false) || BoundingSphere == null)
                            {
                                int ptsOut;
                                for (int i = 0; i < 6; ++i)
                                {
                                    ptsOut = 8;
                                    plane = brume.ActiveCamera.FrustumPlanes[i];
                                    for (int j = 0; j < 8; ++j)
                                    {
                                        distance = DistanceToPoint(plane, BoundingBox.TransformedPts[j]);
                                        if (distance < 0) // Transformed bounding box point is out
                                        {
                                            ptsOut = ptsOut - 1;
                                        }
                                    }
                                    // The box is culled only when all 8 transformed corners lie
                                    // behind the same plane.
                                    if (ptsOut == 0)
                                    {
                                        visibility = false;
                                        return visibility;
                                    }
                                }
                            }
                        }
                        visibility = true;
                    }
                }
            }
            return visibility;
        }

        /// <summary>
        /// Is frame visible
        /// Virtual method : can be overridden in subclasses
        /// </summary>
        /// <param name="frame">Frame</param>
        /// <returns>If true is visible</returns>
        public virtual bool IsFrameVisible(BrumeObject frame)
        {
            // The default accepts every frame. Subclasses can hide parts of a hierarchy.
            return true;
        }
        /// <summary>
        /// Return the visibility
        /// </summary>
        /// <returns>If true object is visible</returns>
        public bool GetVisibility()
        {
            // Returns the result of the last IsVisible call without recomputing it.
            return visibility;
        }
        /// <summary>
        /// Local matrix of linkage object.
        /// </summary>
        public void SetLocalMatrix(BrumeMatrix transform)
        {
            // Matrix rows 1 to 3 become Right, Up and Dir, and row 4 becomes Pos. Any scale in the
            // matrix stays in the axis lengths and is not moved into Size, so GetLocalMatrix
            // applies Size on top of it.
            this.Right = new BrumeVector(transform.M11, transform.M12, transform.M13);
            this.Up = new BrumeVector(transform.M21, transform.M22, transform.M23);
            this.Dir = new BrumeVector(transform.M31, transform.M32, transform.M33);
            this.Pos = new BrumeVector(transform.M41, transform.M42, transform.M43);
        }
        /// <summary>
        /// Initial matrix of linkage object
        /// </summary>
        /// <returns>Initial matrix</returns>
        public BrumeMatrix GetLocalMatrix()
        {
            BrumeMatrix transform = BrumeMatrix.Identity;
            transform.M11 = this.Right.X;
            transform.M12 = this.Right.Y;
            transform.M13 = this.Right.Z;
            transform.M21 = this.Up.X;
            transform.M22 = this.Up.Y;
            transform.M23 = this.Up.Z;
            transform.M31 = this.Dir.X;
            transform.M32 = this.Dir.Y;
            transform.M33 = this.Dir.Z;
            // HasGlobalSize chooses between the uniform Size and the per-axis XSize/YSize/ZSize.
            // The unused set is ignored.
            if (HasGlobalSize) // Use global size
            {
                if (Size != 1)
                {
                    // The scaling goes on the left, so with row vectors it is applied in object
                    // space before the rotation. Translation is written afterwards and is never
                    // scaled. Example: Size 2, default axes and Pos (1,2,3) give a diagonal of 2
                    // and row 4 (1,2,3).
                    transform = BrumeMatrix.Scaling(Size, Size, Size) * transform;
                }
            }
            else // Use local sizes
            {
                if (XSize != 1 || YSize != 1 || ZSize != 1)
                {
                    transform = BrumeMatrix.Scaling(XSize, YSize, ZSize) * transform;
                }
            }
            transform.M41 = this.Pos.X;
            transform.M42 = this.Pos.Y;
            transform.M43 = this.Pos.Z;
            return transform;
        }

        /// <summary>
        /// Initial matrix of linkage object
        /// </summary>
        /// <returns>Initial matrix</returns>
        public BrumeMatrix GetLocalMatrixUnscaled()
        {
            BrumeMatrix transform = BrumeMatrix.Identity;
            transform.M11 = this.Right.X;
            transform.M12 = this.Right.Y;
            transform.M13 = this.Right.Z;
            transform.M21 = this.Up.X;
            transform.M22 = this.Up.Y;
            transform.M23 = this.Up.Z;
            transform.M31 = this.Dir.X;
            transform.M32 = this.Dir.Y;
            transform.M33 = this.Dir.Z;
            transform.M41 = this.Pos.X;
            transform.M42 = this.Pos.Y;
            transform.M43 = this.Pos.Z;
            return transform;
        }

        public BrumeMatrix GetLocalRotationUnscaled()
        {
            BrumeMatrix transform = BrumeMatrix.Identity;
            transform.M11 = this.Right.X;
            transform.M12 = this.Right.Y;
            transform.M13 = this.Right.Z;
            transform.M21 = this.Up.X;
            transform.M22 = this.Up.Y;
            transform.M23 = this.Up.Z;
            transform.M31 = this.Dir.X;
            transform.M32 = this.Dir.Y;
            transform.M33 = this.Dir.Z;
            return transform;
        }
        /// <summary>
        /// World matrix
        /// </summary>
        /// <returns>World matrix</returns>
        public BrumeMatrix GetWorldMatrix()
        {
            BrumeObject objParent = this.Parent;
            BrumeMatrix transform = GetLocalMatrix();
            while (objParent != null)
            {
                // Row-vector order: local × parent × grandparent and so on. The result is rebuilt
                // from the vectors on every call and does not read WorldTransformation.
                transform = transform * objParent.GetLocalMatrix();
                objParent = objParent.Parent;
            }
            return transform;
        }

        /// <summary>
        /// World matrix
        /// </summary>
        /// <returns>World matrix</returns>
        public BrumeMatrix GetWorldMatrixUnscaled()
        {
            BrumeObject objParent = this.Parent;
            // Size is skipped on every level, but scale held in the axis vectors (for example from
            // SetLocalMatrix) still applies.
            BrumeMatrix transform = GetLocalMatrixUnscaled();
            while (objParent != null)
            {
                transform = transform * objParent.GetLocalMatrixUnscaled();
                objParent = objParent.Parent;
            }
            return transform;
        }


        /// <summary>
        /// To world matrix
        /// </summary>
        public BrumeMatrix GetToWorldMatrix()
        {
            BrumeObject objParent = Parent;
            // Only parents are combined, so this maps positions expressed in this object's parent
            // space, like Pos, to world space. It is identity for a root object.
            BrumeMatrix transform = BrumeMatrix.Identity;
            while (objParent != null)
            {
                transform = transform * objParent.GetLocalMatrix();
                objParent = objParent.Parent;
            }
            return transform;
        }
        /// <summary>
        /// Get object's world scale
        /// </summary>
        public BrumeVector GetWorldScale()
        {
            BrumeVector scale;
            if (this.HasGlobalSize)
            {
                scale = new BrumeVector(this.Size, this.Size, this.Size);
            }
            else
            {
                scale = new BrumeVector(this.XSize, this.YSize, this.ZSize);
            }

            // The size vector is turned by this object's rotation, so per-axis sizes follow the
            // axes they end up on. Example: sizes (1,2,3) with Right (0,0,-1), Up (0,1,0), Dir
            // (1,0,0) give (3,2,-1), or (3,2,1) under a parent of scale 1.
            scale = BrumeVector.Transform(scale, GetLocalRotationUnscaled());

            if (Parent != null)
            {
                BrumeVector parentScale = Parent.GetWorldScale();
                // Absolute values are taken only when combining with a parent, so a root object
                // can return negative components.
                scale.X = System.Math.Abs(scale.X * parentScale.X);
                scale.Y = System.Math.Abs(scale.Y * parentScale.Y);
                scale.Z = System.Math.Abs(scale.Z * parentScale.Z);
            }
            return scale;
        }


        /// <summary>
        /// Internaly used to render Bounding Volumes information
        /// </summary>
        protected internal void RenderBoundingVolumes()
        {
            if (BoundingSphere != null)
            {
                // The sphere's transformed centre and radius are already in world space, so
                // WorldTransformation is not applied. The sphere mesh is scaled by the radius,
                // while the cube below is scaled by the full extent.
                BrumeMatrix matrix = BrumeMatrix.Identity;

                BrumeMatrix scale = BrumeMatrix.Identity;
                scale.Scale(BoundingSphere.TransformedRadius, BoundingSphere.TransformedRadius, BoundingSphere.TransformedRadius);
                matrix *= scale;

                matrix.M41 = BoundingSphere.TransformedCenter.X;
                matrix.M42 = BoundingSphere.TransformedCenter.Y;
                matrix.M43 = BoundingSphere.TransformedCenter.Z;


                BrumeMaterial oMat = brume.EngineRenderStates.material;
                BrumeRenderParams oFillMode = brume.EngineRenderStates.FillMode;

                brume.GraphicApi.SetWorld(matrix);

                BrumeMesh mesh = brume.Meshes["sphereMesh"];
                BrumeMaterial redMat = brume.Materials["blueMaterial"];
                BrumeTexture oTex = brume.EngineRenderStates.Texture[0];
                brume.GraphicApi.SetMaterial(redMat);
                brume.GraphicApi.SetTexture(0, null);
                brume.GraphicApi.SetFillMode(BrumeRenderParams.FILL_WIREFRAME);

                // Statistics are turned off so debug drawing is not counted. The material, fill
                // mode and texture saved above are restored afterwards.
                bool oldStatisticsEnabled = brume.Statistics.Enabled;
                brume.Statistics.Enabled = false;
                mesh.Render();
                brume.Statistics.Enabled = oldStatisticsEnabled;

                brume.GraphicApi.SetMaterial(oMat);
                brume.GraphicApi.SetFillMode(oFillMode);
                brume.GraphicApi.SetTexture(0, oTex);
            }
            if (BoundingBox != null)
            {
                BrumeMatrix matrix = BrumeMatrix.Identity;

                BrumeMatrix scale = BrumeMatrix.Identity;
                // Pts[0] and Pts[1] are taken as the opposite min and max corners in object space.
                // The cube is then placed with WorldTransformation.
                BrumeVector[] pts = BoundingBox.Pts;
                float xSize = pts[1].X - pts[0].X;
                float ySize = pts[1].Y - pts[0].Y;
                float zSize = pts[1].Z - pts[0].Z;
                BrumeVector center = new BrumeVector((pts[1].X + pts[0].X) / 2,
                                                      (pts[1].Y + pts[0].Y) / 2,
                                                      (pts[1].Z + pts[0].Z) / 2);
                scale.Scale(xSize, ySize, zSize);
                matrix *= scale;

                matrix.M41 = center.X;
                matrix.M42 = center.Y;
                matrix.M43 = center.Z;

                matrix = matrix * WorldTransformation;

                brume.GraphicApi.SetWorld(matrix);

                BrumeMesh mesh = brume.Meshes["cubeMesh"];
                BrumeMaterial greenMat = brume.Materials["redMaterial"];
                BrumeMaterial oMat = brume.EngineRenderStates.material;
                BrumeRenderParams oFillMode = brume.EngineRenderStates.FillMode;
                BrumeTexture oTex = brume.EngineRenderStates.Texture[0];
                BrumeRenderParams oCulling = brume.EngineRenderStates.Culling;
                brume.GraphicApi.SetMaterial(greenMat);
                brume.GraphicApi.SetTexture(0, null);
                brume.GraphicApi.SetFillMode(BrumeRenderParams.FILL_WIREFRAME);
                // Face culling is disabled so the far faces of the wireframe box show. It is
                // restored with the other saved states.
                brume.GraphicApi.SetCulling(BrumeRenderParams.CULLING_NO);
                bool oldStatisticsEnabled = brume.Statistics.Enabled;
                brume.Statistics.Enabled = false;
                mesh.Render();
                brume.Statistics.Enabled = oldStatisticsEnabled;
                brume.GraphicApi.SetMaterial(oMat);
                brume.GraphicApi.SetFillMode(oFillMode);
                brume.GraphicApi.SetCulling(oCulling);
                brume.GraphicApi.SetTexture(0, oTex);
            }
        }

        /// <summary>
        /// Internaly used to render collision shapes
        /// </summary>
        protected internal void RenderCollisionShapes()
        {
            if (collisionShapes != null)
            {
                foreach (BrumeCollisionShape shape in collisionShapes)
                {
                    // The matrix is taken from the ODE shape's own rotation and position, which
                    // are already in world space.
                    BrumeMatrix matrix = BrumeMatrix.Identity;

                    matrix.M11 = shape.CollisionShape.Rotation.m11;
                    matrix.M12 = shape.CollisionShape.Rotation.m12;
                    matrix.M13 = shape.CollisionShape.Rotation.m13;
                    matrix.M21 = shape.CollisionShape.Rotation.m21;
                    matrix.M22 = shape.CollisionShape.Rotation.m22;
                    matrix.M23 = shape.CollisionShape.Rotation.m23;
                    matrix.M31 = shape.CollisionShape.Rotation.m31;
                    matrix.M32 = shape.CollisionShape.Rotation.m32;
                    matrix.M33 = shape.CollisionShape.Rotation.m33;
                    matrix.M41 = shape.CollisionShape.Position.X;
                    matrix.M42 = shape.CollisionShape.Position.Y;
                    matrix.M43 = shape.CollisionShape.Position.Z;

                    // Only show certain types of collision shapes. Ignore the rest
                    if (shape is BrumeCollisionTriMesh)
                    {
                        BrumeSimpleMesh mesh = null;
                        // The debug mesh is cached in the engine mesh table under the source
                        // object's name, so it is built only once. Objects with the same name
                        // share it.
                        if (brume.Meshes.ContainsKey("collisionDebugMesh_" + shape.SourceObject.Name))
                        {
                            mesh = (BrumeSimpleMesh)brume.Meshes["collisionDebugMesh_" + shape.SourceObject.Name];
                        }
                        else
                        {
                            mesh = new BrumeSimpleMesh(brume, "collisionDebugMesh_" + shape.SourceObject.Name);
                            mesh.VertexDeclaration = brume.GraphicApi.CreateVertexDeclaration();
                            mesh.VertexDeclaration.AddElement(0, BrumeVertexElementType.Position);
                            mesh.NbrVertices = ((BrumeCollisionTriMesh)shape).Vertices.Length;
                            mesh.NbrIndices = ((BrumeCollisionTriMesh)shape).Indexes.Length;
                            mesh.PrimitiveType = BrumePrimitiveType.TriangleList;
                            // A triangle list uses three indices per triangle. Example: 36 indices
                            // give 12 triangles.
                            mesh.PrimitiveCount = mesh.NbrIndices / 3;
                            mesh.Init(((BrumeCollisionTriMesh)shape).Vertices, ((BrumeCollisionTriMesh)shape).Indexes);
                            brume.Meshes.Add(mesh.name, mesh);
                        }

                        BrumeMaterial oMat = brume.EngineRenderStates.material;
                        BrumeRenderParams oFillMode = brume.EngineRenderStates.FillMode;

                        brume.GraphicApi.SetWorld(matrix);

                        BrumeMesh sphere = brume.Meshes["sphereMesh"];
                        BrumeMaterial redMat = brume.Materials["blueMaterial"];
                        BrumeTexture oTex = brume.EngineRenderStates.Texture[0];
                        brume.GraphicApi.SetMaterial(redMat);
                        brume.GraphicApi.SetTexture(0, null);
                        brume.GraphicApi.SetFillMode(BrumeRenderParams.FILL_WIREFRAME);

                        bool oldStatisticsEnabled = brume.Statistics.Enabled;
                        brume.Statistics.Enabled = false;
                        mesh.Render();
                        brume.Statistics.Enabled = oldStatisticsEnabled;

                        brume.GraphicApi.SetMaterial(oMat);
                        brume.GraphicApi.SetFillMode(oFillMode);
                        brume.GraphicApi.SetTexture(0, oTex);
                    }
                }
            }
        }


        /// <summary>
        /// Occurs when the object is initialized
        /// </summary>
        public event BrumeObjectSimpleDelegate InitEvent;
        /// <summary>
        /// Method raising the InitEvent event
        /// </summary>
        public virtual void Init()
        {
            // InitEvent runs before the children are initialized. IsInitDone is set here only for
            // children; this object's own flag is left to the caller.
            if (InitEvent != null)
            {
                InitEvent(this);
            }
            // Init childs
            if (this.Childs != null && this.Childs.Count > 0)
            {
                foreach (BrumeObject child in this.Childs)
                {
                    child.Init();
                    child.IsInitDone = true;
                }
            }
        }
        /// <summary>
        /// Occurs when the object is destroyed
        /// </summary>
        public event BrumeObjectSimpleDelegate DestroyEvent;
        /// <summary>
        /// Method raising the DestroyEvent event
        /// </summary>
        public virtual void Destroy()
        {
            if (DestroyEvent != null)
            {
                DestroyEvent(this);
            }
        }
        /// <summary>
        /// Occurs when the object is moved (every time step).
        /// </summary>
        public event BrumeObjectMoveDelegate MoveEvent;
        /// <summary>
        /// Method raising the MoveEvent event
        /// </summary>
        /// <param name="fElapsedTime">Elapsed time</param>
        public virtual void Move(float fElapsedTime)
        {
            if (MoveEvent != null)
            {
                MoveEvent(this, fElapsedTime);
            }
        }
        /// <summary>
        /// Occurs after the object(s) (and collisions) is moved (every time step).
        /// </summary>
        public event BrumeObjectMoveDelegate AfterMoveEvent;
        /// <summary>
        /// Method raising the AfterMoveEvent event
        /// </summary>
        /// <param name="fElapsedTime">Elapsed time</param>
        public virtual void AfterMove(float fElapsedTime)
        {
            if (AfterMoveEvent != null)
            {
                AfterMoveEvent(this, fElapsedTime);
            }
        }
        /// <summary>
        /// Occurs before the object is rendered (every time step).
        /// </summary>
        public event BrumeObjectSimpleDelegate BeforeRenderEvent;
        /// <summary>
        /// Method raising the BeforeRenderEvent event
        /// </summary>
        public virtual void OnBeforeRender()
        {
            if (BeforeRenderEvent != null)
            {
                BeforeRenderEvent(this);
            }
        }
        /// <summary>
        /// Occurs when the object needs to be rendered
        /// </summary>
        public event BrumeObjectSimpleDelegate RenderEvent;
        /// <summary>
        /// Method raising the RenderEvent event
        /// </summary>
        public virtual void Render()
        {
            // A RenderEvent handler replaces the default mesh drawing entirely.
            if (RenderEvent != null)
            {
                RenderEvent(this);
            }
            else if (mesh != null)
            {
                // Clone objects of one complex mesh share the mesh's frame geometry. This object's
                // bone objects are therefore written into that shared skinning info just before
                // the frame is drawn, so the skin follows this instance's bones and not those of
                // the last instance drawn.
                if (this.mesh is BrumeComplexMesh && this.meshFrame != null)
                {
                    if (this.meshFrame.Geometry != null && this.meshFrame.Geometry.skinningInfo != null)
                    {
                        this.meshFrame.Geometry.skinningInfo.skinningBuffer = this.skinningBuffer;
                    }
                    ((BrumeComplexMesh)this.mesh).RenderFrame(meshFrame);
                }
                else
                {
                    this.mesh.Render();
                }
            }
        }
        /// <summary>
        /// Occurs after the object has been rendered
        /// </summary>
        public event BrumeObjectSimpleDelegate AfterRenderEvent;
        /// <summary>
        ///  Method raising the AfterRenderEvent event
        /// </summary>
        public virtual void OnAfterRender()
        {
            if (AfterRenderEvent != null)
            {
                AfterRenderEvent(this);
            }
        }
        /// <summary>
        /// Occurs before a shader has been set, so that
        /// you can set some properties for the shader.
        /// </summary>
        public event BrumeObjectSimpleDelegate BeforeShader;
        /// <summary>
        /// Method raising the BeforeShader event
        /// </summary>
        public virtual void OnBeforeShader()
        {
            if (BeforeShader != null)
            {
                BeforeShader(this);
            }
        }
        /// <summary>
        /// Occurs when this object collides with another collision shape.
        /// When this event is called, this object is still not in collision,
        /// but it will be at the end of the current Move().
        /// </summary>
        public event BrumeCollisionDelegate CollisionEvent;
        /// <summary>
        /// Method raising the CollisionEvent event
        /// </summary>
        public virtual void OnCollision(BrumeCollisionShape otherShape, List<BrumeCollisionContact> contacts)
        {
            if (CollisionEvent != null)
            {
                CollisionEvent(this, otherShape, contacts);
            }
        }


        /// <summary>
        /// Render sub object geometry subset
        /// </summary>
        /// <param name="geometry">Geometry</param>
        /// <param name="subset">Subset</param>
        public virtual void RenderGeometrySubset(BrumeMeshGeometry geometry, int subset)
        {
            if (mesh != null)
            {
                if (mesh is BrumeComplexMesh)
                {
                    BrumeComplexMesh frameMesh = (BrumeComplexMesh)mesh;
                    frameMesh.ResetPreviousMaterial();
                    if (geometry.skinningInfo != null)
                    {
                        // The geometry can be shared with other objects using the same mesh, so
                        // this object's bone objects are assigned to it right before the subset is
                        // drawn.
                        geometry.skinningInfo.skinningBuffer = this.skinningBuffer;
                    }
                    frameMesh.RenderSubset(geometry, subset);
                }
                else
                {
                    Render();
                }
            }
        }
        /// <summary>
        /// SetupSkinningBuffers()
        /// Map all instance child frames from mesh hierarchy based on matrix names.
        /// </summary>
        /// <param name="frame"></param>
        protected void SetupSkinningBuffers(BrumeObject frame)
        {
            if (frame.MeshFrame != null && frame.MeshFrame.Geometry != null)
            {
                SetupSkinningBuffer(frame);
            }

            // Map meshes recursively
            foreach (BrumeObject child in frame.Childs)
            {
                SetupSkinningBuffers(child);
            }
        }
        private void SetupSkinningBuffer(BrumeObject frame)
        {
            BrumeMeshGeometry geometry = frame.meshFrame.Geometry;

            if (geometry.skinningInfo != null)
            {
                // Slot i holds the object whose frame matches skinningInfo.frames[i], so indices
                // line up with the skin's bone list. A slot is null when no object in this
                // hierarchy carries that frame.
                frame.skinningBuffer = new BrumeObject[geometry.skinningInfo.frames.Length];
                for (int i = 0; i < geometry.skinningInfo.frames.Length; i++)
                {
                    // The lookup starts from this object (the hierarchy root passed to
                    // SetupSkinningBuffers), so bones anywhere in the copied tree are found.
                    frame.skinningBuffer[i] = FindChildByMeshFrame(geometry.skinningInfo.frames[i]);
                }
            }
        }
        /// <summary>
        /// Find child by reference mesh frame
        /// </summary>
        /// <param name="frame">Mesh frame</param>
        /// <returns>Child object</returns>
        public BrumeObject FindChildByMeshFrame(BrumeMeshFrame frame)
        {
            BrumeObject retObj = null;
            // Depth-first search that includes this object. The first match is returned.
            if (meshFrame == frame)
            {
                retObj = this;
            }
            else
            {
                foreach (BrumeObject child in Childs)
                {
                    retObj = child.FindChildByMeshFrame(frame);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
            }
            return retObj;
        }
        /// <summary>
        /// Find child by name
        /// </summary>
        /// <param name="name">Name</param>
        /// <returns>child</returns>
        public BrumeObject FindChildByName(string name)
        {
            return FindChildByName(name, false);
        }
        /// <summary>
        /// Find child by name
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="caseSensitive">Case sensitive</param>
        /// <returns>child</returns>
        public BrumeObject FindChildByName(string name, bool caseSensitive)
        {
            BrumeObject retObj = null;
            // Includes this object. The default overload compares names case-insensitively after
            // lowering both.
            if ((!caseSensitive && this.name.ToLower() == name.ToLower()) || (caseSensitive && this.name == name))
            {
                retObj = this;
            }
            else
            {
                foreach (BrumeObject child in Childs)
                {
                    retObj = child.FindChildByName(name, caseSensitive);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
            }
            return retObj;
        }

        /// <summary>
        /// Move the object to last valid transformation (translation and rotation)
        /// If there are allocated collision shapes, they are moved too.
        /// </summary>
        public virtual void MoveToLastTransformation()
        {
            // Both the vectors and the cached matrices are restored, so the next GetLocalMatrix
            // agrees with LocalTransformation.
            SetLocalMatrix(this.LastLocalTransformation);
            this.LocalTransformation = this.LastLocalTransformation;
            this.WorldTransformation = this.LastWorldTransformation;
            if (PhysicsBody == null)
            {
                // Only objects without a physics body queue their shapes for rollback in the
                // collision world. A physics body handles its own shapes.
                this.brume.CollisionWorld.AddShapesToRollback(this);
            }
        }

        /// <summary>
        /// Move the object to a last valid position (translation)
        /// </summary>
        public virtual void MoveToLastPosition()
        {
            // Only the translation rows are restored. The orientation vectors and rotation parts
            // of the matrices are kept.
            Pos.X = LastLocalTransformation.M41;
            Pos.Y = LastLocalTransformation.M42;
            Pos.Z = LastLocalTransformation.M43;
            LocalTransformation.M41 = LastLocalTransformation.M41;
            LocalTransformation.M42 = LastLocalTransformation.M42;
            LocalTransformation.M43 = LastLocalTransformation.M43;
            WorldTransformation.M41 = LastWorldTransformation.M41;
            WorldTransformation.M42 = LastWorldTransformation.M42;
            WorldTransformation.M43 = LastWorldTransformation.M43;
            if (PhysicsBody == null)
            {
                this.brume.CollisionWorld.AddShapesToRollback(this);
            }
        }

        /// <summary>
        /// Compute child bounding boxes only
        /// </summary>
        public void ComputeBoundingBoxFromChilds()
        {
            // Unlike UpdateBoundingVolumes, this neither recurses nor includes this object's own
            // geometry, and it replaces the box instead of growing it.
            if (this.Childs != null && this.Childs.Count > 0)
            {
                // The bounds start at the opposite extremes so the first child box replaces them.
                // If no child has a box, bbMin.X stays at MaxValue and the current box is left as
                // it is.
                BrumeVector bbMin = new BrumeVector(float.MaxValue, float.MaxValue, float.MaxValue);
                BrumeVector bbMax = new BrumeVector(float.MinValue, float.MinValue, float.MinValue);
                BrumeVector childMin, childMax;
                foreach (BrumeObject child in Childs)
                {
                    // go childs
                    if (child.BoundingBox != null)
                    {
                        // Compute min and max
                        childMin = BrumeVector.Transform(child.BoundingBox.Min, child.GetLocalMatrix());
                        childMax = BrumeVector.Transform(child.BoundingBox.Max, child.GetLocalMatrix());
                        if (childMin.X < bbMin.X) { bbMin.X = childMin.X; }
                        if (childMin.Y < bbMin.Y) { bbMin.Y = childMin.Y; }
                        if (childMin.Z < bbMin.Z) { bbMin.Z = childMin.Z; }
                        if (childMax.X > bbMax.X) { bbMax.X = childMax.X; }
                        if (childMax.Y > bbMax.Y) { bbMax.Y = childMax.Y; }
                        if (childMax.Z > bbMax.Z) { bbMax.Z = childMax.Z; }
                    }
                }
                if (bbMin.X != float.MaxValue)
                {
                    AddBoundingBox(new BrumeBoundingBox(bbMin, bbMax));
                }
            }
        }
        /// <summary>
        /// Get shader for the object
        /// </summary>
        /// <returns>Shader</returns>
        public BrumeShader RetrieveShader()
        {
            // Follows the parent chain while UseParentRenderStates is set, so copied frame objects
            // use the shader of the object above them.
            if (UseParentRenderStates && Parent != null)
            {
                return Parent.RetrieveShader();
            }
            return RenderStates.Shader;
        }

        /// <summary>
        /// Move bounding volumes to another object
        /// </summary>
        public void MoveBoundingsTo(BrumeObject targetObject)
        {
            if (targetObject != null)
            {
                // The target receives the volumes even when they are null, and its
                // HasBoundingVolume becomes true in either case.
                targetObject.AddBoundingSphere(this.BoundingSphere);
                targetObject.AddBoundingBox(this.BoundingBox);
                this.BoundingSphere = null;
                this.BoundingBox = null;
                this.HasBoundingVolume = false;
            }
        }

        #region Handlers
        /// <summary>
        /// Handler for animation events
        /// </summary>
        /// <param name="sender">Object</param>
        public delegate void BrumeAnimationHandler(BrumeObject sender);
        /// <summary>
        /// Handler for animation change events
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="oldAnimation">Old animation</param>
        public delegate void BrumeAnimationChangeHandler(BrumeObject sender, BrumeAnimation oldAnimation);
        #endregion
    }
}
