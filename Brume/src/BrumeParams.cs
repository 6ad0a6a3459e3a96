/*
 * Declares the engine's parameter vocabulary. There are four flag structs (render, texture, sound,
 * animation), each wrapping an int, combining with | and comparing by whole value, plus plain
 * enums for shader bindings, display modes, physics and collision shapes, keys, sound states,
 * vertex elements, primitives and particle states. Each flag struct first builds its base
 * constants, then declares alias fields that copy one of them, so an alias equals its target under
 * ==. The nested enum-named static classes expose further single constants the same way. Only the
 * sound struct adds behaviour: a loop test and a comparison against BrumeSoundState.
 */
using System.Windows.Forms;

namespace Brume
{
    // Render, texture, sound and animation parameters are flag values that combine with '|'. Quiz
    // Show names the same constants differently from file to file; every such name is declared
    // here with the value of the constant it stands for (aliases, marked per type).

    public struct BrumeRenderParams
    {
        /// <summary>
        /// This int is the whole state. default(BrumeRenderParams) has value 0, so it equals every
        /// zero constant: RENDER_TYPE_NORMAL, PERSPECTIVE_DEFAULT, CULLING_NO, FILL_SOLID,
        /// ALPHABLENDING_NO and ALPHATESTING_NO.
        /// </summary>
        private readonly int value;
        /// <summary>
        /// The constructor is private, so values other than the declared constants can only arise
        /// by combining them with |.
        /// </summary>
        private BrumeRenderParams(int value) { this.value = value; }

        /// <summary>
        /// Each group keeps its own bits (perspective 2, 4, 8; culling 16, 32; fill 64; blending
        /// 128, 256; testing 512), so one value per group can be or-ed in: CULLING_CLOCK |
        /// FILL_WIREFRAME | ALPHABLENDING_ADD = 16 + 64 + 256 = 336. Static initializers run in
        /// text order, so these must stay above the alias fields that copy them; an alias placed
        /// earlier would read 0.
        /// </summary>
        public static readonly BrumeRenderParams
            RENDER_TYPE_NORMAL = new BrumeRenderParams(0), RENDER_TYPE_REFLECTION = new BrumeRenderParams(1),
            PERSPECTIVE_DEFAULT = new BrumeRenderParams(0), PERSPECTIVE_HUD = new BrumeRenderParams(2),
            PERSPECTIVE_INFINITE = new BrumeRenderParams(4), PERSPECTIVE_RESET = new BrumeRenderParams(8),
            CULLING_NO = new BrumeRenderParams(0), CULLING_CLOCK = new BrumeRenderParams(16), CULLING_COUNTERCLOCK = new BrumeRenderParams(32),
            FILL_SOLID = new BrumeRenderParams(0), FILL_WIREFRAME = new BrumeRenderParams(64),
            ALPHABLENDING_NO = new BrumeRenderParams(0), ALPHABLENDING_INVERTSOURCE = new BrumeRenderParams(128), ALPHABLENDING_ADD = new BrumeRenderParams(256),
            ALPHATESTING_NO = new BrumeRenderParams(0), ALPHATESTING_GREATHEREQUAL = new BrumeRenderParams(512);

