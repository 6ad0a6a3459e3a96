/*
 * Declares vertex layouts and the scene objects built on BrumeObject: lights, cameras, a font,
 * textured and coloured primitives, a mirror and snow. Most constructors call the base
 * constructor, then set pose or parameters, add a bounding sphere and create a mesh whose name a
 * per-class static counter makes unique. The camera does the real work: each Move rebuilds its
 * view, reflected view and billboard matrices from Pos, Dir and Up, and extracts six normalized
 * frustum planes from view times projection. The mirror registers its render-target texture and
 * clip plane with brume and takes them out again in Destroy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Brume
{
    public struct BrumeVertex_PosNormTex1
    {
        public BrumeVector Position;
        public BrumeVector Normal;
        public float Tu, Tv;

        public BrumeVertex_PosNormTex1(BrumeVector position, BrumeVector normal, float tu, float tv)
        {
            Position = position; Normal = normal; Tu = tu; Tv = tv;
        }
    }

    public struct BrumeVertex_PosNormTex1Tangent
    {
        public BrumeVector Position;
        public BrumeVector Normal;
        public BrumeVector Tangent;
        public float Tu, Tv;
    }

    public struct BrumeVertex_PosNormalDiff
    {
        public BrumeVector Position;
        public BrumeVector Normal;
        /// <summary>ARGB colour.</summary>
        public int Diffuse;
    }

    /// <summary>An object lit by the scene's lights.</summary>
    public class BrumeLightedObject : BrumeObject
    {
        public BrumeLightedObject(Brume brume, string name)
            : base(brume, name)
        {
        }
    }

    public class BrumeDirectionalLight : BrumeLight
    {
        public BrumeDirectionalLight(Brume brume, string name, BrumeVector pos, BrumeVector dir, Color diffuse)
            : base(brume, name)
        {
            Pos = pos;
            // Normalized so the stored direction has unit length whatever length is passed; dir
            // must not be zero.
            Dir = BrumeVector.Normalize(dir);
            this.diffuse = diffuse;
        }
    }

    public class BrumeSpotLight : BrumeLight
    {
        public BrumeSpotLight(Brume brume, string name, BrumeVector pos, BrumeVector dir, BrumeVector up, Color diffuse, float range,
                              float innerConeAngle, float outerConeAngle, float falloff, float attenuation)
            : base(brume, name)
        {
            Pos = pos;
            // Orient receives a unit direction and the caller's up as given.
            Orient(BrumeVector.Normalize(dir), up);
            this.diffuse = diffuse;
            this.range = range;
            this.innerConeAngle = innerConeAngle;
            this.outerConeAngle = outerConeAngle;
            this.falloff = falloff;
            // The single attenuation argument goes into attenuation0.
            this.attenuation0 = attenuation;
        }
    }

    /// <summary>
    /// A camera (kept in brume.Cameras). Each move computes the view from Pos, Dir and Up
    /// (left-handed look-at), the frustum planes and the billboard matrix.
    /// </summary>
    public class BrumeCamera : BrumeObject
    {
        public bool Active;
        public BrumeMatrix ViewMatrix = BrumeMatrix.Identity;
        public BrumeMatrix ProjectionMatrix;
        public BrumeMatrix ReflectedViewMatrix = BrumeMatrix.Identity;
        public BrumeMatrix BillboardMatrix = BrumeMatrix.Identity;
        /// <summary>Left, right, bottom, top, near, far; inside is the positive side.</summary>
        public BrumePlane[] FrustumPlanes = new BrumePlane[6];
        public bool FrustumCulling;
        public bool ShowOnlyVisibleObjects;
        /// <summary>
        /// Vertical field of view in radians (π/4 is 45°); the projection turns it into M22.
        /// </summary>
        public float FieldOfView = (float)Math.PI / 4;
        public float NearPlane = 0.1f;
        public float FarPlane = 1000f;

        public BrumeCamera(Brume brume, string name)
            : base(brume, name)
        {
            // Takes the camera out of brume's object list and puts it into Cameras instead, so
            // brume holds it as a camera rather than with the other objects.
            brume.RemoveObject(this);
            brume.Cameras.Add(this);
            // Built once from FieldOfView, NearPlane, FarPlane and brume's size at this moment.
            // Changing these later leaves ProjectionMatrix as it was until ComputeProjection is
            // called and its result assigned again.
            ProjectionMatrix = ComputeProjection(BrumeRenderParams.PERSPECTIVE_DEFAULT);
        }

        public override void Move(float fElapsedTime)
        {
            // base.Move runs first so the view uses this frame's Pos, Dir and Up.
            base.Move(fElapsedTime);
            ViewMatrix = ComputeView(BrumeRenderParams.PERSPECTIVE_DEFAULT);
            // Points are row vectors, so a point is mirrored in the world plane y = 0 before the
            // view applies. The result is the view seen in a mirror lying in that plane.
            ReflectedViewMatrix = BrumeMatrix.Scaling(1, -1, 1) * ViewMatrix;
            BillboardMatrix = ViewMatrix;
            // Dropping the translation and transposing the orthonormal rotation inverts it, so a
            // quad multiplied by it turns to face the camera.
            BillboardMatrix.M41 = BillboardMatrix.M42 = BillboardMatrix.M43 = 0;
            BillboardMatrix.Transpose();
            // Planes come from the combined view-projection, so they lie in world space.
            ComputeFrustumPlanes(ViewMatrix * ProjectionMatrix);
        }

        /// <summary>The view for objects of that perspective: HUD objects are placed in screen pixels.</summary>
        public BrumeMatrix ComputeView(BrumeRenderParams perspective)
        {
            if (perspective == BrumeRenderParams.PERSPECTIVE_HUD)
            {
                return BrumeMatrix.Identity;
            }
            // Up must not be parallel to Dir, or the cross product is zero. Example: Pos
            // (0,0,-10), Dir (0,0,1) and Up (0,1,0) give x = (1,0,0), y = (0,1,0), z = (0,0,1) and
            // M43 = 10, so the origin ends 10 units ahead in view space.
            BrumeVector z = BrumeVector.Normalize(Dir);
            BrumeVector x = BrumeVector.Normalize(BrumeVector.Cross(Up, z));
            BrumeVector y = BrumeVector.Cross(z, x);
            BrumeMatrix m = BrumeMatrix.Identity;
            // The axes go in the columns, the transpose of the camera's rotation, which is its
            // inverse.
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -BrumeVector.Dot(x, Pos); m.M42 = -BrumeVector.Dot(y, Pos); m.M43 = -BrumeVector.Dot(z, Pos);
            return m;
        }

        /// <summary>Perspective projection (left-handed); HUD objects get an orthographic one in pixels.</summary>
        public BrumeMatrix ComputeProjection(BrumeRenderParams perspective)
        {
            BrumeMatrix m = new BrumeMatrix();
            if (perspective == BrumeRenderParams.PERSPECTIVE_HUD)
            {
                // HUD maps x and y in pixels from the screen centre: at 800 × 600, M11 = 0.0025
                // maps x = 400 to 1. z from -FarPlane to FarPlane maps to 0 to 1 through M33 and
                // M43; with FarPlane 1000, z = 1000 gives 0.5 + 0.5 = 1.
                m.M11 = 2f / brume.BrumeWidth; m.M22 = 2f / brume.BrumeHeight; m.M33 = 1f / (2 * FarPlane);
                m.M43 = 0.5f; m.M44 = 1;
                return m;
            }
            // PERSPECTIVE_INFINITE moves the far plane 1000 times further out (1,000,000 with the
            // default 1000) rather than to infinity.
            float far = perspective == BrumeRenderParams.PERSPECTIVE_INFINITE ? FarPlane * 1000 : FarPlane;
            // With the default π/4, tan(π/8) ≈ 0.414 gives yScale ≈ 2.414. At 800 × 600, M11 ≈
            // 2.414 × 0.75 ≈ 1.811, so the aspect ratio narrows x.
            float yScale = 1f / (float)Math.Tan(FieldOfView / 2);
            m.M11 = yScale * brume.BrumeHeight / brume.BrumeWidth;
            m.M22 = yScale;
            // After the divide by w = z (M34 = 1), view depth NearPlane maps to 0 and far to 1:
            // (near × M33 + M43) / near = 0. NearPlane must stay above 0 and below far.
            m.M33 = far / (far - NearPlane);
            m.M34 = 1;
            m.M43 = -NearPlane * far / (far - NearPlane);
            return m;
        }

        private void ComputeFrustumPlanes(BrumeMatrix m)
        {
            // Points are row vectors, so planes come from the columns of the clip matrix. Left =
            // col4 + col1 and right = col4 − col1; bottom and top are built the same way from
            // col2; near is col3 alone, since depth starts at 0; far = col4 − col3.
            FrustumPlanes[0] = Plane(m.M14 + m.M11, m.M24 + m.M21, m.M34 + m.M31, m.M44 + m.M41);
            FrustumPlanes[1] = Plane(m.M14 - m.M11, m.M24 - m.M21, m.M34 - m.M31, m.M44 - m.M41);
            FrustumPlanes[2] = Plane(m.M14 + m.M12, m.M24 + m.M22, m.M34 + m.M32, m.M44 + m.M42);
            FrustumPlanes[3] = Plane(m.M14 - m.M12, m.M24 - m.M22, m.M34 - m.M32, m.M44 - m.M42);
            FrustumPlanes[4] = Plane(m.M13, m.M23, m.M33, m.M43);
            FrustumPlanes[5] = Plane(m.M14 - m.M13, m.M24 - m.M23, m.M34 - m.M33, m.M44 - m.M43);
        }

        private static BrumePlane Plane(float a, float b, float c, float d)
        {
            float length = (float)Math.Sqrt(a * a + b * b + c * c);
            // Dividing by the normal's length makes the fourth term a signed distance. A zero
            // normal is returned unscaled, which avoids a division by zero.
            return length > 0 ? new BrumePlane(a / length, b / length, c / length, d / length) : new BrumePlane(a, b, c, d);
        }
    }

    /// <summary>A camera placed at pos, looking at lookAt.</summary>
    public class BrumeFPSCamera : BrumeCamera
    {
        public BrumeFPSCamera(Brume brume, string name, BrumeVector pos, BrumeVector lookAt, BrumeVector up)
            : base(brume, name)
        {
            Pos = pos;
            // lookAt must differ from pos, or the direction is zero before normalizing.
            Orient(BrumeVector.Normalize(lookAt - pos), up);
        }
    }

    /// <summary>
    /// Text drawn with a glyph grid: the mesh holds one quad per character of the char map.
    /// AddMsg queues a text for the next frame; Reset clears the queue.
    /// </summary>
    public class BrumeFont : BrumeObject
    {
        public readonly string CharMap;
        /// <summary>
        /// Each queued text paired with its screen point. Render does not clear the list, so texts
        /// stay until Reset.
        /// </summary>
        public readonly List<KeyValuePair<PointF, string>> Messages = new List<KeyValuePair<PointF, string>>();

        public BrumeFont(Brume brume, string name, BrumeQuadGridMeshTextured mesh, string charMap)
            : base(brume, name)
        {
            Mesh = mesh;
            CharMap = charMap;
        }

        public void AddMsg(float x, float y, string text)
        {
            Messages.Add(new KeyValuePair<PointF, string>(new PointF(x, y), text));
        }

        public void Reset()
        {
            Messages.Clear();
        }

        /// <summary>Draws the glyphs of the queued texts (one grid quad per character found in the map).</summary>
        public override void Render()
        {
            foreach (KeyValuePair<PointF, string> message in Messages)
            {
                foreach (char c in message.Value)
                {
                    // Characters missing from CharMap draw nothing: "AB?" with map "AB" renders
                    // the mesh twice.
                    if (CharMap.IndexOf(c) >= 0)
                    {
                        Mesh.Render();
                    }
                }
            }
        }
    }

    /// <summary>A unit square in the XY plane (XSize/YSize scale it).</summary>
    public class BrumeSquareTextured : BrumeLightedObject
    {
        /// <summary>
        /// Shared by all instances of this class. Each constructor call takes the next number,
        /// giving mesh names BrumeSquareMeshTextured0, BrumeSquareMeshTextured1 and so on.
        /// </summary>
        private static int count;

        /// <summary>
        /// Defaults to one subdivision per axis; the single-int overload uses the same count on
        /// both axes.
        /// </summary>
        public BrumeSquareTextured(Brume brume, string name) : this(brume, name, 1, 1) { }

        public BrumeSquareTextured(Brume brume, string name, int subdivisions) : this(brume, name, subdivisions, subdivisions) { }

        public BrumeSquareTextured(Brume brume, string name, int xSubdivisions, int ySubdivisions)
            : base(brume, name)
        {
            // A sphere at the origin with radius 0.71 covers a unit square centred there, whose
            // corners are √0.5 ≈ 0.707 away.
            AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0, 0, 0), 0.71f));
            Mesh = new BrumeSquareMeshTextured(brume, "BrumeSquareMeshTextured" + count++, xSubdivisions, ySubdivisions);
        }
    }

    public class BrumeSphereTextured : BrumeLightedObject
    {
        private static int count;

        public BrumeSphereTextured(Brume brume, string name, float radius, int rings, int segments)
            : base(brume, name)
        {
            AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0, 0, 0), radius));
            // The bounding sphere and the mesh use the same radius.
            Mesh = new BrumeSphereMeshTextured(brume, "BrumeSphereMeshTextured" + count++, radius, rings, segments);
        }
    }

    /// <summary>A unit cube whose faces take the colours in turn.</summary>
    public class BrumeCubeColored : BrumeObject
    {
        private static int count;

        public BrumeCubeColored(Brume brume, string name, Color[] faceColors)
            : base(brume, name)
        {
            // Radius 0.87 covers the corners of a unit cube centred at the origin, which are √0.75
            // ≈ 0.866 away.
            AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0, 0, 0), 0.87f));
            Mesh = new BrumeCubeMeshColored(brume, "BrumeCubeMeshColored" + count++, faceColors);
        }
    }

    public class BrumeCylinderTextured : BrumeObject
    {
        public float Radius;
        public float Height;

        public BrumeCylinderTextured(Brume brume, string name, float radius, float height)
            : base(brume, name)
        {
            Radius = radius;
            Height = height;
        }
    }

    public class BrumeCylinderColored : BrumeObject
    {
        public float Radius;
        public float Height;

        public BrumeCylinderColored(Brume brume, string name, float radius, float height)
            : base(brume, name)
        {
            Radius = radius;
            Height = height;
        }
    }

    /// <summary>
    /// A square that shows the scene reflected in it: its texture is rendered each frame as a
    /// reflection (brume.RenderTextures) while the mirror is visible.
    /// </summary>
    public class BrumeMirror : BrumeObject
    {
        private static int count;
        public readonly BrumeTexture ReflectionTexture;

        public BrumeMirror(Brume brume, string name, int textureWidth, int textureHeight)
            : base(brume, name)
        {
            AddBoundingSphere(new BrumeBoundingSphere(new BrumeVector(0, 0, 0), 0.71f));
            Mesh = new BrumeSquareMeshTextured(brume, "BrumeMirrorMesh" + count++, 1, 1);
            // A render target of the requested size, named after the mirror; it becomes texture
            // stage 0 of the mirror's own render states.
            ReflectionTexture = new BrumeTexture(brume, name + ".reflection", textureWidth, textureHeight, 1, BrumeTextureParams.USAGE_RENDERTARGET);
            RenderStates.Texture[0] = ReflectionTexture;
            // Registers the texture with the reflection render type, plus a clip plane with normal
            // +Y whose target is the mirror itself.
            brume.RenderTextures[ReflectionTexture] = BrumeRenderParams.RENDER_TYPE_REFLECTION;
            brume.RenderTexturesClipPlanes[ReflectionTexture] = new BrumeClipPlane { TargetObject = this, Plane = new BrumePlane(0, 1, 0, 0) };
        }

        public override void Destroy()
        {
            // Both entries are removed before base.Destroy, so brume no longer has this texture
            // registered once the mirror is gone.
            brume.RenderTextures.Remove(ReflectionTexture);
            brume.RenderTexturesClipPlanes.Remove(ReflectionTexture);
            base.Destroy();
        }
    }

    /// <summary>A snow fall of flakes drawn with the object's mesh.</summary>
    public class BrumeSnow : BrumeObject
    {
        public readonly int FlakeCount;
        public readonly float Speed;
        public readonly float Spread;

        public BrumeSnow(Brume brume, string name, int flakeCount, float speed, float spread)
            : base(brume, name)
        {
            // Only stores the flake count, speed and spread; no mesh is created here.
            FlakeCount = flakeCount;
            Speed = speed;
            Spread = spread;
        }
    }
}
