/*
 * Defines the engine's graphics-layer contracts for renderers, shaders and meshes, the state
 * records they use, and a Direct3D 9 API class. BrumeGraphicApi's setters write each state into
 * the engine's current state set, which is looked up on every call, and ForceRenderStates swaps
 * that set for a copy of another. BrumeRenderStates holds two texture stages, six clip-plane slots
 * and the pipeline flags; its copy constructor separates arrays and stage objects from the source.
 * The mesh implementation keeps the vertex and index arrays it is handed, and the ray tests report
 * no hit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using D3D = Microsoft.DirectX.Direct3D;

namespace Brume
{
    public interface BrumeRenderer
    {
        void Render(List<BrumeObject> list);
    }

    public interface BrumeShaderImplementation
    {
        void SetVariable(string name, object value);
        void SetVariable(string name, object objectToUse, BrumeShaderParams objectAttribute);
        bool HasVariable(string name);
        object GetVariable(string name);
        void SetTechnique(string name);
        int Begin();
        void ProcessMappedParams(BrumeObject self);
        void BeginPass(int i);
        void EndPass();
        void End();
        void LoadAllParams();
        void OnLostDevice();
        void OnResetDevice();
    }

    public class BrumeShaderMappedParam
    {
        public object Object;
        public BrumeShaderParams ObjectAttribute;
        public bool SetOnlyOncePerShader;

        public BrumeShaderMappedParam(object obj, BrumeShaderParams objectAttribute)
        {
            Object = obj;
            ObjectAttribute = objectAttribute;
        }
    }

    public interface BrumeMeshImplementation
    {
        bool Render(BrumeSimpleMesh mesh);
        void Dispose();
        void Init(BrumeSimpleMesh mesh, Array vertices, short[] indexes);
        Array GetVertexBuffer(Type vertexType);
        void SetVertexBuffer(Array vertices);
        Array GetIndexBuffer();
        void SetIndexBuffer(Array indexes);
    }

    /// <summary>Capabilities of the graphics card.</summary>
    public class Brume3DCardCaps
    {
    }

    public class BrumeInitStates
    {
        /// <summary>Brume.BRUME_FULLSCREEN or Brume.BRUME_WINDOWED.</summary>
        public int Mode = Brume.BRUME_WINDOWED;
        public bool EnableDXMarkers;
        public bool FirstTimeInitialized;
    }

    public class BrumeClipPlane
    {
        public BrumeObject TargetObject;
        public BrumePlane Plane;
    }

    public class BrumeVertexDeclaration
    {
        /// <summary>
        /// Each element pairs a stream number with an element type, kept in the order added.
        /// </summary>
        public readonly List<KeyValuePair<int, BrumeVertexElementType>> Elements = new List<KeyValuePair<int, BrumeVertexElementType>>();

        public void AddElement(int stream, BrumeVertexElementType type)
        {
            Elements.Add(new KeyValuePair<int, BrumeVertexElementType>(stream, type));
        }
    }

    public class BrumeTextureStates
    {
        /// <summary>
        /// The stage defaults take color and alpha from the texture, and modulate the color with
        /// the current result.
        /// </summary>
        public BrumeTextureParams ColorArg1 = BrumeTextureParams.ARG_TEXTURE, ColorArg2 = BrumeTextureParams.ARG_CURRENT;
        public BrumeTextureParams ColorOperation = BrumeTextureParams.OP_MODULATE;
        public BrumeTextureParams AlphaArg1 = BrumeTextureParams.ARG_TEXTURE, AlphaArg2 = BrumeTextureParams.ARG_CURRENT;
        public BrumeTextureParams AlphaOperation = BrumeTextureParams.OP_SELECTARG1;
        public BrumeTextureParams ResultDestination = BrumeTextureParams.ARG_CURRENT;
        public BrumeTextureParams TextureTransform, Filtering, AddressingU, AddressingV;
        public bool AlphaArg1Invert, AlphaArg2Invert, ColorArg1Invert, ColorArg2Invert, ColorArg1ReplaceByAlpha, ColorArg2ReplaceByAlpha;
        public Color ConstantColor = Color.White;
        public float BumpEnvironmentLuminanceOffset, BumpEnvironmentLuminanceScale;
        public float BumpEnvironmentMaterial00, BumpEnvironmentMaterial01, BumpEnvironmentMaterial10, BumpEnvironmentMaterial11;
        public int TextureCoordinatesIndex;
        public BrumeMatrix TextureTransformMatrix = BrumeMatrix.Identity;

        public BrumeTextureStates Copy()
        {
            return (BrumeTextureStates)MemberwiseClone();
        }
    }

    /// <summary>The render states of an object, or those last sent to the graphics API.</summary>
    public class BrumeRenderStates
    {
        /// <summary>
        /// There are exactly two stages: Texture and TextureStates have this length, so stage
        /// indexes passed to the setters must be 0 or 1.
        /// </summary>
        public const int TextureStages = 2;

        public BrumeTexture[] Texture = new BrumeTexture[TextureStages];
        public BrumeTextureStates[] TextureStates = new BrumeTextureStates[TextureStages];
        /// <summary>User clip planes; the planes in use come first, then nulls.</summary>
        public BrumeClipPlane[] ClipPlanes = new BrumeClipPlane[6];
        public BrumeShader Shader;
        public BrumeMaterial material;
        public BrumeRenderParams Perspective, Culling, FillMode, AlphaBlending, AlphaTesting, Shading;
        public BrumeRenderParams MaterialAmbientColorSource, MaterialDiffuseColorSource, MaterialSpecularColorSource, MaterialEmissiveColorSource;
        public int AlphaTestingValue;
        public Color AmbientLight = Color.Gray;
        public Color TexturesFactor = Color.White;
        public bool Lighted, UseOwnAmbientLight, ZBuffered, ZWriting, SpecularLighting, PointSprite, StencilBuffer, RenderOnTexture;
        public float PointSpriteSize = 1;

        public BrumeRenderStates()
        {
            for (int i = 0; i < TextureStages; i++)
            {
                TextureStates[i] = new BrumeTextureStates();
            }
            // Stage 1 starts disabled for both color and alpha and reads the second set of texture
            // coordinates, so only stage 0 is active until set otherwise.
            TextureStates[1].ColorOperation = TextureStates[1].AlphaOperation = BrumeTextureParams.OP_DISABLE;
            TextureStates[1].TextureCoordinatesIndex = 1;
        }

        public BrumeRenderStates(BrumeRenderStates copy)
        {
            // Reflection copies every public non-const field, references included, so at this
            // point the arrays are still shared with the source.
            foreach (System.Reflection.FieldInfo field in typeof(BrumeRenderStates).GetFields())
            {
                if (!field.IsLiteral)
                {
                    field.SetValue(this, field.GetValue(copy));
                }
            }
            // The arrays are then replaced. The texture and clip-plane arrays become separate
            // arrays holding the same texture and plane objects, and each texture stage is copied,
            // so one state set's stage settings no longer affect the other's.
            Texture = (BrumeTexture[])copy.Texture.Clone();
            ClipPlanes = (BrumeClipPlane[])copy.ClipPlanes.Clone();
            TextureStates = Array.ConvertAll(copy.TextureStates, states => states.Copy());
        }

        /// <summary>The engine's defaults: lit, depth-tested, opaque, 3D perspective.</summary>
        public void Init(Brume3DCardCaps caps)
        {
            // LightInit sets only the depth states; fields not named here keep whatever they held.
            LightInit(caps);
            Perspective = BrumeRenderParams.PERSPECTIVE_DEFAULT;
            Culling = BrumeRenderParams.CULLING_COUNTERCLOCK;
            FillMode = BrumeRenderParams.FILL_SOLID;
            AlphaBlending = BrumeRenderParams.ALPHABLENDING_NO;
            AlphaTesting = BrumeRenderParams.ALPHATESTING_NO;
            Lighted = true;
        }

        /// <summary>Only the depth buffer states.</summary>
        public void LightInit(Brume3DCardCaps caps)
        {
            ZBuffered = true;
            ZWriting = true;
        }
    }

    /// <summary>
    /// The graphics API the engine draws through. Headless: the states sent are recorded into
    /// brume.EngineRenderStates (where the engine reads them back) and nothing is drawn.
    /// </summary>
    public abstract class BrumeGraphicApi
    {
        /// <summary>
        /// The engine whose EngineRenderStates, GlobalRenderStates and rendering flags this layer
        /// writes.
        /// </summary>
        protected Brume brume;
        private bool initialized;
        /// <summary>
        /// The world matrix is only stored and returned; nothing here applies it.
        /// </summary>
        private BrumeMatrix world = BrumeMatrix.Identity;
        /// <summary>
        /// Holds enabled lights in the order they were enabled; UpdateLight keeps the list free of
        /// duplicates.
        /// </summary>
        public readonly List<BrumeLight> Lights = new List<BrumeLight>();

        protected BrumeGraphicApi(Brume brume)
        {
            this.brume = brume;
        }

        /// <summary>
        /// The state set is read from the engine on every access, so a replacement made by
        /// ForceRenderStates reaches all setters at once.
        /// </summary>
        private BrumeRenderStates States { get { return brume.EngineRenderStates; } }

        public abstract void InitEngineMode(BrumeInitStates initStates);
        public abstract BrumeShaderImplementation GetShader(string name, string filename);

        public bool IsInitialized() { return initialized; }
        public void SetInitialized(bool value) { initialized = value; }
        public virtual void Dispose() { }
        /// <summary>
        /// Recovery only clears the engine's lost-device flag.
        /// </summary>
        public virtual void AttemptGraphicCardRecovery() { brume.DeviceLost = false; }
        public virtual void ClearBuffers(bool color, bool depth, bool stencil, Color clearColor, float z, int stencilValue) { }
        public virtual void BeginSceneDrawing() { }
        public virtual void EndSceneDrawing() { }
        public virtual void PresentBackBuffer() { }
        public BrumeVertexDeclaration CreateVertexDeclaration() { return new BrumeVertexDeclaration(); }
        public BrumeMatrix GetWorld() { return world; }
        public void SetWorld(BrumeMatrix matrix) { world = matrix; }

        /// <summary>Renders the scene again with the texture as target.</summary>
        public void RenderToTexture(float fElapsedTime, BrumeTexture texture, BrumeClipPlane clipPlane, BrumeRenderParams renderType)
        {
            // The flags mark the render pass as drawing into a texture, and the clip plane goes
            // into slot 0 of the global states. Afterwards slot 0 is set to null, whatever it held
            // before, and the flag is cleared.
            brume.IsRenderingOnTexture = true;
            brume.RenderOnTextureType = renderType;
            brume.GlobalRenderStates.ClipPlanes[0] = clipPlane;
            brume.RenderInternal(fElapsedTime, false);
            brume.GlobalRenderStates.ClipPlanes[0] = null;
            brume.IsRenderingOnTexture = false;
        }

        /// <summary>No geometry is kept on the card, so a ray meets none.</summary>
        public bool IntersectGeometry(BrumeMeshGeometry geometry, BrumeVector pos, BrumeVector dir, out BrumeIntersectionInfo info, out BrumeIntersectionInfo[] all)
        {
            info = new BrumeIntersectionInfo();
            all = new BrumeIntersectionInfo[0];
            return false;
        }

        public bool IntersectGeometrySubset(BrumeMeshGeometry geometry, int subset, BrumeVector pos, BrumeVector dir, out BrumeIntersectionInfo info, out BrumeIntersectionInfo[] all)
        {
            // The subset number plays no part in the result.
            return IntersectGeometry(geometry, pos, dir, out info, out all);
        }

        public void UpdateLight(BrumeLight light)
        {
            // A light that is enabled and already listed, or disabled and absent, leaves the list
            // unchanged.
            if (light.Enabled && !Lights.Contains(light)) Lights.Add(light);
            else if (!light.Enabled) Lights.Remove(light);
        }

        public void ForceRenderStates(BrumeRenderStates states)
        {
            // Passing the engine's own state object does nothing; any other object is copied, so
            // later setter calls do not change the caller's object.
            if (!ReferenceEquals(states, States)) brume.EngineRenderStates = new BrumeRenderStates(states);
        }

        public void SetAmbientLight(Color color) { States.AmbientLight = color; }
        /// <summary>
        /// The force flag has no effect, so this behaves like the one-argument overload.
        /// </summary>
        public void SetAmbientLight(Color color, bool force) { States.AmbientLight = color; }
        public void SetZbuffered(bool value) { States.ZBuffered = value; }
        public void SetZwriting(bool value) { States.ZWriting = value; }
        public void SetLighted(bool value) { States.Lighted = value; }
        public void SetSpecularLighting(bool value) { States.SpecularLighting = value; }
        public void SetStencilBuffer(bool value) { States.StencilBuffer = value; }
        public void SetFillMode(BrumeRenderParams value) { States.FillMode = value; }
        public void SetCulling(BrumeRenderParams value) { States.Culling = value; }
        public void SetAlphaBlending(BrumeRenderParams value) { States.AlphaBlending = value; }
        public void SetPerspective(BrumeRenderParams value) { States.Perspective = value; }
        /// <summary>
        /// Stores the comparison mode and its reference value together.
        /// </summary>
        public void SetAlphaTesting(BrumeRenderParams value, int reference) { States.AlphaTesting = value; States.AlphaTestingValue = reference; }
        public void SetPointSprite(bool value, float size) { States.PointSprite = value; States.PointSpriteSize = size; }
        /// <summary>
        /// The index must be 0 to 5, within the length of ClipPlanes.
        /// </summary>
        public void SetClipPlane(int index, BrumeClipPlane plane) { States.ClipPlanes[index] = plane; }
        public void SetShading(BrumeRenderParams value) { States.Shading = value; }
        public void SetMaterial(BrumeMaterial material) { States.material = material; }
        public void SetMaterialAmbientColorSource(BrumeRenderParams value) { States.MaterialAmbientColorSource = value; }
        public void SetMaterialDiffuseColorSource(BrumeRenderParams value) { States.MaterialDiffuseColorSource = value; }
        public void SetMaterialSpecularColorSource(BrumeRenderParams value) { States.MaterialSpecularColorSource = value; }
        public void SetMaterialEmissiveColorSource(BrumeRenderParams value) { States.MaterialEmissiveColorSource = value; }
        public void SetTexturesFactor(Color value) { States.TexturesFactor = value; }
        /// <summary>
        /// The stage must be 0 or 1, within the length of Texture.
        /// </summary>
        public void SetTexture(int stage, BrumeTexture texture) { States.Texture[stage] = texture; }
        public void SetTextureAlphaArg1(int stage, BrumeTextureParams value, bool invert) { Stage(stage).AlphaArg1 = value; Stage(stage).AlphaArg1Invert = invert; }
        public void SetTextureAlphaArg2(int stage, BrumeTextureParams value, bool invert) { Stage(stage).AlphaArg2 = value; Stage(stage).AlphaArg2Invert = invert; }
        public void SetTextureAlphaOperation(int stage, BrumeTextureParams value) { Stage(stage).AlphaOperation = value; }
        public void SetTextureColorArg1(int stage, BrumeTextureParams value, bool invert, bool replaceByAlpha)
        {
            Stage(stage).ColorArg1 = value; Stage(stage).ColorArg1Invert = invert; Stage(stage).ColorArg1ReplaceByAlpha = replaceByAlpha;
        }
        public void SetTextureColorArg2(int stage, BrumeTextureParams value, bool invert, bool replaceByAlpha)
        {
            Stage(stage).ColorArg2 = value; Stage(stage).ColorArg2Invert = invert; Stage(stage).ColorArg2ReplaceByAlpha = replaceByAlpha;
        }
        public void SetTextureColorOperation(int stage, BrumeTextureParams value) { Stage(stage).ColorOperation = value; }
        public void SetTextureConstantColor(int stage, Color value) { Stage(stage).ConstantColor = value; }
        public void SetTextureResultDestination(int stage, BrumeTextureParams value) { Stage(stage).ResultDestination = value; }
        public void SetBumpEnvironmentLuminanceOffset(int stage, float value) { Stage(stage).BumpEnvironmentLuminanceOffset = value; }
        public void SetBumpEnvironmentLuminanceScale(int stage, float value) { Stage(stage).BumpEnvironmentLuminanceScale = value; }
        public void SetBumpEnvironmentMaterial00(int stage, float value) { Stage(stage).BumpEnvironmentMaterial00 = value; }
        public void SetBumpEnvironmentMaterial01(int stage, float value) { Stage(stage).BumpEnvironmentMaterial01 = value; }
        public void SetBumpEnvironmentMaterial10(int stage, float value) { Stage(stage).BumpEnvironmentMaterial10 = value; }
        public void SetBumpEnvironmentMaterial11(int stage, float value) { Stage(stage).BumpEnvironmentMaterial11 = value; }
        public void SetTextureTransform(int stage, BrumeTextureParams value, BrumeMatrix matrix) { Stage(stage).TextureTransform = value; Stage(stage).TextureTransformMatrix = matrix; }
        public void SetTextureCoordinatesIndex(int stage, int index) { Stage(stage).TextureCoordinatesIndex = index; }
        public void SetTextureFiltering(int stage, BrumeTextureParams value) { Stage(stage).Filtering = value; }
        public void SetTextureAddressingU(int stage, BrumeTextureParams value) { Stage(stage).AddressingU = value; }
        public void SetTextureAddressingV(int stage, BrumeTextureParams value) { Stage(stage).AddressingV = value; }
        /// <summary>
        /// The fog calls record nothing in the render states.
        /// </summary>
        public void SetVertexLinearFog(Color color, float start, float end, bool rangeFog) { }
        public void SetNoFog() { }
        public void SetPixelLinearFog(Color color, float start, float end) { }
        public void SetPixelExponentalFog(Color color, float density) { }
        public void SetPixelSquaredExponentalFog(Color color, float density) { }

        /// <summary>
        /// Resolves through States on each call, so the per-stage setters write the engine's
        /// current state set.
        /// </summary>
        private BrumeTextureStates Stage(int stage) { return States.TextureStates[stage]; }
    }

    /// <summary>The Direct3D 9 graphics API (headless device of the Managed DirectX stand-in).</summary>
    public class DirectX9GraphicApi : BrumeGraphicApi
    {
        /// <summary>
        /// InitEngineMode creates the device and Dispose clears it; it is null before
        /// initialization.
        /// </summary>
        private D3D.Device device;

        public DirectX9GraphicApi(Brume brume) : base(brume)
        {
        }

        public D3D.Device GetDevice()
        {
            return device;
        }

        public override void InitEngineMode(BrumeInitStates initStates)
        {
            // The device, the caps object and the depth-buffer flag are all set before the API is
            // marked initialized, which IsInitialized then reports.
            device = new D3D.Device();
            brume.GraphicCardCaps = new Brume3DCardCaps();
            brume.HasDepthBuffer = true;
            SetInitialized(true);
        }

        public override BrumeShaderImplementation GetShader(string name, string filename)
        {
            // Each call creates a new shader implementation for the given name and file.
            return new DirectX9Shader(brume, name, filename);
        }

        public override void Dispose()
        {
            device = null;
        }
    }

    /// <summary>Keeps a mesh's vertex and index arrays (the vertex and index buffers).</summary>
    public class DirectX9MeshImplementation : BrumeMeshImplementation
    {
        private readonly Brume brume;
        private Array vertices;
        private Array indexes;

        public DirectX9MeshImplementation(Brume brume)
        {
            this.brume = brume;
        }

        public void Init(BrumeSimpleMesh mesh, Array vertices, short[] indexes)
        {
            // The arrays are kept as given, not copied, so later changes made by the caller show
            // through.
            this.vertices = vertices;
            this.indexes = indexes;
        }

        /// <summary>True when there is something to draw.</summary>
        public bool Render(BrumeSimpleMesh mesh)
        {
            // Index data plays no part in this answer.
            return vertices != null && vertices.Length > 0;
        }

        public void Dispose()
        {
            vertices = null;
            indexes = null;
        }

        public Array GetVertexBuffer(Type vertexType)
        {
            // Returns the held array itself and does not use vertexType, so edits to the result
            // change the mesh's data directly.
            return vertices;
        }

        public void SetVertexBuffer(Array vertices)
        {
            // When the new array matches the held one in length and element type, its contents are
            // copied in place, so an array handed out earlier by GetVertexBuffer sees the new
            // data. Otherwise the held reference is replaced.
            if (this.vertices != null && this.vertices.Length == vertices.Length && this.vertices.GetType() == vertices.GetType())
            {
                Array.Copy(vertices, this.vertices, vertices.Length);
            }
            else
            {
                this.vertices = vertices;
            }
        }

        public Array GetIndexBuffer()
        {
            return indexes;
        }

        public void SetIndexBuffer(Array indexes)
        {
            // The index array is replaced by reference, without copying.
            this.indexes = indexes;
        }
    }
}