        // Aliases: perspective.
        public static readonly BrumeRenderParams NoLoad = PERSPECTIVE_HUD, OrthoForeground = PERSPECTIVE_HUD, FUNC_PERSPECTIVE_OFF = PERSPECTIVE_HUD,
            Modulate = PERSPECTIVE_HUD, Perspective = PERSPECTIVE_HUD, Perspective_Full_None = PERSPECTIVE_HUD;
        // Aliases: culling.
        public static readonly BrumeRenderParams CullClockWise = CULLING_CLOCK, FUNC_CULLMODE_NONE = CULLING_NO;
        // Aliases: alpha blending (source alpha over inverse source alpha, additive, none).
        public static readonly BrumeRenderParams FilterLinear = ALPHABLENDING_INVERTSOURCE, FilterPoint = ALPHABLENDING_INVERTSOURCE,
            AlphaBlend = ALPHABLENDING_INVERTSOURCE, RP_ALPHABLEND_ON = ALPHABLENDING_INVERTSOURCE, RP_ALPHASRCBLEND_SRCALPHA = ALPHABLENDING_INVERTSOURCE,
            RP_ALPHADSTBLEND_INVSRCALPHA = ALPHABLENDING_INVERTSOURCE, AlphaBlendEnable = ALPHABLENDING_INVERTSOURCE,
            AlphaSrcBlendSrcAlpha = ALPHABLENDING_INVERTSOURCE, AlphaDestBlendInvSrcAlpha = ALPHABLENDING_INVERTSOURCE,
            BRUMERENDER_ALPHABLENDINGENABLED = ALPHABLENDING_INVERTSOURCE, BRUMERENDER_SOURCEALPHA = ALPHABLENDING_INVERTSOURCE,
            BRUMERENDER_INVSOURCEALPHA = ALPHABLENDING_INVERTSOURCE, BrumeSrcAlpha = ALPHABLENDING_INVERTSOURCE, BrumeInverseSrcAlpha = ALPHABLENDING_INVERTSOURCE,
            AlphaBlending_SrcAlpha_InvSrcAlpha = ALPHABLENDING_INVERTSOURCE, TransparencyAlpha = ALPHABLENDING_INVERTSOURCE, AlphaFast = ALPHABLENDING_INVERTSOURCE,
            Source = ALPHABLENDING_INVERTSOURCE, BR_ALPHABLEND = ALPHABLENDING_INVERTSOURCE, FUNC_BLEND_ONE = ALPHABLENDING_INVERTSOURCE,
            FUNC_BLEND_INVSRCALPHA = ALPHABLENDING_INVERTSOURCE, AlphaBlending_SrcColor_One = ALPHABLENDING_ADD, AlphaBlending_Add = ALPHABLENDING_ADD,
            BR_ADDITIVE = ALPHABLENDING_ADD, BR_REPLACE = ALPHABLENDING_NO;

        /// <summary>
        /// Each field copies an outer constant and reads it after the outer type's static
        /// initializer has run.
        /// </summary>
        public static class enumAlphaBlending { public static readonly BrumeRenderParams TANTEROU_NORMAL = ALPHABLENDING_INVERTSOURCE; }
        public static class enumPerspective { public static readonly BrumeRenderParams EYE = PERSPECTIVE_HUD; }
        public static class enumFillMode { public static readonly BrumeRenderParams SOLID = FILL_SOLID; }

        /// <summary>
        /// Bitwise or of the two values; or-ing any zero constant leaves a value unchanged.
        /// </summary>
        public static BrumeRenderParams operator |(BrumeRenderParams a, BrumeRenderParams b) { return new BrumeRenderParams(a.value | b.value); }
        /// <summary>
        /// Compares the whole value, not one bit. PERSPECTIVE_HUD | CULLING_CLOCK (18) does not
        /// equal PERSPECTIVE_HUD (2), so testing for one flag fails once other flags are or-ed in.
        /// </summary>
        public static bool operator ==(BrumeRenderParams a, BrumeRenderParams b) { return a.value == b.value; }
        public static bool operator !=(BrumeRenderParams a, BrumeRenderParams b) { return a.value != b.value; }
        /// <summary>
        /// A boxed value of another flag type compares false even when the ints match.
        /// </summary>
        public override bool Equals(object obj) { return obj is BrumeRenderParams && ((BrumeRenderParams)obj).value == value; }
        /// <summary>
        /// Equal values give equal hashes, consistent with Equals and ==.
        /// </summary>
        public override int GetHashCode() { return value; }
    }

    public struct BrumeTextureParams
    {
        private readonly int value;
        private BrumeTextureParams(int value) { this.value = value; }

