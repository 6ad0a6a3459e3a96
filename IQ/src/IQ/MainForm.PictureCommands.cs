/*
 * Binds the form's ribbon buttons to command objects and handles edits to the items selected on
 * the current slide: text items, shapes and pictures. BindRibbonCommands is the entry point. Each
 * Bind method attaches an Executed handler to a command and assigns that command to one or more
 * ribbon items, and where several buttons share one command, CommandParameter tells them apart.
 * Most handlers filter Editor.SelectedItems by type, change the matching items, call
 * Editor.MarkDirty and then repaint through InvalidateSelected or a delayed refresh. Fields shared
 * between handlers carry state across events: _textBoxTextItemDirty, _categoriesDirty,
 * _isLoadingUI, and the Enabled flags of the effect start and stop commands.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Ribbon;
using IQ.Controls;
using IQ.Dialogs;
using IQLib;
using IQLib.BaseConcepts;
using IQLib.Interfaces;
using IQPlugins;
using IQ.Commands;
using IQLib.FlashAdapter;
using IQLib.FlashAdapter.Configurations;
using IQLib.FlashAdapter.Configurations.Intermediate;
using QData;
using QFeatures;
using iQTools.Library;
using IQLib.FlashAdapter.ActionScript;
using System.Drawing.Printing;
using System.Linq;
using iQSettings;
using System.Reflection;
using Event = IQLib.Event;
using Resources = IQ.Properties.Resources;
namespace IQ
{
    public partial class MainForm : DevComponents.DotNetBar.RibbonForm, IQLib.IProgressNotify
    {
        /// <summary>
        /// Opens the font dialog only when at least one ITextItem is selected, and applies the
        /// chosen font to every selected text item.
        /// </summary>
        private void ribbonBarFont_DialogLauncherMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			// has at least one ITextItem been selected?
			var selTextItemCount = Editor.SelectedItems.OfType<ITextItem>().Count();
			// With no text item selected, the dialog never opens and nothing changes.
			if (selTextItemCount == 0)
				return;

			// bring up font selection dialog
			using (var fs = new FontDialog())
			{
				// start with font of first ITextItem
				if (selTextItemCount == 1)
					fs.Font = Editor.SelectedItems.OfType<ITextItem>().First().Font;

				// When several text items are selected, the dialog starts from its own default
				// font rather than any item's font. Cancelling leaves every item unchanged.
				if (fs.ShowDialog() == DialogResult.OK)
				{
					foreach (var textItem in Editor.SelectedItems.OfType<ITextItem>())
					{
						// calculte appropriate size
						float fHeightPixels = 0;
						// A Graphics for this form is created only to read the screen DPI and is
						// disposed right after.
						using (Graphics g = this.CreateGraphics())
						{
							float fHeightPoints = fs.Font.SizeInPoints;
							// Points are 1/72 inch, so pixels = points * DPI / 72. For example, 12
							// pt at 96 DPI gives 12 * 96 / 72 = 16 px. Only the horizontal DPI is
							// used.
							fHeightPixels = fHeightPoints * g.DpiX / 72;
						}
						// Builds a new pixel-unit Font that keeps the chosen family and style, so
						// the stored size depends on the display DPI at the moment of the change.
						textItem.Font = new Font(fs.Font.FontFamily, fHeightPixels, fs.Font.Style, GraphicsUnit.Pixel);
					}
					// make sure ribbon tools are updated to show new settings of the selected item
					UpdateFontRibbonTools();
					// Repaints the selection and may also schedule a thumbnail refresh.
					InvalidateSelected();
					// The document is marked dirty only on OK, after every item has its new font.
					Editor.MarkDirty();
				}
			}
        }
	    /// <summary>
	    /// Opens the example file whose path is stored as a string in the clicked button's Tag. Any
	    /// failure is reported instead of being thrown.
	    /// </summary>
	    private void exampleFiles_Click(object sender, EventArgs e)
	    {
		    try
		    {
			    OpenFile((sender as ButtonItem).Tag as string);
		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
	    }

	    /// <summary>
	    /// Fills the examples panel the first time the recent-files tab is shown.
	    /// </summary>
	    private void superTabControl1_SelectedTabChanged(object sender, DevComponents.DotNetBar.SuperTabStripSelectedTabChangedEventArgs e)
	    {
		    try
		    {
			    if (e.NewValue == superTabItemRecentFiles)
			    {
				    // Loading runs only while the panel is empty. If the folder holds no example
				    // files, loading is tried again on every later selection of the tab.
				    if (itemPanelExamples.Items.Count == 0)
				    {
					    LoadExampleQuizzes();
				    }
			    }
		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
	    }
	    /// <summary>
	    /// Lists the example quiz files and hands them to the ribbon helper, which fills
	    /// itemPanelExamples and wires each entry to exampleFiles_Click.
	    /// </summary>
	    private void LoadExampleQuizzes()
	    {
		    using (new WaitCursor())
		    {
			    string dir = Path.Combine(QXEnvironment.DataDir, "Examples");

			    // A missing Examples folder is not an error; the panel simply stays empty.
			    if (Directory.Exists(dir))
			    {
				    var examples = new List<string>();
				    // Directory.GetFiles with a pattern searches only the top folder, so example
				    // files in subfolders are not listed.
				    Directory.GetFiles(dir, "*.qx").ToList().ForEach(file => examples.Add(file));
				    _ribbonHelper.LoadFilesIntoItemPanel(itemPanelExamples, examples, exampleFiles_Click);
			    }
		    }
	    }

	    /// <summary>
	    /// When the question has no notes, the box shows a gray placeholder. Entering the box
	    /// clears that placeholder so the user does not type into it or save it.
	    /// </summary>
	    private void textBoxNotes_Enter(object sender, EventArgs e)
	    {
		    try
		    {
			    var question = Editor.Slide as Question;
			    // Notes that are already filled in are kept as they are when the box gains focus.
			    if ((question != null) && string.IsNullOrEmpty(question.Notes))
			    {
				    textBoxNotes.Clear();
				    textBoxNotes.ForeColor = SystemColors.ControlText;
			    }
		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
	    }

	    private void textBoxNotes_Leave(object sender, EventArgs e)
	    {
		    try
		    {
			    // update selected question with notes text (but do not mark as dirty!)
			    var question = Editor.Slide as Question;
			    if (question != null)
			    {
				    // Copies the box text straight into the question, including an empty string.
				    question.Notes = textBoxNotes.Text;
				    // Redraws the box from the stored notes, which brings back the placeholder
				    // when the notes are empty.
				    UpdateNotes(question);
			    }
		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
	    }

	    /// <summary>
	    /// Shows either the question's notes in normal color, or the placeholder in gray when the
	    /// notes are empty and the box is not focused. It does nothing for a null question or a
	    /// hidden box.
	    /// </summary>
	    private void UpdateNotes(Question question)
	    {
		    if (question != null)
		    {
			    if (textBoxNotes.Visible)
			    {
				    // The focus check keeps the placeholder from being written into a box the user
				    // is typing in.
				    if (string.IsNullOrEmpty(question.Notes) && (!textBoxNotes.Focused))
				    {
					    textBoxNotes.Text = Resources.EmptyNotesPlaceHolder;
					    textBoxNotes.ForeColor = SystemColors.GrayText;
				    }
				    else 
				    {
					    textBoxNotes.Text = question.Notes;
					    textBoxNotes.ForeColor = SystemColors.ControlText;
				    }
			    }
		    }
	    }

	    private void UpdateCategoryRibbon(Category category)
	    {
	    }

	    /// <summary>
	    /// Puts "Version: " plus the executing assembly's version, a newline, and the plain-text
	    /// license info onto the clipboard.
	    /// </summary>
	    private void buttonCopyLicenseInfo_Click_1(object sender, EventArgs e)
	    {
		    try
		    {
			    // Assembly version strings have four parts, for example 1.2.3.4.
			    var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

			    // standard updateinfo
			    var info = string.Format(
										"Version: {0}{1}" +
										"{2}",
										version,
										Environment.NewLine,
										_lv.LicenseInfoPlainText());

			    // Exceptions from the clipboard or the license text are reported.
			    Clipboard.SetText(info);
		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
	    }

	    /// <summary>
	    /// Resets the pending-refresh flag each time the text box gains focus.
	    /// </summary>
	    private void textBoxTextItem_Enter(object sender, System.EventArgs e)
	    {
		    try
		    {
			    _textBoxTextItemDirty = false;

			    // whenever the textbox receives the focus, store a reference to the textitem whose text it is used to edit
			    textBoxTextItem.Tag = Editor.SelectedItem;
		    }
		    catch
		    {
		    }
	    }
	    /// <summary>
	    /// After typing, thumbnails are refreshed once on leaving, and only if the text actually
	    /// changed.
	    /// </summary>
	    private void textBoxTextItem_Leave(object sender, System.EventArgs e)
	    {
		    if (_textBoxTextItemDirty)
		    {
			    RefreshThumbnailsDelayed();
			    _textBoxTextItemDirty = false;
		    }
	    }
	    /// <summary>
	    /// Sends every edit in the text box to all selected text items, with only delayed repaints
	    /// while typing.
	    /// </summary>
	    private void textBoxTextItem_TextChanged(object sender, System.EventArgs e)
	    {
		    try
		    {
				// While the UI is being filled in code, changes are not copied back into the
				// items, so the document is not marked dirty by loading.
				if (_isLoadingUI)
					return;

				var shapes = Editor.SelectedItems;
				foreach (SlideItem shape in shapes)
		        {
			        // Non-text shapes in a mixed selection are skipped. If none is a text item,
			        // the flag stays false and no refresh is scheduled.
			        if (shape is ITextItem)
			        {
				        slideEditorControl.Dirty = true;
						var textItem = (shape as ITextItem);
				        // Every selected text item receives the same text.
				        textItem.Text = textBoxTextItem.Text;
				        _textBoxTextItemDirty = true;	// we do not want slower refresh effects to interfere with typing, so we really update only when the editor loses focus...
			        }
		        }

			    // we do want some kind of responsive feedback on the slide editor (textitem text is actually visible 'live' inside the slideeditor), 
			    // though at a slower pace (and only if the editor is not in the middle of capturing keystrokes)
			    if (_textBoxTextItemDirty)
			    {
				    RefreshEditorDelayed();
				    RefreshThumbnailsDelayed();
			    }
				
		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }

	    }
	    /// <summary>
	    /// Rebuilds the category submenu only when _categoriesDirty is set. Category changes are
	    /// therefore picked up the next time the menu expands, not right away.
	    /// </summary>
	    private void buttonItemApplyCategory_ExpandChange(object sender, EventArgs e)
	    {
		    try
		    {
			    if (_categoriesDirty)
			    {
				    _ribbonHelper.LoadCategories(buttonItemApplyCategory, Editor, _commandApplyCategory);
				    // Clearing the flag after loading means later expands reuse the items already
				    // built.
				    _categoriesDirty = false;
			    }

		    }
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
	    }
		/// <summary>
		/// Repaints the selected items in the editor and refreshes thumbnails when no effect
		/// preview is running.
		/// </summary>
		public void InvalidateSelected()
		{
			Editor.InvalidateSelected();

			// normally calling Refresh() on slideEditorControl should do the job, but for some reason
			// it fails to update the thumbnail when stretching the image (only on actual movements it seems!?),
			// so as a precaution manually update the thumbnail of the current slide as well...
			if (!_commandPictureEffectStop.Enabled)
			{
				// The Stop command is enabled only while a preview started from the Start command
				// runs, so thumbnail refreshes are skipped during that preview.
				RefreshThumbnailsDelayed();
			}

		}

	    private void contextMenuThumbnails_Click(object sender, EventArgs e)
	    {

	    }
	
	    /// <summary>
	    /// Hands the thumbnail reset to ThumbNails, passing this form.
	    /// </summary>
	    internal void ResetThumbNails()
	    {
		    ThumbNails.Reset(this);
	    }

	    /// <summary>
	    /// The single place where every ribbon tab's command group and the context menu commands
	    /// are bound.
	    /// </summary>
	    private void BindRibbonCommands()
        {
		    BindHomeCommands();
		    BindBackstageCommands();
		    BindToolsCommands();
		    BindSpeechCommands();
		    BindQuestionCommands();
		    BindInsertCommands();
		    BindAudioCommands();
		    BindVideoCommands();
		    BindDesignCommands();
		    BindQuizShowCommands();
		    BindViewCommands();
		    BindPictureCommands();
		    BindShapeCommands();

		    BindContextMenuCommands();
        }

		/// <summary>
		/// Binds the shape tab. The three visibility buttons share one command and differ only by
		/// the Shape.Condition they carry.
		/// </summary>
		private void BindShapeCommands()
		{
		    _commandDeleteShape.Executed += _commandDeleteShape_Executed;
			buttonItemDeleteShape.Command = _commandDeleteShape;

		    _commandShapeVisibility.Executed += _commandShapeVisibility_Executed;
		    buttonItemShapeAlwaysVisible.Command = _commandShapeVisibility;
		    buttonItemShapeAlwaysVisible.CommandParameter = Shape.Condition.AlwaysDisplay;
		    buttonItemShapeShowAfterAnswering.Command = _commandShapeVisibility;
		    buttonItemShapeShowAfterAnswering.CommandParameter = Shape.Condition.DisplayAfterAnswering;
		    buttonItemShapeHideAfterAnswering.Command = _commandShapeVisibility;
		    // "Hide after answering" is stored as showing the shape only before answering.
		    buttonItemShapeHideAfterAnswering.CommandParameter = Shape.Condition.DisplayBeforeAnswering;

			_commandShapeRotation.Executed += _commandShapeRotation_Executed;
		    sliderItemShapeRotation.Command = _commandShapeRotation;

			_commandShapeTransparancy.Executed += _commandShapeTransparancy_Executed;
		    sliderItemShapeTransparancy.Command = _commandShapeTransparancy;

		}

	    /// <summary>
	    /// Deletes every selected shape, then clears the selection and the property grid, so
	    /// nothing keeps pointing at a removed item.
	    /// </summary>
	    private void _commandDeleteShape_Executed(object sender, EventArgs e)
	    {
			try
			{
			    foreach (var shape in Editor.SelectedItems.OfType<Shape>())
			    {
				    Editor.DeleteItem(shape);
					Editor.MarkDirty();
			    }
				
				Editor.ResetSelection();
				SelectInPropertyGridMulti(null);

				// Only the current slide's thumbnail is updated, since only its content changed.
				thumbNailPanel1.UpdateThumbNail(Editor.CurrentSlide);
				UpdateClipboardCommands();

				// hide shape tab again
				ribbonTabItemShapeTools.Visible = false;
				RibbonGoHome();
			}
		    catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

	    /// <summary>
	    /// Sets the transparency of every selected shape from the slider that raised the command.
	    /// </summary>
	    private void _commandShapeTransparancy_Executed(object sender, EventArgs e)
	    {
		    try
		    {
				var slider = sender as SliderItem;
				foreach (var shape in Editor.SelectedItems.OfType<Shape>())
				{
					// Alpha is the inverse of the slider value. For example, a slider value of 55
					// gives alpha 200, and 0 gives a fully opaque 255.
					shape.Alpha = (255 - slider.Value);	// reverse so that the order of the slider and the visible signals are what is expected
				}
				Editor.MarkDirty();
				InvalidateSelected();
			}
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
		}

	    /// <summary>
	    /// Uses the slider value directly as the angle of every selected shape, then repaints the
	    /// whole form.
	    /// </summary>
	    void _commandShapeRotation_Executed(object sender, EventArgs e)
	    {
		    try
		    {
				var slider = sender as SliderItem;
				foreach (var shape in Editor.SelectedItems.OfType<Shape>())
				{
					shape.Angle = (slider.Value);
				}
				Editor.MarkDirty();
				Refresh();
			}
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
		}

	    /// <summary>
	    /// Sets the display condition carried by the clicked button on every selected shape.
	    /// </summary>
	    void _commandShapeVisibility_Executed(object sender, EventArgs e)
	    {
		    try
		    {
				var source = sender as ICommandSource;
				// A parameter that is not a Shape.Condition makes the handler do nothing.
				if (source.CommandParameter is Shape.Condition)
				{
					foreach (var shape in Editor.SelectedItems.OfType<Shape>())
					{
						shape.DisplayCondition = (Shape.Condition)source.CommandParameter;
						// Updating the ribbon for each shape keeps the matching visibility button
						// shown as checked.
						UpdateShapeRibbonTools(shape);
						Editor.MarkDirty();
					}
				}
			}
		    catch (Exception ex)
		    {
			    Utils.ReportException(ex);
		    }
		}

		/// <summary>
		/// Binds the picture tab. The nine animated-effect commands share one handler and pass
		/// their Picture.EffectsType as parameter. One static-effect command serves all fifteen
		/// static-effect buttons, each with its own StaticEffect value.
		/// </summary>
		private void BindPictureCommands()
		{
		    _commandPictureSelectPicture.Executed += _commandPictureSelectPicture_Executed;
			buttonItemPictureSelectPicture.Command = _commandPictureSelectPicture;

		    _commandPictureSelectVideo.Executed += _commandSelectVideo_Executed;
			buttonItemPictureSelectVideo.Command = _commandPictureSelectVideo;

		    _commandPictureBorder.Executed += _commandPictureBorder_Executed;
			checkBoxItemPictureBorder.Command = _commandPictureBorder;

		    _commandPictureShadow.Executed += _commandPictureShadow_Executed;
			checkBoxItemPictureDropShadow.Command = _commandPictureShadow;

		    _commandPictureFill.Executed += _commandPictureFill_Executed;
			checkBoxItemPictureFill.Command = _commandPictureFill;

		    _commandPictureEffectNone.Executed += _commandPictureEffect_Executed;
			buttonItemEffectNone.Command = _commandPictureEffectNone;
		    buttonItemEffectNone.CommandParameter = Picture.EffectsType.None;

		    _commandPictureEffectBlur.Executed += _commandPictureEffect_Executed;
			buttonItemEffectBlur.Command = _commandPictureEffectBlur;
			buttonItemEffectBlur.CommandParameter = Picture.EffectsType.Blur;

		    _commandPictureEffectMosaic.Executed += _commandPictureEffect_Executed;
			buttonItemEffectMosaic.Command = _commandPictureEffectMosaic;
			buttonItemEffectMosaic.CommandParameter = Picture.EffectsType.Mosaic;

		    _commandPictureEffectTwist.Executed += _commandPictureEffect_Executed;
			buttonItemEffectTwist.Command = _commandPictureEffectTwist;
		    buttonItemEffectTwist.CommandParameter = Picture.EffectsType.Twist;

		    _commandPictureEffectSpotlight.Executed += _commandPictureEffect_Executed;
			buttonItemEffectSpotlight.Command = _commandPictureEffectSpotlight;
		    buttonItemEffectSpotlight.CommandParameter = Picture.EffectsType.Spotlight;

		    _commandPictureEffectWater.Executed += _commandPictureEffect_Executed;
			buttonItemEffectWater.Command = _commandPictureEffectWater;
		    buttonItemEffectWater.CommandParameter = Picture.EffectsType.WaterRipples;

		    _commandPictureEffectTile.Executed += _commandPictureEffect_Executed;
			buttonItemEffectTile.Command = _commandPictureEffectTile;
		    buttonItemEffectTile.CommandParameter = Picture.EffectsType.Tile;

		    _commandPictureEffectCheckerboard.Executed += _commandPictureEffect_Executed;
			buttonItemEffectCheckerboard.Command = _commandPictureEffectCheckerboard;
		    buttonItemEffectCheckerboard.CommandParameter = Picture.EffectsType.CheckerBoard;

		    _commandPictureEffectPuzzle.Executed += _commandPictureEffect_Executed;
			buttonItemEffectPuzzle.Command = _commandPictureEffectPuzzle;
		    buttonItemEffectPuzzle.CommandParameter = Picture.EffectsType.Puzzle;

		    // Start and Stop have opposite Enabled states while a preview runs, and
		    // InvalidateSelected reads that state.
		    _commandPictureEffectStart.Executed += _commandPictureEffectStart_Executed;
			buttonItemEffectStart.Command = _commandPictureEffectStart;

		    _commandPictureEffectStop.Executed += _commandPictureEffectStop_Executed;
			buttonItemEffectStop.Command = _commandPictureEffectStop;

		    _commandRotateRight90.Executed += _commandRotateRight90_Executed;
			buttonItemRotateRight90.Command = _commandRotateRight90;
		    _commandRotateLeft90.Executed += _commandRotateLeft90_Executed;
			buttonItemRotateLeft90.Command = _commandRotateLeft90;
			_commandFlipVertical.Executed += _commandFlipVertical_Executed;
			buttonItemFlipVertical.Command = _commandFlipVertical;
			_commandFlipHorizontal.Executed += _commandFlipHorizontal_Executed;
			buttonItemFlipHorizontal.Command = _commandFlipHorizontal;

		    _commandStaticEffect.Executed += _commandStaticEffect_Executed;
			buttonItemStaticEffectBlackAndWhite.Command = _commandStaticEffect;
			buttonItemStaticEffectBlackAndWhite.CommandParameter = StaticEffectCommands.StaticEffect.BlackAndWhite;

			buttonItemStaticEffectSepia.Command = _commandStaticEffect;
			buttonItemStaticEffectSepia.CommandParameter = StaticEffectCommands.StaticEffect.Sepia;
			
			buttonItemStaticEffectRelief.Command = _commandStaticEffect;
			buttonItemStaticEffectRelief.CommandParameter = StaticEffectCommands.StaticEffect.Relief;

			buttonItemStaticEffectOutline.Command = _commandStaticEffect;
			buttonItemStaticEffectOutline.CommandParameter = StaticEffectCommands.StaticEffect.Outline;

			buttonItemStaticEffectPencilSketch.Command = _commandStaticEffect;
			buttonItemStaticEffectPencilSketch.CommandParameter = StaticEffectCommands.StaticEffect.PencilSketch;

			buttonItemStaticEffectOilPainting.Command = _commandStaticEffect;
			buttonItemStaticEffectOilPainting.CommandParameter = StaticEffectCommands.StaticEffect.OilPainting;

			buttonItemStaticEffectGlow.Command = _commandStaticEffect;
			buttonItemStaticEffectGlow.CommandParameter = StaticEffectCommands.StaticEffect.GlowEffect;

			buttonItemStaticEffectInvertColors.Command = _commandStaticEffect;
			buttonItemStaticEffectInvertColors.CommandParameter = StaticEffectCommands.StaticEffect.InvertColors;

			buttonItemStaticEffectAutoLevel.Command = _commandStaticEffect;
			buttonItemStaticEffectAutoLevel.CommandParameter = StaticEffectCommands.StaticEffect.AutoLevel;

			buttonItemStaticEffectFrostedGlass.Command = _commandStaticEffect;
			buttonItemStaticEffectFrostedGlass.CommandParameter = StaticEffectCommands.StaticEffect.FrostedGlass;

			buttonItemStaticEffectSoftenPortrait.Command = _commandStaticEffect;
			buttonItemStaticEffectSoftenPortrait.CommandParameter = StaticEffectCommands.StaticEffect.SoftenPortrait;

			buttonItemStaticEffectEdgeDetect.Command = _commandStaticEffect;
			buttonItemStaticEffectEdgeDetect.CommandParameter = StaticEffectCommands.StaticEffect.EdgeDetect;

			buttonItemStaticEffectEmboss.Command = _commandStaticEffect;
			buttonItemStaticEffectEmboss.CommandParameter = StaticEffectCommands.StaticEffect.Emboss;

			buttonItemStaticEffectSharpen.Command = _commandStaticEffect;
			buttonItemStaticEffectSharpen.CommandParameter = StaticEffectCommands.StaticEffect.Sharpen;

			buttonItemStaticEffectNone.Command = _commandStaticEffect;
			buttonItemStaticEffectNone.CommandParameter = StaticEffectCommands.StaticEffect.None;

		}

	    /// <summary>
	    /// Applies the clicked static effect to every selected picture, under a wait cursor.
	    /// </summary>
	    private void _commandStaticEffect_Executed(object sender, EventArgs e)
	    {
		    using (new WaitCursor())
		    {
			    var command = sender as ICommandSource;
			    var staticEffect = (StaticEffectCommands.StaticEffect)command.CommandParameter;
				foreach (var picture in Editor.SelectedItems.OfType<Picture>())
				{
					if (staticEffect == StaticEffectCommands.StaticEffect.None)
					{
						// The None choice restores the picture instead of applying an effect.
						picture.Restore();
					}
					else
					{
						StaticEffectCommands.Execute(picture, staticEffect);
					}
				}
				Editor.MarkDirty();
				InvalidateSelected();
		    }
	    }

	    void _commandFlipHorizontal_Executed(object sender, EventArgs e)
	    {
		    // RotateNoneFlipX mirrors the image left to right.
		    RotateFlip(System.Drawing.RotateFlipType.RotateNoneFlipX);
	    }

	    void _commandFlipVertical_Executed(object sender, EventArgs e)
	    {
		    // A 180° turn plus a horizontal mirror gives a vertical mirror, which is why this
		    // value flips the image upside down.
		    RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
	    }

	    private void _commandRotateLeft90_Executed(object sender, EventArgs e)
	    {
		    // Turning 270° clockwise is the same as turning 90° to the left.
		    RotateFlip(System.Drawing.RotateFlipType.Rotate270FlipNone);
	    }

	    private void _commandRotateRight90_Executed(object sender, EventArgs e)
	    {
		    RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
	    }

	    /// <summary>
	    /// Shared by the four rotate and flip commands. It applies the transform to every selected
	    /// picture, then marks the document dirty and repaints.
	    /// </summary>
	    private void RotateFlip(RotateFlipType rtType)
	    {
		    try
		    {
			    using (new WaitCursor())
			    {
					foreach (var picture in Editor.SelectedItems.OfType<Picture>())
					{
						picture.RotateFlip(rtType);
					}
					Editor.MarkDirty();
					InvalidateSelected();
				}
		    }
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}

		}

	    /// <summary>
	    /// Stops a running effect preview on the selected picture and makes Start available again.
	    /// It does nothing when no preview is running.
	    /// </summary>
	    private void _commandPictureEffectStop_Executed(object sender, EventArgs e)
	    {
			try
			{
				var picture = GetSelectedPicture();
				if (picture != null)
				{
					if (picture.Previewing)
					{
						picture.StopTransform();
						// Turning Stop off also lets InvalidateSelected refresh thumbnails again.
						_commandPictureEffectStop.Enabled = false;
						_commandPictureEffectStart.Enabled = true;
						InvalidateSelected();
					}
					
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}

		}

	    /// <summary>
	    /// Starts an animated preview of the selected picture's effect. Progress arrives through
	    /// the step and finished events attached below.
	    /// </summary>
	    private void _commandPictureEffectStart_Executed(object sender, EventArgs e)
	    {
			try
			{
				var picture = GetSelectedPicture();
				if (picture == null) return;
				// A GIF may start with no effect chosen, but any other picture needs an effect.
				// Otherwise the user is told to pick one and nothing starts.
				if (!picture.IsGif && (picture.Effect == Picture.EffectsType.None))
				{
					MessageBox.Show(Resources.SelectEffect,
						Resources.iQStudio,
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);
					return;
				}

				// for safety sake (should never happen)
				EndRunningTasks();

				// if any previewing is going on, stop it first...
				if (picture.Previewing)
				{
			        // Any preview already running is stopped and its end handled before a new one
			        // starts.
			        picture.StopTransform();
					HandleEndOfTransform();
				}

				// subscribe to events
				picture.TransformStepEvent += Main_TransformStepEvent;
				picture.TransformFinishedEvent += Main_TransformFinishedEvent;

				// start...
				_commandPictureEffectStart.Enabled = false;	// no re-entrance!
				// An enabled Stop marks the preview as running for the other handlers.
				_commandPictureEffectStop.Enabled = true;

				// trigger start
				picture.StartTransformAndStartTimer();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}
		}
	    /// <summary>
	    /// Returns the single selected item as a Picture, or null. A picture without an image shows
	    /// a warning before returning null, so callers only need a null check.
	    /// </summary>
	    private Picture GetSelectedPicture()
	    {
			var picture = Editor.SelectedItem as Picture;
	        // A non-picture selection returns null without any message.
	        if (picture == null)
                return null;
			if (picture.Image == null)
			{
				MessageBox.Show(Resources.MsgEmptyPicture, Resources.CaptionTransform, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		        return null;
			}
	        return picture;
	    }

	    /// <summary>
	    /// Sets the clicked animated effect on every selected picture, after ending any running
	    /// tasks and disabling Stop.
	    /// </summary>
	    private void _commandPictureEffect_Executed(object sender, EventArgs e)
	    {
			try
			{
				var source = sender as ICommandSource;
				// A parameter that is not an EffectsType makes the handler do nothing.
				if (source.CommandParameter is Picture.EffectsType)
				{
		            EndRunningTasks();
					_commandPictureEffectStop.Enabled = false;

					// apply effect to all(currently: there is only 1, but this might change ever...) selected pictures
					var effect = (Picture.EffectsType)source.CommandParameter;
					foreach (var picture in Editor.SelectedItems.OfType<Picture>())
					{
						picture.Effect = effect;
                        Editor.MarkDirty();
                    }

					// update ribbon for the first (so far, only) selected item...
					Picture selectedPicture;
					// With exactly one picture, the ribbon is refreshed from that picture. With
					// zero or several, the effects gallery is enabled and marks the chosen effect.
					if (Editor.SelectedItems.OfType<Picture>().Count() == 1)
					{
						selectedPicture = Editor.SelectedItems.OfType<Picture>().First();
						UpdatePictureToolsRibbon(selectedPicture);
						_commandPictureEffectStop.Enabled = false;
					}
					else
					{
						// unhide effects gallery
						EnableEffectsGallery(true);
						UpdatePictureEffectsGallery((Picture.EffectsType)source.CommandParameter);
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}

		}

	    /// <summary>
	    /// Copies the fill command's Checked state to every selected picture.
	    /// </summary>
	    private void _commandPictureFill_Executed(object sender, EventArgs e)
	    {
			try
			{
				foreach (var picture in Editor.SelectedItems.OfType<Picture>())
				{
					picture.Fill = _commandPictureFill.Checked;
					Editor.MarkDirty();
				}
				InvalidateSelected();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}
		}

	    /// <summary>
	    /// Copies the drop-shadow command's Checked state to every selected picture.
	    /// </summary>
	    private void _commandPictureShadow_Executed(object sender, EventArgs e)
	    {
			try
			{
				foreach (var picture in Editor.SelectedItems.OfType<Picture>())
				{
					picture.DropShadow = _commandPictureShadow.Checked;
					Editor.MarkDirty();
				}
				InvalidateSelected();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}
		}

	    /// <summary>
	    /// Copies the border command's Checked state to every selected picture.
	    /// </summary>
	    private void _commandPictureBorder_Executed(object sender, EventArgs e)
	    {
			try
			{
				foreach (var picture in Editor.SelectedItems.OfType<Picture>())
				{
					picture.Border = _commandPictureBorder.Checked;
					Editor.MarkDirty();
				}
				InvalidateSelected();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
				
			}
		}
	}
}
