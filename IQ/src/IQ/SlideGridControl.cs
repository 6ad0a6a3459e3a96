/*
 * Shows one table row per slide of the editor reached through MainForm.Instance and writes cell
 * edits back into those slides. Row 0 is a fixed header, and slide x sits in row x+1. The columns
 * are the number, the question, seven answers, the correct answer and the category. RefreshTable
 * rebuilds every row from the editor, and SelectSlide moves the selection from outside. A change
 * of the selected row raises SelectionChanged with the slide index and reshapes the correct-answer
 * combo for that row. The nested ValueChangedEvent controller copies changed cells back into the
 * slide, updates its thumbnail and marks the editor dirty.
 */
using System;
using System.ComponentModel;
using System.Threading;
using SourceGrid;
using HtmlPrinter;
using SourceGrid.Exporter;

using DevAge.ComponentModel;
using DevAge.ComponentModel.Validator;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using SourceGrid.Cells.Controllers;
using DevAge.Shell;
using System.IO;
using Resources = IQ.Properties.Resources;

namespace IQ
{
	public class SlideGridControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private Grid grid1;

		public delegate void SelectionChangedHandler(int n);
		private SelectionChangedHandler _selectionChanged;
		/// <summary>
		/// Adding and removing handlers is lock-free. Each accessor reads the field, builds the
		/// combined or reduced delegate and swaps it in with CompareExchange. If another thread
		/// changed the field in the meantime, the loop retries with the newer value, so no
		/// concurrent subscription is lost.
		/// </summary>
		public event SelectionChangedHandler SelectionChanged
		{
			add
			{
				SelectionChangedHandler oldHandler, intermediateHandler, currentHandler;
				currentHandler = _selectionChanged;
				do
				{
					oldHandler = currentHandler;
					intermediateHandler = (SelectionChangedHandler)Delegate.Combine(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<SelectionChangedHandler>(ref _selectionChanged, intermediateHandler, oldHandler);

				} while (currentHandler != oldHandler);
			}

			remove
			{
				SelectionChangedHandler oldHandler, intermediateHandler, currentHandler;
				currentHandler = _selectionChanged;
				do
				{
					oldHandler = currentHandler;
					intermediateHandler = (SelectionChangedHandler)Delegate.Remove(oldHandler, value);
					currentHandler = Interlocked.CompareExchange<SelectionChangedHandler>(ref _selectionChanged, intermediateHandler, oldHandler);
				}
				while (currentHandler != oldHandler);

			}
		}

		/// <summary>
		/// Index of the correct-answer column, matching the header created at column 9 in
		/// CreateGrid.
		/// </summary>
		private enum GridColumns {
			ColCorrectAnswer = 9
		};

		/// <summary>
		/// Editors shared by many cells. RefreshTable disposes and recreates them on each rebuild,
		/// so cells from an earlier build must not keep using them.
		/// </summary>
		private ComboBox _comboCategories;
		private ComboBox _comboCorrectAnswers;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlideGridControl));
			this.grid1 = new Grid();
			this.SuspendLayout();
			// 
			// grid1
			// 
			resources.ApplyResources(this.grid1, "grid1");
			this.grid1.AutoStretchColumnsToFitWidth = true;
			this.grid1.Name = "grid1";
			this.grid1.OptimizeMode = CellOptimizeMode.ForRows;
			this.grid1.SelectionMode = GridSelectionMode.Column;
			this.grid1.TabStop = true;
			this.grid1.ToolTipText = "";
			// 
			// SlideGridControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.grid1);
			this.Name = "SlideGridControl";
			this.ResumeLayout(false);
            this.PerformLayout();

		}
		/// <summary>
		/// Re-entrancy guard for SelectSlide, so that a selection made inside it cannot start
		/// another SelectSlide.
		/// </summary>
		private bool _inSelectSlide 	= false;
		public Grid Grid
		{
			get
			{
				return grid1;
			}
		}
		public SlideGridControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
			// Fill grid with task controls
			//
            CreateGrid();
            // The grid's selection event is routed to Selection_SelectionChanged, which raises
            // this control's SelectionChanged only for non-header rows.
            grid1.Selection.SelectionChanged += new EventHandler(Selection_SelectionChanged);

			//
			//  Add a SourceGrid Controller for the ValueChanged event.
			//  This event is raised only when the value has changed.
            Grid.Controller.AddController(new ValueChangedEvent());

            // Without a main form and editor there is nothing to load, and the grid keeps only its
            // header row.
            if (MainForm.Instance == null || MainForm.Instance.Editor == null)
                return;
            RefreshTable();
		}
        public void CommitPendingEdits()
        {
        }
	
	
		
		#region Create Grid
		
		/// <summary>
		/// This function add and initialize the grid control in the form
		/// </summary>
        private void CreateGrid()
        {
            // Sets up 11 columns and a single fixed header row. Rows added later by RefreshTable
            // start at index 1.
            grid1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            grid1.ColumnsCount = 11;
            grid1.FixedRows = 1;
            grid1.Rows.Insert(0);
            grid1[0, 0] = new ColumnHeader("#");
            grid1[0, 1] = new ColumnHeader(Resources.Question);
            grid1[0, 2] = new ColumnHeader(Resources.Answer1);
            grid1[0, 3] = new ColumnHeader(Resources.Answer2);
            grid1[0, 4] = new ColumnHeader(Resources.Answer3);
            grid1[0, 5] = new ColumnHeader(Resources.Answer4);
            // Answers E to G take their header text from the IQLib resource string followed by the
            // letter, while the first four answers have their own resources.
            grid1[0, 6] = new ColumnHeader(IQLib.Resources.Answer + " E");           
            grid1[0, 7] = new ColumnHeader(IQLib.Resources.Answer + " F");       
            grid1[0, 8] = new ColumnHeader(IQLib.Resources.Answer + " G");
            grid1[0, 9] = new ColumnHeader(Resources.CorrectAnswer);
            grid1[0, 10] = new ColumnHeader(Resources.Category);
        }
        
		#endregion

        /// <summary>
        /// Exports the grid to a fixed temp file name, which is overwritten on every call because
        /// of FileMode.Create. It returns the path, or an empty string after showing an error
        /// dialog. Print and PrintPreview act only when the length is nonzero.
        /// </summary>
        private string htmlFromGrid()
		{
			string fileName = "";
			try
			{
                fileName = Path.Combine(Path.GetTempPath(), "tmpSlideGridExport.htm");
                using (FileStream stream = new FileStream(fileName, System.IO.FileMode.Create, FileAccess.Write))
                {
                    HTML exporter = new HTML(ExportHTMLMode.Default, Path.GetTempPath(), "", stream);
                    exporter.Export(grid1);
                    stream.Close();
                }
			}
			catch (Exception ex)
			{
				DevAge.Windows.Forms.ErrorDialog.Show(this, ex, "HTML Export Error");
				fileName = "";
			}
			return fileName;
		}
		public void Print()
		{
			// Reads the whole exported HTML back into memory and passes it to the printer.
			string fileName = htmlFromGrid();
            if (fileName.Length > 0)
            {
                HtmlPrinter.HtmlPrinter p = new HtmlPrinter.HtmlPrinter();
                StreamReader reader = new StreamReader(fileName);
                string htmlData = reader.ReadToEnd();
                reader.Close();
                p.PrintHtml(htmlData, false);
            }
		}
        public void PrintPreview()
        {
            string fileName = htmlFromGrid();
            if (fileName.Length > 0)
            {
                Utilities.OpenFile(fileName);
            }
        }
		#region Functions that perform the task

        /// <summary>
        /// Rebuilds every data row from the editor's slides. Old combo editors are disposed first.
        /// The correct-answer combo is reused only when it exists but its control was never
        /// created.
        /// </summary>
        public void RefreshTable()
        {
            if (_comboCategories != null && _comboCategories.Control != null)
            {
                _comboCategories.Control.Dispose();
                _comboCategories.Dispose();
                _comboCategories = null;
            }
            if (_comboCorrectAnswers != null && _comboCorrectAnswers.Control != null)
            {
                _comboCorrectAnswers.Control.Dispose();
                _comboCorrectAnswers.Dispose();
                _comboCorrectAnswers = null;
            }

            string[] CategoryNames = MainForm.Instance.Editor.CategoryNames();
            _comboCategories = new ComboBox(typeof(string), CategoryNames, true);
            _comboCategories.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            // Offers A to G at first, and UpdateAnswersCombo later trims this list per row.
            if (_comboCorrectAnswers == null)
            {   // don't need multiple instances
                string[] standardAnswers = new string[] { "A", "B", "C", "D", "E", "F", "G" };
                _comboCorrectAnswers = new ComboBox(typeof(string), standardAnswers, true);
                _comboCorrectAnswers.EditableMode = EditableMode.Focus | EditableMode.AnyKey | EditableMode.SingleClick | EditableMode.F2Key;
            }
            // Subscribers are detached during the rebuild, so the Redim and SelectCell calls below
            // do not report selection changes. The finally block restores them even if the rebuild
            // throws.
            SelectionChangedHandler oldValue = _selectionChanged;
            _selectionChanged = null;
            try
            {
                // remember the current active position so we can restore after creating the grid
                int row = -1;
                int column = -1;
                // Only positions past the header row and the number column are remembered.
                // Otherwise row or column stays -1.
                Position oldpos = grid1.Selection.ActivePosition;
                if (oldpos.Row > 0)
                    row = grid1.Selection.ActivePosition.Row;
                if (oldpos.Column > 0)
                    column = grid1.Selection.ActivePosition.Column;
                // delete all the rows we have
                if (grid1.Rows.Count > 1)
                    grid1.Redim(1, 11);

                grid1.ResumeLayout(false);

                // Every slide gets a row with its one-based number. Slides that are not
                // IQLib.Question keep only that number cell.
                for (int x = 0; x < MainForm.Instance.Editor.SlideCount; x++)
                {
                    IQLib.Slide q = MainForm.Instance.Editor[x];
                    grid1.Rows.Insert(x + 1);
                    grid1[x + 1, 0] = new Cell((q.SlideNumber + 1).ToString(), typeof(string));

                    IQLib.Question qq = q as IQLib.Question;
                    if (qq == null)
                        continue;
                    grid1[x + 1, 1] = new Cell(q.Question.Text, typeof(string));
                    // put in the answer alternatives and count the number of valid answers
                    int numberOfAnswers = 0;
                    // An empty answer shows a centered, non-editable "-". Only filled answers are
                    // counted. For example, with answers 0, 1 and 3 filled, the count is 3 and the
                    // combo later offers A, B and C.
                    for (int i = 0; i < 7; ++i)
                    {
                        if (qq.isEmptyAnswer(i))
                        {	// empty answer, set the answer to '-'
                            grid1[x + 1, 2 + i] = new Cell("-", typeof(string));
                            grid1[x + 1, 2 + i].Editor.AllowStringConversion = false;
                            grid1[x + 1, 2 + i].Editor.EnableEdit = false;
                            var view = new SourceGrid.Cells.Views.Cell();
                            view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
                            grid1[x + 1, 2 + i].View = view;
                        }
                        else
                        {	// something in the control
                            numberOfAnswers++;
                            grid1[x + 1, 2 + i] = new Cell(q.Answer(i).Text, typeof(string));
                        }
                    }

                    // An editable slide with a stored correct answer gets the combo. An editable
                    // slide without one gets a plain text cell. Any other slide gets a dash with
                    // no editor.
                    if (CanEditCorrectAnswer(qq))
                        if (string.IsNullOrEmpty(qq.CorrectAnswer) == false && qq.CorrectAnswer.Length > 0)
                            SetCorrectAnswerCombo(x, qq, numberOfAnswers);
                        else
                            grid1[x + 1, (int)GridColumns.ColCorrectAnswer] = new Cell(q.CorrectAnswer, typeof(string));
                    else
                        DisableCorrectAnswerCell(x);
                    // Every question row shares the single category combo as its editor.
                    grid1[x + 1, 10] = new Cell(qq.Category);
                    grid1[x + 1, 10].Editor = _comboCategories;
                    // I don't want the category effected by case.
                    _comboCategories.AllowStringConversion = false;
                }
                // The old selection is restored only if its row still exists after the rebuild.
                if (row > 0 && row < grid1.RowsCount)
                    grid1.Selection.SelectCell(new Position(row, column), true);
            }
            finally
            {
                grid1.ResumeLayout(true);
                _selectionChanged = oldValue;
            }
		} // RefreshTable
		
		/// <summary>
		/// Puts the stored correct answer into column 9, attaches the shared combo and limits the
		/// combo's choices to the number of answers.
		/// </summary>
		private void SetCorrectAnswerCombo(int nSlide, IQLib.Slide q, int numberOfAnswers)
		{
			// set the correct answer to the combo box
            grid1[nSlide + 1, (int)GridColumns.ColCorrectAnswer] = new Cell(q.CorrectAnswer);
            grid1[nSlide + 1, (int)GridColumns.ColCorrectAnswer].Editor = _comboCorrectAnswers;
			UpdateAnswersCombo(numberOfAnswers, q.CorrectAnswer);
			// I don't want the correct answer effected by case.
			_comboCorrectAnswers.AllowStringConversion = false;
		}
		
		/// <summary>
		/// Shows "-" in the correct-answer cell and removes its editor, so the cell cannot be
		/// edited.
		/// </summary>
		private void DisableCorrectAnswerCell(int nSlide)
		{
			// show a dash and remove the editor
            grid1[nSlide + 1, (int)GridColumns.ColCorrectAnswer] = new Cell("-", typeof(string));
            grid1[nSlide + 1, (int)GridColumns.ColCorrectAnswer].Editor = null;
		}
		
		/// <summary>
		/// Returns false for iQuestion and iPoll slides and true for every other slide type.
		/// </summary>
		private static bool CanEditCorrectAnswer(IQLib.Slide slide)
		{
			// some slide types cannot have correct answers
            if (slide.Type != IQLib.Slide.SlideType.iQuestion && slide.Type != IQLib.Slide.SlideType.iPoll)
                return true;
            return false;
		}

		/// <summary>
		/// Update the set of answers we self to corrrespond to the number of used anweres available.
		/// </summary>
		/// <param name="numberOfAnswers">The number of choices to be available for the correct answer</param>
		/// <param name="current">The current correct answer; will be made visible in the combo.</param>
		private void UpdateAnswersCombo(int numberOfAnswers, string current)
		{
			// Keeps the first numberOfAnswers letters of A to G, so 4 gives A, B, C and D. A value
			// above 7 makes Array.Copy throw, and a negative value fails when the array is
			// created. The current answer is written to the combo's control only if that control
			// exists.
			if (_comboCorrectAnswers != null)
			{
				string[] standardAnswers = new string[] { "A", "B", "C", "D", "E", "F", "G" };
				string[] correctAnswers = new string[numberOfAnswers];
				System.Array.Copy(standardAnswers, correctAnswers, numberOfAnswers);
				_comboCorrectAnswers.StandardValues = correctAnswers;
				if (_comboCorrectAnswers.Control != null)
					_comboCorrectAnswers.Control.Text = current;
			}
		}
		
		/// <summary>
		/// Select a particular row programatically. Usually synchronize with the thumb view
		/// </summary>
        public void SelectSlide(int nSlide)
        {
            try
            {
                // Also returns early when called again while a selection is in progress.
                if (_inSelectSlide)
                    return;
                _inSelectSlide = true;
                // Slide nSlide maps to row nSlide+1. The current column is kept when it lies past
                // the number column, and column 0 is used otherwise.
                int column = 0;
                int row = nSlide + 1;
                Position oldpos = grid1.Selection.ActivePosition;
                if (oldpos.Column > 0)
                    column = grid1.Selection.ActivePosition.Column;
                Grid.Selection.ResetSelection(true);	// don't send an event
                Position p = new Position(row, column);
                Grid.Selection.SelectCell(p, true);
                // Scrolls the grid so that the newly selected cell is visible.
                Grid.ShowCell(p, true);
            }
            catch {
                throw;
            }
            finally
            {
                _inSelectSlide = false;
            }
		}

		private void Selection_SelectionChanged(object sender, EventArgs e)
		{
			// selection changed
            int r = grid1.Selection.ActivePosition.Row;
            // Runs only when there are subscribers and the row is not the header. The subscriber
            // check also means nothing here runs while RefreshTable has detached them.
            if (_selectionChanged != null && r > 0)
            {
                try
                {
                    int nSlide = r - 1;
                    _selectionChanged.Invoke(nSlide);
                    IQLib.Slide q = MainForm.Instance.Editor[nSlide];
                    int numberOfAnswers = q.AnswerCount;

                    // A cell that an earlier rebuild left disabled is turned into a combo cell
                    // before the combo's choices are updated.
                    if (CanEditCorrectAnswer(q))
                    {
                        if ((grid1[r, (int)GridColumns.ColCorrectAnswer].Editor is ComboBox) == false)
                        {   // this cell was previously disabled. We need to set it up for the combo box
                            SetCorrectAnswerCombo(nSlide, q, numberOfAnswers);
                        }
                        UpdateAnswersCombo(numberOfAnswers, q.CorrectAnswer);
                        string str = grid1[r, (int)GridColumns.ColCorrectAnswer].Value as string;
                        // When the cell holds nothing or the placeholder dash, the combo starts at
                        // "A".
                        if (string.IsNullOrEmpty(str) || str == "-")
                            str = "A";
                        _comboCorrectAnswers.SetEditValue(str);
                    }
                    else
                    {
                        DisableCorrectAnswerCell(nSlide);
                    }
                }
                catch {
                }
            }
		}
		#endregion

        /// <summary>
        /// Grid controller that handles every cell value change. It captures the grid, reads the
        /// selected index when the cell's editor is a combo (and -1 otherwise) and converts the row
        /// to a slide index. If updateSlideWithRow reports a change, it refreshes that slide's
        /// thumbnail and sets the editor's Dirty flag.
        /// </summary>
        internal class ValueChangedEvent : ControllerBase
        {
            Grid _grid;
            public override void OnValueChanged(CellContext sender, EventArgs e)
            {
                base.OnValueChanged(sender, e);
                _grid = sender.Grid as Grid;
                ComboBox cb = sender.Cell.Editor as ComboBox;
                int index = -1;
                if (cb != null)
                    index = cb.Control.SelectedIndex;
                int nSlide = sender.Position.Row - 1;
                if (updateSlideWithRow(nSlide, sender.Position.Row, index))
                {
                    MainForm.Instance.ThumbNails.UpdateThumbNail(nSlide);
                    MainForm.Instance.Editor.Dirty = true;
                }
            }
            /// <summary>
            /// Compares each cell's string form with the slide and copies over any that differ. It
            /// returns true if anything changed.
            /// </summary>
            private bool updateSlideWithRow(int nSlide, int Row, int index)
            {
                bool dirty = false;
                IQLib.Slide q = MainForm.Instance.Editor[nSlide];
                // Only question rows have cells beyond the slide number (see RefreshTable).
                if (!(q is IQLib.Question))
                    return dirty;
                if (q.Question.Text != _grid[Row, 1].ToString())
                {
                    dirty = true;
                    q.Question.Text = _grid[Row, 1].ToString();
                }
                int i = 0;
                // get the valid answers
                for (i = 0; i < q.AnswerCount; ++i)
                {
                    // Empty answers are skipped, so their "-" placeholders are never written back.
                    if (q.Answer(i).Text != _grid[Row, i + 2].ToString() &&  q.isEmptyAnswer(i) == false)
                    {
                        dirty = true;
                        q.Answer(i).Text = _grid[Row, i + 2].ToString();
                    }
                }
                // get the correct answer
                if (CanEditCorrectAnswer(q) && q.CorrectAnswer != _grid[Row, (int)GridColumns.ColCorrectAnswer].ToString())
                {
                    dirty = true;
                    q.CorrectAnswer = _grid[Row, (int)GridColumns.ColCorrectAnswer].ToString();
                }

                var qq = q as IQLib.Question;
                // get the category
                if (qq.Category != _grid[Row, 10].ToString())
                {
                    // The category changes only when the edit came through a combo. The combo's
                    // selected index is used to pick the entry in SlideStore.Masters, so it relies
                    // on the category list order matching Masters.
                    if (index > -1)  // category was changed
                    {
                        dirty = true;
                        qq.SelectedCategory = qq.SlideStore.Masters[index] as IQLib.Category;
                        qq.Category = _grid[Row, 10].ToString();
                        MainForm.Instance.Refresh();
                        MainForm.Instance.RefreshPropertyGrid();

                    }
                }
                return dirty;
            }
        }
    }
}
