/*
 * Declares the state of a settings form: its tabs, buttons, check boxes, radio groups, SourceGrid
 * grids, file and folder dialogs, a handful of bool flags, two DirectShow playback interfaces, a
 * UI-thread timer and a Dispose override. Every control field is only declared, with no
 * initializer, so each one is null until some other part of this partial class assigns it. The
 * bool flags have explicit starting values, and all of them start false except _isHome, which
 * starts true. Disposal releases the components container first, and only on the explicit path,
 * before the base form runs its own cleanup.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Security;
using System.Timers;
using Microsoft.Win32;

using DirectShowLib;

using SourceGrid;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;

using DevComponents.DotNetBar;

using LibQXC;


using IQLib;

using QXC = LibQXC.QXCUtilities;

namespace iQSetup
{
    public partial class SetupForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Declared without an access modifier, which for a class member means private, so it is as
        /// private as the controls marked private below; it starts false.
        /// </summary>
        bool _missingFolder = false;  

        /// <summary>
        /// A const is implicitly static and fixed at compile time, so every use of it inside this
        /// class gets the same literal 11, and nothing can change it at run time.
        /// </summary>
        const int GROUP_BOX_LEFT = 11;

        /// <summary>
        /// Container whose contents are all disposed together in Dispose below.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// No control field below has an initializer, so each holds null until assigned; reading
        /// one before that assignment throws NullReferenceException.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// A TabPage shows only after it is added to a TabControl's TabPages collection; declaring
        /// the field here does not place it on any control.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageTeamsBuzz;
        private System.Windows.Forms.TabPage tabPageSound;
        private System.Windows.Forms.TabPage tabPageScreens;
        /// <summary>
        /// A SplitContainer has two panels, Panel1 and Panel2, and SplitterDistance sets where one
        /// ends and the other begins.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// With AutoCheck on, which is the default, checking a radio button unchecks the other
        /// radio buttons under the same parent. Resolution buttons meant to exclude one another
        /// must therefore share a container.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton1600x1200;
        private System.Windows.Forms.RadioButton radioButton1280x1024;
        private System.Windows.Forms.RadioButton radioButton800x600;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonPlay;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBoxTitleTop;
        /// <summary>
        /// A SourceGrid Grid addresses its cells by row and column index. When rows are inserted or
        /// removed, the indexes of the rows after them change, so code that keeps a row number must
        /// refresh it.
        /// </summary>
        private SourceGrid.Grid gridTeams;
        private System.Windows.Forms.Button buttonRemoveTeam;
        private System.Windows.Forms.Button buttonAddTeam;
        private System.Windows.Forms.Label BuzzerSets;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox AvatarDir;
        /// <summary>
        /// Public, unlike most controls here, so code outside this form can show this dialog and
        /// read the chosen folder.
        /// </summary>
        public System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button SetAvatarDir;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox SlideShowFolder;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Also public. After ShowDialog returns DialogResult.OK, SelectedPath holds the chosen
        /// folder; after Cancel it keeps whatever it held before.
        /// </summary>
        public System.Windows.Forms.FolderBrowserDialog folderBrowserDialog2;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Button buttonScoreTheme;
        private System.Windows.Forms.TextBox ScoreSound;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Button buttonWelcomeTheme;
        private System.Windows.Forms.TextBox WelcomeSound;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox textBox2;
        /// <summary>
        /// After ShowDialog returns DialogResult.OK, FileName holds the full path of the chosen
        /// file. If a Filter string is set, it limits which files the dialog lists.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog WelcomeMusicDialog;
        private System.Windows.Forms.OpenFileDialog ScoreMusicDialog;
        private SourceGrid.Grid gridSounds;
        /// <summary>
        /// By default OverwritePrompt asks the user before an existing file is picked. The dialog
        /// itself writes nothing, so the caller must write to FileName.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// These three are public, so code outside the form can read or set which of them is
        /// checked.
        /// </summary>
        public System.Windows.Forms.RadioButton radioIncorrectAnswer;
        public System.Windows.Forms.RadioButton radioCorrectAnswer;
        public System.Windows.Forms.RadioButton radioBuzzer;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.TextBox LogoFile;
        private System.Windows.Forms.Button buttonSelectLogoFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTitleBottom;
        private System.Windows.Forms.Button buttonNoLogo;
        private System.Windows.Forms.Button buttonDeactivateAll;
        private System.Windows.Forms.Button buttonWebCam;
        /// <summary>
        /// A PictureBox does not dispose the old Image when a new one is assigned, so code that
        /// swaps images must dispose the replaced ones itself.
        /// </summary>
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TabPage tabPageBuzzers;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton radioBuzzerReplyCRS940;
        private System.Windows.Forms.RadioButton radioBuzzerSonyWireless;
        private System.Windows.Forms.RadioButton radioBuzzerSonyWired;
        private System.Windows.Forms.GroupBox groupBoxCBRS940;
        private System.Windows.Forms.Label labelKeypadFormat;
        private System.Windows.Forms.TextBox textBoxKeypadString;
        private System.Windows.Forms.Label labelKeypads;
        private System.Windows.Forms.Button buttonTestBuzzers;
        private System.Windows.Forms.PictureBox pictureBoxBuzzerTest;
        private System.Windows.Forms.PictureBox pictureBoxBuzzerSystem;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Button buttonNoAnimation;
        private System.Windows.Forms.Button buttonSelectAnimation;
        private System.Windows.Forms.TextBox WelcomeMovie;
        /// <summary>
        /// SelectedIndex is -1 when nothing is chosen, so code that indexes a list with it must
        /// handle that case first.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxChannel;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// CheckedChanged fires on every change of Checked, including changes made in code, so
        /// setting boxes while filling the form also runs their handlers unless those handlers test
        /// a guard such as _loading.
        /// </summary>
        private System.Windows.Forms.CheckBox checkDisableBuzzerSounds;
        private System.Windows.Forms.CheckBox checkAnonymous;
        private System.Windows.Forms.TabPage tabPageNamedReply;
        private SourceGrid.Grid gridNamedTeams;
        private System.Windows.Forms.Label labelkeypadstring;
        private System.Windows.Forms.Label labelTheKeypadDef;
        private System.Windows.Forms.Button buttonSaveToPDF;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.Button buttonNoCountdown;
        private System.Windows.Forms.Button buttonCountdownSound;
        private System.Windows.Forms.TextBox CountDownSound;
        private System.Windows.Forms.Button buttonNoFinal;
        private System.Windows.Forms.Button buttonNoWelcome;
        private System.Windows.Forms.OpenFileDialog CountdownSoundDialog;
        private System.Windows.Forms.RadioButton radioButton1920x1080;
        private System.Windows.Forms.RadioButton radioButton1600x900;
        private System.Windows.Forms.RadioButton radioButton1365x768;
        private System.Windows.Forms.RadioButton radioButton1280x720;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton radioButton1920x1200;
        private System.Windows.Forms.RadioButton radioButton1680x1050;
        private System.Windows.Forms.RadioButton radioButton1440x900;
        private System.Windows.Forms.RadioButton radioButton1280x800;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.CheckBox checkBoxShowKlappertjes;
        /// <summary>
        /// Public like the answer radios above, so code outside the form can read or set Checked;
        /// most of the neighbouring check boxes stay private.
        /// </summary>
        public System.Windows.Forms.CheckBox checkBoxShowTopUsingSpace;
        private System.Windows.Forms.CheckBox checkShow321Countdown;
        private System.Windows.Forms.CheckBox checkBoxRotateCarrousel2;
        private System.Windows.Forms.CheckBox checkBox1;
        public System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox4;
        /// <summary>
        /// Also public, as are checkBox2 above and radioButton1024x768 further down; the remaining
        /// check boxes in this list are private.
        /// </summary>
        public System.Windows.Forms.CheckBox checkBoxNoInfoPanelOnBuzz;
        private System.Windows.Forms.CheckBox checkBoxUseRemote;
        private System.Windows.Forms.CheckBox checkBoxFullscreenSlides;
        private System.Windows.Forms.CheckBox checkBoxShowCorrectAnswer;
        private System.Windows.Forms.RadioButton radioBuzzerGamePort;
        private System.Windows.Forms.Button buttonReset;
        private System.Windows.Forms.GroupBox groupBox10;
        /// <summary>
        /// Moving the choice within one radio group raises CheckedChanged twice, once on the button
        /// being unchecked and once on the button being checked. A handler therefore runs twice per
        /// switch unless it tests Checked.
        /// </summary>
        private System.Windows.Forms.RadioButton radioFullscreenExclusive;
        private System.Windows.Forms.RadioButton radioWindowed;
        private System.Windows.Forms.RadioButton radioFullscreenWindowed;
        private System.Windows.Forms.GroupBox groupBoxMonitor;
        /// <summary>
        /// SelectedIndexChanged also fires when code sets SelectedIndex, not only when the user
        /// picks an entry.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxMonitor;
        private System.Windows.Forms.Button buttonSaveAs;
        private System.Windows.Forms.ComboBox comboBoxWifiAvoidance;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button buttonImportReply;
        private System.Windows.Forms.GroupBox groupBoxDeviceSettings;
        private System.Windows.Forms.Label labelDeviceFormat;
        private System.Windows.Forms.TextBox textBoxDeviceString;
        private System.Windows.Forms.Label labelDeviceNumbers;
        private System.Windows.Forms.CheckBox checkBoxRandomize;
        private System.Windows.Forms.Label labelRandomizePercentage;
        private System.Windows.Forms.RadioButton radioBuzzerNone;
        private System.Windows.Forms.RadioButton radioBuzzerKeyboard;
        /// <summary>
        /// One ToolTip instance can serve many controls, each given its own text through
        /// SetToolTip.
        /// </summary>
        private System.Windows.Forms.ToolTip welcomeTip;
        private System.Windows.Forms.Button buttonGenerateNames;
        private System.Windows.Forms.TextBox namePrefix;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button buttonGroups;
        private System.Windows.Forms.GroupBox groupBoxTeams;
        private System.Windows.Forms.GroupBox GroupboxGroups;
        private SourceGrid.Grid gridGroups;
        private System.Windows.Forms.Button buttonRemoveGroup;
        private System.Windows.Forms.Button buttonAddGroup;
        private System.Windows.Forms.CheckBox checkBoxShowHelp;
        private System.Windows.Forms.RadioButton radioBuzzerRF217;
        /// <summary>
        /// Despite the prefix this is a NumericUpDown, not a TextBox. Its Value is a decimal kept
        /// within Minimum and Maximum, so readers must not expect or parse free text.
        /// </summary>
        private System.Windows.Forms.NumericUpDown textBoxRandomizePercentage;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.Button buttonNoBackgroundMusic;
        private System.Windows.Forms.Button buttonBackgroundMusic;
        private System.Windows.Forms.TextBox textBoxBackgroundMusic;
        private System.Windows.Forms.TabPage tabPageEndOfQuestion;
        private System.Windows.Forms.GroupBox groupBoxEndOfQuestionActions;
        private System.Windows.Forms.Button buttonEndOfQuestionActionDown;
        private System.Windows.Forms.Button buttonEndOfQuestionActionUp;
        private SourceGrid.Grid gridEndOfQuestionActions;
        private System.Windows.Forms.Button buttonActionDown;
        private System.Windows.Forms.Button buttonActionUp;
        private System.Windows.Forms.CheckBox checkBoxOverrideEndOfQuestionActions;
        private System.Windows.Forms.CheckBox checkBoxEnableDirector;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.RadioButton radioButtonFFNoLockout;
        private System.Windows.Forms.RadioButton radioButtonFFLockout;
        private System.Windows.Forms.RadioButton radioButtonVoteAcceptAllAndAvarage;
        private System.Windows.Forms.RadioButton radioButtonVoteAcceptAllAndSum;
        private System.Windows.Forms.RadioButton radioButtonVoteFirstOnly;
        private System.Windows.Forms.RadioButton radioBuzzerVirtualKeypads;
        private System.Windows.Forms.RadioButton radioBuzzerRF317;
        private System.Windows.Forms.CheckBox checkBoxAutoAdvance;
        /// <summary>
        /// Setting Value outside the range from Minimum to Maximum throws
        /// ArgumentOutOfRangeException rather than clamping, so code that copies a stored number in
        /// must clamp it first.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownAutoAdvanceDelay;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// SelectedItems is empty when no row is selected, so code acting on the chosen entry must
        /// check Count before it indexes into the collection.
        /// </summary>
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        /// <summary>
        /// The four menu items below appear only once they are in this strip's Items collection. A
        /// strip assigned to a control's ContextMenuStrip property opens when that control is
        /// right-clicked.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem loadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private System.Windows.Forms.RadioButton radioBuzzerRF215;
        private System.Windows.Forms.CheckBox checkBoxAutoRegisterKeypads;
        private System.Windows.Forms.Label labelAutoAdvanceDelay;
        private System.Windows.Forms.Panel panelSonyTip;
        /// <summary>
        /// A LinkLabel only raises LinkClicked when its link text is clicked; it opens nothing by
        /// itself, so a handler must do the opening.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkLabelOpenDocumentation;
        private System.Windows.Forms.CheckBox checkBoxFastestFingerMulti;
        private System.Windows.Forms.Label labelAutoRestartDelay;
        private System.Windows.Forms.NumericUpDown numericUpDownAutoRestartDelay;
        private System.Windows.Forms.CheckBox checkBoxAutoRestart;
        private System.Windows.Forms.CheckBox checkBoxShowCorrectAnswerInResponseChart;
        private DevComponents.DotNetBar.SuperTooltip superTooltip;
        private System.Windows.Forms.CheckBox checkBoxKeepTimerRunning;
        private System.Windows.Forms.RadioButton radioButton1360x768;
        private System.Windows.Forms.RadioButton radioButton1280x960;
        private System.Windows.Forms.RadioButton radioButton1600x1024;
        public System.Windows.Forms.RadioButton radioButton1024x768;

        // Local flag to hold off firing events during load
        bool _loading = false;
        /// <summary>
        /// Both start false, so a form that has only been loaded counts as unchanged.
        /// </summary>
        bool _dirty = false;
        bool _dirtyTeams = false;

        /// <summary>
        /// Starts false. Like _loading, _dirty and _dirtyTeams it is plain per-instance state, so
        /// each new SetupForm begins with every one of these flags cleared.
        /// </summary>
        bool m_soundsLoaded = false;

        /// <summary>
        /// Public SourceGrid editor. One editor instance can be assigned to many cells, so changing
        /// its settings affects every cell that uses it.
        /// </summary>
        public EditorBase comboTeams;
        
        /// <summary>
        /// DirectShow COM interfaces. graphBuilder assembles the filter graph for a media file, and
        /// mediaControl runs, pauses or stops that graph.
        /// </summary>
        DirectShowLib.IGraphBuilder graphBuilder;
        DirectShowLib.IMediaControl mediaControl;

        ImageComboGrid _imageCombo;
        /// <summary>
        /// Null until assigned. Invoking a null delegate throws NullReferenceException, so callers
        /// must check it first or use ?.Invoke.
        /// </summary>
        private DelegateOpenFile m_DelegateOpenFile;

        /// <summary>
        /// Spelled out as System.Windows.Forms.Timer because System.Timers and System.Threading are
        /// also imported and each has its own Timer, so a bare Timer would not compile. This one
        /// raises Tick on the UI thread, so its handler may touch controls directly.
        /// </summary>
        System.Windows.Forms.Timer _NoBuzzTooltipTimer;


        /// <summary>
        /// These explicit false initializers match the bool default, so they change nothing;
        /// neither flag is set when the form is constructed.
        /// </summary>
        bool _useLastUseRemoteControlValue = false;
        bool _lastUseRemoteControlValue =false;

        /// <summary>
        /// The only bool field in this class that starts true; every other flag declared here
        /// starts false.
        /// </summary>
        bool _isHome = true;

        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on the explicit Dispose path. When this runs
            // from the finalizer (disposing false), they may already be finalized and must not be
            // touched. The container can also be null, hence the check.
            if (disposing && (components != null))
            {
                // Disposing the container disposes each component that was added to it. A
                // component never added to the container is not released by this call.
                components.Dispose();
            }
            // Runs on both paths and after the container, so the form and its child controls are
            // released after the container's contents.
            base.Dispose(disposing);
        }
    }
}