        /// <summary>
        /// Formats take the values 0, 1 and 2; usage, argument and operation constants each take
        /// one bit from 4 to 8192. So FORMAT_A4R4G4B4 | USAGE_RENDERTARGET = 1 + 8 = 9.
        /// </summary>
        public static readonly BrumeTextureParams
            FORMAT_A8R8G8B8 = new BrumeTextureParams(0), FORMAT_A4R4G4B4 = new BrumeTextureParams(1), FORMAT_L16 = new BrumeTextureParams(2),
            USAGE_DYNAMIC = new BrumeTextureParams(4), USAGE_RENDERTARGET = new BrumeTextureParams(8),
            ARG_CURRENT = new BrumeTextureParams(16), ARG_DIFFUSE = new BrumeTextureParams(32), ARG_TEXTURE = new BrumeTextureParams(64),
            OP_DISABLE = new BrumeTextureParams(128), OP_SELECTARG1 = new BrumeTextureParams(256), OP_SELECTARG2 = new BrumeTextureParams(512),
            OP_MODULATE = new BrumeTextureParams(1024), OP_MODULATE4X = new BrumeTextureParams(2048), OP_ADDSIGNED2X = new BrumeTextureParams(4096),
            OP_BLENDTEXTUREALPHA = new BrumeTextureParams(8192);

        // Aliases: formats and creation flags.
        public static readonly BrumeTextureParams BT_TRUECOLOR = FORMAT_A8R8G8B8, ARGB8888 = FORMAT_A8R8G8B8, PF_A8R8G8B8 = FORMAT_A8R8G8B8,
            TextureFormat_Alpha = FORMAT_A8R8G8B8, BrumeARGB4444 = FORMAT_A4R4G4B4, Alpha_None = FORMAT_A8R8G8B8,
            BT_DYNAMIC = USAGE_DYNAMIC, BRUMETEXTURE_LOCKABLE = USAGE_DYNAMIC, BT_RENDERTARGET = USAGE_RENDERTARGET,
            WriteOnly = USAGE_DYNAMIC, NotMipMapped = USAGE_DYNAMIC, Filtered = USAGE_DYNAMIC, DontCompress = USAGE_DYNAMIC,
            ClampU = USAGE_DYNAMIC, ClampV = USAGE_DYNAMIC, Managed = USAGE_DYNAMIC, Unique = USAGE_DYNAMIC,
            DenyModification = USAGE_DYNAMIC, NotLocked = USAGE_DYNAMIC, Filter_Bilinear = USAGE_DYNAMIC, MipFilter_Bilinear = USAGE_DYNAMIC;
        // Aliases: colour arguments and operations of a texture stage.
        public static readonly BrumeTextureParams TextureColor = ARG_TEXTURE, Current = ARG_CURRENT, BT_CURRENT = ARG_CURRENT,
            BRUMETEXTURE_CURRENT = ARG_CURRENT, TextureCurrent = ARG_CURRENT, TArg0 = ARG_CURRENT, stageselect1 = ARG_CURRENT, TSS_DIFFUSE = ARG_DIFFUSE,
            Modulate4x = OP_MODULATE4X, AddSigned2X = OP_ADDSIGNED2X, BT_ALPHAMOD = OP_BLENDTEXTUREALPHA, BRUMETEXTURE_BLENDTEXTUREALPHA = OP_BLENDTEXTUREALPHA,
            BlendTextureAlpha = OP_BLENDTEXTUREALPHA, TOP_MODULATE = OP_MODULATE, D3DTOP_MODULATE = OP_MODULATE;

        public static class enumTextureColorArg { public static readonly BrumeTextureParams DIFFUSE = ARG_DIFFUSE; }
        public static class enumTextureColorOp { public static readonly BrumeTextureParams SELECTARG2 = OP_SELECTARG2; }
        public static class enumTextureUsage { public static readonly BrumeTextureParams DYNAMIC = USAGE_DYNAMIC; }

        /// <summary>
        /// Same whole-value semantics as the render struct: ARG_TEXTURE | OP_MODULATE (1088) equals
        /// neither part.
        /// </summary>
        public static BrumeTextureParams operator |(BrumeTextureParams a, BrumeTextureParams b) { return new BrumeTextureParams(a.value | b.value); }
        public static bool operator ==(BrumeTextureParams a, BrumeTextureParams b) { return a.value == b.value; }
        public static bool operator !=(BrumeTextureParams a, BrumeTextureParams b) { return a.value != b.value; }
        public override bool Equals(object obj) { return obj is BrumeTextureParams && ((BrumeTextureParams)obj).value == value; }
        public override int GetHashCode() { return value; }
    }

