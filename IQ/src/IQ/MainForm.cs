/*
 * Holds the state of the main ribbon window of a quiz slide editor; this part declares fields
 * only. Win32 imports let the form join the foreground window's input queue, restore itself when
 * minimized and take focus, and WM_SETREDRAW can switch a window's painting off and back on.
 * Hundreds of DotNetBar fields make up the ribbon tabs, backstage pages, status bar and context
 * menus, arranged around a slide editor, a thumbnail strip, a slide grid and a property grid. The
 * private fields after them tie these parts together. WinForms timers, which tick on the UI
 * thread, apply a pending property-grid or thumbnail change after a pause, so a burst of edits
 * ends in one refresh. Boolean guards keep handlers from treating changes made in code as user
 * edits, and the static _instance field is a single slot shared by every MainForm object.
 */
using System;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevComponents.DotNetBar;
using IQ.Dialogs;
using IQ.Helpers;
using IQLib;
using QXC;
using SourceGrid;
using VisioForge.Types.OutputFormat;

namespace IQ;

/// <summary>
///     Summary description for MainForm.
/// </summary>
public partial class MainForm : RibbonForm, IProgressNotify
{
    #region External Methods

    /// <summary>
    /// Used with AttachThreadInput: the thread ids of the foreground window and this window are
    /// needed to join their input queues before calling SetForegroundWindow, since Windows
    /// otherwise may refuse to move focus away from another process.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId", SetLastError = true)]
    private static extern uint GetWindowThreadProcessId(
        IntPtr hWnd,
        out uint lpdwProcessId
    );

    /// <summary>
    /// Declared with int wParam and lParam, so only values that fit in 32 bits can be passed; it is
    /// enough for WM_SETREDRAW, where wParam is 0 to stop repainting and 1 to resume it.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage", SetLastError = true)]
    private static extern uint SendMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

    /// <summary>
    /// Each attach made with fAttach true has to be undone by a call with fAttach false, or the two
    /// threads keep sharing input state afterwards.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "AttachThreadInput")]
    private static extern bool AttachThreadInput(
        uint idAttach,
        uint idAttachTo,
        bool fAttach
    );

    /// <summary>
    /// The window returned may belong to another process; its thread id comes from
    /// GetWindowThreadProcessId.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
    private static extern IntPtr GetForegroundWindow();

    /// <summary>
    /// Returns false when Windows declines the focus change, so a caller cannot take success for
    /// granted.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    /// <summary>
    /// A minimized window has to be restored with SW_RESTORE before it is brought forward, because
    /// SW_SHOW leaves it minimized.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "IsIconic")]
    private static extern bool IsIconic(IntPtr hWnd);

    /// <summary>
    /// nCmdShow takes the SW_ constants below.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    /// <summary>
    /// Standard Win32 ShowWindow command values; they must keep these exact numbers, since the
    /// system interprets them.
    /// </summary>
    private const int SW_SHOW = 5;
    /// <summary>
    /// Unlike SW_SHOW (5), the value 9 also undoes a minimize or maximize and puts the window back
    /// at its earlier size and position, which is why it pairs with the IsIconic check.
    /// </summary>
    private const int SW_RESTORE = 9;
    /// <summary>
    /// Message id for turning a window's repainting off and on; every call that turns it off needs
    /// a matching call that turns it back on, or the control stops drawing.
    /// </summary>
    private const int WM_SETREDRAW = 11;

    #endregion
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Print and preview both go through this document, so page state such as _nCurrentPage applies
    /// to whichever of the two is running.
    /// </summary>
    private System.Drawing.Printing.PrintDocument printDocument;

    /// <summary>
    /// A PrintPreviewDialog is a Form, so a dialog shown with ShowDialog is not disposed when it
    /// closes and can be shown again for a later preview; it draws whatever PrintDocument is
    /// assigned to its Document property.
    /// </summary>
    private System.Windows.Forms.PrintPreviewDialog printPreviewDialog;

    /// <summary>
    /// Filter string in the OpenFileDialog and SaveFileDialog format: pairs of description and
    /// pattern separated by '|', so the number of '|' characters must stay odd. Here that gives two
    /// entries, the .qx files and all files.
    /// </summary>
    internal const string cFileFilter =
        "QuizXpress Files|*.qx|All Files (*.*)|*.*";

