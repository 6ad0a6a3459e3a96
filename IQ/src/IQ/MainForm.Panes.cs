using DevComponents.DotNetBar;
using DevComponents.Editors;
using IQ.Dialogs;
using IQLib;
using IQ.Properties;
using SlideEditor;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace IQ
{
    public partial class MainForm : RibbonForm, IProgressNotify
    {
#if false // repeats of the fields in MainForm.cs and of Editor in MainForm.ContextMenu.cs (README: left out)
        private ButtonItem buttonItemQuizSetup;
        private ButtonItem buttonItemToolsAnalyzer;
        private ButtonItem buttonItemToolsBuzzerTest;
        private ButtonItem buttonItemToolsKeypadProgrammer;
        private ButtonItem buttonItemToolsVirtualKeypad;
        private ButtonItem buttonItemShuffle;
        private ButtonItem buttonItemBanners;
        private ButtonItem buttonItemEveryoneAnswers;
        private ButtonItem buttonItemLockOut;
        private ButtonItem buttonItemQuestionTypeNormal;
        private ButtonItem buttonItemQuestionTypeBillboard;
        private ButtonItem buttonItemQuestionTypeEndOfRound;
        private ButtonItem buttonItemQuestionTypeTestQuestion;
        private ButtonItem buttonItemQuestionTypeDemographic;
        private ButtonItem buttonItemQuestionTypeLastManStanding;
        private ButtonItem buttonItemQuestionTypeAudienceResponse;
        private ButtonItem buttonItemQuestionTypeWager;
        private IntegerInput integerInputAnswerTime;
        private IntegerInput integerInputPointsAtStart;
        private IntegerInput integerInputPointsAtEnd;
        private IntegerInput integerInputPenaltyWrongAnswerAtStart;
        private IntegerInput integerInputPaneltyNoAnswer;
        /// <summary>
        /// True while the ribbon controls are being filled from the slide, so
        /// SetValueFromIntegerInput ignores those changes.
        /// </summary>
        private bool _isLoadingUI;
        private RibbonTabItem ribbonTabItemSpeechTools;
        private ButtonItem buttonItemSpeechStart;
        private ButtonItem buttonItemSpeechEnd;
        private ButtonItem buttonItemDeleteSpeech;
        private CheckBoxItem checkBoxItemJudgeManual;
        private CheckBoxItem checkBoxItemCountdownAutomatic;
        private CheckBoxItem checkBoxItemCountdownManual;
        private CheckBoxItem checkBoxItemJudgeAutomatically;
        private ThumbNailControl thumbNailPanel1;
        private SlideEditorControl slideEditorControl;
        private ButtonItem buttonItemDelayedAnswering;
        private ButtonItem buttonItemResponseLimit;
        private ButtonItem buttonItemDemographicGroup;
        private ButtonItem buttonItemWagerSettings;
        private ButtonItem buttonItemEndOfRoundSettings;
        private ButtonItem buttonItemToolsOptions;
        private IntegerInput integerInputPenaltyWrongAnswerAtEnd;

        /// <summary>
        /// The slide editor behind the main pane. The command handlers mark it dirty after every
        /// change.
        /// </summary>
        public SlideEditorControl Editor
        {
            get
            {
                return this.slideEditorControl;
            }
        }
#endif

        public ThumbNailControl ThumbNails
        {
            get
            {
                return this.thumbNailPanel1;
            }
        }

        /// <summary>
        /// The table view of the slides. The shuffle handler updates it only when it is visible.
        /// </summary>
        public SlideGridControl Grid { get { return this.slideGridControl1; } }
    }
}