    /// <summary>
    /// ONCE is 0, so a sound with no flags plays once. LOOP, SOUND_3D, STREAMED and PLAYING each
    /// hold one bit (1, 2, 4, 8).
    /// </summary>
    public struct BrumeSoundParams
    {
        private readonly int value;
        private BrumeSoundParams(int value) { this.value = value; }

        public static readonly BrumeSoundParams ONCE = new BrumeSoundParams(0), LOOP = new BrumeSoundParams(1), SOUND_3D = new BrumeSoundParams(2),
            STREAMED = new BrumeSoundParams(4), PLAYING = new BrumeSoundParams(8);

        // Aliases.
        public static readonly BrumeSoundParams None = ONCE, DefaultParams = ONCE, Once = ONCE, Single = ONCE, NoPause = ONCE, BS_2D = ONCE,
            BS_NOTSTREAMED = ONCE, FUNC_S_NOTLOOPING = ONCE, brumeOnce = ONCE, Loop = LOOP, brumeLoop = LOOP, FUNC_S_LOOPING = LOOP,
            BrumeSoundLoop = LOOP, BS_3D = LOOP, BrumeSound3D = SOUND_3D, StreamPlaying = STREAMED, brumePlay = PLAYING;

        public static class enumPlayFlags { public static readonly BrumeSoundParams LOOPING = LOOP; }

        /// <summary>
        /// Tests the LOOP bit alone. It is true for LOOP | SOUND_3D (3) and for every alias that
        /// copies LOOP, and false for ONCE and its aliases.
        /// </summary>
        public bool IsLooping { get { return (value & LOOP.value) != 0; } }

        public static BrumeSoundParams operator |(BrumeSoundParams a, BrumeSoundParams b) { return new BrumeSoundParams(a.value | b.value); }
        public static bool operator ==(BrumeSoundParams a, BrumeSoundParams b) { return a.value == b.value; }
        public static bool operator !=(BrumeSoundParams a, BrumeSoundParams b) { return a.value != b.value; }
        // A music state compared with PLAYING (brumePlay) asks whether the music plays.
        public static bool operator ==(BrumeSoundState state, BrumeSoundParams p) { return p == PLAYING && state == BrumeSoundState.Playing; }
        /// <summary>
        /// Negation of the mixed comparison above, which C# requires to be declared with it. It is
        /// true for every p other than PLAYING, whatever the state.
        /// </summary>
        public static bool operator !=(BrumeSoundState state, BrumeSoundParams p) { return !(state == p); }
        public override bool Equals(object obj) { return obj is BrumeSoundParams && ((BrumeSoundParams)obj).value == value; }
        public override int GetHashCode() { return value; }
    }

    /// <summary>
    /// ONCE is 0 and LOOP is 1. Among the aliases only NormalLoop copies LOOP; every other alias
    /// has value 0 and equals ONCE.
    /// </summary>
    public struct BrumeAnimationParams
    {
        private readonly int value;
        private BrumeAnimationParams(int value) { this.value = value; }

        /// <summary>ONCE stops at the end and raises AnimationEnd; LOOP starts again from the beginning.</summary>
        public static readonly BrumeAnimationParams ONCE = new BrumeAnimationParams(0), LOOP = new BrumeAnimationParams(1);

        // Aliases.
        public static readonly BrumeAnimationParams NormalLoop = LOOP, Loop = ONCE, Forward = ONCE, Replace = ONCE, PlayMode_Once = ONCE,
            Animation_Once_InReverseOrder = ONCE, BA_PLAY = ONCE, BA_WAIT_COMPLETION = ONCE, BRUMEANIM_CYCLE = ONCE, BRUMEANIM_ONCE = ONCE,
            BRUMEANIM_TRANSLATION = ONCE;

        public static class enumPlayMode { public static readonly BrumeAnimationParams FROMTIME_UNINTERRUPTED = ONCE; }