    /// <summary>
    /// A single standard WinForms ToolTip can hold tips for any number of controls, each added with
    /// SetToolTip; it is a separate provider from superTooltip1, the DotNetBar tooltip component
    /// declared further down, and neither one sees tips set on the other.
    /// </summary>
    private System.Windows.Forms.ToolTip toolTip;
    /// <summary>
    /// Hosts the ribbon. This class declares eleven RibbonTabItem fields (Home, Insert, Design,
    /// View, QuizShow, AudioTools, VideoTools, PictureTools, Question, ShapeTools, SpeechTools) and
    /// eleven RibbonPanel fields. In DotNetBar a panel appears through the tab it is attached to,
    /// and the panel numbers and field order say nothing about which panel belongs to which tab.
    /// </summary>
    private DevComponents.DotNetBar.RibbonControl ribbonControl1;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel1;
    private DevComponents.DotNetBar.RibbonBar ribbonBar1;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanelInsert;
    private DevComponents.DotNetBar.ApplicationButton applicationButton;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemHome;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemInsert;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuickSave;
    /// <summary>
    /// In DotNetBar a QatCustomizeItem is the drop-down at the end of the quick access toolbar that
    /// lets the user add items to the toolbar or remove them.
    /// </summary>
    private DevComponents.DotNetBar.QatCustomizeItem qatCustomizeItem1;
    private DevComponents.DotNetBar.StyleManager styleManager1;
    private DevComponents.DotNetBar.RibbonBar ribbonBar2;
    private DevComponents.DotNetBar.ButtonItem buttonItemPaste;
    private DevComponents.DotNetBar.RibbonBar ribbonBar3;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanelSlideBackground;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemDesign;
    private DevComponents.DotNetBar.ItemContainer itemContainer6;
    private DevComponents.DotNetBar.ComboBoxItem comboFont;
    /// <summary>
    /// A font size typed or picked here is text and has to be parsed into a number before a Font
    /// can be built from it; System.Drawing's Font constructor throws for a size that is zero,
    /// negative or not finite.
    /// </summary>
    private DevComponents.DotNetBar.ComboBoxItem comboFontSize;
    /// <summary>
    /// comboItem1 to comboItem18 are plain DotNetBar ComboItem entries, nine numbered 1 to 9 and
    /// nine numbered 10 to 18, and each holds one display value; their numbers are not values.
    /// </summary>
    private DevComponents.Editors.ComboItem comboItem10;
    private DevComponents.Editors.ComboItem comboItem11;
    private DevComponents.Editors.ComboItem comboItem12;
    private DevComponents.Editors.ComboItem comboItem13;
    private DevComponents.Editors.ComboItem comboItem14;
    private DevComponents.Editors.ComboItem comboItem15;
    private DevComponents.Editors.ComboItem comboItem16;
    private DevComponents.Editors.ComboItem comboItem17;
    private DevComponents.Editors.ComboItem comboItem18;
    private DevComponents.DotNetBar.ButtonItem buttonItemGrowFont;
    private DevComponents.DotNetBar.ButtonItem buttonItemShrinkFont;
    private DevComponents.DotNetBar.ItemContainer itemContainer7;
    private DevComponents.DotNetBar.ButtonItem buttonFontBold;
    private DevComponents.DotNetBar.ButtonItem buttonFontItalic;
    private DevComponents.DotNetBar.ButtonItem buttonFontUnderline;
    private DevComponents.DotNetBar.ButtonItem buttonFontStrike;
    private DevComponents.DotNetBar.ColorPickerDropDown buttonTextColor;
    private DevComponents.DotNetBar.ItemContainer itemContainer5;
    private DevComponents.DotNetBar.ButtonItem buttonCut;
    private DevComponents.DotNetBar.ButtonItem buttonCopy;
    private DevComponents.Editors.ComboItem comboItem1;
    private DevComponents.Editors.ComboItem comboItem2;
    private DevComponents.Editors.ComboItem comboItem3;
    private DevComponents.Editors.ComboItem comboItem4;
    private DevComponents.Editors.ComboItem comboItem5;
    private DevComponents.Editors.ComboItem comboItem6;
    private DevComponents.Editors.ComboItem comboItem7;
    private DevComponents.Editors.ComboItem comboItem8;
    private DevComponents.Editors.ComboItem comboItem9;
    private DevComponents.DotNetBar.ButtonItem buttonItemInsertAudio;
    private DevComponents.DotNetBar.ButtonItem buttonItemInsertSpeech;
    private DevComponents.DotNetBar.ButtonItem buttonItemInsertShape;
    private DevComponents.DotNetBar.ButtonItem buttonItemInsertText;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel4;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemView;
    private DevComponents.DotNetBar.RibbonBar ribbonBarSlides;
    private DevComponents.DotNetBar.GalleryContainer galleryContainerDesignTemplates;
    private DevComponents.DotNetBar.RibbonBar ribbonBarSlideBackgroundImage;
    private DevComponents.DotNetBar.RibbonBar ribbonBarStyle;
    private DevComponents.DotNetBar.GalleryContainer galleryContainerStyles;
    private DevComponents.DotNetBar.ItemContainer itemContainer8;
    private DevComponents.DotNetBar.ButtonItem buttonItemClearSlideBackground;
    private DevComponents.DotNetBar.ButtonItem buttonItemAddSlideBackground;
    private DevComponents.DotNetBar.ButtonItem buttonItemBrowseSlideBackground;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel2;
    private DevComponents.DotNetBar.RibbonBar ribbonBarStartQuiz;
    private DevComponents.DotNetBar.ButtonItem buttonItemRunQuizShow;
    private DevComponents.DotNetBar.ButtonItem buttonItemTestQuiz;
    private DevComponents.DotNetBar.RibbonBar ribbonBar4;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemQuizShow;
    private DevComponents.DotNetBar.RibbonBar ribbonBarAlign;
    private DevComponents.DotNetBar.ButtonItem buttonItem16;
    private DevComponents.DotNetBar.ButtonItem buttonItem15;
    private DevComponents.DotNetBar.ButtonItem buttonItem14;
    private DevComponents.DotNetBar.ButtonItem buttonItemViewQuizSlides;
    private DevComponents.DotNetBar.ButtonItem buttonItemViewCategories;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuickRunQuiz;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel3;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemAudioTools;
    /// <summary>
    /// A RibbonTabItemGroup puts related tabs under one shared colored caption above the tab strip.
    /// Five groups are declared in this class, for audio, video, picture, shape and speech tools.
    /// </summary>
    private DevComponents.DotNetBar.RibbonTabItemGroup ribbonTabItemGroupAudio;
    private DevComponents.DotNetBar.RibbonBar ribbonBarAudioEffects;
    private DevComponents.DotNetBar.RibbonBar ribbonBar6;
    private DevComponents.DotNetBar.ButtonItem buttonItemPlayAudio;
    private DevComponents.DotNetBar.ButtonItem buttonItemStopAudio;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel6;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel5;
    private DevComponents.DotNetBar.RibbonBar ribbonBarFill;
    /// <summary>
    /// The fill buttons after this one are solid, horizontal, vertical, forward diagonal,
    /// buttonItemBackwardDiagonal (named without the Fill prefix) and center. Horizontal, vertical,
    /// forward diagonal and backward diagonal match the four values of
    /// System.Drawing.Drawing2D.LinearGradientMode, while center has no value in that enum.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemFillType;
    private DevComponents.DotNetBar.ButtonItem buttonItemFillSolid;
    private DevComponents.DotNetBar.ButtonItem buttonItemFillHorizontal;
    private DevComponents.DotNetBar.ButtonItem buttonItemFillVertical;
    private DevComponents.DotNetBar.ButtonItem buttonItemFillForwardDiagonal;
    private DevComponents.DotNetBar.ButtonItem buttonItemBackwardDiagonal;
    private DevComponents.DotNetBar.ButtonItem buttonItemFillCenter;
    private DevComponents.DotNetBar.ColorPickerDropDown colorPickerDropDownFillColor1;
    private DevComponents.DotNetBar.ColorPickerDropDown colorPickerDropDownFillColor2;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemVideoTools;
    private DevComponents.DotNetBar.RibbonTabItemGroup ribbonTabItemGroupVideoTools;
    private DevComponents.DotNetBar.RibbonTabItemGroup ribbonTabItemGroupPictureTools;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemPictureTools;
    private DevComponents.DotNetBar.RibbonBar ribbonBar9;
    /// <summary>
    /// Picture and video tools cross over. Picture tools offer a video choice through
    /// buttonItemPictureSelectVideo and buttonItemContextMenuPictureSelectVideo, and video tools
    /// offer a picture choice through buttonItemVideoSelectPicture and
    /// buttonItemContextMenuVideoSelectPicture, so each of these commands exists in both ribbon and
    /// context-menu form.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoSelect;
    private DevComponents.DotNetBar.RibbonBar ribbonBar8;
    private DevComponents.DotNetBar.ButtonItem buttonItemPlayVideo;
    private DevComponents.DotNetBar.ButtonItem buttonItemStopVideo;
    private DevComponents.DotNetBar.RibbonBar ribbonBar10;
    private DevComponents.DotNetBar.ButtonItem buttonItemAudioSelect;
    private DevComponents.DotNetBar.ButtonItem buttonItemAudioDelete;
    private DevComponents.DotNetBar.RibbonBar ribbonBar13;
    private DevComponents.DotNetBar.RibbonBar ribbonBar12;
    private DevComponents.DotNetBar.ItemContainer itemContainer14;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemPictureBorder;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemPictureDropShadow;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemPictureFill;
    private DevComponents.DotNetBar.RibbonBar ribbonBar11;
    private DevComponents.DotNetBar.ButtonItem buttonItemPictureSelectVideo;
    private DevComponents.DotNetBar.ButtonItem buttonItemPictureSelectPicture;
    private DevComponents.DotNetBar.ButtonItem buttonItemViewWebBrowser;
    private DevComponents.DotNetBar.LabelItem labelItem4;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel7;
    private DevComponents.DotNetBar.RibbonBar ribbonBarPoints;
    private DevComponents.DotNetBar.RibbonBar ribbonBarTimer;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemQuestion;
    private DevComponents.DotNetBar.RibbonBar ribbonBarTools;
    private DevComponents.DotNetBar.ButtonItem buttonItemTools;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuizSetup;
    private DevComponents.DotNetBar.ButtonItem buttonItemToolsAnalyzer;
    private DevComponents.DotNetBar.ButtonItem buttonItemToolsBuzzerTest;
    private DevComponents.DotNetBar.ButtonItem buttonItemToolsKeypadProgrammer;
    private DevComponents.DotNetBar.ButtonItem buttonItemToolsVirtualKeypad;
    private DevComponents.DotNetBar.ItemContainer itemContainer15;
    private DevComponents.DotNetBar.ButtonItem buttonItemShuffle;
    private DevComponents.DotNetBar.ButtonItem buttonItemBanners;
    private DevComponents.DotNetBar.ButtonItem buttonItemAdvanced;
    private DevComponents.DotNetBar.ButtonItem buttonItemSendDiagnostics;
    private DevComponents.DotNetBar.ButtonItem buttonItemBrowseDataFolder;
    private DevComponents.DotNetBar.ButtonItem buttonItemViewLogfiles;
    private DevComponents.DotNetBar.RibbonBar ribbonBarAnswerMode;
    private DevComponents.DotNetBar.ButtonItem buttonItemEveryoneAnswers;
    private DevComponents.DotNetBar.ButtonItem buttonItemLockOut;
    private DevComponents.DotNetBar.RibbonBar ribbonBarQuestionType;
    /// <summary>
    /// The eight fields after this one name the question types: normal, billboard, end of round,
    /// test question, demographic, last man standing, audience response and wager. Any list of
    /// types kept elsewhere has to stay in step with them when a type is added.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionType;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeNormal;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeBillboard;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeEndOfRound;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeTestQuestion;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeDemographic;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeLastManStanding;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeAudienceResponse;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuestionTypeWager;
    private DevComponents.Editors.IntegerInput integerInputAnswerTime;
    private DevComponents.DotNetBar.ItemContainer itemContainer19;
    private DevComponents.DotNetBar.LabelItem labelItem9;
    /// <summary>
    /// A ControlContainerItem lets an ordinary Windows Forms control, such as an IntegerInput or a
    /// TextBoxX, sit in a ribbon bar among BaseItem items. controlContainerItem1 to
    /// controlContainerItem10 are all declared in this class, and a hosted control is not a ribbon
    /// item itself, so it does not take part in the ribbon's item events.
    /// </summary>
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem4;
    private DevComponents.Editors.ComboItem comboItemAutomatic;
    private DevComponents.Editors.ComboItem comboItemManual;
    private DevComponents.DotNetBar.ItemContainer itemContainer18;
    private DevComponents.DotNetBar.ItemContainer itemContainer16;
    private DevComponents.DotNetBar.LabelItem labelItem5;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem1;
    private DevComponents.DotNetBar.ItemContainer itemContainer17;
    private DevComponents.DotNetBar.LabelItem labelItem6;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem2;
    private DevComponents.DotNetBar.ItemContainer itemContainer23;
    private DevComponents.DotNetBar.ItemContainer itemContainer24;
    private DevComponents.DotNetBar.LabelItem labelItem7;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem3;
    private DevComponents.DotNetBar.ItemContainer itemContainer25;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem5;
    private DevComponents.Editors.IntegerInput integerInputPointsAtStart;
    private DevComponents.Editors.IntegerInput integerInputPointsAtEnd;
    private DevComponents.Editors.IntegerInput integerInputPenaltyWrongAnswerAtStart;
    private DevComponents.Editors.IntegerInput integerInputPaneltyNoAnswer;
    private DevComponents.DotNetBar.RibbonBar ribbonBar18;
    private DevComponents.DotNetBar.ButtonItem buttonItemViewGraphical;
    private DevComponents.DotNetBar.ButtonItem buttonItemViewTable;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel9;
    private DevComponents.DotNetBar.RibbonPanel ribbonPanel8;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemShapeTools;
    private DevComponents.DotNetBar.RibbonTabItemGroup ribbonTabItemGroupShapeTools;
    private DevComponents.DotNetBar.RibbonTabItem ribbonTabItemSpeechTools;
    private DevComponents.DotNetBar.RibbonTabItemGroup ribbonTabItemGroupSpeechTools;
    private DevComponents.DotNetBar.RibbonBar ribbonBar7;
    private DevComponents.DotNetBar.ButtonItem buttonItemSpeechStart;
    private DevComponents.DotNetBar.ButtonItem buttonItemSpeechEnd;
    private DevComponents.DotNetBar.RibbonBar ribbonBar19;
    private DevComponents.DotNetBar.RibbonBar ribbonBar20;
    private DevComponents.DotNetBar.ButtonItem buttonItemDeleteSpeech;
    private DevComponents.DotNetBar.ItemContainer itemContainer26;
    /// <summary>
    /// A SliderItem holds an int Value between its Minimum and Maximum. The from/to pairs that
    /// follow, two for pitch and two for speed, each give a start value and an end value, so a
    /// change over time needs both halves of its pair.
    /// </summary>
    private DevComponents.DotNetBar.SliderItem sliderItemVolume;
    private DevComponents.DotNetBar.ItemContainer itemContainer11;
    private DevComponents.DotNetBar.SliderItem sliderItemPitchFrom;
    private DevComponents.DotNetBar.SliderItem sliderItemPitchTo;
    private DevComponents.DotNetBar.ItemContainer itemContainer12;
    private DevComponents.DotNetBar.SliderItem sliderItemSpeedFrom;
    private DevComponents.DotNetBar.SliderItem sliderItemSpeedTo;
    private DevComponents.DotNetBar.ItemContainer itemContainer27;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemLoop;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemRemoveVocals;
    private DevComponents.DotNetBar.ButtonItem buttonItem9;
    /// <summary>
    /// Seven sound preset buttons are declared from here on: normal, slow to normal speed, fast to
    /// normal speed, high to normal pitch, low to normal pitch, high to normal and low to normal.
    /// Their names give the start and end state of the change.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetNormal;
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetSlowToNormalSpeed;
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetFastToNormalSpeed;
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetHighToNormalPitch;
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetLowToNormalPitch;
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetHighToNormal;
    private DevComponents.DotNetBar.ButtonItem buttonItemSoundPresetLowToNormal;
    private DevComponents.DotNetBar.RibbonBar ribbonBar21;
    private DevComponents.DotNetBar.ButtonItem buttonItemPreviousSlide;
    private DevComponents.DotNetBar.ButtonItem buttonItemNextSlide;
    private DevComponents.DotNetBar.ButtonItem buttonItemSlidePreview;
    private DevComponents.DotNetBar.RibbonBar ribbonBar22;
    private DevComponents.DotNetBar.ButtonItem buttonItemShapeAlwaysVisible;
    private DevComponents.DotNetBar.ButtonItem buttonItemShapeShowAfterAnswering;
    private DevComponents.DotNetBar.ButtonItem buttonItemShapeHideAfterAnswering;
    private DevComponents.DotNetBar.ButtonItem buttonItem11;
    private DevComponents.DotNetBar.ButtonItem buttonItem17;
    private DevComponents.DotNetBar.RibbonBar ribbonBar23;
    private DevComponents.DotNetBar.SliderItem sliderItemShapeRotation;
    /// <summary>
    /// Transparency and alpha run in opposite directions. On a 0 to 100 scale, 100 percent
    /// transparent is alpha 0 and 0 percent is alpha 255, so 40 percent gives 255 × 0.6 = 153.
    /// </summary>
    private DevComponents.DotNetBar.SliderItem sliderItemShapeTransparancy;
    private DevComponents.DotNetBar.LabelItem labelItem13;
    private DevComponents.DotNetBar.LabelItem labelItem14;
    /// <summary>
    /// A SuperTabControl shows one SuperTabControlPanel at a time, the one attached to the selected
    /// SuperTabItem. Six SuperTabItem fields (New, Print, Recent Files, Info, Import, Export) and
    /// six panels are declared here, and the panel numbers do not follow the tab order.
    /// </summary>
    private DevComponents.DotNetBar.SuperTabControl superTabControl1;
    private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel2;
    /// <summary>
    /// Despite the buttonItem prefix this is a ButtonX, a standalone Control, and so are the Help,
    /// Print, Print Preview, both widescreen New buttons, release notes, import and export buttons.
    /// Save, Open, Options, Close and Save As are ButtonItem fields, which derive from BaseItem, so
    /// the two kinds share no base type below object.
    /// </summary>
    private DevComponents.DotNetBar.ButtonX buttonItemFileNew;
    private DevComponents.DotNetBar.SuperTabItem superTabItemNew;
    private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel3;
    private DevComponents.DotNetBar.SuperTabItem superTabItemPrint;
    private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel1;
    private DevComponents.DotNetBar.SuperTabItem superTabItemRecentFiles;
    private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel4;
    private DevComponents.DotNetBar.SuperTabItem superTabItemInfo;
    private DevComponents.DotNetBar.ButtonItem buttonItemFileSave;
    private DevComponents.DotNetBar.ButtonItem buttonItemFileOpen;
    private DevComponents.DotNetBar.ButtonItem buttonItemFileOptions;
    private DevComponents.DotNetBar.ButtonItem buttonItemFileClose;
    private DevComponents.DotNetBar.PanelEx panelEx1;
    private DevComponents.DotNetBar.ItemPanel itemPanelRecentFiles;
    private DevComponents.DotNetBar.LabelX labelX2;
    private DevComponents.DotNetBar.ButtonItem buttonItemFileSaveAs;
    private DevComponents.DotNetBar.ButtonX buttonItemViewHelp;
    private DevComponents.DotNetBar.ButtonX buttonItemFilePrint;
    private DevComponents.DotNetBar.ButtonX buttonItemPrintPreview;
    private DevComponents.DotNetBar.ButtonX buttonItemFileNewWidescreen;
    private DevComponents.DotNetBar.ButtonX buttonItemFileNewWidescreenExtended;
    private DevComponents.DotNetBar.PanelEx panelEx2;
    private DevComponents.DotNetBar.LabelX labelX1;
    private DevComponents.DotNetBar.ButtonX buttonItemViewReleaseNotes;
    private DevComponents.DotNetBar.RibbonBar ribbonBar24;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxTextItem;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem7;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxItemSpeechText;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem8;
    private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel6;
    private DevComponents.DotNetBar.PanelEx panelEx3;
    private DevComponents.DotNetBar.ButtonX buttonItemImportFromExcel;
    private DevComponents.DotNetBar.LabelX labelX3;
    private DevComponents.DotNetBar.SuperTabItem superTabItemImport;
    private DevComponents.DotNetBar.SuperTabControlPanel superTabControlPanel5;
    private DevComponents.DotNetBar.PanelEx panelEx4;
    private DevComponents.DotNetBar.ButtonX buttonItemExportToPDF;
    private DevComponents.DotNetBar.ButtonX buttonItemExportToExcel;
    private DevComponents.DotNetBar.LabelX labelX4;
    private DevComponents.DotNetBar.SuperTabItem superTabItemExport;
    private DevComponents.DotNetBar.PanelEx panelEx6;
    private DevComponents.DotNetBar.LabelX labelX6;
    private DevComponents.DotNetBar.PanelEx panelEx5;
    private DevComponents.DotNetBar.LabelX labelX5;
    /// <summary>
    /// The buttonItemEffect fields (blur, mosaic, twist, spotlight, water, none, with tile,
    /// checkerboard and puzzle declared further down) are a different set from the
    /// buttonItemStaticEffect and buttonItemVideoEffect fields. Code that looks an effect up by
    /// button has to check the right set.
    /// </summary>
    private DevComponents.DotNetBar.GalleryContainer galleryContainer1;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectBlur;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectMosaic;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectTwist;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectSpotlight;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectWater;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectNone;
    private DevComponents.DotNetBar.ItemContainer itemContainer1;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectStart;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectStop;
    private DevComponents.DotNetBar.ButtonItem buttonItem13;
    private DevComponents.DotNetBar.ButtonX buttonItemExportToHTML;
    private DevComponents.DotNetBar.RibbonBar ribbonBar25;
    private DevComponents.DotNetBar.GalleryContainer galleryContainer2;
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoEffectNone;
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoEffectMosaic;
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoEffectBlur;
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoEffectPosterize;
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoEffectFadeIn;
    private DevComponents.DotNetBar.ButtonItem buttonItemFontShadow;
    private DevComponents.DotNetBar.RibbonBar ribbonBar26;
    private DevComponents.DotNetBar.ButtonItem buttonItemDeleteShape;
    private DevComponents.DotNetBar.PanelEx panelEx7;
    private DevComponents.DotNetBar.RibbonBar ribbonBarChangeLayout;
    private DevComponents.DotNetBar.GalleryContainer galleryContainerChangeLayout;
    private DevComponents.DotNetBar.LabelItem labelItem8;
    private DevComponents.DotNetBar.RibbonBar ribbonBarJudgement;
    private DevComponents.DotNetBar.ItemContainer itemContainer21;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemJudgeManual;
    private DevComponents.DotNetBar.RibbonBar ribbonBarCountdown;
    private DevComponents.DotNetBar.ItemContainer itemContainer2;
    private DevComponents.DotNetBar.LabelItem labelItem10;
    /// <summary>
    /// The countdown and judging choices each come as a pair of CheckBoxItems, automatic and
    /// manual. CheckedChanged is raised when Checked is set from code as well as on a click, so
    /// filling these boxes from a slide needs _isLoadingUI set first, or the handler would write
    /// the value back as an edit.
    /// </summary>
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemCountdownAutomatic;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemCountdownManual;
    private DevComponents.DotNetBar.LabelItem labelItem11;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemJudgeAutomatically;
    private DevComponents.DotNetBar.ButtonItem buttonItem10;
    /// <summary>
    /// When applied with Image.RotateFlip, which turns clockwise, a left turn of 90 degrees is
    /// Rotate270FlipNone and a right turn is Rotate90FlipNone. A vertical flip is RotateNoneFlipY
    /// and a horizontal flip is RotateNoneFlipX.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemRotateRight90;
    private DevComponents.DotNetBar.ButtonItem buttonItemRotateLeft90;
    private DevComponents.DotNetBar.ButtonItem buttonItemFlipVertical;
    private DevComponents.DotNetBar.ButtonItem buttonItemFlipHorizontal;
    private DevComponents.DotNetBar.RibbonBar ribbonBar30;
    private DevComponents.Editors.IntegerInput integerInputSoundIntroPause;
    private DevComponents.DotNetBar.ItemContainer itemContainer3;
    private DevComponents.DotNetBar.LabelItem labelItem15;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem6;
    private DevComponents.DotNetBar.ItemContainer itemContainer4;
    /// <summary>
    /// Each position slider has a LabelItem that shows its value as text:
    /// labelItemSoundStartPosition goes with sliderItemSoundStartPosition, and the end position
    /// pair works the same way. Setting Value from code does not change the label by itself.
    /// </summary>
    private DevComponents.DotNetBar.SliderItem sliderItemSoundStartPosition;
    private DevComponents.DotNetBar.LabelItem labelItemSoundStartPosition;
    private DevComponents.DotNetBar.ItemContainer itemContainer13;
    private DevComponents.DotNetBar.SliderItem sliderItemSoundEndPosition;
    private DevComponents.DotNetBar.LabelItem labelItemSoundEndPosition;
    private DevComponents.DotNetBar.ItemContainer itemContainer20;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemViewPropertyGrid;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemViewThumbnails;
    private DevComponents.DotNetBar.Bar statusBar;
    /// <summary>
    /// Despite the toolStrip prefix, this field and toolStripProgressBar are DotNetBar LabelItem
    /// and ProgressBarItem, not ToolStripStatusLabel or ToolStripProgressBar, so they expose
    /// DotNetBar members such as Text and Value rather than ToolStrip ones.
    /// </summary>
    private DevComponents.DotNetBar.LabelItem toolStripStatusLabel;
    private DevComponents.DotNetBar.ProgressBarItem toolStripProgressBar;
    private DevComponents.DotNetBar.LabelItem labelItemFill;
    /// <summary>
    /// Shows the page number while printing or previewing.
    /// </summary>
    private DevComponents.DotNetBar.LabelItem currentPageLabel;
    /// <summary>
    /// splitContainer1, splitContainer2 and splitContainer3 divide the main area between the editor
    /// and its side panes. Setting SplitterDistance to a value that leaves a panel below its
    /// minimum size throws, so saved splitter positions have to fit the current window size.
    /// </summary>
    private System.Windows.Forms.SplitContainer splitContainer2;
    /// <summary>
    /// Slide thumbnails. Refreshes of this panel are delayed by _thumbnailsDebounceTimer.
    /// </summary>
    private ThumbNailControl thumbNailPanel1;
    private System.Windows.Forms.SplitContainer splitContainer3;
    /// <summary>
    /// Grid view of the slides. Its selection events are guarded by _inGridRowSelectionChanged.
    /// </summary>
    private SlideGridControl slideGridControl1;
    private SlideEditorControl slideEditorControl;
    /// <summary>
    /// Properties of the current selection. Refreshes are delayed by _propertyGridDebounceTimer.
    /// </summary>
    private CustomPropertyGrid customPropertyGrid1;
    private DevComponents.DotNetBar.ButtonItem buttonItemBackgrounds;
    private DevComponents.DotNetBar.ButtonItem buttonItem1;
    private DevComponents.DotNetBar.ButtonItem buttonItem2;
    private DevComponents.DotNetBar.ButtonItem buttonItem3;
    private DevComponents.DotNetBar.ButtonItem buttonItem4;
    private DevComponents.DotNetBar.PanelEx panelEx8;
    private DevComponents.DotNetBar.ItemPanel itemPanelExamples;
    private DevComponents.DotNetBar.LabelX labelX9;
    private DevComponents.DotNetBar.RibbonBar ribbonBarAdvanced;
    private DevComponents.DotNetBar.ButtonItem buttonItemDelayedAnswering;
    private System.Windows.Forms.SplitContainer splitContainer1;
    /// <summary>
    /// Notes for the current slide; it is shown or hidden by checkBoxItemViewNotes.
    /// </summary>
    private System.Windows.Forms.TextBox textBoxNotes;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemViewNotes;
    private DevComponents.DotNetBar.ItemContainer itemContainer22;
    private DevComponents.DotNetBar.ButtonItem buttonItemResponseLimit;
    /// <summary>
    /// In a DotNetBar ContextMenuBar each popup menu is a top-level ButtonItem whose SubItems are
    /// the commands. Nine ButtonItem fields in this class carry the contextMenu prefix: sound,
    /// speech, picture, background, question, answer, video, thumbnails and shape.
    /// </summary>
    private DevComponents.DotNetBar.ContextMenuBar contextMenuBar1;
    private DevComponents.DotNetBar.ButtonItem contextMenuSound;
    private DevComponents.DotNetBar.ButtonItem contextMenuSpeech;
    private DevComponents.DotNetBar.ItemContainer itemContainer28;
    private DevComponents.DotNetBar.ButtonItem buttonItemDemographicGroup;
    private DevComponents.DotNetBar.ButtonItem buttonItemWagerSettings;
    private DevComponents.DotNetBar.ButtonItem buttonItemEndOfRoundSettings;
    private DevComponents.DotNetBar.ButtonItem buttonItemTextTransparency;
    private DevComponents.DotNetBar.SliderItem sliderItemTextTransparency;
    private DevComponents.DotNetBar.ButtonX buttonItemOpenExcelTemplate;
    private DevComponents.DotNetBar.RibbonBar ribbonBarTestOptions;
    private DevComponents.DotNetBar.ItemContainer itemContainer29;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemQuickStart;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemSimulate;
    private DevComponents.DotNetBar.ButtonItem buttonItem5;
    private DevComponents.DotNetBar.ButtonItem buttonItemFullScreenExclusive;
    private DevComponents.DotNetBar.ButtonItem buttonItemFullscreenWindowed;
    private DevComponents.DotNetBar.ButtonItem buttonItemWindowed;
    private DevComponents.DotNetBar.ButtonItem buttonItemTestCurrentSlide;
    private DevComponents.DotNetBar.SliderItem sliderItemBackgroundTransparency;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectTile;
    private DevComponents.DotNetBar.SuperTooltip superTooltip1;
    private DevComponents.DotNetBar.RibbonBar ribbonBarCategory;
    private DevComponents.DotNetBar.ButtonItem buttonItemApplyCategory;
    private DevComponents.DotNetBar.ButtonItem contextMenuPicture;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPictureCopy;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPicturePaste;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPictureSelect;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPictureSelectVideo;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPictureSetCorrect;
    private DevComponents.DotNetBar.ButtonItem contextMenuBackground;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuBackgroundCopy;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuBackgroundPaste;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuBackgroundSelect;
    private DevComponents.DotNetBar.ButtonItem contextMenuQuestion;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuQuestionCopy;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuQuestionPaste;
    private DevComponents.DotNetBar.ButtonItem contextMenuAnswer;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAnswerCopy;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAnswerPaste;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAnswerSetCorrect;
    private DevComponents.DotNetBar.ButtonItem contextMenuVideo;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuVideoSelect;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuVideoPlay;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuVideoStop;
    /// <summary>
    /// These context-menu audio commands repeat the ribbon's buttonItemAudioSelect,
    /// buttonItemPlayAudio, buttonItemStopAudio and buttonItemAudioDelete. They are separate item
    /// objects, so enabling, disabling or checking one leaves its twin unchanged.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAudioSelect;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAudioPlay;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAudioStop;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAudioDelete;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSpeechPlay;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSpeechStop;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSpeechDelete;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuBackgroundClear;
    private DevComponents.DotNetBar.ButtonItem contextMenuThumbnails;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSlideCopy;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSlidePaste;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSlideCut;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSlideDelete;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSlideSelectAll;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuSlideSelectQuestions;
    /// <summary>
    /// buttonItemQuickViewGraphical and buttonItemQuickViewTable repeat buttonItemViewGraphical and
    /// buttonItemViewTable. As separate items their Checked states do not follow each other, so
    /// switching views from one place leaves the other pair showing the old state unless it is set
    /// as well.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemQuickViewGraphical;
    private DevComponents.DotNetBar.ButtonItem buttonItemQuickViewTable;
    private DevComponents.DotNetBar.ButtonItem buttonItem6;
    private DevComponents.DotNetBar.ButtonX buttonLicenseMove;
    private DevComponents.DotNetBar.ButtonX buttonLicenseActivate;
    private DevComponents.DotNetBar.LabelX labelX8;
    private DevComponents.DotNetBar.ButtonX buttonCopyLicenseInfo;
    private DevComponents.DotNetBar.LabelX labelLicenseStatus;
    private DevComponents.DotNetBar.LabelX labelX10;
    private DevComponents.DotNetBar.ButtonX buttonItemFacebook;
    private DevComponents.DotNetBar.ButtonX buttonItemGetLicenseKey;
    private DevComponents.DotNetBar.ButtonX buttonItemForum;
    private DevComponents.DotNetBar.ButtonX buttonItemHomePage;
    private DevComponents.DotNetBar.LabelX labelX7;
    private DevComponents.DotNetBar.ButtonX buttonItemViewSystemInfo;
    private DevComponents.DotNetBar.ButtonX buttonItemAbout;
    private DevComponents.DotNetBar.ItemContainer itemContainer30;
    private DevComponents.DotNetBar.ItemContainer itemContainer9;
    private DevComponents.DotNetBar.LabelItem labelItem2;
    private DevComponents.DotNetBar.ButtonItem buttonItemAlignLeft;
    private DevComponents.DotNetBar.ButtonItem buttonItemAlignRight;
    private DevComponents.DotNetBar.ButtonItem buttonItemAlignTop;
    private DevComponents.DotNetBar.ButtonItem buttonItemAlignBottom;
    private DevComponents.DotNetBar.ItemContainer itemContainer10;
    private DevComponents.DotNetBar.LabelItem labelItem3;
    private DevComponents.DotNetBar.ButtonItem buttonItemMakeSameWidth;
    private DevComponents.DotNetBar.ButtonItem buttonItemMakeSameHeight;
    private DevComponents.DotNetBar.ButtonItem buttonItemMakeSameWidthAndHeight;
    private DevComponents.DotNetBar.ButtonItem buttonItemGrowObject;
    private DevComponents.DotNetBar.ButtonItem buttonItemShrinkObject;
    private DevComponents.DotNetBar.ButtonItem buttonItemOrder;
    private DevComponents.DotNetBar.ButtonItem buttonItemBringToFront;
    private DevComponents.DotNetBar.ButtonItem buttonItemSendToBack;
    private DevComponents.DotNetBar.ButtonItem buttonItemBringForward;
    private DevComponents.DotNetBar.ButtonItem buttonItemSendBackward;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectCheckerboard;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPicturePreviewEffect;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuPictureStopPreviewEffect;
    private DevComponents.DotNetBar.ButtonItem buttonItemUploadDiagnostics;
    private DevComponents.DotNetBar.ButtonItem buttonItemToolsOptions;
    private DevComponents.DotNetBar.ButtonItem contextMenuShape;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuShapeDelete;
    private DevComponents.DotNetBar.RibbonBar ribbonBarVideoOptions;
    private DevComponents.DotNetBar.ItemContainer itemContainer31;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemVideoLoop;
    private DevComponents.Editors.IntegerInput integerInputPenaltyWrongAnswerAtEnd;
    private DevComponents.DotNetBar.ItemContainer itemContainer33;
    private DevComponents.DotNetBar.LabelItem labelItem1;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem9;
    private DevComponents.DotNetBar.ItemContainer itemContainer32;
    private DevComponents.DotNetBar.LabelItem labelItem16;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuShapeCopy;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffects;
    /// <summary>
    /// Fifteen buttonItemStaticEffect fields, counting the None button declared apart from the
    /// rest, make up this set: black and white, sepia, relief, outline, pencil sketch, oil
    /// painting, glow, invert colors, auto level, frosted glass, soften portrait, edge detect,
    /// emboss, sharpen and none.
    /// </summary>
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectBlackAndWhite;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectSepia;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectRelief;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectOutline;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectPencilSketch;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectOilPainting;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectGlow;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectInvertColors;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectAutoLevel;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectFrostedGlass;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectSoftenPortrait;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectEdgeDetect;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectEmboss;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectSharpen;
    private DevComponents.DotNetBar.CheckBoxItem checkBoxItemVideoSilent;
    private DevComponents.DotNetBar.ButtonItem buttonItemStaticEffectNone;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuVideoSelectPicture;
    private DevComponents.DotNetBar.ButtonItem buttonItemVideoSelectPicture;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuBackgroundSelectAnswers;
    private DevComponents.DotNetBar.ButtonItem buttonItemContextMenuAnswerSelectAllAnswers;
    private DevComponents.DotNetBar.RibbonBar ribbonBar5;
    /// <summary>
    /// The video intro pause, the video start and end sliders and their labels mirror the sound
    /// ones: integerInputSoundIntroPause, sliderItemSoundStartPosition with
    /// labelItemSoundStartPosition, and the matching end pair. A change to how one set is read or
    /// filled is likely needed in the other as well.
    /// </summary>
    private DevComponents.Editors.IntegerInput integerInputVideoIntroPause;
    private DevComponents.DotNetBar.ItemContainer itemContainer34;
    private DevComponents.DotNetBar.LabelItem labelItem12;
    private DevComponents.DotNetBar.ControlContainerItem controlContainerItem10;
    private DevComponents.DotNetBar.ItemContainer itemContainer35;
    private DevComponents.DotNetBar.SliderItem sliderItemVideoStartPosition;
    private DevComponents.DotNetBar.LabelItem labelItemVideoStartPosition;
    private DevComponents.DotNetBar.ItemContainer itemContainer36;
    private DevComponents.DotNetBar.SliderItem sliderItemVideoEndPosition;
    private DevComponents.DotNetBar.LabelItem labelItemVideoEndPosition;
    private DevComponents.DotNetBar.SliderItem sliderItemVideoVolume;
    private DevComponents.DotNetBar.ItemContainer itemContainer37;
    private DevComponents.DotNetBar.SliderItem sliderItemVideoSpeed;
    private DevComponents.DotNetBar.ButtonItem buttonItemEffectPuzzle;
    private DevComponents.DotNetBar.ButtonItem buttonChangeCase;
    private DevComponents.DotNetBar.RibbonBar ribbonBarEditing;
    private DevComponents.DotNetBar.ItemContainer itemContainer38;
    private DevComponents.DotNetBar.ButtonItem buttonFind;
    private DevComponents.DotNetBar.ButtonItem buttonItem7;
    private DevComponents.DotNetBar.ButtonItem buttonItem8;
    private DevComponents.DotNetBar.ButtonItem buttonItem12;
    private DevComponents.DotNetBar.ButtonItem buttonItem18;
    private DevComponents.DotNetBar.ButtonItem buttonItem19;
    private DevComponents.DotNetBar.ButtonItem buttonItem20;
    private DevComponents.DotNetBar.ButtonItem buttonItem21;
    private DevComponents.DotNetBar.ButtonItem buttonItem22;

