/*
 * Binds the backstage (file menu) buttons of the main form to command objects and handles what
 * each command does, together with handlers for alignment, sizing, gradient fill, colour, video
 * and audio ribbon commands. BindBackstageCommands has to run before any backstage button does
 * anything: it attaches each command's Executed handler and assigns the command to its button.
 * Several commands share one handler, and the new-document buttons tell theirs apart only by their
 * CommandParameter string. The handlers act through shared form state: Editor and
 * slideEditorControl for the open document, thumbNailPanel1 for selected slides, _lv for
 * licensing, and the _collectMediaPlayerErrors flag with the _mediaPlayerErrors list for video
 * previews. Most handlers catch every exception and pass it to Utils.ReportException, so a failing
 * command shows a report instead of ending the application.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using IQLib;
using IQ.Properties;
using Edanmo.OleStorage;
using LibQXC;
using System.Drawing.Printing;
using VisioForge.Controls.WinForms;
using Resources = IQ.Properties.Resources;

namespace IQ
{
    public partial class MainForm : IProgressNotify
    {
        /// <summary>
        /// Each pairing attaches the handler with += and then sets the button's Command, so calling
        /// this method a second time would attach every handler twice and each click would run its
        /// command twice.
        /// </summary>
        private void BindBackstageCommands()
        {
            // The three new-document commands all go to _commandFileNew_Executed; the
            // CommandParameter strings "4:3", "16:9" and "16:10" are what the switch there matches
            // to choose the page size, so they must stay in step with its case labels.
            _commandFileNew.Executed += new EventHandler(_commandFileNew_Executed);
            buttonItemFileNew.Command = _commandFileNew;
            buttonItemFileNew.CommandParameter = "4:3";

            _commandFileNewWidescreen.Executed += new EventHandler(_commandFileNew_Executed);
            buttonItemFileNewWidescreen.Command = _commandFileNewWidescreen;
            buttonItemFileNewWidescreen.CommandParameter = "16:9";

            _commandFileNewWidescreenExtended.Executed += new EventHandler(_commandFileNew_Executed);
            buttonItemFileNewWidescreenExtended.Command = _commandFileNewWidescreenExtended;
            buttonItemFileNewWidescreenExtended.CommandParameter = "16:10";

            _commandFileOpen.Executed += new EventHandler(_commandFileOpen_Executed);
            buttonItemFileOpen.Command = _commandFileOpen;

            _commandFileSave.Executed += new EventHandler(_commandFileSave_Executed);
            buttonItemFileSave.Command = _commandFileSave;

            _commandSave.Executed += new EventHandler(_commandSave_Executed);
            buttonItemQuickSave.Command = _commandSave;

            _commandFileSaveAs.Executed += new EventHandler(_commandFileSaveAs_Executed);
            buttonItemFileSaveAs.Command = _commandFileSaveAs;

            _commandFilePrint.Executed += new EventHandler(_commandFilePrint_Executed);
            buttonItemFilePrint.Command = _commandFilePrint;

            _commandFilePrintPreview.Executed += new EventHandler(_commandFilePrintPreview_Executed);
            buttonItemPrintPreview.Command = _commandFilePrintPreview;

            // The close command uses the exit handler, which closes the main form itself rather
            // than only the current document.
            _commandFileClose.Executed += new EventHandler(_commandFileExit_Executed);
            buttonItemFileClose.Command = _commandFileClose;

            _commandViewHelp.Executed += new EventHandler(_commandViewHelp_Executed);
            buttonItemViewHelp.Command = _commandViewHelp;

            _commandViewReleaseNotes.Executed += new EventHandler(_commandViewReleaseNotes_Executed);
            buttonItemViewReleaseNotes.Command = _commandViewReleaseNotes;

            _commandImportFromExcel.Executed += new EventHandler(_commandImportFromExcel_Executed);
            buttonItemImportFromExcel.Command = _commandImportFromExcel;

            _commandOpenExcelTemplate.Executed += new EventHandler(_commandOpenExcelTemplate_Executed);
            buttonItemOpenExcelTemplate.Command = _commandOpenExcelTemplate;

            _commandExportToExcel.Executed += new EventHandler(_commandExportToExcel_Executed);
            buttonItemExportToExcel.Command = _commandExportToExcel;

            _commandExportToPDF.Executed += new EventHandler(_commandExportToPDF_Executed);
            buttonItemExportToPDF.Command = _commandExportToPDF;

            _commandExportToHTML.Executed += new EventHandler(_commandExportToHTML_Executed);
            buttonItemExportToHTML.Command = _commandExportToHTML;

            _commandGetLicenseKey.Executed += new EventHandler(_commandGetLicenseKey_Executed);
            buttonItemGetLicenseKey.Command = _commandGetLicenseKey;

            _commandHomePage.Executed += new EventHandler(_commandHomePage_Executed);
            buttonItemHomePage.Command = _commandHomePage;

            _commandForum.Executed += new EventHandler(_commandForum_Executed);
            buttonItemForum.Command = _commandForum;

            _commandFacebook.Executed += new EventHandler(_commandFacebook_Executed);
            buttonItemFacebook.Command = _commandFacebook;

            _commandLicenseActivate.Executed += new EventHandler(_commandLicenseActivate_Executed);
            buttonLicenseActivate.Command = _commandLicenseActivate;

            // The move-license command is bound to the deactivate handler, which releases the
            // license on this machine after the user confirms.
            _commandLicenseMove.Executed += new EventHandler(_commandLicenseDeactivate_Executed);
            buttonLicenseMove.Command = _commandLicenseMove;

            _commandFileOptions.Executed += new EventHandler(_commandFileOptions_Executed);
            buttonItemFileOptions.Command = _commandFileOptions;

            _commandSystemInfo.Executed += new EventHandler(_commandSystemInfo_Executed);
            buttonItemViewSystemInfo.Command = _commandSystemInfo;

            _commandAbout.Executed += new EventHandler(_commandAbout_Executed);
            buttonItemAbout.Command = _commandAbout;
        }
        private void _commandAbout_Executed(object sender, EventArgs e)
        {
            // The about box is shown modally, so the main form waits until the user closes it.
            AboutBox ab = new AboutBox();

            ab.ShowDialog();
        }

        private void _commandSystemInfo_Executed(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor covers only the launch of dxdiag.exe; Process.Start returns once
                // the process has started, and a launch failure goes to the catch below.
                using (new WaitCursor())
                {
                    System.Diagnostics.Process.Start("dxdiag.exe");
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandFileOptions_Executed(object sender, EventArgs e)
        {
            try
            {
                // The current page size is captured before the dialog opens so the result can be
                // compared with it; the dialog also gets the store and the current expiration date
                // and license key.
                Size szCurrent = slideEditorControl.SourceDeviceRect.Size;
                PropertiesForm propertiesForm = new PropertiesForm(Editor.Store);
                propertiesForm.ExpirationDate = slideEditorControl.Store.MetaData.ExpirationDate;
                propertiesForm.LicenseKey = slideEditorControl.Store.MetaData.LicenseKey;

                if (propertiesForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Size szNew = propertiesForm.SizeFromResult();
                    // The editor is rebuilt only when the chosen size differs from the old one.
                    // The order is needed: set the new source rectangle, reset, recalculate
                    // layout, invalidate the control and its children, then Update to paint at
                    // once, and only then regenerate the thumbnails from the new layout.
                    if (szNew != szCurrent)
                    {
                        slideEditorControl.SourceDeviceRect = new Rectangle(0, 0, szNew.Width, szNew.Height);
                        slideEditorControl.Reset();
                        slideEditorControl.RecalcLayout();
                        slideEditorControl.Invalidate(true);
                        slideEditorControl.Update();
                        ResetThumbNails();
                    }
                    // On OK, the expiration date and license key are written back whether or not
                    // the size changed; on Cancel none of the metadata is touched.
                    slideEditorControl.Store.MetaData.ExpirationDate = propertiesForm.ExpirationDate;
                    slideEditorControl.Store.MetaData.LicenseKey = propertiesForm.LicenseKey;
                    // The creator key follows the license key: a non-empty key stamps the document
                    // with the ID returned by _lv.GetLicenseID(), and an empty key clears the
                    // creator key to String.Empty.
                    if (!String.IsNullOrEmpty(propertiesForm.LicenseKey))
                    {
                        slideEditorControl.Store.MetaData.CreatorKey = _lv.GetLicenseID();
                    }
                    else
                    {
                        slideEditorControl.Store.MetaData.CreatorKey = String.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
        private void _commandLicenseDeactivate_Executed(object sender, EventArgs e)
        {
            try
            {
                // Answering No ends the command with no change to the license or the UI.
                if (MessageBox.Show(LibQXC.Resources.DeactivateConfirmation, Resources.iQStudio, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    bool res = false;
                    // ReleaseLicense fills this string through ref; any non-empty text is shown to
                    // the user, even when the release itself returned false.
                    string out_possibilyRestoredLicKey = "";
                    using (new WaitCursor())
                    {
                        res = _lv.ReleaseLicense(ref out_possibilyRestoredLicKey);
                    }
                    if (out_possibilyRestoredLicKey.Length > 0)
                    {
                        MessageBox.Show(out_possibilyRestoredLicKey, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // The caption, status label and move button are refreshed only on a successful
                    // release; the move button is disabled because there is no longer a license to
                    // move.
                    if (res)
                    {
                        SetCaption();

                        labelLicenseStatus.Text = _lv.LicenseInfo(false, true);
                        buttonLicenseMove.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
        private void _commandLicenseActivate_Executed(object sender, EventArgs e)
        {
            try
            {
                // Whatever the dialog's result, the move button, the license status label and the
                // caption are refreshed from _lv afterwards; the button's enabled state is taken
                // from _lv.FK.
                ActivationDialog ad = new ActivationDialog(_lv, ActivationDialog.ActivationStyleEnum.Initial);
                ad.ShopURL = Utils.ShopPageUrl;
                ad.ShowDialog();
                buttonLicenseMove.Enabled = _lv.FK;
                labelLicenseStatus.Text = _lv.LicenseInfo(false, true);
                SetCaption();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandFacebook_Executed(object sender, EventArgs e)
        {
            try
            {
                // Process.Start is given a URL, which the shell opens with the default handler; a
                // failure to open it is reported. The forum and home page commands below work the
                // same way.
                System.Diagnostics.Process.Start(Utils.FacebookUrl);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandForum_Executed(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Utils.ForumUrl);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandHomePage_Executed(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Utils.HomePageUrl);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
        private void _commandExportToHTML_Executed(object sender, EventArgs e)
        {
            try
            {
                // The backstage is closed first, so it is closed even when only the Home-license
                // message is shown. A Home license blocks HTML export; any other license saves
                // through slideEditorControl with this form as owner.
                CloseBackstage();
                if (HomeLicense)
                {
                    MessageBox.Show(Resources.Home, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    slideEditorControl.SaveAsHtml(this);
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandGetLicenseKey_Executed(object sender, EventArgs e)
        {
            try
            {
                CloseBackstage();
                System.Diagnostics.Process.Start(Utils.ShopPageUrl);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandExportToPDF_Executed(object sender, EventArgs e)
        {
            try
            {
                // PDF export follows the same Home-license rule as HTML export but runs through
                // the shared Commands.SaveAsPdfCommand.
                CloseBackstage();
                if (HomeLicense)
                {
                    MessageBox.Show(Resources.Home, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    Commands.SaveAsPdfCommand.Execute();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandExportToExcel_Executed(object sender, EventArgs e)
        {
            try
            {
                CloseBackstage();
                // Running tasks are ended before the export, so the editor is not exported while
                // background work is still changing it.
                EndRunningTasks();
                Editor.Export(this);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandImportFromExcel_Executed(object sender, EventArgs e)
        {
            try
            {
                CloseBackstage();
                // The Excel import is delegated to the shared Commands.ImportCommand after the
                // backstage closes.
                Commands.ImportCommand.Execute();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandOpenExcelTemplate_Executed(object sender, EventArgs e)
        {
            try
            {
                using (new WaitCursor())
                {
                    // The template is looked for first in the install directory; if it is missing
                    // there, a path three levels above the startup folder is tried. That second
                    // path is not checked, so if it is also missing Process.Start throws and the
                    // error is reported.
                    string f = System.IO.Path.Combine(QXEnvironment.InstallDir, "quiztemplate.xlsx");
                    if (!System.IO.File.Exists(f))
                    {
                        f = Application.StartupPath + @"\..\..\..\Templates\quiztemplate.xlsx";
                    }
                    System.Diagnostics.Process.Start(f);
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandViewReleaseNotes_Executed(object sender, EventArgs e)
        {
            try
            {
                // Release notes are looked for next to the executing assembly first, then three
                // levels up in an Installer folder; the file is opened with whatever the shell
                // associates with .txt.
                string f = System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "ReleaseNotes.txt");
                if (!System.IO.File.Exists(f))
                {
                    f = System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location),
                        @"..\..\..\Installer\ReleaseNotes.txt");
                }
                System.Diagnostics.Process.Start(f);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
        private void _commandViewHelp_Executed(object sender, EventArgs e)
        {
            try
            {
                // The manual is looked for beside the assembly and then in a help folder three
                // levels up.
                string f = System.IO.Path.Combine(
                    System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"help\User Manual.pdf");
                if (!System.IO.File.Exists(f))
                {
                    f = System.IO.Path.Combine(
                        System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"..\..\..\help\User Manual.pdf");
                }
                System.Diagnostics.Process.Start(f);
            }
            catch
            {
                // Any failure to open the manual, a missing file or no PDF viewer alike, shows the
                // NoPDFForHelp message instead of an exception report.
                MessageBox.Show(Resources.NoPDFForHelp, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void _commandFileSaveAs_Executed(object sender, EventArgs e)
        {
            SaveAs();
        }

        private void _commandFileExit_Executed(object sender, EventArgs e)
        {
            this.Close();
        }

        private void _commandFilePrintPreview_Executed(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void _commandFilePrint_Executed(object sender, EventArgs e)
        {
            try
            {
                CloseBackstage();
                // When the grid is visible the grid prints itself; otherwise the form's
                // printDocument prints the slides.
                if (MainForm.Instance.Grid.Visible)
                {
                    MainForm.Instance.Grid.Print();
                }
                else
                {
                    printDocument.Print();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandFileSave_Executed(object sender, EventArgs e)
        {
            Save();
        }

        private void _commandFileOpen_Executed(object sender, EventArgs e)
        {
            FileOpen();
        }

        private void _commandFileNew_Executed(object sender, EventArgs e)
        {
            // Width and height start at 0 and stay there if the parameter is not a string, in
            // which case FileNew receives 0 by 0.
            int width = 0;
            int height = 0;
            ICommandSource cs = sender as ICommandSource;
            if (cs.CommandParameter is string)
            {
                string cmd = cs.CommandParameter as string;
                switch (cmd)
                {
                    // "16:9" gives 1365 by 768. "16:10" gives 1440 by 1440 * 10 / 16 = 900. Every
                    // other string, "4:3" included, falls to the default of 1330 by 1000.
                    case "16:9":
                        width = 1365;
                        height = 768;
                        break;
                    case "16:10":
                        width = 1440;
                        height = width * 10 / 16;
                        break;
                    default:
                        width = 1330;
                        height = 10 * 100;
                        break;
                }
            }
            FileNew(width, height);
        }

		private void _commandSliderSpeedTo_Executed(object sender, EventArgs e)
		{
            // While _inUpdateSoundRibbonTools is set, slider changes are ignored, so values
            // written to the slider during that time are not copied into the sound.
            if (_inUpdateSoundRibbonTools)
                return;
			try
			{
				// The slider value goes straight into the current question's sound; if the current
				// slide is not a Question or has no sound, the null dereference throws and the
				// catch reports it.
				SliderItem item = sender as SliderItem;
				Question q = Editor[Editor.CurrentSlide] as Question;
				q.Sound.TargetSpeedPercentage = item.Value;
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		private void _commandSliderSpeedFrom_Executed(object sender, EventArgs e)
		{
            if (_inUpdateSoundRibbonTools)
                return;
			try
			{
				// The same guard and lookup as the target speed handler, but this one sets the
				// starting SpeedPercentage.
				SliderItem item = sender as SliderItem;
				Question q = Editor[Editor.CurrentSlide] as Question;
				q.Sound.SpeedPercentage = item.Value;
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

        /// <summary>
        /// The sizing and alignment handlers below only forward to the matching Editor method; what
        /// they act on is decided by the editor, and any exception is reported.
        /// </summary>
        private void _commandMakeSameWidthAndHeight_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.MakeSameSize();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandMakeSameHeight_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.MakeSameHeight();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
        private void _commandMakeSameWidth_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.MakeSameWidth();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandAlignBottom_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.AlignBottom();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandAlignTop_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.AlignTop();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandAlignRight_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.AlignRight();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
        private void _commandAlignLeft_Executed(object sender, EventArgs e)
        {
            try
            {
                Editor.AlignLeft();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Each fill-type handler passes one GradientType to SetGradient; the solid-fill command
        /// uses GradientType.None.
        /// </summary>
        private void _commandFillTypeCenter_Executed(object sender, EventArgs e)
        {
            SetGradient(GradientFill.GradientType.Center);
        }

        private void _commandFillTypeBackwardDiagonal_Executed(object sender, EventArgs e)
        {
            SetGradient(GradientFill.GradientType.BackwardDiagonal);
        }

        private void _commandFillTypeForwardDiagonal_Executed(object sender, EventArgs e)
        {
            SetGradient(GradientFill.GradientType.ForwardDiagonal);
        }

        private void _commandFillTypeVertical_Executed(object sender, EventArgs e)
        {
            SetGradient(GradientFill.GradientType.Vertical);
        }

        private void _commandFillTypeHorizontal_Executed(object sender, EventArgs e)
        {
            SetGradient(GradientFill.GradientType.Horizontal);
        }

        private void _commandFillTypeSolid_Executed(object sender, EventArgs e)
        {
            SetGradient(GradientFill.GradientType.None);
        }

        /// <summary>
        /// Applies the gradient type to one of two targets. If items are selected on the slide, it
        /// applies to those that are QuestionText, Answer or Slide; with no selection, it applies
        /// to every slide selected in the thumbnail panel instead. The gradient tool on the ribbon
        /// is updated afterwards in both cases.
        /// </summary>
        private void SetGradient(GradientFill.GradientType gradientType)
        {
            try
            {
                List<SlideItem> selItems = Editor.SelectedItems;
                // A selection that holds none of the three types changes nothing and marks nothing
                // dirty, but still invalidates the selection and updates the ribbon tool.
                if (selItems.Count > 0)
                {
                    foreach (var item in selItems.OfType<QuestionText>())
                    {
                        item.GradientFill.Type = gradientType;
                        Editor.MarkDirty();
                    }
                    foreach (var item in selItems.OfType<Answer>())
                    {
                        item.GradientFill.Type = gradientType;
                        Editor.MarkDirty();
                    }
                    foreach (var item in selItems.OfType<Slide>())
                    {
                        item.GradientFill.Type = gradientType;
                        Editor.MarkDirty();
                    }
                    InvalidateSelected();
                }
                else
                {
                    using (new WaitCursor())
                    {
                        foreach (Slide s in thumbNailPanel1.SelectedSlides)
                        {
                            // For thumbnail-selected slides the background image is removed before
                            // the gradient type is set, so the slide no longer has a background
                            // image.
                            s.BackgroundImage = null;
                            s.GradientFill.Type = gradientType;
                            Editor.MarkDirty();
                        }
                    }
                    this.Refresh();
                }
                UpdateGradientFillTypeTool(gradientType);
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private System.Drawing.Color ColorFromPickerCommand(object sender)
        {
            // When the sender is not a ColorPickerDropDown, Color.Empty is returned and is then
            // applied as the colour.
            DevComponents.DotNetBar.ColorPickerDropDown cp = sender as DevComponents.DotNetBar.ColorPickerDropDown;
            System.Drawing.Color c = System.Drawing.Color.Empty;
            if (cp != null)
            {
                c = cp.SelectedColor;
            }
            return c;
        }
        private void _commandFillColor1_Executed(object sender, EventArgs e)
        {
            try
            {
                // Sets the first gradient colour on the selected answers and question texts, or on
                // the thumbnail-selected slides when nothing is selected. Unlike SetGradient, it
                // keeps slide background images and marks the editor dirty once, even when no
                // matching item was changed.
                System.Drawing.Color c = ColorFromPickerCommand(sender);
                List<SlideItem> selItems = Editor.SelectedItems;
                // Unlike SetGradient, selected Slide items are not coloured here.
                if (selItems.Count > 0)
                {
                    foreach (Answer item in selItems.OfType<Answer>())
                    {
                        item.GradientFill.Color1 = c;
                    }
                    foreach (QuestionText item in selItems.OfType<QuestionText>())
                    {
                        item.GradientFill.Color1 = c;
                    }
                    InvalidateSelected();
                    Editor.MarkDirty();
                }
                else
                {
                    using (new WaitCursor())
                    {
                        foreach (Slide s in thumbNailPanel1.SelectedSlides)
                        {
                            s.GradientFill.Color1 = c;
                        }
                    }
                    this.Refresh();
                    Editor.MarkDirty();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandFillColor2_Executed(object sender, EventArgs e)
        {
            try
            {
                // Same flow as the Color1 handler, but sets the second gradient colour.
                System.Drawing.Color c = ColorFromPickerCommand(sender);
                List<SlideItem> selItems = Editor.SelectedItems;
                if (selItems.Count > 0)
                {
                    foreach (Answer item in selItems.OfType<Answer>())
                    {
                        item.GradientFill.Color2 = c;
                    }
                    foreach (QuestionText item in selItems.OfType<QuestionText>())
                    {
                        item.GradientFill.Color2 = c;
                    }
                    InvalidateSelected();
                    Editor.MarkDirty();
                }
                else
                {
                    using (new WaitCursor())
                    {
                        foreach (Slide s in thumbNailPanel1.SelectedSlides)
                        {
                            s.GradientFill.Color2 = c;
                        }
                    }
                    this.Refresh();
                    Editor.MarkDirty();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandSelectVideo_Executed(object sender, EventArgs e)
        {
            try
            {
                // Running tasks are ended first; the command works only on a Question slide and
                // returns without a message on any other slide.
                EndRunningTasks();

                Question q = Editor[Editor.CurrentSlide] as Question;
                if (q == null)
                    return;

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = IQLib.FileTypes.VideoFileFilter;
                // The dialog starts in the folder saved for image browsing, and the folder of the
                // chosen video is saved back to that same setting.
                dialog.InitialDirectory = Properties.Settings.Default.BrowseImageDir;
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Properties.Settings.Default.BrowseImageDir = System.IO.Path.GetDirectoryName(dialog.FileName);
                    Properties.Settings.Default.Save();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                    System.IO.FileInfo fi = new System.IO.FileInfo(dialog.FileName);
                    string ext = fi.Extension.ToLower();

                    // The selected item may be a Picture or a VideoItem, and its bounds are kept
                    // for the video; if it is neither, all four values stay 0.
                    Picture p = Editor.SelectedItem as Picture;
                    VideoItem item = Editor.SelectedItem as VideoItem;

                    int top = 0;
                    int left = 0;
                    int width = 0;
                    int height = 0;

                    if (p != null)
                    {
                        top = p.Top;
                        left = p.Left;
                        width = p.Width;
                        height = p.Height;
                    }
                    else if (item != null)
                    {
                        top = item.Top;
                        left = item.Left;
                        width = item.Width;
                        height = item.Height;
                    }
                    // If the selection is not already a video, the selection is cleared, the
                    // picture is removed from the question, and a new VideoItem takes its place
                    // with the kept bounds, given as top, left, width, height.
                    if (item == null)
                    {
                        Editor.ResetSelection();
                        q.removeItem(p);
                        item = new VideoItem(q, top, left, width, height);
                        q.addItem(item);
                    }
                    item.VideoPath = dialog.FileName;
                    item.MediaPlayerSource = VideoItem.SourceEnum.MediaPlayer;
                    item.MediaPlayer = MediaPlayer;
                    long fileSize = fi.Length;
                    // The threshold setting is in megabytes and is turned into bytes: a setting of
                    // 50 gives 50 * 1024 * 1024 = 52,428,800. Above it the user is asked; Yes
                    // links the file and any other answer embeds it. Files at or below it are
                    // always embedded.
                    if (fileSize > Properties.Settings.Default.LinkVideoThresholdMb * 1024 * 1024)
                    {
                        LinkVideoDialog ld = new LinkVideoDialog();
                        if (ld.ShowDialog() == DialogResult.Yes)
                        {
                            item.StorageType = VideoItem.VideoStorageType.Linked;
                        }
                        else
                        {
                            item.StorageType = VideoItem.VideoStorageType.Embedded;
                        }
                    }
                    else
                    {
                        item.StorageType = VideoItem.VideoStorageType.Embedded;
                    }
                    if (item.StorageType == VideoItem.VideoStorageType.Embedded)
                    {
                        // An embedded video is read into memory in full as VideoData, and
                        // TempDirFile is cleared.
                        System.IO.FileStream inputStream = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        System.IO.BinaryReader sr = new System.IO.BinaryReader(inputStream);
                        item.VideoData = sr.ReadBytes((int)fileSize);
                        item.TempDirFile = null;
                        sr.Close();
                        inputStream.Close();
                    }
                    bool collectEventsUntilCatch = true;
                    try
                    {
                        // Error collection is switched on and the list cleared just before the
                        // preview. In the finally block the flag is read back before being
                        // switched off, so the errors are acted on only if the list is non-empty
                        // and the flag was still set when the preview returned.
                        _collectMediaPlayerErrors = true;
                        _mediaPlayerErrors.Clear();
                        using (new WaitCursor())
                        {
                            item.Image = q.Video.GetPreviewAndConfigureItem(dialog.FileName, 2000);
                        }
                    }
                    finally
                    {
                        collectEventsUntilCatch = _collectMediaPlayerErrors;
                        _collectMediaPlayerErrors = false;
                    }
                    if (_mediaPlayerErrors.Count > 0)
                    {
                        if (collectEventsUntilCatch)
                        {
                            // On preview errors the image is dropped, the messages are joined one
                            // per line and reported under VideoPreviewFailed, and the item is
                            // replaced by a fresh VideoItem with the same bounds, which drops the
                            // chosen path and data.
                            item.Image = null;
                            string errors = String.Empty;
                            foreach (string err in _mediaPlayerErrors)
                            {
                                if (errors.Length > 0)
                                    errors += Environment.NewLine;
                                errors += err;
                                    
                            }
                            Utils.ReportException(new Exception(errors), Resources.VideoPreviewFailed);
                            q.removeItem(item);
                            item = new VideoItem(q, top, left, width, height);
                            q.addItem(item);
                        }
                    }
                    // Whichever item remains, configured or replaced, is force-selected, and the
                    // video ribbon tools and property display are updated from it.
                    Editor.ForceSelection(item);
                    UpdateVideoRibbonTools(item);
                    OnAfterPropChanged(item);
                    InvalidateSelected();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void _commandPlayVideo_Executed(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                Question q = Editor[Editor.CurrentSlide] as Question;

                // Nothing happens if the video is already playing.
                if (q.Video.IsPlaying())
                    return;

                // Play needs a specified storage type, and embedded storage also needs a
                // BinaryProxy; otherwise a status message is shown and nothing is played.
                if (q.Video.StorageType == VideoItem.VideoStorageType.NotSpecified ||
                    (q.Video.StorageType == VideoItem.VideoStorageType.Embedded && q.Video.BinaryProxy == null))
                {
                    ShowStatusText(Resources.StatusBarSelectValidVideo, 5000);
                    return;
                }
                // A video marked as dangling is not played; the user gets the DanglingVideo
                // message.
                if (q.Video.Dangling)
                {
                        MessageBox.Show(Resources.DanglingVideo, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                }
                // The player is positioned over the video item before it is shown and brought to
                // the front, so it covers the item's area in the editor.
                RepositionMediaPlayer(q);

                MediaPlayer.Visible = true;
                MediaPlayer.BringToFront();
                MediaPlayer.BackColor = Color.Transparent;
                // Holding Shift when the command runs turns on the player's debug mode and writes
                // its output to a VisioForge folder under the log folder, creating it if needed;
                // otherwise debug output is turned off.
                if (Control.ModifierKeys == Keys.Shift)
                {
                    Directory.CreateDirectory(Path.Combine(QXEnvironment.LogFolder, "VisioForge"));
                    _mediaPlayer.Debug_Dir = QXEnvironment.LogFolder + @"\VisioForge\";
                    _mediaPlayer.Debug_Mode = true;
                }
                else
                {
                    _mediaPlayer.Debug_Dir = null;
                    _mediaPlayer.Debug_Mode = false;

                }
                q.Video.Play();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Scales the video item's size from source coordinates to view pixels. Each factor is
        /// source size divided by view size: a 1365-wide source in a 910-pixel view gives 1.5, so a
        /// 300-wide video becomes 200 pixels. The position comes from GetScaledItemRect, while
        /// width and height are computed from these factors.
        /// </summary>
        private void RepositionMediaPlayer(Question q)
        {
            float xFactor;
            float yFactor;
            System.Drawing.Rectangle r;
            Rectangle src = slideEditorControl.SourceDeviceRect;
            xFactor = (float)src.Width / (float)slideEditorControl.ViewRect.Width;
            yFactor = (float)src.Height / (float)slideEditorControl.ViewRect.Height;
            r = slideEditorControl.GetScaledItemRect(q.Video);
            MediaPlayer.SetBounds(r.X, r.Y, (int)((float)q.Video.Width / xFactor), (int)((float)q.Video.Height / yFactor));
        }

        private void _commandStopVideo_Executed(object sender, EventArgs e)
        {
            StopVideo();
        }

        private void _commandRemoveAudio_Executed(object sender, EventArgs e)
        {
            try
            {
                Question q = Editor[Editor.CurrentSlide] as Question;

                // Nothing happens when the question has no sound. Otherwise the sound is stopped,
                // disposed and removed, and the document is marked dirty.
                if (q.Sound != null)
                {
                    q.Sound.Stop();
                    q.Sound.Dispose();
                    q.removeSound();
                    Editor.MarkDirty();
                    // After removal the selection is cleared and the editor refreshed, the
                    // property display is updated with no item, and the audio tools tab is hidden
                    // before returning to the home ribbon tab.
                    Editor.ResetSelection();
                    Editor.Refresh();
                    OnAfterPropChanged(null);
                    ribbonTabItemAudioTools.Visible = false;
                    RibbonGoHome();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }
    }
}
