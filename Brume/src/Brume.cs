/*
 * Hosts a 3D engine inside a Windows Forms form; a subclass supplies GameInit and MoveScene and
 * then calls Play. Play starts keyboard, mouse, optional sound and video, then BrumeInit sets up
 * the graphic API, default resources and the game's objects before Application.Run starts the
 * message loop. OnApplicationIdle then runs frames back to back: measure elapsed time, update FPS,
 * move the scene, step physics, render any texture targets and the back buffer, then present.
 * Objects are only added or removed through queues, which are applied at fixed points in each
 * frame. BrumeLost and BrumeRestore release and rebuild device resources. The class also handles
 * picking, collision shapes, physics bodies and tangents.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DRAWING = System.Drawing;
using D3D = Microsoft.DirectX.Direct3D;

namespace Brume
{
    public abstract class Brume : Form
    {
        #region Static
        public const int BRUME_FULLSCREEN = 0;
        public const int BRUME_WINDOWED = 1;
        public const int BRUME_FSA_NONE = 0;
        public const int BRUME_FSA_NON_MASKABLE_1 = 1;
        #endregion

        #region Variables
        /// <summary>
        /// Control whose mouse, key and visibility events drive the engine; the constructor sets it
        /// to the form itself, and BrumeInit attaches its handlers, so any replacement must be
        /// assigned before Play.
        /// </summary>
        public Control ControlToRender = null;
        /// <summary>
        /// Started just before the loop begins; TotalTime reads it, so init time is not counted.
        /// </summary>
        protected BrumeTimer BrumeStartTimer = new BrumeTimer();
        /// <summary>
        /// Restarted whenever it passes 1000 ms, marking the one-second windows that FPS is counted
        /// over.
        /// </summary>
        protected BrumeTimer FpsRecordTimer = new BrumeTimer();
        /// <summary>
        /// Stopped at the top of each rendered frame, read as that frame's elapsed time, then
        /// restarted at once.
        /// </summary>
        protected BrumeAverageTimer FrameTimeTimer = new BrumeAverageTimer(30);
        /// <summary>
        /// Frames presented within the current one-second window; copied to FPS and zeroed when the
        /// window closes.
        /// </summary>
        private int currentFps = 0;
        /// <summary>
        /// Frame count of the last completed window, e.g. 57 frames presented before FpsRecordTimer
        /// reaches 1000 ms gives FPS 57.
        /// </summary>
        public int FPS = 0;

        /// <summary>
        /// Duration of the previous iteration in milliseconds, passed to MoveScene, physics and
        /// rendering.
        /// </summary>
        protected float elapsedTimeMs = 0.0f;
        protected float pauseStartTimeMs = 0.0f;
        protected float physicsTimeMs = 0.0f;
        protected float lastPhysicsTimeMs = 0.0f;
        /// <summary>
        /// While true, OnApplicationIdle leaves its loop at once; set by OnResize and by the render
        /// control's visibility.
        /// </summary>
        protected bool paused = false;
        /// <summary>
        /// Gates every AvgStatTimer section around the frame steps; the physics timing samples are
        /// taken whether or not it is set.
        /// </summary>
        protected bool doStats = false;

        /// <summary>
        /// Filled while a frame renders; at the start of the next frame it is copied to
        /// CurrentStatistics and reset.
        /// </summary>
        public BrumeStatistics Statistics = new BrumeStatistics();
        /// <summary>
        /// Snapshot of the previous frame's counts, stable while the current frame accumulates into
        /// Statistics.
        /// </summary>
        public BrumeStatistics CurrentStatistics = new BrumeStatistics();
        #endregion

        #region Members
        public int BrumeWidth = 800;
        public int BrumeHeight = 600;
        /// <summary>
        /// Handed to GraphicApi.InitEngineMode; BrumeInit substitutes a fresh instance when this is
        /// null.
        /// </summary>
        public BrumeInitStates InitStates = new BrumeInitStates();
        /// <summary>
        /// Fully initialised from the card caps in BrumeInit.
        /// </summary>
        public BrumeRenderStates DefaultRenderStates = new BrumeRenderStates();
        /// <summary>
        /// Cache of the states last pushed to the device; SetRenderStates compares against its
        /// Shader, Culling and ClipPlanes to skip redundant calls, and BrumeRestore forces it back
        /// onto the device.
        /// </summary>
        public BrumeRenderStates EngineRenderStates = new BrumeRenderStates();
        /// <summary>
        /// Only light-initialised; used in place of an object's own states when
        /// ForceGlobalRenderStates is set, and its ClipPlanes apply to every object regardless.
        /// </summary>
        public BrumeRenderStates GlobalRenderStates = new BrumeRenderStates();
        /// <summary>
        /// While set, each loop pass asks the graphic API to recover and no frame is drawn.
        /// </summary>
        public bool DeviceLost = false;
        /// <summary>
        /// Set only when the form is deactivated while minimized, and cleared on activation; while
        /// set, frames are skipped.
        /// </summary>
        private bool minimized = false;
        /// <summary>
        /// SysRq takes a screenshot only while this is set; when SnapShotDir is null or empty the
        /// base name is used as is.
        /// </summary>
        public bool EnableSnapshots = true;
        public string SnapShotDir = string.Empty;

        public BrumeDebug DebugConsole;

        private BrumePhysics physicsWorld;
        public float ElapsedTime { get { return this.elapsedTimeMs; } }
        public float TotalTime { get { return BrumeStartTimer.ElapsedTimeMs; } }
        public BrumePhysics PhysicsWorld { get { return physicsWorld; } set { physicsWorld = value; } }

        private BrumeCollisions collisionWorld;
        public BrumeCollisions CollisionWorld { get { return collisionWorld; } set { collisionWorld = value; } }

        /// <summary>
        /// Moved first each frame, before Objects and Internals.
        /// </summary>
        public System.Collections.Generic.List<BrumeObject> Cameras = new System.Collections.Generic.List<BrumeObject>(10);
        /// <summary>
        /// Committed scene objects; changed only under a lock, by the queue flushes, and rendered
        /// by GlobalRenderer.
        /// </summary>
        protected System.Collections.Generic.List<BrumeObject> Objects = new System.Collections.Generic.List<BrumeObject>(20);
        /// <summary>
        /// Pending additions and removals; applied by AddQueuedObjects and RemoveQueuedObjects so
        /// that lists are not changed while being iterated.
        /// </summary>
        protected System.Collections.Generic.List<BrumeObject> ObjectsToAdd = new System.Collections.Generic.List<BrumeObject>(10);
        protected System.Collections.Generic.List<BrumeObject> ObjectsToRemove = new System.Collections.Generic.List<BrumeObject>(10);
        /// <summary>
        /// Engine-owned objects such as the fonts; moved each frame, re-created on restore, and
        /// rendered by InternalRenderer with statistics disabled.
        /// </summary>
        protected internal System.Collections.Generic.List<BrumeObject> Internals = new System.Collections.Generic.List<BrumeObject>(10);

        #region SceneLists
        /// <summary>
        /// collection of all meshes
        /// </summary>
        public System.Collections.Generic.Dictionary<string, BrumeMesh> Meshes = new System.Collections.Generic.Dictionary<string, BrumeMesh>(20);
        /// <summary>
        /// collection of all materials
        /// </summary>
        public System.Collections.Generic.Dictionary<string, BrumeMaterial> Materials = new System.Collections.Generic.Dictionary<string, BrumeMaterial>(20);
        /// <summary>
        /// collection of all textures
        /// </summary>
        public System.Collections.Generic.Dictionary<string, BrumeTexture> Textures = new System.Collections.Generic.Dictionary<string, BrumeTexture>(20);
        /// <summary>
        /// collection of all effect files
        /// </summary>
        public System.Collections.Generic.Dictionary<string, BrumeShader> Shaders = new System.Collections.Generic.Dictionary<string, BrumeShader>(20);
        #endregion
        #endregion

        #region RenderToTexture
        /// <summary>
        /// Read in SetRenderStates: when a texture pass of the reflection type is active, culling
        /// direction is swapped.
        /// </summary>
        public BrumeRenderParams RenderOnTextureType = BrumeRenderParams.RENDER_TYPE_NORMAL;
        /// <summary>
        /// collection of textures on which we should render the scene
        /// </summary>
        public System.Collections.Generic.Dictionary<BrumeTexture, BrumeRenderParams> RenderTextures = new System.Collections.Generic.Dictionary<BrumeTexture, BrumeRenderParams>(1);
        /// <summary>
        /// collection of custom clipping planes for the render textures
        /// </summary>
        public System.Collections.Generic.Dictionary<BrumeTexture, BrumeClipPlane> RenderTexturesClipPlanes = new System.Collections.Generic.Dictionary<BrumeTexture, BrumeClipPlane>(1);
        #endregion

        #region Graphic API
        /// <summary>
        /// Every device call in this class goes through this object; the constructor creates the
        /// DirectX 9 implementation.
        /// </summary>
        public BrumeGraphicApi GraphicApi;
        public Brume3DCardCaps GraphicCardCaps;
        /// <summary>
        /// GlobalRenderer draws Objects and InternalRenderer draws Internals, both inside the scene
        /// begun by RenderInternal.
        /// </summary>
        public BrumeRenderer GlobalRenderer;
        public BrumeRenderer InternalRenderer;
        /// <summary>
        /// Decide whether RenderInternal clears depth and stencil along with color.
        /// </summary>
        public bool HasDepthBuffer;
        public bool HasStencilBuffer;
        /// <summary>
        /// Used when an object's states carry no material, and set once before RenderScene each
        /// frame.
        /// </summary>
        public BrumeMaterial DefaultMaterial;
        /// <summary>
        /// When true, ComputeObjectStates applies GlobalRenderStates to every object, with only the
        /// object's shader carried over.
        /// </summary>
        public bool ForceGlobalRenderStates = false;
        public DRAWING.Color GlobalAmbientLight;
        public DRAWING.Color BufferClearColor;
        /// <summary>
        /// Set by Play after BrumeInit and AfterFirstInit complete, just before the timers start.
        /// </summary>
        public bool EngineStarted = false;
        /// <summary>
        /// Enables the F11/F12 capture keys in RenderInternal, checked only on frames without a
        /// screenshot.
        /// </summary>
        public bool EnableVideos = false;
        /// <summary>
        /// MoveObject reads its BillboardMatrix for billboarded objects, so it must be set before
        /// any such object moves.
        /// </summary>
        public BrumeCamera ActiveCamera;
        /// <summary>
        /// True while a texture pass is active; RenderInternal then skips nested texture passes and
        /// profiler markers.
        /// </summary>
        public bool IsRenderingOnTexture;
        #endregion

        #region Font
        /// <summary>
        /// Both fonts are built in InitDefaultObjects from the arial texture and live in Internals
        /// rather than Objects.
        /// </summary>
        public BrumeFont DebugFont;
        public BrumeFont ArialFont;
        private string COMIC_FONT_MAP = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ&é\"'(-è_à)=°+^¨$ù%*,?;.:/!|~#{[\\@";
        private string ARIAL_FONT_MAP = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ&é\"'(-è_çà)=°+^¨$£ù%*µ,?;.:/!§~#{[|`\\@]}¤²<>€";
        #endregion

        #region Shader
        /// <summary>
        /// Built in InitDefaultObjects with its world-view-projection variable bound and technique
        /// OutlineRed selected.
        /// </summary>
        public BrumeShader OutlineShader;
        #endregion

        /// <summary>
        /// Called once from BrumeInit after the default resources exist; objects it queues are
        /// committed before the first-time and device initialisation runs.
        /// </summary>
        protected abstract void GameInit();

        /// <summary>
        /// Called once per frame with the elapsed milliseconds, after the first queue flush and
        /// mouse sampling and before the engine moves cameras and objects.
        /// </summary>
        protected abstract void MoveScene(float fElapsedTime);

        /// <summary>
        /// Sequential layout so PeekMessage can fill it in the layout of the Win32 MSG structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Message
        {
            public IntPtr hWnd;
            public IntPtr msg;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public DRAWING.Point p;
        }
        /// <summary>
        /// With flags 0 (PM_NOREMOVE) and a null window, it only reports whether any message is
        /// waiting for this thread, leaving it queued.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PeekMessage", CharSet = CharSet.Auto)]
        public static extern bool PeekMessage(out Brume.Message msg, IntPtr hWnd, uint messageFilterMin, uint messageFilterMax, uint flags);
        /// <summary>
        /// Index -16 (GWL_STYLE) is passed by SetStyle and GetStyle, so these read and write the
        /// window style bits.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
        private static extern IntPtr SetWindowLongStyle(IntPtr hWnd, int index, WindowStyles style);
        [DllImport("User32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
        private static extern long GetWindowLongStyle(IntPtr hWnd, int index);
        /// <summary>
        /// Flag values of the Win32 WS_ window styles, plus composites used to switch between
        /// windowed and full-screen frames.
        /// </summary>
        [Flags()]
        public enum WindowStyles : uint
        {
            Overlapped = 0x00000000,
            Popup = 0x80000000,
            Child = 0x40000000,
            Minimize = 0x20000000,
            Visible = 0x10000000,
            Disabled = 0x08000000,
            ClipSiblings = 0x04000000,
            ClipChildren = 0x02000000,
            Maximize = 0x01000000,
            Caption = 0x00C00000,
            Border = 0x00800000,
            DlgFrame = 0x00400000,
            VScroll = 0x00200000,
            HScroll = 0x00100000,
            SystemMenu = 0x00080000,
            ThickFrame = 0x00040000,
            Group = 0x00020000,
            TabStop = 0x00010000,
            /// <summary>
            /// As in Win32, MinimizeBox shares its value with Group and MaximizeBox with TabStop,
            /// so a test for one also matches the other.
            /// </summary>
            MinimizeBox = 0x00020000,
            MaximizeBox = 0x00010000,
            Tiled = Overlapped,
            Iconic = Minimize,
            SizeBox = ThickFrame,
            /// <summary>
            /// Refers to a member declared below it; C# allows this in enums as long as the
            /// definitions do not loop.
            /// </summary>
            TiledWindow = OverlappedWindow,
            OverlappedWindow = Overlapped | Caption | SystemMenu | ThickFrame | MinimizeBox | MaximizeBox,
            PopupWindow = Popup | Border | SystemMenu,
            ChildWindow = Child,
            /// <summary>
            /// Popup without Caption or ThickFrame gives a borderless window that is visible at
            /// once.
            /// </summary>
            Fullscreen = Popup | Visible | SystemMenu,
            Windowed = OverlappedWindow,
            WindowedVisible = OverlappedWindow | Visible
        }

        /// <summary>
        /// Sets the default title and the 800 by 600 outer size, makes the form its own render
        /// control, and creates the graphic API, both renderers and the physics world; device setup
        /// waits for BrumeInit, so a subclass can still change ControlToRender, sizes and
        /// InitStates.
        /// </summary>
        protected Brume()
        {
            this.Text = "Brume";
            this.Size = new DRAWING.Size(BrumeWidth, BrumeHeight);
            ControlToRender = this;
            GraphicApi = new DirectX9GraphicApi(this);
            GlobalRenderer = new BrumeSimpleRenderer(this);
            InternalRenderer = new BrumeAlphaLastRenderer(this);
            physicsWorld = new BrumePhysics(this);
        }
        /// <summary>
        /// Runs the parameterless constructor first, then replaces InitStates.
        /// </summary>
        protected Brume(BrumeInitStates initStates) : this()
        {
            this.InitStates = initStates;
        }

        #region Init Destroy
        /// <summary>
        /// Returns whether the graphic API came up; if not, no collision world, resources, game
        /// objects or input handlers are created.
        /// </summary>
        protected bool BrumeInit()
        {
            // Null InitStates falls back to defaults.
            if (InitStates == null)
            {
                InitStates = new BrumeInitStates();
            }

            // Everything after this line needs a working device, hence the IsInitialized check.
            GraphicApi.InitEngineMode(InitStates);
            if (GraphicApi.IsInitialized())
            {
                collisionWorld = new BrumeCollisions(this);
                GlobalAmbientLight = DRAWING.Color.Gray;
                BufferClearColor = DRAWING.Color.Black;

                // Render states read the card caps, so they follow device creation.
                DefaultRenderStates.Init(GraphicCardCaps);
                EngineRenderStates.Init(GraphicCardCaps);
                GlobalRenderStates.LightInit(GraphicCardCaps);

                // Default meshes, materials, fonts and the outline shader exist before GameInit so
                // game code can use them.
                InitDefaultObjects();
                GameInit();
                // Commits everything GameInit queued, so FirstInits and BrumeRestore below reach
                // those objects too.
                AddQueuedObjects();
                RemoveQueuedObjects();

                DebugConsole = new BrumeDebug(this);
                DebugConsole.InitDebugConsole();

                // Handlers attach to ControlToRender as it is now; reassigning it later leaves
                // them on the old control.
                this.ControlToRender.MouseMove += new MouseEventHandler(ProcessMouseMove);
                this.ControlToRender.MouseDown += new MouseEventHandler(ProcessMouseDown);
                this.ControlToRender.MouseUp += new MouseEventHandler(ProcessMouseUp);
                this.ControlToRender.MouseDoubleClick += new MouseEventHandler(ProcessMouseDoubleClick);
                this.ControlToRender.MouseWheel += new MouseEventHandler(ProcessMouseWheel);
                this.ControlToRender.KeyDown += new KeyEventHandler(ProcessKeyDown);
                this.ControlToRender.KeyUp += new KeyEventHandler(ProcessKeyUp);
                this.ControlToRender.VisibleChanged += new EventHandler(ControlToRender_VisibleChanged);

                // First-time mesh setup must precede BrumeRestore, which creates device resources
                // for every texture, mesh, object, internal and shader.
                this.FirstInits();
                this.BrumeRestore();
            }

            return GraphicApi.IsInitialized();
        }

        /// <summary>
        /// Hiding the render control pauses the loop; showing it clears the pause.
        /// </summary>
        private void ControlToRender_VisibleChanged(object sender, EventArgs e)
        {
            this.paused = !this.ControlToRender.Visible;
        }

        /// <summary>
        /// Tears down in order: the API is marked uninitialised so the loop takes its idle branch,
        /// device resources are released, meshes and textures get their last destroy, then physics
        /// and the API go.
        /// </summary>
        protected void BrumeDestroy()
        {
            // Marks the API uninitialised, so loop passes from here on take the sleep branch
            // instead of rendering.
            GraphicApi.SetInitialized(false);
            BrumeLost();
            LastDestroys();

            // After this, physicsWorld is null.
            this.physicsWorld.Destroy();
            this.physicsWorld = null;

            GraphicApi.Dispose();
        }
        #endregion
        #region Main Loop
        protected bool WindowActive = true;

        /// <summary>
        /// Buffer that PeekMessage writes into; its contents are never read.
        /// </summary>
        private Message msg;

        /// <summary>
        /// Called once from Play after BrumeInit and before the timers start.
        /// </summary>
        protected virtual void AfterFirstInit()
        {
        }

        /// <summary>
        /// Called after each presented frame, never on passes that skip rendering.
        /// </summary>
        protected virtual void AfterRendering()
        {
        }
        /// <summary>
        /// Initialises subsystems, then blocks in Application.Run until the form closes; any
        /// exception is logged and rethrown.
        /// </summary>
        protected void Play(bool initSound)
        {
            try
            {
                // A keyboard failure is not caught here, so it reaches the outer handler and ends
                // start-up.
                BrumeKeyboard.Init(this, 200);
                try
                {
                    // A mouse failure is only logged, so the engine still starts without it.
                    BrumeMouse.Init(this);
                }
                catch (Exception e)
                {
                    BrumeLog.error(this, e.ToString());
                }

                // Sound starts only when asked for; its failure is fatal.
                if (initSound)
                {
                    try
                    {
                        BrumeSound.Init(this);
                    }
                    catch (Exception e)
                    {
                        // The original reason is kept in the message; the outer catch logs and
                        // rethrows the wrapped exception.
                        string s = String.Format("Failed to initialise the sound system, please make sure this PC has a working soundcard, the drivers for the card are up to date (check with Windows Update) and the speakers are connected.\n\nReason: {0}", e.Message);
                        throw new Exception(s);
                    }
                }

                BrumeVideo.Init(this);

                BrumeInit();

                AfterFirstInit();

                EngineStarted = true;

                // Timers start after all initialisation, so the first frame's elapsed time
                // excludes load time.
                this.BrumeStartTimer.Start();
                this.FrameTimeTimer.Start();
                this.FpsRecordTimer.Start();
                lastPhysicsTimeMs = 0.0f;

                // Hooked before Run so the loop starts at the first idle after the form shows.
                Application.Idle += new EventHandler(OnApplicationIdle);
                Application.Run(this);
            }
            catch (Exception e)
            {
                BrumeLog.error(this, "Brume initialisation error: " + e);
                throw e;
            }
        }

        /// <summary>
        /// Runs frames back to back until a window message arrives or the engine pauses, then
        /// returns so WinForms can pump messages; the next Idle event resumes the loop.
        /// </summary>
        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Checked before each iteration, so a pause set by an event handler takes effect on
            // the next pass.
            while (!paused && IsAppStillIdle())
            {
                if (doStats)
                {
                    AvgStatTimer.Start("main loop");
                }
                // Recovery is attempted on every pass while the flag stays set.
                if (DeviceLost)
                {
                    this.GraphicApi.AttemptGraphicCardRecovery();
                }
                // A frame is drawn only with a working device that is not lost and not minimized;
                // otherwise the sleep branch runs.
                if (GraphicApi.IsInitialized() && !DeviceLost && !minimized)
                {
                    if (doStats) AvgStatTimer.Start("move & render");
                    // Stopping here, reading below and restarting at once makes elapsed time span
                    // the whole previous iteration, including present and AfterRendering.
                    this.FrameTimeTimer.Stop();
                    //record the number of frames per second.
                    if (FpsRecordTimer.ElapsedTimeMs >= 1000)
                    {
                        FPS = currentFps;
                        currentFps = 0;

                        FpsRecordTimer.Start();
                    }

                    // Snapshot then reset, so CurrentStatistics describes the last finished frame
                    // while this one accumulates afresh.
                    this.Statistics.CopyTo(this.CurrentStatistics);
                    this.Statistics.Reset();

                    // Read before the restart, so the value covers the previous iteration.
                    elapsedTimeMs = this.FrameTimeTimer.ElapsedTimeMs;
                    this.FrameTimeTimer.Start();

                    if (doStats) AvgStatTimer.Start("move scene");
                    MoveSceneInternal(elapsedTimeMs);
                    if (doStats) AvgStatTimer.Stop("move scene");

                    // Samples of AvgStatTimer around the physics step: e.g. 120.0 before and 123.5
                    // after gives lastPhysicsTimeMs 3.5.
                    this.physicsTimeMs = AvgStatTimer.TimeMs();
                    this.PhysicsWorld.Move(elapsedTimeMs);
                    this.lastPhysicsTimeMs = AvgStatTimer.TimeMs() - this.physicsTimeMs;

                    if (doStats) AvgStatTimer.Start("render scene");
                    RenderInternal(elapsedTimeMs, true);
                    if (doStats) AvgStatTimer.Stop("render scene");

                    currentFps++;
                    if (doStats) AvgStatTimer.Stop("move & render");
                    // Presenting comes after the FPS counter and the stats sections, so their
                    // timings exclude it.
                    this.GraphicApi.PresentBackBuffer();

                    AfterRendering();
                }
                else
                {
                    // Sleeps half a second on the UI thread while no frame can be drawn.
                    System.Threading.Thread.Sleep(500);

                    // Restarting the timer keeps the sleep out of the next frame's elapsed time.
                    this.FrameTimeTimer.Start();
                    this.lastPhysicsTimeMs = 0.0f;
                }
                if (doStats) AvgStatTimer.Stop("main loop");
            } // while
        }

        /// <summary>
        /// Hides the window first, then destroys the engine before the keyboard, sound and video;
        /// base.OnClosing runs last.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Hiding clears the control's visibility, which pauses the loop through the
            // VisibleChanged handler.
            this.Hide();
            BrumeDestroy();
            BrumeKeyboard.Free();
            BrumeSound.Destroy();

            // A running capture is stopped before the video system is destroyed.
            if (BrumeVideo.IsCapturing)
            {
                BrumeVideo.CaptureVideoStop();
            }
            BrumeVideo.Destroy();

            // Base handlers for the Closing event run only after engine teardown.
            base.OnClosing(e);
        }
        /// <summary>
        /// Returns whether the loop may run another frame: never once the window handle is gone;
        /// with user32, only while no message waits; otherwise it alternates.
        /// </summary>
        private bool IsAppStillIdle()
        {
            // Once the handle is destroyed no further frames run.
            if (!this.Created)
            {
                return false;
            }

            // After the fallback timer exists, PeekMessage is never tried again.
            if (idleTimer == null)
            {
                try
                {
                    // Idle means no message is waiting; a pending one ends the loop so Windows
                    // Forms can handle it.
                    return !PeekMessage(out msg, IntPtr.Zero, 0, 0, 0);
                }
                catch (Exception e) when (e is EntryPointNotFoundException || e is DllNotFoundException)
                {
                    // No user32 (Mono): one frame per Idle event, and a timer keeps Idle events coming.
                    idleTimer = new Timer();
                    // Each 10 ms tick posts a message, so the message queue empties again
                    // afterwards and another Idle event follows.
                    idleTimer.Interval = 10;
                    idleTimer.Start();
                }
            }
            // Alternates true and false: the first call of an Idle event runs one frame, the
            // second ends the loop, giving one frame per event.
            idleFrameDue = !idleFrameDue;
            return idleFrameDue;
        }
        private Timer idleTimer;
        private bool idleFrameDue;
        /// <summary>
        /// Replaces the whole style value, not individual bits.
        /// </summary>
        public static void SetStyle(IntPtr window, WindowStyles newStyle)
        {
            SetWindowLongStyle(window, (-16), newStyle);
        }
        /// <summary>
        /// The unchecked cast keeps the low 32 bits, so a style with Popup (0x80000000) set comes
        /// back negative.
        /// </summary>
        public static int GetStyle(IntPtr window)
        {
            return unchecked((int)(GetWindowLongStyle(window, (-16))));
        }
        #endregion

        /// <summary>
        /// Counts committed objects only; an object passed to AddObject is not counted until the
        /// next flush.
        /// </summary>
        public int GetNbrObjects()
        {
            return Objects.Count;
        }
        /// <summary>
        /// Queued rather than added, so it can be called from Move code while Objects is being
        /// iterated; queuing the same object twice adds it twice.
        /// </summary>
        public void AddObject(BrumeObject obj)
        {
            ObjectsToAdd.Add(obj);
        }
        /// <summary>
        /// Queued; the flush removes one occurrence per queued entry and ignores objects not in the
        /// list.
        /// </summary>
        public void RemoveObject(BrumeObject obj)
        {
            ObjectsToRemove.Add(obj);
        }
        /// <summary>
        /// Returns the live list, not a copy; callers iterating it while frames run should lock it
        /// as the engine does.
        /// </summary>
        public System.Collections.Generic.List<BrumeObject> GetObjects()
        {
            return Objects;
        }

        /// <summary>
        /// call all mesh and object that need a FirstInit()
        ///typically called in BrumeInit.
        /// </summary>
        private void FirstInits()
        {
            //all meditor object have a firstinit so we cannot use BrumeObject
            foreach (BrumeMesh mesh in Meshes.Values)
            {
                // The flag lets InitObject skip meshes that have already had their first-time
                // setup here.
                mesh.FirstInit();
                mesh.firstInitDone = true;
            }
            // Records in the init states that first-time initialisation has happened.
            InitStates.FirstTimeInitialized = true;
        }

        /// <summary>
        /// Final teardown of meshes and textures; BrumeDestroy runs BrumeLost first, so per-device
        /// resources are already released.
        /// </summary>
        private void LastDestroys()
        {
            foreach (BrumeMesh mesh in Meshes.Values)
            {
                mesh.LastDestroy();
            }

            foreach (BrumeTexture texture in Textures.Values)
            {
                texture.Dispose();
            }
        }

        /// <summary>
        /// Initialises an object created after start-up: mesh first-time setup, then mesh device
        /// setup, then the object's own Init, each guarded by its flag, so repeat calls do nothing
        /// and a shared mesh is set up once.
        /// </summary>
        public void InitObject(BrumeObject obj)
        {
            if (obj.Mesh != null)
            {
                // Mesh steps come first because the object's Init runs after them.
                if (!obj.Mesh.firstInitDone)
                {
                    obj.Mesh.FirstInit();
                    obj.Mesh.firstInitDone = true;
                }

                if (!obj.Mesh.initDone)
                {
                    obj.Mesh.Init();
                    obj.Mesh.initDone = true;
                }
            }
            // Object Init is skipped once IsInitDone is set, so calling InitObject again changes
            // nothing.
            if (!obj.IsInitDone)
            {
                obj.Init();
                obj.IsInitDone = true;
            }
        }

        /// <summary>
        /// Destroys an object with its mesh, then queues the object's removal from Objects.
        /// </summary>
        public void DestroyObject(BrumeObject obj)
        {
            if (obj.Animation != null)
            {
                obj.Animation = null;
            }

            // The mesh is destroyed and removed from Meshes by its name, which affects every
            // object that shares it.
            if (obj.Mesh != null)
            {
                obj.Mesh.Destroy();
                obj.Mesh.LastDestroy();
                Meshes.Remove(obj.Mesh.name);
            }
            obj.Destroy();
            // Removal is queued, so the object stays in Objects until the next flush.
            RemoveObject(obj);
        }

        /// <summary>
        /// called to reinstall all of brume 
        ///generally called when the window has been closed.
        /// </summary>
        protected internal virtual void BrumeRestore()
        {
            // Disposed textures are reloaded before the reset, so every texture gets OnResetDevice
            // on a live resource.
            foreach (BrumeTexture tex in Textures.Values)
            {
                if (tex.IsDisposed())
                {
                    tex.Reload();
                }
                tex.OnResetDevice();
            }

            // No texture pass is in progress after a restore.
            EngineRenderStates.RenderOnTexture = false;
            IsRenderingOnTexture = false;

            // Pushes ambient light and the full engine states so the cache in EngineRenderStates
            // matches the device again before SetRenderStates compares against it.
            GraphicApi.SetAmbientLight(GlobalAmbientLight, true);
            GraphicApi.ForceRenderStates(EngineRenderStates);

            //all meditor object have a firstinit so we cannot use BrumeObject
            foreach (BrumeMesh mesh in Meshes.Values)
            {
                // Unlike FirstInits, this runs on every restore and recreates each mesh's device
                // resources.
                mesh.Init();
                mesh.initDone = true;
            }

            // Locked like the queue flushes, since Objects is also changed under this lock.
            lock (Objects)
            {
                foreach (BrumeObject obj in Objects)
                {
                    obj.Init();
                    obj.IsInitDone = true;
                }
            }

            // Internals are rebuilt as well, so the fonts work again after a device reset.
            foreach (BrumeObject obj in Internals)
            {
                obj.Init();
                obj.IsInitDone = true;
            }

            // Shaders reset and then reload all their parameters, since the device-side values are
            // gone.
            foreach (BrumeShader shader in Shaders.Values)
            {
                shader.OnResetDevice();
                shader.LoadAllParams();
            }

            if (DebugConsole != null)
            {
                DebugConsole.ResetDebugConsole();
            }
        }

        /// <summary>
        /// Invalidate all objects (eg when we loose the 3D device);
        ///normally called by GraphicApi.Lost().
        /// </summary>
        protected internal virtual void BrumeLost()
        {
            // Releases device resources in roughly the reverse of BrumeRestore's order: meshes,
            // objects, internals, console, then textures and shaders.
            foreach (BrumeMesh mesh in Meshes.Values)
            {
                mesh.Destroy();
            }

            lock (Objects)
            {
                foreach (BrumeObject obj in Objects)
                {
                    obj.Destroy();
                }
            }

            foreach (BrumeObject obj in Internals)
            {
                obj.Destroy();
            }

            // Each camera's projection is recomputed with the default perspective.
            foreach (BrumeCamera camera in Cameras)
            {
                camera.ProjectionMatrix = camera.ComputeProjection(BrumeRenderParams.PERSPECTIVE_DEFAULT);
            }

            if (DebugConsole != null)
            {
                #region If DxConsole
                DebugConsole.LostDebugConsole();
                #endregion
            }

            // Textures and shaders only receive lost-device notification; BrumeRestore reloads or
            // resets them.
            foreach (BrumeTexture tex in Textures.Values)
            {
                tex.OnLostDevice();
            }

            foreach (BrumeShader shader in Shaders.Values)
            {
                shader.OnLostDevice();
            }
        }

        /// <summary>
        /// Create & install all default object, those object are always in memory
        ///Please mind that a later call to BrumeLost will NOT destroy them, they could be required in a later phase for rendering.
        /// </summary>
        private void InitDefaultObjects()
        {
            // Five named materials are made; only DefaultMaterial is held in a field, and the
            // other four get full-intensity red, green, blue or white reflection.
            DefaultMaterial = new BrumeMaterial(this, "defaultMaterial");
            BrumeMaterial material = new BrumeMaterial(this, "redMaterial");
            material.SetGlobalReflection(255, 0, 0);
            material = new BrumeMaterial(this, "greenMaterial");
            material.SetGlobalReflection(0, 255, 0);
            material = new BrumeMaterial(this, "blueMaterial");
            material.SetGlobalReflection(0, 0, 255);
            material = new BrumeMaterial(this, "whiteMaterial");
            material.SetGlobalReflection(255, 255, 255);

            // Default meshes are built with this engine and a name; the instances are not kept in
            // fields here.
            new BrumeSphereMeshTextured(this, "sphereMesh", 1.0F, 10, 10);
            new BrumeSphereMeshTextured(this, "smallSphereMesh", 0.01F, 10, 10);
            new BrumeCubeMeshTextured(this, "cubeMesh");
            new BrumeVectorMeshColored(this, "vector", DRAWING.Color.Green);

            //Used in Camera class for better performance.
            BrumeCubeMeshTextured frustumMesh = new BrumeCubeMeshTextured(this, "frustumMesh");
            frustumMesh.VbDynamic = true;

            //Mesh used when we want to draw a hud image.
            new BrumeQuadGridMeshTextured(this, "simpleQuadMesh", 1.0F, 1.0F, 1.0F, 1.0F, 1);

            // Called for its effect of creating the texture; the returned reference is dropped.
            GetTexture("frustum.jpg");

            #region Init arial font
            BrumeTexture arialFontTexture = GetTexture("arial.png");
            // Grid dimensions come from the loaded texture, so arial.png must load before the mesh
            // is built.
            BrumeQuadGridMeshTextured arialFontMesh = new BrumeQuadGridMeshTextured(this, "arialFontMesh", 32.0F, 32.0F, arialFontTexture.TextureWidth, arialFontTexture.TextureHeight, 107);
            ArialFont = new BrumeFont(this, "Arial Font", arialFontMesh, ARIAL_FONT_MAP);
            // Queued for removal from Objects and kept in Internals, so the font is not picked or
            // drawn by GlobalRenderer, and its draws are left out of the statistics.
            RemoveObject(ArialFont);
            Internals.Add(ArialFont);
            ArialFont.RenderStates.Texture[0] = arialFontTexture;
            // HUD perspective with its own ambient light.
            ArialFont.RenderStates.Perspective = BrumeRenderParams.PERSPECTIVE_HUD;
            ArialFont.RenderStates.UseOwnAmbientLight = true;
            ArialFont.Size = 16.0F;
            #endregion

            #region If DxConsole
            #region Init debug font
            // The debug font has the same texture and character map as ArialFont but draws unlit
            // at size 14.
            new BrumeQuadGridMeshTextured(this, "debugFontMesh", 32.0F, 32.0F, arialFontTexture.TextureWidth, arialFontTexture.TextureHeight, 107);
            DebugFont = new BrumeFont(this, "Arial Font", arialFontMesh, ARIAL_FONT_MAP);
            RemoveObject(DebugFont);
            Internals.Add(DebugFont);
            DebugFont.RenderStates.Texture[0] = arialFontTexture;
            DebugFont.RenderStates.Perspective = BrumeRenderParams.PERSPECTIVE_HUD;
            DebugFont.RenderStates.Lighted = false;
            DebugFont.Size = 14;
            #endregion
            #endregion
            #region Init outline shader
            // Binds matWorldViewProj to the world-view-projection of the object being drawn, then
            // selects the OutlineRed technique.
            OutlineShader = new BrumeShader(this, "BrumeOutlineShader", "outline.fx");
            OutlineShader.SetVariable("matWorldViewProj", BrumeShaderParams.SELF, BrumeShaderParams.WORLD_VIEW_PROJECTION);
            OutlineShader.SetTechnique("OutlineRed");
            #endregion
        }

        /// <summary>
        /// Lock is held only for AddRange; the queue itself is cleared outside it.
        /// </summary>
        private void AddQueuedObjects()
        {
            if (ObjectsToAdd.Count > 0)
            {
                // Order in the queue is kept, so objects are moved and rendered in the order they
                // were added.
                lock (Objects)
                    Objects.AddRange(ObjectsToAdd);

                ObjectsToAdd.Clear();
            }
        }

        /// <summary>
        /// Runs after AddQueuedObjects at every flush point, so an object queued for both in the
        /// same step is added then removed.
        /// </summary>
        private void RemoveQueuedObjects()
        {
            if (ObjectsToRemove.Count > 0)
            {
                lock (Objects)
                {
                    foreach (BrumeObject obj in ObjectsToRemove)
                    {
                        // Linear search; removes only the first matching entry.
                        Objects.Remove(obj);
                    }
                }

                ObjectsToRemove.Clear();
            }
        }

        /// <summary>
        /// Mouse state is sampled first so MoveScene sees this frame's input; queues flush before
        /// user code so last frame's additions move, and again after movement so objects added
        /// during it are rendered this frame.
        /// </summary>
        protected void MoveSceneInternal(float fElapsedTime)
        {
            // Mouse delta and screen position are read once per frame into public fields for game
            // code.
            BrumeMouse.GetMouseDelta(out MouseDeltaX, out MouseDeltaY, out MouseDeltaZ);
            ScreenMouseX = Control.MousePosition.X;
            ScreenMouseY = Control.MousePosition.Y;

            AddQueuedObjects();
            RemoveQueuedObjects();

            MoveScene(fElapsedTime);
            BrumeAnimationManager.Move(fElapsedTime);

            // Cameras move before objects, so billboarded objects read the active camera's matrix
            // after its own Move this frame.
            MoveObjects(Cameras, fElapsedTime);
            MoveObjects(Objects, fElapsedTime);
            MoveObjects(Internals, fElapsedTime);

            // Second flush: objects queued during MoveScene or any object's Move join Objects
            // before rendering.
            AddQueuedObjects();
            RemoveQueuedObjects();

            if (DebugConsole != null)
            {
                DebugConsole.Move(fElapsedTime);
            }
        }

        /// <summary>
        /// Draws one frame into the current target: texture passes first, then clear, user 3D,
        /// Objects, Internals and the console inside one scene, then screenshot and video keys.
        /// </summary>
        public void RenderInternal(float fElapsedTime, bool withConsole)
        {
            // Skipped while a texture pass is active, so a call made during one does not start the
            // texture passes again.
            if (!IsRenderingOnTexture)
            {
                RenderToTextures(fElapsedTime);
            }

            if (this.InitStates.EnableDXMarkers && !IsRenderingOnTexture)
            {
                PIXProfiler.BeginEvent(System.Drawing.Color.Purple, "Brume.Rendering to BackBuffer");
            }

            // Color always cleared; depth to 1.0 and stencil to 0 only when those buffers exist.
            GraphicApi.ClearBuffers(true, HasDepthBuffer, HasStencilBuffer, BufferClearColor, 1.0f, 0);
            GraphicApi.BeginSceneDrawing();
            GraphicApi.SetMaterial(DefaultMaterial);

            //draw the 3D part of the scene manually;
            RenderScene();

            //draw the 2D part of the scene automatically.
            EngineRenderStates.Perspective = BrumeRenderParams.PERSPECTIVE_RESET;
            GlobalRenderer.Render(Objects);

            // Internals are drawn with statistics off, so fonts and other engine objects do not
            // count in the frame figures.
            Statistics.Enabled = false;
            InternalRenderer.Render(Internals);
            Statistics.Enabled = true;

            if (withConsole && DebugConsole != null)
            {
                DebugConsole.Render(fElapsedTime);
            }

            GraphicApi.EndSceneDrawing();

            // Keys are checked only when drawing with the console, so texture passes rendered with
            // withConsole false never capture.
            if (withConsole)
            {
                // Screenshot comes first: on a frame where one is taken, video keys are not read
                // and a running capture skips that frame.
                if (EnableSnapshots && BrumeKeyboard.IsPressedDelayed(BrumeKey.SysRq, fElapsedTime))
                {
                    try
                    {
                        // Base name, joined to SnapShotDir when one is set; the directory is
                        // created if missing, and any error is logged, not thrown.
                        string filename = "Screenshot";
                        if (!String.IsNullOrEmpty(SnapShotDir))
                        {
                            if (!System.IO.Directory.Exists(SnapShotDir))
                            {
                                System.IO.Directory.CreateDirectory(SnapShotDir);
                            }
                            filename = System.IO.Path.Combine(SnapShotDir, filename);
                        }

                        DebugConsole.TakeScreenShot(filename);
                    }
                    catch (Exception e)
                    {
                        BrumeLog.error(this, e.ToString());
                    }
                }
                else if (EnableVideos)
                {
                    // F11 is checked before F12, so both pressed in the same frame starts a
                    // capture.
                    if (BrumeKeyboard.IsPressedDelayed(BrumeKey.F11, fElapsedTime))
                    {
                        BrumeVideo.CaptureVideoStart("Video");
                    }
                    else if (BrumeKeyboard.IsPressedDelayed(BrumeKey.F12, fElapsedTime))
                    {
                        BrumeVideo.CaptureVideoStop();
                    }

                    // A frame is captured on each such frame while capturing, including the one on
                    // which F11 started it.
                    if (BrumeVideo.IsCapturing)
                    {
                        BrumeVideo.CaptureVideoFrame();
                    }
                }
            }

            if (this.InitStates.EnableDXMarkers && !IsRenderingOnTexture)
            {
                PIXProfiler.EndEvent();
            }
        }

        protected virtual void RenderScene()
        {
        }

        /// <summary>
        /// Locks the list while moving it; child lists are locked in turn through recursion, and
        /// the lock is reentrant on the same thread.
        /// </summary>
        protected void MoveObjects(System.Collections.Generic.List<BrumeObject> list, float fElapsedTime)
        {
            lock (list)
                foreach (BrumeObject obj in list)
                {
                    ComputeObjectWorldTransform(obj, fElapsedTime, true);
                }
        }

        /// <summary>
        /// Moves one object and, when recurse is set, its children, keeping each step's order for a
        /// frame.
        /// </summary>
        protected void ComputeObjectWorldTransform(BrumeObject obj, float fElapsedTime, bool recurse)
        {
            // Saved first, so the Last fields always hold the previous frame's transforms.
            obj.LastLocalTransformation = obj.LocalTransformation;
            obj.LastWorldTransformation = obj.WorldTransformation;

            // Physics writes its result before Move, so object code sees and can override the
            // simulated pose.
            if (obj.PhysicsBody != null)
            {
                physicsWorld.MoveObject(obj);
            }

            obj.Move(fElapsedTime);
            // Objects flagged as already transformed keep their matrices; MoveObject sets the flag
            // for static objects after their first pass.
            if (!obj.AlreadyTransformed)
            {
                MoveObject(obj);
            }

            // Children are moved after the parent's world matrix is updated, so they combine with
            // this frame's parent transform.
            if (recurse && obj.Childs.Count > 0)
            {
                MoveObjects(obj.Childs, fElapsedTime);
            }

            // Collision shapes follow the final world transform of this frame.
            if (obj.HasCollisionShapes())
            {
                collisionWorld.MoveShapes(obj);
            }
            // AfterMove runs last, once the object, its children and its shapes have moved.
            obj.AfterMove(fElapsedTime);
        }

        /// <summary>
        /// Moves cameras without saving last transforms, physics, children or collision updates.
        /// </summary>
        protected void MoveCameras(System.Collections.Generic.List<BrumeCamera> list, float fElapsedTime)
        {
            foreach (BrumeCamera obj in list)
            {
                obj.Move(fElapsedTime);
                if (!obj.AlreadyTransformed)
                {
                    MoveObject(obj);
                }
            }
        }

        /// <summary>
        /// Builds the local matrix from orientation, scale and position, combines it with the
        /// parent into WorldTransformation, then updates bounding volumes.
        /// </summary>
        public void MoveObject(BrumeObject obj)
        {
            BrumeMatrix tmp = BrumeMatrix.Identity;

            // Billboarded objects take the active camera's billboard matrix as orientation, so
            // ActiveCamera must not be null.
            if (obj.Billboarding)
            {
                tmp = ActiveCamera.BillboardMatrix;
                // M44 is forced to 1 so the matrix is a proper affine transform before translation
                // is written.
                tmp.M44 = 1;
            }
            else
            {
                tmp.M11 = obj.Right.X; tmp.M12 = obj.Right.Y; tmp.M13 = obj.Right.Z;
                tmp.M21 = obj.Up.X; tmp.M22 = obj.Up.Y; tmp.M23 = obj.Up.Z;
                tmp.M31 = obj.Dir.X; tmp.M32 = obj.Dir.Y; tmp.M33 = obj.Dir.Z;
            }

            // Scaling is pre-multiplied, so it applies in object space before rotation: Size 2
            // with Right (1,0,0) gives first row (2,0,0); scaling is skipped when all factors are
            // 1.
            if (obj.HasGlobalSize)
            {
                if (obj.Size != 1.0F)
                {
                    tmp = BrumeMatrix.Scaling(obj.Size, obj.Size, obj.Size) * tmp;
                }
            }
            else
            {
                if (obj.XSize != 1.0F || obj.YSize != 1.0F || obj.ZSize != 1.0F)
                {
                    tmp = BrumeMatrix.Scaling(obj.XSize, obj.YSize, obj.ZSize) * tmp;
                }
            }

            // Translation goes into the fourth row, overwriting whatever the orientation source
            // had there.
            tmp.M41 = obj.Pos.X;
            tmp.M42 = obj.Pos.Y;
            tmp.M43 = obj.Pos.Z;

            obj.LocalTransformation = tmp;
            // Objects without a parent, or with ComputeParentTransformation off, use their local
            // matrix as world matrix.
            if (obj.Parent != null && obj.ComputeParentTransformation)
            {
                if (obj.RenderStates.Perspective == BrumeRenderParams.PERSPECTIVE_HUD)
                {
                    // if the object has the HUD perspective, it should not have
                    // its parent's world transformation applied to it
                    // BUT, it still has its position translated with the parent's position!
                    BrumeMatrix temp = obj.LocalTransformation;
                    // HUD children take only the parent's X and Y translation: parent at
                    // (100,50,z) and child at (10,5) ends at (110,55), with no parent rotation or
                    // scale.
                    temp.M41 += obj.Parent.WorldTransformation.M41;
                    temp.M42 += obj.Parent.WorldTransformation.M42;
                    obj.WorldTransformation = temp;
                }
                else
                {
                    // With row-vector matrices, local times parent world applies the object's own
                    // transform first, then the parent's.
                    obj.WorldTransformation = obj.LocalTransformation * obj.Parent.WorldTransformation;
                }
            }
            else
            {
                obj.WorldTransformation = obj.LocalTransformation;
            }

            //calcul de la BB dans le world space
            if (obj.HasBoundingVolume)
            {
                // The sphere center is moved into world space; its radius grows by the largest
                // world-scale axis, e.g. radius 0.5 at scale (1,3,2) gives 1.5, so the sphere
                // still encloses the scaled shape.
                if (obj.BoundingSphere != null)
                {
                    obj.BoundingSphere.TransformedCenter = BrumeVector.Transform(obj.BoundingSphere.Center, obj.WorldTransformation);
                    BrumeVector worldScale = obj.GetWorldScale();
                    float max_scale = System.Math.Max(worldScale.X, worldScale.Y);
                    max_scale = System.Math.Max(max_scale, worldScale.Z);
                    // Largest axis rather than an average, so non-uniform scale never shrinks the
                    // sphere below the shape it bounds.
                    obj.BoundingSphere.TransformedRadius = obj.BoundingSphere.Radius * max_scale;
                }
                if (obj.BoundingBox != null)
                {
                    obj.BoundingBox.Transform(obj.WorldTransformation);
                }
            }

            // Static objects are computed once; later frames skip MoveObject for them because of
            // this flag.
            if (obj.StaticObject)
            {
                obj.AlreadyTransformed = true;
            }
        }

        /// <summary>
        /// computes all render states for object
        /// </summary>
        /// <param name="obj"></param>
        public void ComputeObjectStates(BrumeObject obj)
        {
            // Objects flagged to skip leave the device states as they are.
            if (obj.SkipRenderStatesComputation)
            {
                return;
            }
            // Walks up the parent chain until an object that uses its own states, then applies
            // those.
            if (obj.UseParentRenderStates && obj.Parent != null)
            {
                ComputeObjectStates(obj.Parent);
                return;
            }

            // The global states replace the object's own, but the object's shader is copied in so
            // shader objects still draw with their effect.
            if (this.ForceGlobalRenderStates)
            {
                // Complex meshes skip material and texture-stage states.
                GlobalRenderStates.Shader = obj.RenderStates.Shader;
                //No need to recompute texture states if mesh is complex
                SetRenderStates(GlobalRenderStates, !(obj.Mesh is BrumeComplexMesh));
            }
            else
            {
                //No need to recompute texture states if mesh is complex
                SetRenderStates(obj.RenderStates, !(obj.Mesh is BrumeComplexMesh));
            }
        }

        /// <summary>
        /// computes all render states for destStates with shader's and global parameters
        /// </summary>
        /// <param name="destStates"></param>
        /// <param name="computeTextureStates"></param>
        public void SetRenderStates(BrumeRenderStates destStates, bool computeTextureStates)
        {
            // Depth, fill, point sprite, stencil and blending states are sent on every call;
            // shader, clip planes and the fixed-function group below follow their own rules.
            GraphicApi.SetZbuffered(destStates.ZBuffered);
            GraphicApi.SetZwriting(destStates.ZWriting);
            GraphicApi.SetFillMode(destStates.FillMode);

            // In a reflection texture pass, winding is reversed by the mirror, so clockwise
            // culling becomes counter-clockwise and the reverse; the call is skipped when the
            // cached engine culling already holds the swapped value.
            if (IsRenderingOnTexture
                && RenderOnTextureType == BrumeRenderParams.RENDER_TYPE_REFLECTION
                && destStates.Culling != BrumeRenderParams.CULLING_NO)
            {
                if (destStates.Culling == BrumeRenderParams.CULLING_CLOCK
                    && EngineRenderStates.Culling != BrumeRenderParams.CULLING_COUNTERCLOCK)
                {
                    GraphicApi.SetCulling(BrumeRenderParams.CULLING_COUNTERCLOCK);
                }
                else if (destStates.Culling == BrumeRenderParams.CULLING_COUNTERCLOCK
                         && EngineRenderStates.Culling != BrumeRenderParams.CULLING_CLOCK)
                {
                    GraphicApi.SetCulling(BrumeRenderParams.CULLING_CLOCK);
                }
            }
            else
            {
                GraphicApi.SetCulling(destStates.Culling);
            }

            GraphicApi.SetPointSprite(destStates.PointSprite, destStates.PointSpriteSize);
            GraphicApi.SetStencilBuffer(destStates.StencilBuffer);
            GraphicApi.SetAlphaBlending(destStates.AlphaBlending);
            GraphicApi.SetAlphaTesting(destStates.AlphaTesting, destStates.AlphaTestingValue);

            // The cached shader is updated whenever the reference changes; only a switch between
            // no shader and some shader counts as a pass change.
            bool shaderPassChanged = false;
            if (!ReferenceEquals(destStates.Shader, EngineRenderStates.Shader))
            {
                // Moving from one shader to another does not count, since both leave
                // fixed-function texture coordinates alone.
                if ((EngineRenderStates.Shader == null && destStates.Shader != null)
                    || (EngineRenderStates.Shader != null && destStates.Shader == null))
                {
                    shaderPassChanged = true;
                }
                // On a pass change, the texture coordinate index of every stage is sent again from
                // the new states.
                if (shaderPassChanged)
                {
                    for (int i = 0; i < EngineRenderStates.Texture.Length; i++)
                    {
                        GraphicApi.SetTextureCoordinatesIndex(i, destStates.TextureStates[i].TextureCoordinatesIndex);
                    }
                }
                EngineRenderStates.Shader = destStates.Shader;
            }

            // Clip planes always come from GlobalRenderStates, not the object's states, and are
            // expected packed from slot 0.
            for (int i = 0; i < EngineRenderStates.ClipPlanes.Length; i++)
            {
                // A slot is sent when its plane differs by reference from the cache, or when a
                // pass change happened and a plane is present.
                if ((shaderPassChanged && GlobalRenderStates.ClipPlanes[i] != null)
                    || !ReferenceEquals(GlobalRenderStates.ClipPlanes[i], EngineRenderStates.ClipPlanes[i]))
                {
                    GraphicApi.SetClipPlane(i, GlobalRenderStates.ClipPlanes[i]);
                }
                // Stops after the first empty slot, which is itself still sent if it differs; e.g.
                // planes A, B, null check slots 0 to 2 only.
                if (GlobalRenderStates.ClipPlanes[i] == null)
                {
                    break;
                }
            }

            // Fixed-function lighting, perspective, material and texture states are sent only when
            // no shader is active.
            if (EngineRenderStates.Shader == null)
            {
                if (destStates.UseOwnAmbientLight)
                {
                    GraphicApi.SetAmbientLight(destStates.AmbientLight);
                }
                else
                {
                    GraphicApi.SetAmbientLight(GlobalAmbientLight);
                }
                GraphicApi.SetPerspective(destStates.Perspective);
                GraphicApi.SetLighted(destStates.Lighted);
                GraphicApi.SetSpecularLighting(destStates.SpecularLighting);
                GraphicApi.SetShading(destStates.Shading);
                GraphicApi.SetMaterialAmbientColorSource(destStates.MaterialAmbientColorSource);
                GraphicApi.SetMaterialDiffuseColorSource(destStates.MaterialDiffuseColorSource);
                GraphicApi.SetMaterialSpecularColorSource(destStates.MaterialSpecularColorSource);
                GraphicApi.SetMaterialEmissiveColorSource(destStates.MaterialEmissiveColorSource);

                // False for complex meshes, which skip material and texture-stage setup.
                if (computeTextureStates)
                {
                    // A null material falls back to DefaultMaterial.
                    if (destStates.material == null)
                    {
                        GraphicApi.SetMaterial(DefaultMaterial);
                    }
                    else
                    {
                        GraphicApi.SetMaterial(destStates.material);
                    }
                    GraphicApi.SetTexturesFactor(destStates.TexturesFactor);
                    for (int i = 0; i < destStates.Texture.Length; i++)
                    {
                        ComputeObjectTextureStates(i, destStates.Texture[i], destStates.TextureStates[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Sends every texture-stage setting of one stage, from binding and blend arguments to
        /// bump, transform, filtering and addressing, with no caching here.
        /// </summary>
        public void ComputeObjectTextureStates(int index, BrumeTexture tex, BrumeTextureStates tstates)
        {
            GraphicApi.SetTexture(index, tex);
            GraphicApi.SetTextureAlphaArg1(index, tstates.AlphaArg1, tstates.AlphaArg1Invert);
            GraphicApi.SetTextureAlphaArg2(index, tstates.AlphaArg2, tstates.AlphaArg2Invert);
            GraphicApi.SetTextureAlphaOperation(index, tstates.AlphaOperation);
            GraphicApi.SetTextureColorArg1(index, tstates.ColorArg1, tstates.ColorArg1Invert, tstates.ColorArg1ReplaceByAlpha);
            GraphicApi.SetTextureColorArg2(index, tstates.ColorArg2, tstates.ColorArg2Invert, tstates.ColorArg2ReplaceByAlpha);
            GraphicApi.SetTextureColorOperation(index, tstates.ColorOperation);
            GraphicApi.SetTextureConstantColor(index, tstates.ConstantColor);
            GraphicApi.SetTextureResultDestination(index, tstates.ResultDestination);
            GraphicApi.SetBumpEnvironmentLuminanceOffset(index, tstates.BumpEnvironmentLuminanceOffset);
            GraphicApi.SetBumpEnvironmentLuminanceScale(index, tstates.BumpEnvironmentLuminanceScale);
            GraphicApi.SetBumpEnvironmentMaterial00(index, tstates.BumpEnvironmentMaterial00);
            GraphicApi.SetBumpEnvironmentMaterial01(index, tstates.BumpEnvironmentMaterial01);
            GraphicApi.SetBumpEnvironmentMaterial10(index, tstates.BumpEnvironmentMaterial10);
            GraphicApi.SetBumpEnvironmentMaterial11(index, tstates.BumpEnvironmentMaterial11);
            GraphicApi.SetTextureTransform(index, tstates.TextureTransform, tstates.TextureTransformMatrix);
            GraphicApi.SetTextureCoordinatesIndex(index, tstates.TextureCoordinatesIndex);
            GraphicApi.SetTextureFiltering(index, tstates.Filtering);
            GraphicApi.SetTextureAddressingU(index, tstates.AddressingU);
            GraphicApi.SetTextureAddressingV(index, tstates.AddressingV);
        }

        /// <summary>
        /// render to the textures stored in RenderTextures
        /// </summary>
        /// <param name="fElapsedTime"></param>
        private void RenderToTextures(float fElapsedTime)
        {
            // Each key in RenderTextures needs a matching RenderTexturesClipPlanes entry, or the
            // indexer below throws; the dictionaries must not change during this loop.
            if (RenderTextures.Count > 0)
            {
                foreach (BrumeTexture tex in RenderTextures.Keys)
                {
                    // A texture is refreshed only while its clip plane has a target object that is
                    // visible.
                    if (RenderTexturesClipPlanes[tex].TargetObject != null
                        && RenderTexturesClipPlanes[tex].TargetObject.IsVisible())
                    {
                        if (this.InitStates.EnableDXMarkers)
                        {
                            PIXProfiler.BeginEvent(System.Drawing.Color.Purple, "Brume.Rendering to texture : " + tex.Name);
                        }

                        // Hands the texture, its clip plane and its render type to the graphic API
                        // for the pass.
                        GraphicApi.RenderToTexture(fElapsedTime, tex, RenderTexturesClipPlanes[tex], RenderTextures[tex]);

                        if (this.InitStates.EnableDXMarkers)
                        {
                            PIXProfiler.EndEvent();
                        }
                    }
                }
            }
        }

        #region handlers

        /// <summary>
        /// Minimizing or hiding pauses the loop; restoring resumes it on the next Idle.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            paused = (WindowState == FormWindowState.Minimized || !Visible);
            base.OnResize(e);
        }
        /// <summary>
        /// Clears the minimized flag, reacquires the mouse, and forwards the event to the console.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            minimized = false;
            BrumeMouse.Acquire();

            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtActivated(e);
            }
            base.OnActivated(e);
        }
        /// <summary>
        /// Deactivation marks the engine minimized only when the window is actually minimized, so
        /// losing focus alone keeps rendering.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                minimized = true;
            }

            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtDeactivate(e);
            }
            base.OnDeactivate(e);
        }
        /// <summary>
        /// Scales control coordinates to engine resolution: a 400-pixel-wide control with
        /// BrumeWidth 800 gives ratio 2, so e.X 100 becomes 200; the ratios stay 0 until
        /// ComputeControlToScreenRatio runs.
        /// </summary>
        private void ProcessMouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseX = (int)(e.X * this.ControlToScreenRatioX);
            WindowMouseY = (int)(e.Y * this.ControlToScreenRatioY);

            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtMouseMove(WindowMouseX, WindowMouseY);
            }
        }
        /// <summary>
        /// Button, double-click and wheel events report the last position from the move handler,
        /// not the event's own coordinates.
        /// </summary>
        private void ProcessMouseDown(object sender, MouseEventArgs e)
        {
            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtMouseDown(e.Button, WindowMouseX, WindowMouseY);
            }
        }
        private void ProcessMouseUp(object sender, MouseEventArgs e)
        {
            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtMouseUp(e.Button, WindowMouseX, WindowMouseY);
            }
        }
        private void ProcessMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtMouseDoubleClick(e.Button, WindowMouseX, WindowMouseY);
            }
        }
        private void ProcessMouseWheel(object sender, MouseEventArgs e)
        {
            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtMouseWheel(e.Delta, WindowMouseX, WindowMouseY);
            }
        }
        private void ProcessKeyDown(object sender, KeyEventArgs e)
        {
            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtKeyDown(e);
            }
        }
        private void ProcessKeyUp(object sender, KeyEventArgs e)
        {
            if (this.DebugConsole != null)
            {
                this.DebugConsole.EvtKeyUp(e);
            }
        }
        #endregion

        #region mouse methods

        /// <summary>
        /// Multipliers from render-control pixels to engine pixels, set only by
        /// ComputeControlToScreenRatio.
        /// </summary>
        private float ControlToScreenRatioX = 0.0f;
        private float ControlToScreenRatioY = 0.0f;
        public int WindowMouseX;
        public int WindowMouseY;
        public int ScreenMouseX;
        public int ScreenMouseY;
        public int MouseDeltaX;
        public int MouseDeltaY;
        public int MouseDeltaZ;

        /// <summary>
        /// Rendering into a separate control scales by the engine-to-control size ratio; rendering
        /// into the form itself uses 1.
        /// </summary>
        public void ComputeControlToScreenRatio()
        {
            if (this != this.ControlToRender)
            {
                // E.g. BrumeWidth 800 on a 1600-pixel control gives 0.5; a zero-sized control
                // makes the float division infinite.
                ControlToScreenRatioX = (float)BrumeWidth / this.ControlToRender.Width;
                ControlToScreenRatioY = (float)BrumeHeight / this.ControlToRender.Height;
            }
            else
            {
                ControlToScreenRatioX = 1.0f;
                ControlToScreenRatioY = 1.0f;
            }
        }
        #endregion
        /// <summary>
        /// Sets the client area, not the outer Size the constructor set, to BrumeWidth by
        /// BrumeHeight.
        /// </summary>
        public void UpdateClientSize()
        {
            SetClientSizeCore(BrumeWidth, BrumeHeight);
        }
        /// <summary>
        /// Moves pixel x to a center origin with integer half-width: width 800 maps x 0 to -400 and
        /// x 400 to 0.
        /// </summary>
        public float HUDX(int x)
        {
            return x - (BrumeWidth / 2);
        }
        /// <summary>
        /// Flips y to point up: height 600 maps y 0 to 300 and y 600 to -300.
        /// </summary>
        public float HUDY(int y)
        {
            return -y + (BrumeHeight / 2);
        }
        /// <summary>
        /// Tests the last screen mouse position against ControlToRender.Location, which is relative
        /// to the control's parent (the screen for the form), with a box of BrumeWidth by
        /// BrumeHeight; left and top edges count, right and bottom do not.
        /// </summary>
        public bool IsMouseInBrume()
        {
            if (ScreenMouseX >= ControlToRender.Location.X
                && ScreenMouseX < ControlToRender.Location.X + BrumeWidth
                && ScreenMouseY >= ControlToRender.Location.Y
                && ScreenMouseY < ControlToRender.Location.Y + BrumeHeight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Activates the new camera, then deactivates the previous one and stores the new one.
        /// </summary>
        public void SetActiveCamera(BrumeCamera cam)
        {
            if (!cam.Active)
            {
                cam.Active = true;
            }
            if (ActiveCamera != null)
            {
                ActiveCamera.Active = false;
            }
            ActiveCamera = cam;
        }
        /// <summary>
        /// Shorter overloads default to 0 mipmap levels and notification on.
        /// </summary>
        public BrumeTexture GetTexture(string filename)
        {
            return GetTexture(filename, 0, true);
        }
        public BrumeTexture GetTexture(string filename, int mipmapLevels)
        {
            return GetTexture(filename, mipmapLevels, true);
        }
        public BrumeTexture GetTexture(string filename, bool withNotification)
        {
            return GetTexture(filename, 0, withNotification);
        }
        /// <summary>
        /// Returns the cached texture for a filename key, or constructs a new one; this method does
        /// not store the new texture in Textures itself.
        /// </summary>
        public BrumeTexture GetTexture(string filename, int mipmapLevels, bool withNotification)
        {
            BrumeTexture tex = null;

            // Textures are keyed by the exact filename string.
            if (!Textures.ContainsKey(filename))
            {
                tex = new BrumeTexture(this, filename, mipmapLevels, withNotification);
            }
            else
            {
                tex = Textures[filename];
            }

            return tex;
        }

        #region SetFog Functions
        /// <summary>
        /// Each fog setter forwards to the graphic API.
        /// </summary>
        public void SetVertexLinearFog(System.Drawing.Color color, float start, float end, bool rangeFog)
        {
            GraphicApi.SetVertexLinearFog(color, start, end, rangeFog);
        }
        public void SetNoFog()
        {
            GraphicApi.SetNoFog();
        }
        public void SetPixelLinearFog(System.Drawing.Color color, float start, float end)
        {
            GraphicApi.SetPixelLinearFog(color, start, end);
        }
        public void SetPixelExponentalFog(System.Drawing.Color color, float density)
        {
            GraphicApi.SetPixelExponentalFog(color, density);
        }
        public void SetPixelSquaredExponentalFog(System.Drawing.Color color, float density)
        {
            GraphicApi.SetPixelSquaredExponentalFog(color, density);
        }
        #endregion

        #region Picking Functions
        /// <summary>
        /// Picks among committed objects and their children.
        /// </summary>
        public void PickObject(BrumeRay ray, out BrumeObject brumeObject, out int nbrIntersections)
        {
            this.PickObject(this.GetObjects(), ray, out brumeObject, out nbrIntersections);
        }

        public void PickObject(System.Collections.Generic.List<BrumeObject> list, BrumeRay ray, out BrumeObject brumeObject, out int nbrIntersections)
        {
            System.Collections.Generic.List<BrumeObject> pickedObjects = new System.Collections.Generic.List<BrumeObject>();
            System.Collections.Generic.List<float> pickedObjectsDistances = new System.Collections.Generic.List<float>();

            brumeObject = null;
            // The helper fills two parallel lists, one distance for each object entry, and returns
            // the number of intersection points, which can exceed the entry count.
            nbrIntersections = this.PickObjects(list, ray, ref pickedObjects, ref pickedObjectsDistances);
            if (nbrIntersections > 0)
            {
                int minDistanceIndex = 0;
                // Keeps the smallest distance, first one on ties: distances 5, 2, 7 select index
                // 1.
                for (int i = 0; i < pickedObjects.Count; i++)
                {
                    if (pickedObjectsDistances[i] < pickedObjectsDistances[minDistanceIndex])
                    {
                        minDistanceIndex = i;
                    }
                }
                brumeObject = pickedObjects[minDistanceIndex];
            }
        }

        public int PickObjects(BrumeRay ray, ref System.Collections.Generic.List<BrumeObject> objects, ref System.Collections.Generic.List<float> distances)
        {
            return this.PickObjects(this.GetObjects(), ray, ref objects, ref distances);
        }

        /// <summary>
        /// Casts the ray at every visible object that is neither HUD nor infinite perspective,
        /// appending an object and a distance per hit to the caller's lists and returning the total
        /// intersection count, children included.
        /// </summary>
        public int PickObjects(System.Collections.Generic.List<BrumeObject> list, BrumeRay ray, ref System.Collections.Generic.List<BrumeObject> objects, ref System.Collections.Generic.List<float> distances)
        {
            int nbrIntersections = 0;

            lock (list)
                foreach (BrumeObject obj in list)
                {
                    // Children of skipped objects are skipped too, since the recursion sits inside
                    // this test.
                    if (obj.RenderStates.Perspective != BrumeRenderParams.PERSPECTIVE_HUD
                        && obj.RenderStates.Perspective != BrumeRenderParams.PERSPECTIVE_INFINITE
                        && obj.GetVisibility())
                    {
                        if (obj.Mesh != null)
                        {
                            #region Intersection with complex object
                            // Complex meshes are tested per geometry in the frame's chain.
                            if (obj.Mesh is BrumeComplexMesh && obj.MeshFrame != null)
                            {
                                #region If no skinninginfo on object then do rendering like a simple object
                                // Geometries without skinning use the object's world matrix;
                                // skinned ones are tested per bone subset.
                                for (BrumeMeshGeometry geometry = obj.MeshFrame.Geometry; geometry != null; geometry = geometry.nextGeometry)
                                {
                                    if (geometry.skinningInfo == null)
                                    {
                                        // The ray goes into local space: origin and origin plus
                                        // direction are transformed by the inverse world matrix,
                                        // subtracted and normalized, so scaling cannot change its
                                        // length.
                                        BrumeMatrix w = obj.WorldTransformation;
                                        w.Invert();

                                        //on transforme les coordonnées en fonction de l'objet
                                        BrumeVector p = BrumeVector.Transform(ray.Pos, w);
                                        BrumeVector v = ray.Pos + ray.Dir;
                                        v = BrumeVector.Transform(v, w);
                                        v = v - p;
                                        v.Normalize();

                                        BrumeIntersectionInfo intersectInfo;
                                        BrumeIntersectionInfo[] allIntersectionsInfo;
                                        if (this.GraphicApi.IntersectGeometry(geometry, p, v, out intersectInfo, out allIntersectionsInfo))
                                        {
                                            nbrIntersections += allIntersectionsInfo.Length;

                                            objects.Add(obj);

                                            // The local hit offset is scaled by the hit distance,
                                            // taken back through the world matrix, and its length
                                            // stored.
                                            v *= intersectInfo.Dist;
                                            v = BrumeVector.Transform(v, obj.WorldTransformation);

                                            distances.Add(v.Length());
                                        }
                                    }
                                    #endregion
                                    else
                                    {
                                        //Skinning must be computed here otherwise ray intersection will not be accurate
                                        #region If skinninginfo on object then do rendering for each attribute id

                                        SkinningInfo skinningInfo = geometry.skinningInfo;

                                        // One test per bone-combination subset, so a skinned
                                        // geometry can add several entries for the same object.
                                        for (int subsetId = 0; subsetId < skinningInfo.boneCombinationTable.Length; subsetId++)
                                        {
                                            // Each subset is placed by the first bone of its
                                            // combination only.
                                            int boneId = skinningInfo.boneCombinationTable[subsetId].BoneId[0];

                                            BrumeMatrix m = skinningInfo.offsetMatrices[boneId] * obj.SkinningBuffer[boneId].WorldTransformation;

                                            BrumeMatrix inverseMat = m;
                                            inverseMat.Invert();

                                            BrumeVector pos = BrumeVector.Transform(ray.Pos, inverseMat);
                                            BrumeVector iPt = ray.Pos + ray.Dir;
                                            iPt = BrumeVector.Transform(iPt, inverseMat);
                                            iPt = iPt - pos;
                                            iPt.Normalize();

                                            BrumeIntersectionInfo intersectInfo;
                                            BrumeIntersectionInfo[] allIntersectionsInfo;
                                            //Use the subset intersection with attribute index instead of a whole mesh intersection
                                            if (this.GraphicApi.IntersectGeometrySubset(geometry, subsetId, pos, iPt, out intersectInfo, out allIntersectionsInfo))
                                            {
                                                nbrIntersections += allIntersectionsInfo.Length;

                                                objects.Add(obj);

                                                iPt *= intersectInfo.Dist;
                                                iPt = BrumeVector.Transform(iPt, m);

                                                distances.Add(iPt.Length());
                                            }
                                        }
                                        #endregion
                                    }
                                }
                            }
                            #endregion
                            #region Intersection with simple object
                            else if (obj.Mesh is BrumeSimpleMesh && obj.HasBoundingVolume && obj.BoundingSphere != null)
                            {
                                //Intersection between BS & ray
                                BrumeMatrix m = obj.WorldTransformation;
                                // The local frame is the object's world frame offset by the
                                // sphere's center, so the sphere sits at the origin there.
                                BrumeMatrix sphereMatrix = BrumeMatrix.Identity;
                                sphereMatrix.M41 = obj.BoundingSphere.Center.X;
                                sphereMatrix.M42 = obj.BoundingSphere.Center.Y;
                                sphereMatrix.M43 = obj.BoundingSphere.Center.Z;
                                m = m * sphereMatrix;

                                BrumeMatrix localToWorld = m;

                                m.Invert();
                                BrumeVector pos = BrumeVector.Transform(ray.Pos, m);
                                BrumeVector iPt = ray.Pos + ray.Dir;
                                iPt = BrumeVector.Transform(iPt, m);
                                iPt = iPt - pos;
                                iPt.Normalize();
                                // Ray-sphere quadratic: A is |d|² (1 after normalizing), B is
                                // 2·p·d, C is |p|² minus r²; e.g. p (0,0,-5), d (0,0,1), r 1 gives
                                // A 1, B -10, C 24, delta 4.
                                float A = BrumeVector.Dot(iPt, iPt);
                                float B = 2 * BrumeVector.Dot(pos, iPt);
                                float C = BrumeVector.Dot(pos, pos) - (obj.BoundingSphere.Radius * obj.BoundingSphere.Radius);
                                float delta = B * B - 4 * A * C;

                                // Non-negative delta means a hit: 0 is a tangent graze counting
                                // once, positive counts twice; the example's delta 4 gives
                                // distance (10 - 2) / 2 = 4.
                                if (delta >= 0)
                                {
                                    objects.Add(obj);
                                    float distance = 0.0f;
                                    if (delta == 0)
                                    {
                                        nbrIntersections += 1;
                                        distance = -B / 2 * A;
                                    }
                                    else
                                    {
                                        nbrIntersections += 2;
                                        distance = (-B - (float)System.Math.Sqrt(delta)) / 2 * A;
                                    }

                                    iPt *= distance;
                                    iPt = BrumeVector.Transform(iPt, localToWorld);
                                    distances.Add(iPt.Length());
                                }
                            }
                            #endregion
                        }
                        // Child results go into the same lists and count.
                        if (obj.Childs.Count > 0)
                        {
                            nbrIntersections += this.PickObjects(obj.Childs, ray, ref objects, ref distances);
                        }
                    }
                }
            return nbrIntersections;
        }
        #endregion

        #region Collision Generator Functions
        /// <summary>
        /// Returns null for a null object or mesh, an empty list for mesh types with no rule, and
        /// otherwise shapes sized from the object's scale.
        /// </summary>
        public System.Collections.Generic.List<BrumeCollisionShape> GenerateCollisionShapes(BrumeObject obj)
        {
            // Null, not an empty list, so callers must check before using the result.
            if (obj == null || obj.Mesh == null)
            {
                return null;
            }

            System.Collections.Generic.List<BrumeCollisionShape> shapes = new System.Collections.Generic.List<BrumeCollisionShape>(1);

            #region Cube
            // Box sides equal the object's size factors, so a size of 1 gives a unit box.
            if (obj.Mesh is BrumeCubeMeshTextured || obj.Mesh is BrumeCubeMeshColored)
            {
                if (obj.HasGlobalSize)
                {
                    shapes.Add(new BrumeCollisionBox(this.CollisionWorld.CollisionSpace, obj.Size, obj.Size, obj.Size, obj));
                }
                else
                {
                    shapes.Add(new BrumeCollisionBox(this.CollisionWorld.CollisionSpace, obj.XSize, obj.YSize, obj.ZSize, obj));
                }
            }
            #endregion
            #region Sphere
            else if (obj.Mesh is BrumeSphereMeshTextured || obj.Mesh is BrumeSphereMeshColored)
            {
                // Radius is half of Size, taking Size as the diameter: Size 3 gives radius 1.5;
                // XSize to ZSize are ignored.
                shapes.Add(new BrumeCollisionSphere(this.CollisionWorld.CollisionSpace, obj.Size / 2, obj));
            }
            #endregion
            #region Cylinder
            else if (obj.Mesh is BrumeCylinderMeshTextured || obj.Mesh is BrumeCylinderMeshColored)
            {
                float objRadius = -1.0f;
                float objHeight = -1.0f;
                // Radius and height are read from the object itself, cast by mesh type, so the
                // object must be the matching cylinder class or the cast throws.
                if (obj.Mesh is BrumeCylinderMeshTextured)
                {
                    objRadius = ((BrumeCylinderTextured)obj).Radius;
                    objHeight = ((BrumeCylinderTextured)obj).Height;
                }
                else
                {
                    objRadius = ((BrumeCylinderColored)obj).Radius;
                    objHeight = ((BrumeCylinderColored)obj).Height;
                }

                if (obj.HasGlobalSize)
                {
                    shapes.Add(new BrumeCollisionCylinder(this.CollisionWorld.CollisionSpace, obj.Size * objRadius, obj.Size * objHeight, obj));
                }
                else
                {
                    // With per-axis sizes, XSize scales the radius and ZSize the height; YSize is
                    // unused.
                    shapes.Add(new BrumeCollisionCylinder(this.CollisionWorld.CollisionSpace, obj.XSize * objRadius, obj.ZSize * objHeight, obj));
                }
            }
            #endregion
            #region Complex
            else if (obj.Mesh is BrumeComplexMesh)
            {
                // Complex meshes become triangle-mesh shapes, with children added to the same
                // list.
                this.GenerateTriMeshShapes(obj, ref shapes);
            }
            #endregion

            // Empty when no rule matched the mesh type.
            return shapes;
        }
        /// <summary>
        /// Builds shapes from a chosen source; unknown sources fall back to the type-based
        /// overload, and the object is not null-checked here.
        /// </summary>
        public System.Collections.Generic.List<BrumeCollisionShape> GenerateCollisionShapes(BrumeObject obj, BrumeCollisionParams shapeFrom)
        {
            System.Collections.Generic.List<BrumeCollisionShape> shapes = new System.Collections.Generic.List<BrumeCollisionShape>(1);

            BrumeVector p1, p2;
            switch (shapeFrom)
            {
                case BrumeCollisionParams.SHAPE_FROM_BOUNDING_BOX:
                    if (obj.BoundingBox != null)
                    {
                        // Side lengths are the corner differences times the size: corners
                        // (-1,-1,-1) and (1,1,1) with Size 2 give a 4 by 4 by 4 box.
                        p1 = obj.BoundingBox.Pts[0];
                        p2 = obj.BoundingBox.Pts[1];

                        if (obj.HasGlobalSize)
                        {
                            shapes.Add(new BrumeCollisionBox(this.CollisionWorld.CollisionSpace, (p2.X - p1.X) * obj.Size,
                                                   (p2.Y - p1.Y) * obj.Size, (p2.Z - p1.Z) * obj.Size, obj));
                        }
                        else
                        {
                            shapes.Add(new BrumeCollisionBox(this.CollisionWorld.CollisionSpace, (p2.X - p1.X) * obj.XSize,
                                                   (p2.Y - p1.Y) * obj.YSize, (p2.Z - p1.Z) * obj.ZSize, obj));
                        }
                    }
                    break;
                case BrumeCollisionParams.SHAPE_FROM_BOUNDING_SPHERE:
                    if (obj.BoundingSphere != null)
                    {
                        // Radius scales by Size only, ignoring per-axis sizes.
                        shapes.Add(new BrumeCollisionSphere(this.CollisionWorld.CollisionSpace, obj.BoundingSphere.Radius * obj.Size, obj));
                    }
                    break;
                case BrumeCollisionParams.SHAPE_TRIMESH_FROM_SIMPLE_MESH:
                    this.GenerateTriMeshShapes(obj, ref shapes);
                    break;
                default:
                    // Falls back to the type-based overload and returns its result directly.
                    return this.GenerateCollisionShapes(obj);
            }

            return shapes;
        }
        /// <summary>
        /// Adds one triangle-mesh shape per object in the hierarchy that has usable geometry,
        /// appending to the caller's list.
        /// </summary>
        private void GenerateTriMeshShapes(BrumeObject obj, ref System.Collections.Generic.List<BrumeCollisionShape> shapes)
        {
            // Only the head of the geometry chain is used; a square textured mesh supplies its own
            // vertex and index arrays.
            if (obj.MeshFrame != null && obj.MeshFrame.Geometry != null
                && obj.MeshFrame.Geometry.mesh != null)
            {
                shapes.Add(new BrumeCollisionTriMesh(this.CollisionWorld.CollisionSpace, obj.MeshFrame.Geometry.mesh, obj));
            }
            else if (obj.Mesh != null && obj.Mesh is BrumeSquareMeshTextured)
            {
                shapes.Add(new BrumeCollisionTriMesh(this.CollisionWorld.CollisionSpace, ((BrumeSquareMeshTextured)obj.Mesh).vertices, ((BrumeSquareMeshTextured)obj.Mesh).indexes, obj));
            }
            // Recursion visits every child, whether or not the parent produced a shape.
            if (obj.Childs != null)
                for (int i = 0; i < obj.Childs.Count; i++)
                {
                    GenerateTriMeshShapes(obj.Childs[i], ref shapes);
                }
        }
        #endregion
        #region Physics Generator Functions
        /// <summary>
        /// Returns null for an object without a mesh or of an unhandled mesh type; otherwise a body
        /// placed at the object's world pose.
        /// </summary>
        public BrumePhysicsObject GeneratePhysicsBody(BrumeObject obj)
        {
            BrumePhysicsObject body = null;

            if (obj.Mesh == null)
            {
                return null;
            }

            #region Cube
            // Box sides follow the same size rules as the collision boxes.
            if (obj.Mesh is BrumeCubeMeshTextured || obj.Mesh is BrumeCubeMeshColored)
            {
                float boxSizeX = obj.Size, boxSizeY = obj.Size, boxSizeZ = obj.Size;
                if (!obj.HasGlobalSize)
                {
                    boxSizeX = obj.XSize;
                    boxSizeY = obj.YSize;
                    boxSizeZ = obj.ZSize;
                }

                body = new BrumePhysicsBox(this, this.PhysicsWorld, boxSizeX, boxSizeY, boxSizeZ);
                // Local matrix times the to-world matrix gives the world pose; rotation takes the
                // whole matrix, position its translation row.
                BrumeMatrix mat = obj.GetLocalMatrix() * obj.GetToWorldMatrix();
                body.Rotation = mat;
                body.Position = new BrumeVector(mat.M41, mat.M42, mat.M43);
            }
            #endregion
            #region Sphere
            else if (obj.Mesh is BrumeSphereMeshTextured || obj.Mesh is BrumeSphereMeshColored)
            {
                // Radius is half of Size, as for collision spheres.
                body = new BrumePhysicsSphere(this, this.PhysicsWorld, obj.Size / 2);
                BrumeMatrix mat = obj.GetLocalMatrix() * obj.GetToWorldMatrix();
                body.Rotation = mat;
                body.Position = new BrumeVector(mat.M41, mat.M42, mat.M43);
            }
            #endregion
            #region Cylinder
            else if (obj.Mesh is BrumeCylinderMeshTextured)
            {
                body = new BrumePhysicsCylinder(this, this.PhysicsWorld, ((BrumeCylinderTextured)obj).Radius, ((BrumeCylinderTextured)obj).Height);
                BrumeMatrix mat = obj.GetLocalMatrix() * obj.GetToWorldMatrix();
                body.Rotation = mat;
                body.Position = new BrumeVector(mat.M41, mat.M42, mat.M43);
            }
            else if (obj.Mesh is BrumeCylinderMeshColored)
            {
                body = new BrumePhysicsCylinder(this, this.PhysicsWorld, ((BrumeCylinderColored)obj).Radius, ((BrumeCylinderColored)obj).Height);
                BrumeMatrix mat = obj.GetLocalMatrix() * obj.GetToWorldMatrix();
                body.Rotation = mat;
                body.Position = new BrumeVector(mat.M41, mat.M42, mat.M43);
            }
            #endregion
            #region Complex
            else if (obj.Mesh is BrumeComplexMesh)
            {
                // Complex meshes prefer the bounding sphere, then the box; with neither, null is
                // returned.
                if (obj.BoundingSphere != null)
                {
                    body = this.GeneratePhysicsBody(obj, BrumePhysicsParams.BODY_FROM_BOUNDING_SPHERE);
                }
                else if (obj.BoundingBox != null)
                {
                    body = this.GeneratePhysicsBody(obj, BrumePhysicsParams.BODY_FROM_BOUNDING_BOX);
                }
            }
            #endregion

            return body;
        }

        /// <summary>
        /// Builds a body from a bounding volume; unknown sources fall back to the type-based
        /// overload, which only calls back with the two handled sources, so the two cannot recurse
        /// forever.
        /// </summary>
        public BrumePhysicsObject GeneratePhysicsBody(BrumeObject obj, BrumePhysicsParams bodyFrom)
        {
            BrumePhysicsObject body = null;
            BrumeVector p1, p2;
            switch (bodyFrom)
            {
                case BrumePhysicsParams.BODY_FROM_BOUNDING_BOX:
                    if (obj.BoundingBox != null)
                    {
                        p1 = obj.BoundingBox.Pts[0];
                        p2 = obj.BoundingBox.Pts[1];

                        float xSize = (p2.X - p1.X) * obj.Size;
                        float ySize = (p2.Y - p1.Y) * obj.Size;
                        float zSize = (p2.Z - p1.Z) * obj.Size;

                        if (!obj.HasGlobalSize)
                        {
                            xSize = (p2.X - p1.X) * obj.XSize;
                            ySize = (p2.Y - p1.Y) * obj.YSize;
                            zSize = (p2.Z - p1.Z) * obj.ZSize;
                        }

                        body = new BrumePhysicsBox(this, this.PhysicsWorld, xSize, ySize, zSize);
                        BrumeMatrix mat = obj.GetLocalMatrix() * obj.GetToWorldMatrix();
                        body.Rotation = mat;
                        body.Position = new BrumeVector(mat.M41, mat.M42, mat.M43);
                    }
                    break;
                case BrumePhysicsParams.BODY_FROM_BOUNDING_SPHERE:
                    if (obj.BoundingSphere != null)
                    {
                        body = new BrumePhysicsSphere(this, this.PhysicsWorld, obj.BoundingSphere.Radius * obj.Size);
                        BrumeMatrix mat = obj.GetLocalMatrix() * obj.GetToWorldMatrix();
                        body.Rotation = mat;
                        // The sphere center is added to the world translation as is, without
                        // rotation or scale: center (0,1,0) at translation (5,0,0) places the body
                        // at (5,1,0).
                        body.Position = new BrumeVector(obj.BoundingSphere.Center.X + mat.M41, obj.BoundingSphere.Center.Y + mat.M42, obj.BoundingSphere.Center.Z + mat.M43);
                    }
                    break;
                default:
                    // Falls back to the type-based overload for other sources.
                    return this.GeneratePhysicsBody(obj);
            }
            return body;
        }
        #endregion

        #region Mesh functions
        /// <summary>
        /// Computes a per-triangle tangent from positions and UVs, then orthogonalizes it against
        /// each vertex normal and sets its sign from handedness; the vertices are passed by
        /// reference and updated in place.
        /// </summary>
        public void ComputeTangent(ref BrumeVertex_PosNormTex1Tangent v0, ref BrumeVertex_PosNormTex1Tangent v1, ref BrumeVertex_PosNormTex1Tangent v2)
        {
            BrumeVector[] tangent = new BrumeVector[3];
            BrumeVector[] bitangent = new BrumeVector[3];

            // Triangle edges from the first vertex; the UV deltas below are measured along the
            // same edges.
            BrumeVector edge1 = (v1.Position - v0.Position);
            BrumeVector edge2 = (v2.Position - v0.Position);

            float deltaU1 = v1.Tu - v0.Tu;
            float deltaU2 = v2.Tu - v0.Tu;
            float deltaV1 = v1.Tv - v0.Tv;
            float deltaV2 = v2.Tv - v0.Tv;

            // Reciprocal of the UV determinant du1·dv2 − du2·dv1; identical or collinear UVs make
            // it 0 and the factor infinite.
            float fDenominator = 1.0f / (deltaU1 * deltaV2 - deltaU2 * deltaV1);

            BrumeVector vTangent, vBitangent;
            vTangent = new BrumeVector((deltaV2 * edge1.X - deltaV1 * edge2.X) * fDenominator,
                                       (deltaV2 * edge1.Y - deltaV1 * edge2.Y) * fDenominator,
                                       (deltaV2 * edge1.Z - deltaV1 * edge2.Z) * fDenominator);
            vBitangent = new BrumeVector((deltaU1 * edge2.X - deltaU2 * edge1.X) * fDenominator,
                                         (deltaU1 * edge2.Y - deltaU2 * edge1.Y) * fDenominator,
                                         (deltaU1 * edge2.Z - deltaU2 * edge1.Z) * fDenominator);

            // With one triangle, each vertex receives the same tangent and bitangent.
            tangent[0] += vTangent;
            tangent[1] += vTangent;
            tangent[2] += vTangent;
            bitangent[0] += vBitangent;
            bitangent[1] += vBitangent;
            bitangent[2] += vBitangent;

            // Gram-Schmidt step: removes the normal component and normalizes; e.g. edges (1,0,0)
            // and (0,1,0) with UV deltas (1,0) and (0,1) give tangent (1,0,0), unchanged by normal
            // (0,0,1).
            BrumeVector Orth = tangent[0] - v0.Normal * BrumeVector.Dot(v0.Normal, tangent[0]);
            Orth.Normalize();
            // Handedness: if the normal crossed with the tangent points away from the bitangent,
            // the sign is -1 and dividing by it flips the tangent; the example gives cross
            // (0,1,0), dot 1, sign 1.
            float Sign = (BrumeVector.Dot(BrumeVector.Cross(v0.Normal, tangent[0]), bitangent[0]) < 0.0f) ? -1.0f : 1.0f;
            Orth /= Sign;
            v0.Tangent = v0.Tangent + Orth;
            v0.Tangent.Normalize();

            Orth = tangent[1] - v1.Normal * BrumeVector.Dot(v1.Normal, tangent[1]);
            Orth.Normalize();
            Sign = (BrumeVector.Dot(BrumeVector.Cross(v1.Normal, tangent[1]), bitangent[1]) < 0.0f) ? -1.0f : 1.0f;
            Orth /= Sign;
            v1.Tangent = Orth;
            v1.Tangent.Normalize();

            Orth = tangent[2] - v2.Normal * BrumeVector.Dot(v2.Normal, tangent[2]);
            Orth.Normalize();
            Sign = (BrumeVector.Dot(BrumeVector.Cross(v2.Normal, tangent[2]), bitangent[2]) < 0.0f) ? -1.0f : 1.0f;
            Orth /= Sign;
            v2.Tangent = Orth;
            v2.Tangent.Normalize();
        }
        #endregion
    }
}