    // Global/static members
    private static MainForm _instance;

    /// <summary>
    /// Current page counter while printing, advanced page by page by the PrintDocument; it has to
    /// be reset before each print or preview run, or the next run starts partway through.
    /// </summary>
    private int _nCurrentPage;
    /// <summary>
    /// Keeps the recently opened files that fill itemPanelRecentFiles.
    /// </summary>
    internal RecentlyOpened _recentlyOpenedMgr;

    // Web tab members
    private NavigatingBrowser _browser;
    /// <summary>
    /// One player shared across the form, so playing new media goes through this instance instead
    /// of running a second stream at once.
    /// </summary>
    private VisioForge.Controls.WinForms.MediaPlayer _mediaPlayer;
    /// <summary>
    /// When set, errors raised by the media player are gathered instead of being reported one at a
    /// time.
    /// </summary>
    private bool _collectMediaPlayerErrors;

    /// <summary>
    /// Tray icon for balloon messages; it must be hidden or disposed when the form closes, or the
    /// icon can stay in the tray after exit.
    /// </summary>
    private System.Windows.Forms.NotifyIcon _notifier;

    /// <summary>
    /// Timer that checks memory use from time to time.
    /// </summary>
    private System.Windows.Forms.Timer _memoryCheckTimer;
    /// <summary>
    /// Stops the low-memory warning from being shown again on every tick once it has appeared.
    /// </summary>
    private bool _memoryCheckMessageShown;