        /// <summary>
        /// Or-ing the two constants gives 1, which equals LOOP.
        /// </summary>
        public static BrumeAnimationParams operator |(BrumeAnimationParams a, BrumeAnimationParams b) { return new BrumeAnimationParams(a.value | b.value); }
        public static bool operator ==(BrumeAnimationParams a, BrumeAnimationParams b) { return a.value == b.value; }
        public static bool operator !=(BrumeAnimationParams a, BrumeAnimationParams b) { return a.value != b.value; }
        public override bool Equals(object obj) { return obj is BrumeAnimationParams && ((BrumeAnimationParams)obj).value == value; }
        public override int GetHashCode() { return value; }
    }

    /// <summary>
    /// Members take values from 0 upward in order, so NULL is 0 and the default.
    /// </summary>
    public enum BrumeShaderParams
    {
        /// <summary>
        /// Implicit values follow position (NULL 0, SELF 1, WORLD_VIEW_PROJECTION 12, ELAPSED_TIME
        /// 19). A member added after the aliases would continue from MatrixVariable's 12 and take
        /// 13, the value of WORLD_REFLECTED_VIEW_PROJECTION.
        /// </summary>
        NULL, SELF, ACTIVE_CAMERA, PROJECTION, VIEW, REFLECTED_VIEW, VIEW_PROJECTION, WORLD, WORLD_INVERT, WORLD_INVERT_TRANSPOSE, WORLD_VIEW,
        WORLD_REFLECTED_VIEW, WORLD_VIEW_PROJECTION, WORLD_REFLECTED_VIEW_PROJECTION, RIGHT, UP, DIR, POSITION, TOTAL_TIME, ELAPSED_TIME,
        // Aliases.
        WorldViewProjectionMatrix = SELF, MatrixVariable = WORLD_VIEW_PROJECTION
    }

    /// <summary>Display modes (width x height).</summary>
    public enum BrumeInitParams
    {
        /// <summary>
        /// Values are positions 0 to 11 in this order, so inserting or reordering modes changes the
        /// number each mode stands for.
        /// </summary>
        Mode800x600, Mode1024x768, Mode1280x1024, Mode1600x1200, Mode1280x720, Mode1368x768, Mode1600x900, Mode1920x1080,
        Mode1280x800, Mode1440x900, Mode1680x1050, Mode1920x1200
    }

    public enum BrumePhysicsParams { BODY_FROM_BOUNDING_BOX, BODY_FROM_BOUNDING_SPHERE }

    public enum BrumeCollisionParams { SHAPE_FROM_BOUNDING_BOX, SHAPE_FROM_BOUNDING_SPHERE, SHAPE_TRIMESH_FROM_SIMPLE_MESH }

    /// <summary>Keys by their Windows Forms key code.</summary>
    public enum BrumeKey
    {
        /// <summary>
        /// Each key takes its Windows Forms Keys value, so a Keys key code can be cast to BrumeKey
        /// directly. NEXT takes Keys.Next, which shares its value with Keys.PageDown.
        /// </summary>
        SysRq = (int)Keys.PrintScreen, F11 = (int)Keys.F11, F12 = (int)Keys.F12, SPACE = (int)Keys.Space, RETURN = (int)Keys.Return,
        /// <summary>
        /// NUMPADENTER below sets bit 0x10000, which lies above the Keys.KeyCode mask 0xFFFF, so it
        /// differs from RETURN and from every plain key code.
        /// </summary>
        NEXT = (int)Keys.Next, B = (int)Keys.B,
        // Windows Forms does not tell the keypad's Enter apart.
        NUMPADENTER = 0x10000 | (int)Keys.Return,
        // Alias.
        Start = SPACE
    }

    /// <summary>
    /// Unloaded is 0 and so the default state. Only Playing makes the comparison with
    /// BrumeSoundParams.PLAYING true.
    /// </summary>
    public enum BrumeSoundState { Unloaded, Initialized, Playing, Paused, Stopped }

    public enum BrumeVertexElementType { Position, Normal, Diffuse, TexCoords }

    public enum BrumePrimitiveType { LineList, TriangleList, TriangleStrip }

    /// <summary>
    /// Numbering starts at 1, so default(BrumeEParticleProcessorState) is 0 and names no member.
    /// Alive is 2, JustDead 3 and Dead 4.
    /// </summary>
    public enum BrumeEParticleProcessorState { JustAlive = 1, Alive, JustDead, Dead }
}
