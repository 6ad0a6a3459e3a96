/*
 * Connects the ribbon's Home, Settings and Insert controls to command objects and holds the
 * handlers those commands run. Most handlers change the editor's selected items, then call
 * Editor.MarkDirty and InvalidateSelected, and pass any exception to Utils.ReportException rather
 * than letting it escape the UI event. Find uses one modeless FindForm held in _findForm: its
 * FindNext event first tries the rest of the text box, then walks the slides from the current one
 * and wraps to the first. The Settings handlers open the newest log file or the data folder, or
 * zip, send or upload diagnostics. No command does anything until BindHomeCommands or
 * BindInsertCommands has subscribed its handler and assigned it to its control.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Diagnostics;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Microsoft.Win32;

using SlideEditor;
using IQLib;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using IQ.Dialogs;
using IQ.Commands;

using IQDB.Lib;
using IQLib.ObjectModel;
using IQLib.Interfaces;
using IQLib.Modules.ObjectModel;
using iQSettings;

namespace IQ
{
	public partial class MainForm : RibbonForm
	{
		/// <summary>
		/// Each pair subscribes the handler first and then gives the command to its control, so the
		/// control is live only once its handler is attached. Events use +=, so calling this method
		/// a second time would run every handler twice per click.
		/// </summary>
		private void BindHomeCommands()
		{
			// Clipboard Actions
			_commandCopy.Executed += _commandCopy_Executed;
			buttonCopy.Command = _commandCopy;

			_commandPaste.Executed += _commandPaste_Executed;
			buttonItemPaste.Command = _commandPaste;

			_commandCut.Executed += _commandCut_Executed;
			buttonCut.Command = _commandCut;

			_commandFind.Executed += _commandFind_Executed;
			buttonFind.Command = _commandFind;


			// Text Actions
			_commandGrowFont.Executed += _commandGrowFont_Executed;
			buttonItemGrowFont.Command = _commandGrowFont;

			_commandShrinkFont.Executed += _commandShrinkFont_Executed;
			buttonItemShrinkFont.Command = _commandShrinkFont;

			_commandChangeCase.Executed += _commandChangeCase_Executed;
			buttonChangeCase.Command = _commandChangeCase;
			
			_commandSetFont.Executed += _commandSetFont_Executed;
			comboFont.Command = _commandSetFont;

			// The font size combo runs _commandSetFontSize_Executed, which reads the size from the
			// combo's text.
			_commandFontSize.Executed += _commandSetFontSize_Executed;
			comboFontSize.Command = _commandFontSize;

			_commandFontBold.Executed += _commandSetFontBold_Executed;
			buttonFontBold.Command = _commandFontBold;

			_commandFontItalic.Executed += _commandSetFontItalic_Executed;
			buttonFontItalic.Command = _commandFontItalic;

			_commandFontUnderline.Executed += _commandSetFontUnderline_Executed;
			buttonFontUnderline.Command = _commandFontUnderline;

			_commandFontStrike.Executed += _commandSetFontStrike_Executed;
			buttonFontStrike.Command = _commandFontStrike;

			_commandFontColor.Executed += _commandSetFontColor_Executed;
			buttonTextColor.Command = _commandFontColor ;

			// bg
			_commandFillColor1.Executed += _commandFillColor1_Executed;
			colorPickerDropDownFillColor1.Command = _commandFillColor1;
			_commandFillColor2.Executed += _commandFillColor2_Executed;
			colorPickerDropDownFillColor2.Command = _commandFillColor2;

			_commandFillTypeSolid.Executed += _commandFillTypeSolid_Executed;
			buttonItemFillSolid.Command = _commandFillTypeSolid;
			_commandFillTypeHorizontal.Executed += _commandFillTypeHorizontal_Executed;
			buttonItemFillHorizontal.Command = _commandFillTypeHorizontal;
			_commandFillTypeVertical.Executed += _commandFillTypeVertical_Executed;
			buttonItemFillVertical.Command = _commandFillTypeVertical;
			_commandFillTypeForwardDiagonal.Executed += _commandFillTypeForwardDiagonal_Executed;
			buttonItemFillForwardDiagonal.Command = _commandFillTypeForwardDiagonal;
			_commandFillTypeBackwardDiagonal.Executed += _commandFillTypeBackwardDiagonal_Executed;
			buttonItemBackwardDiagonal.Command = _commandFillTypeBackwardDiagonal;
			_commandFillTypeCenter.Executed += _commandFillTypeCenter_Executed;
			buttonItemFillCenter.Command = _commandFillTypeCenter;

			// Align
			_commandAlignLeft.Executed += _commandAlignLeft_Executed;
			buttonItemAlignLeft.Command = _commandAlignLeft;
			_commandAlignRight.Executed += _commandAlignRight_Executed;
			buttonItemAlignRight.Command = _commandAlignRight;
			_commandAlignTop.Executed += _commandAlignTop_Executed;
			buttonItemAlignTop.Command = _commandAlignTop;
			_commandAlignBottom.Executed += _commandAlignBottom_Executed;
			buttonItemAlignBottom.Command = _commandAlignBottom;
			_commandMakeSameWidth.Executed += _commandMakeSameWidth_Executed;
			buttonItemMakeSameWidth.Command = _commandMakeSameWidth;
			_commandMakeSameHeight.Executed += _commandMakeSameHeight_Executed;
			buttonItemMakeSameHeight.Command = _commandMakeSameHeight;
			_commandMakeSameWidthAndHeight.Executed += _commandMakeSameWidthAndHeight_Executed;
			buttonItemMakeSameWidthAndHeight.Command = _commandMakeSameWidthAndHeight;

			// Size
			_commandGrowObject.Executed += _commandGrowObject_Executed;
			buttonItemGrowObject.Command = _commandGrowObject;

			_commandShrinkObject.Executed += _commandShrinkObject_Executed;
			buttonItemShrinkObject.Command = _commandShrinkObject;

			// Settings Actions
			_commandBrowseDataFolder.Executed += _commandBrowseDataFolder_Executed;
			buttonItemBrowseDataFolder.Command = _commandBrowseDataFolder;

			_commandSendLogfiles.Executed += _commandSendLogfiles_Executed;
			buttonItemSendDiagnostics.Command = _commandSendLogfiles;

			_commandUploadLogfiles.Executed += _commandUploadLogfiles_Executed;
			buttonItemUploadDiagnostics.Command = _commandUploadLogfiles;

			_commandViewLogfiles.Executed += _commandViewLogfiles_Executed;
			buttonItemViewLogfiles.Command = _commandViewLogfiles;

			// Advanced
			_commandFontShadow.Executed += _commandFontShadow_Executed;
			buttonItemFontShadow.Command = _commandFontShadow;

			_commandTextTransparency.Executed += _commandTextTransparency_Executed;
			sliderItemTextTransparency.Command = _commandTextTransparency;

			_commandBackgroundTransparency.Executed += _commandBackgroundTransparency_Executed;
			sliderItemBackgroundTransparency.Command = _commandBackgroundTransparency;

			_commandBringToFront.Executed += _commandBringToFront_Executed;
			buttonItemBringToFront.Command = _commandBringToFront;

			_commandSendToBack.Executed += _commandSendToBack_Executed;
			buttonItemSendToBack.Command = _commandSendToBack;
			
			_commandBringForward.Executed += _commandBringForward_Executed;
			buttonItemBringForward.Command = _commandBringForward;

			_commandSendBackward.Executed += _commandSendBackward_Executed;
			buttonItemSendBackward.Command = _commandSendBackward;
		}


		#region Home

		/// <summary>
		/// Allows only one find window at a time. The first call seeds it with the text selected in
		/// the text box and sets this form as its Owner. Later calls bring the open window forward
		/// instead of creating another.
		/// </summary>
		private void _commandFind_Executed(object sender, EventArgs e)
		{
			if (_findForm == null)
			{
				_findForm = new Dialogs.FindForm(textBoxTextItem.SelectedText);
				_findForm.Owner = this;
				_findForm.FormClosed += _findForm_FormClosed;
				_findForm.OnFindNext += _findForm_OnFindNext;
				_findForm.Show();
			}
			else
			{
				_findForm.Activate();
			}
		}


		/// <summary>
		/// Finds the next occurrence in two stages. It first tries the rest of the current text box
		/// when the selection already equals the search text, and otherwise scans text items slide
		/// by slide. The search text is escaped, so regex characters in it match literally, and
		/// whole-word mode wraps it in \b word boundaries.
		/// </summary>
		private void _findForm_OnFindNext(string searchText, bool matchCase, bool matchWholeWord)
		{
			var selectedItem = Editor.SelectedItem;
			var selectedSlide = Editor.Slide;
			var selectedIndex = textBoxTextItem.SelectionStart;
			var selectedLength = textBoxTextItem.SelectionLength;
			var selectedText = textBoxTextItem.SelectedText;
			var searchPattern = Regex.Escape(searchText);

			var searchOptions = RegexOptions.Singleline;

			if (!matchCase)
				searchOptions |= RegexOptions.IgnoreCase;

			if (matchWholeWord)
				searchPattern = string.Format(@"\b{0}\b", Regex.Escape(searchText));

			// This fast path applies only when the selection already is a hit, compared ordinally
			// and ignoring case unless matchCase is set. Example: in "cat and cat" with "cat"
			// selected at 0, the tail " and cat" matches at 5, so the new selection starts at 0 +
			// 3 + 5 = 8 with length 3.
			if (string.Equals(selectedText, searchText, matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
			{
				// The selection always lies inside the text, so start plus length never passes the
				// end and Substring cannot overrun.
				var tailOfText = textBoxTextItem.Text.Substring(selectedIndex + selectedLength);
				var matchInRemainingText = Regex.Match(tailOfText, searchPattern, searchOptions);

				if (matchInRemainingText.Success)
				{
					textBoxTextItem.Select(selectedIndex + selectedLength + matchInRemainingText.Index, selectedLength);
					textBoxTextItem.Focus();
					return;
				}
			}

			// Shows a wait cursor for the slide scan, which can visit every visible text item in
			// the store.
			using (var wc = new WaitCursor())
			{
				var repeatSlide = false;
				do
				{
					repeatSlide = false;
					var slides = Editor.Store.Slides;

					// Takes the current slide and every later-numbered slide in store order. On a
					// wrap, selectedSlide becomes the first slide, so the filter then admits all
					// slides.
					foreach (var slide in slides.Where(s => s.SlideNumber >= selectedSlide.SlideNumber))
					{
						// Only visible items that implement ITextItem are searched, and their
						// order in the list decides which match is found first.
						var items = slide.Items.Where(ti => ti.Visible).OfType<ITextItem>().ToList();

						var index = 0;
		
						if (selectedItem != null)
						{
							// FindIndex returns -1 when the selected item is not on this slide,
							// and Math.Max turns that into 0. So only the slide holding the
							// selection starts mid-list, and every other slide is searched from
							// its first item.
							index = Math.Max(0, items.FindIndex(x => x == selectedItem));
						}

						for (var nextIndex = index; nextIndex < items.Count(); nextIndex++)
						{
							var item = items[nextIndex];

							if (Regex.Match(item.Text, searchPattern, searchOptions).Success)
							{
								// If it's the current item, skip it - every slide will then
								// be searched all over again from the first one.
								if (item == selectedItem)
								{
									repeatSlide = true;
									continue;
								}

								GotoSlide(slide.SlideNumber, false);
								_thumbnailsDebounceTimer.Stop();

								Editor.ForceSelection(item);
								// The item is now selected in the editor and its text is in the
								// text box. The highlight goes on the first occurrence of the
								// plain search text found ignoring case, not on the regex match
								// position.
								var offset = textBoxTextItem.Text.IndexOf(searchText, StringComparison.InvariantCultureIgnoreCase);
								textBoxTextItem.Select(offset, searchText.Length);
									
								// Show no message on success
								ShowStatusText(string.Empty);

								return;
							}
						}
					}
					
					// Example: if the only hit is the selected item, that pass sets repeatSlide.
					// The next pass starts at the first slide with selectedItem null, so the same
					// item no longer equals selectedItem, and it is selected and returned.
					if (repeatSlide)
					{
						selectedSlide = Editor.Store.Slides.First();
						selectedItem = null;
					}
					else if (selectedSlide.SlideNumber == 0 && selectedItem == null)
					{
						break ;
					}
					else
					{
						// Otherwise wrap once to the first slide and clear selectedItem; the next
						// pass will end on the branch above if the first slide is number 0.
						selectedSlide = Editor.Store.Slides.First();
						selectedItem = null;
					}
				} 
				while (true);

				// Reached only through the break, after a full pass from slide 0 with no item
				// selected found no match.
				ShowStatusText(Properties.Resources.FindNothingFound);
			}
		}

		/// <summary>
		/// Unsubscribes both events and clears the field, so the next Find command builds a new
		/// window instead of activating a closed one.
		/// </summary>
		private void _findForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_findForm.FormClosed -= _findForm_FormClosed;
			_findForm.OnFindNext -= _findForm_OnFindNext;
			_findForm = null;
		}

		private void _commandChangeCase_Executed(object sender, EventArgs e)
		{
			ChangeTextCase();
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandUploadLogfiles_Executed(object sender, EventArgs e)
		{
			// Uploads only after the confirmation dialog returns Yes. The Uploader receives the
			// DF, DU and DP settings, and the returned file count is shown in the status bar.
			try
			{
				var dlg = new ConfirmUploadDiagnostics();

				if (dlg.ShowDialog() == DialogResult.Yes)
				{
					int count;
					using (var wc = new WaitCursor())
					{
						ShowStatusText(IQ.Properties.Resources.StatusbarUploadingDiagnostics);
						count = Uploader.SendLogfiles(Properties.Settings.Default.DF, Properties.Settings.Default.DU, Properties.Settings.Default.DP);
						ShowStatusText(String.Format(IQ.Properties.Resources.StatusbarUploadingDiagnosticsDone, count), 5000);
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// All four z-order handlers follow one order: the editor reorders the selection, the
		/// selection is repainted, and the document is marked changed.
		/// </summary>
		private void _commandSendBackward_Executed(object sender, EventArgs e)
		{
			try
			{
				Editor.SendItemBackward();
				InvalidateSelected();
				Editor.MarkDirty();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// Same order as the send-backward handler, moving the selection one step forward.
		/// </summary>
		private void _commandBringForward_Executed(object sender, EventArgs e)
		{
			try
			{
				Editor.BringItemForward();
				InvalidateSelected();
				Editor.MarkDirty();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// Same order as the other z-order handlers, moving the selection behind every other item.
		/// </summary>
		private void _commandSendToBack_Executed(object sender, EventArgs e)
		{
			try
			{

				Editor.SendItemToBack();
				InvalidateSelected();
				Editor.MarkDirty();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandBringToFront_Executed(object sender, EventArgs e)
		{
			try
			{
				// Same order as the other z-order handlers, moving the selection in front of every
				// other item.
				Editor.BringItemToFront();
				InvalidateSelected();
				Editor.MarkDirty();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// On TextBox command
		/// </summary>
		private void _commandCut_Executed(object sender, EventArgs e)
		{
			// Doing a textbox copy call here results in 
			// textbox blowing away the clipboard on mouse-up.
			OnCut();
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandShrinkObject_Executed(object sender, EventArgs e)
		{
			try
			{
				// Shrinks the selection by a fixed step of 2, the same amount that the grow
				// command uses.
				Editor.ShrinkSelection(2);
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandGrowObject_Executed(object sender, EventArgs e)
		{
			try
			{
				// Grows the selection by a fixed step of 2, matching the shrink command.
				Editor.GrowSelection(2);
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		/// <summary>
		/// On Opacity command
		/// </summary>
		private void _commandBackgroundTransparency_Executed(object sender, EventArgs e)
		{
			try
			{
				// Only a SliderItem sender is handled. The slider reads as transparency, so alpha
				// is 255 minus its value: 0 gives 255, 55 gives 200. Only QuestionText items are
				// changed here, and unlike the text transparency handler there is no _isLoadingUI
				// check.
				var ctrl = sender as SliderItem;
				
				if (ctrl != null)
				{
					foreach (var textItem in Editor.SelectedItems.OfType<QuestionText>() )
					{
						textItem.BackgroundAlpha = (byte)(255 - ctrl.Value);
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
		/// On Transparency command
		/// </summary>
		private void _commandTextTransparency_Executed(object sender, EventArgs e)
		{
			try
			{
				// While _isLoadingUI is set, slider events change nothing, so filling the controls
				// does not write values back into the items.
				if (!_isLoadingUI)
				{
					var ctrl = sender as SliderItem ;

					if (ctrl != null)
					{
						// Every selected text item gets the same TextAlpha, computed like the
						// background one: a slider value of 100 gives 155.
						foreach (var textItem in Editor.SelectedItems.OfType<ITextItem >() )
							textItem.TextAlpha = (byte) (255 - ctrl.Value);

						Editor.MarkDirty() ;
						InvalidateSelected();
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex) ;
			}
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandFontShadow_Executed(object sender, EventArgs e)
		{
			try
			{
				if (!_isLoadingUI)
				{
					// Applies the opposite of the button's current Checked state to every selected
					// text item and then flips the button. Items that had mixed shadow settings
					// all end up with the same value.
					foreach (var selectedItem in Editor.SelectedItems.OfType<ITextItem>())
						selectedItem.DropShadow = !_commandFontShadow.Checked;

					_commandFontShadow.Checked = !_commandFontShadow.Checked;

					Editor.MarkDirty();
					InvalidateSelected();
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex) ;
			}
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandSetFontColor_Executed(object sender, EventArgs e)
		{
			try
			{
				// Only a ColorPickerDropDown sender changes anything. For any other sender, no
				// item changes and the document is not marked dirty.
				var color = Color.Empty;

				if (sender is ColorPickerDropDown)
				{
					color = ((ColorPickerDropDown)sender).SelectedColor;

					foreach (var selectedItem in Editor.SelectedItems.OfType<ITextItem>())
						selectedItem.TextColor = color;

					Editor.MarkDirty();
					InvalidateSelected();
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex) ;
			}
		}

		/// <summary>
		/// Set a font style attribute
		/// </summary>
		private void _commandSetFontUnderline_Executed(object sender, EventArgs e)
		{
			// The Checked state before the toggle says whether the style is on now, so it is
			// passed as remove, and the button flips afterwards. The same pattern follows for
			// strikeout, italic and bold.
			SetFontStyle(FontStyle.Underline, _commandFontUnderline.Checked);
			_commandFontUnderline.Checked = !_commandFontUnderline.Checked;
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandSetFontStrike_Executed(object sender, EventArgs e)
		{
			SetFontStyle(FontStyle.Strikeout, _commandFontStrike.Checked);
			_commandFontStrike.Checked = !_commandFontStrike.Checked;
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandSetFontItalic_Executed(object sender, EventArgs e)
		{
			SetFontStyle(FontStyle.Italic, _commandFontItalic.Checked);
			_commandFontItalic.Checked = !_commandFontItalic.Checked;
		}

		/// <summary>
		/// On command
		/// </summary>
		private void _commandSetFontBold_Executed(object sender, EventArgs e)
		{
			SetFontStyle(FontStyle.Bold, _commandFontBold.Checked);
			_commandFontBold.Checked = !_commandFontBold.Checked;
		}

		/// <summary>
		/// Adds the style with bitwise OR or removes it with AND NOT, keeping all other style bits.
		/// Example: Bold|Italic with Bold removed leaves Italic. Each item gets a new Font object,
		/// and the document is marked dirty even when nothing was selected.
		/// </summary>
		private void SetFontStyle(FontStyle style, bool remove)
		{
			try
			{
				// Add/Remove the style
				foreach (var selectedItem in Editor.SelectedItems.OfType<ITextItem>())
				{
					if (remove)
						selectedItem.Font = new Font(selectedItem.Font, selectedItem.Font.Style & ~style);
					else
						selectedItem.Font = new Font(selectedItem.Font, selectedItem.Font.Style | style);
				}

				Editor.MarkDirty();
				InvalidateSelected();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex) ;
			}			
		}


		private void _commandSetFontSize_Executed(object sender, EventArgs e)
		{
			try
			{
				var ctl = sender as ComboBoxItem ;

				if (ctl != null)
				{
					var dirty = false ;
					var text = ctl.Text ;
					
					// An empty edit text falls back to the selected entry's string.
					if (String.IsNullOrEmpty(text))
						text = ctl.SelectedItem.ToString() ;

					// Takes the first decimal or integer in the text: "12pt" gives "12" and
					// "-10.5" gives "-10.5", which Math.Abs turns into 10.5. If no digits are
					// found, the value is empty, TryParse fails and nothing changes.
					var sizeText = Regex.Match(text, @"[-+]?\d*\.\d+|\d+").Value;
					float size = 0;

					if (float.TryParse(sizeText, out size))
					{
						size = Math.Abs(size);

						foreach (var selectedItem in Editor.SelectedItems.OfType<ITextItem>())
						{
							// Items already at the requested size are skipped, so the document is
							// marked dirty only if at least one size really changed.
							if (size != selectedItem.Font.Size)
							{
								// Rebuilding from the family, size, style and unit keeps bold,
								// italic and other styles on the item.
								selectedItem.Font = new Font(selectedItem.Font.FontFamily, size, selectedItem.Font.Style, selectedItem.Font.Unit);
								// Writes the item's resulting size back into the combo, so the
								// control shows the parsed number rather than the raw entry.
								ctl.Text = selectedItem.Font.Size.ToString();
								dirty = true ;
							}
						}
					}

					if (dirty)
					{
						Editor.MarkDirty();
						InvalidateSelected();
					}
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex) ;
			}
		}



		private void _commandSetFont_Executed(object sender, EventArgs e)
		{
			try
			{
				var ctl = sender as ComboBoxItem;

				if (ctl != null)
				{
					// Replaces only the family, taking its name from the combo text and keeping
					// each item's size, style and unit.
					foreach (var selectedItem in Editor.SelectedItems.OfType<ITextItem>())
						selectedItem.Font = new Font(ctl.Text, selectedItem.Font.Size, selectedItem.Font.Style, selectedItem.Font.Unit);

					Editor.MarkDirty();
					InvalidateSelected();
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		private void _commandPaste_Executed(object sender, EventArgs e)
		{
			OnPaste();
		}

		private void _commandCopy_Executed(object sender, EventArgs e)
		{
			OnCopy();
		}
		#endregion

		#region Handle Command: Settings

		private void _commandViewLogfiles_Executed(object sender, EventArgs e)
		{
			try
			{
				// Open latest log file
                string file = Utils.GetLastUpdatedFileInDirectory(QXEnvironment.LogFolder);

				if (File.Exists(file))
				{
                    // Hands the file path to the shell, which opens it with whatever program is
                    // associated with its type.
                    Process.Start(file);
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
        }

		private void _commandSendLogfiles_Executed(object sender, EventArgs e)
		{
			try
			{
                // Zipping and sending are done entirely by ZipAndSendLogfilesCommand, and any
                // exception it throws is reported here.
                ZipAndSendLogfilesCommand.Execute();
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		private void _commandBrowseDataFolder_Executed(object sender, EventArgs e)
		{
			try
			{
                // Opens the settings directory through the shell only when it exists, so a missing
                // folder does nothing.
                if(Directory.Exists(QXEnvironment.SettingsDir))
				{
                    Process.Start(QXEnvironment.SettingsDir);
				}
			}
			catch (Exception ex)
			{
				Utils.ReportException(ex);
			}
		}

		#endregion
		#region Insert
		/// <summary>
		/// Follows the same subscribe-then-assign pattern as BindHomeCommands for the Insert tab's
		/// audio, speech, shape and text buttons.
		/// </summary>
		private void BindInsertCommands()
		{
			_commandInsertAudio.Executed += _commandInsertAudio_Executed ;
			buttonItemInsertAudio.Command = _commandInsertAudio;

			_commandInsertSpeech.Executed += _commandInsertSpeech_Executed;
			buttonItemInsertSpeech.Command = _commandInsertSpeech;

			_commandInsertShape.Executed += _commandInsertShape_Executed;
			buttonItemInsertShape.Command = _commandInsertShape;

			_commandInsertText.Executed += _commandInsertText_Executed;
			buttonItemInsertText.Command = _commandInsertText;
		}

		#endregion
    }
}