    // File to open at startup
    private string _startupFile;

    /// <summary>
    /// Helper for the ribbon state kept together with this form.
    /// </summary>
    private IQ.Helpers.RibbonHelper _ribbonHelper;

    // Debounce timer for properties grid
    private System.Windows.Forms.Timer _propertyGridDebounceTimer;
    /// <summary>
    /// Last change event waiting for the debounce timer, so a burst of changes ends in a single
    /// grid refresh that uses the latest event.
    /// </summary>
    private System.ComponentModel.PropertyChangedEventArgs _propertyChangedEventArgs;

    // Debounce timer for thumbnail updates
    private System.Windows.Forms.Timer _thumbnailsDebounceTimer;
    /// <summary>
    /// A separate timer from _thumbnailsDebounceTimer, used to pick up edits waiting to be applied,
    /// such as the text box flagged by _textBoxTextItemDirty.
    /// </summary>
    private System.Windows.Forms.Timer _thumbnailsDirtyTimer;
    /// <summary>
    /// Set while textBoxTextItem holds typed text that has not yet been applied to the slide.
    /// </summary>
    private bool _textBoxTextItemDirty;

    /// <summary>
    /// Re-entrancy guards: changing the selection or ribbon values from code raises the same events
    /// again, and these flags stop the handlers from looping or writing values back to the slide.
    /// </summary>
    private bool _inGridRowSelectionChanged;
    /// <summary>
    /// Set while the sound tools (volume, pitch and speed sliders, loop, intro pause, positions)
    /// are filled from the selected item. It has to be cleared on every exit path, including an
    /// exception, or every later user change on those tools would be ignored.
    /// </summary>
    private bool _inUpdateSoundRibbonTools;
    /// <summary>
    /// This is the video counterpart of _inUpdateSoundRibbonTools. Because the flags are separate,
    /// filling one set of tools does not block the handlers of the other set.
    /// </summary>
    private bool _inUpdateVideoRibbonTools;
    private QXC.LV _lv;
    /// <summary>
    /// True while controls are being filled from the document, so change handlers must not treat
    /// those updates as edits by the user.
    /// </summary>
    private bool _isLoadingUI;

    // Dangling files finder dialog
    private IQ.Dialogs.DanglingMediaForm _danglingMediaForm;

    /// <summary>
    /// Guards the stop handler against being entered again while it is still running.
    /// </summary>
    private bool _inOnStop;

    /// <summary>
    /// Clears the status bar text after a delay.
    /// </summary>
    private System.Windows.Forms.Timer _statusBarTimer;

    // Find dialog instance
    private IQ.Dialogs.FindForm _findForm;
}
