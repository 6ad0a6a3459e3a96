/*
 * Runs one single-player quiz session per player at a time: the form collects entry fields for
 * each player, launches an external quiz executable with that player's name and a fresh score
 * file, and when the process exits appends a row to a results table saved as CSV in the per-user
 * data folder. A buzzer connection, created in ConnectBuzzerHal, can start the quiz like the Start
 * button. That connection is released before each launch and rebuilt after exit. The fields, the
 * label and textbox lists, and the results table are kept in step by createFields, CreateDataTable
 * and the setup dialog. Holding Ctrl shows the results, setup and exit buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using QXC;
using BuzzerHAL;
using iQSettings;
using IQLib;
using System.Threading;

namespace iQShell
{
	public class Mainform : Form
	{
		#region Member Variables

		const string scoreFileName = "scores";
		const string resultFileName = "totalscore.csv";

		private IContainer components;
		private Panel dataPanel;
		private Button buttonStart;

		private string quizFile = String.Empty;
		private string scoreFile = String.Empty;
		private string _resultFile = String.Empty;
		System.Data.DataTable _dataTable;
		/// <summary>
		/// Configured entry fields, in order. Fields with an empty name get no label or textbox, so
		/// indexes here can differ from indexes in _labels and _textboxes.
		/// </summary>
		List<SoloField> _fields = new List<SoloField>();

		List<Label> _labels = new List<Label>();
		List<TextBox> _textboxes = new List<TextBox>();
		IntPtr _hUsbEventHandle = IntPtr.Zero;

		/// <summary>
		/// Panel and Start button bounds captured in Form1_Load before any layout change, so
		/// ResetPanel can restore them.
		/// </summary>
		Rectangle _rectPanel;
		Rectangle _rectButtonstart;

		#region Buzzer Member Variables
		BuzzerHAL.IBuzzerHAL _buzzerHAL;
		object _syncRoot = new object();
		/// <summary>
		/// Set under _syncRoot when a buzz has queued Start, and cleared when Start finishes, so a
		/// burst of buzzes launches the quiz once.
		/// </summary>
		bool _processingBuzz;
		#endregion

		private Button buttonOpenResults;
		private Button buttonExit;
		private Button buttonErase;
		private Button buttonSetup;

		const int WM_KEYDOWN = 0x100;
		const int WM_KEYUP = 0x101;

		QXC.LV _lv;
		#endregion

		#region Constructor
		public Mainform(string[] args)
		{
			try{
				bool nlicensed = false; 
				string message = String.Empty;

				_lv =new QXC.LV();
                _lv.EnableLogging("shell");
				_lv.ValidateLicenseAtStartup("", ref nlicensed, ref message, false);

				// In this branch quizFile stays empty, so Form1_Load closes the form once it has
				// loaded.
				if (_lv.IsHome)
				{
					//huidige persoon mag de app niet starten
					System.Windows.Forms.MessageBox.Show("This functionality is disabled in ValsaNo Home Edition. Please upgrade to the Pro edition if you would like to use this functionality.");
					InitializeComponent();
				}
				else
				{
					//	The licensecheck has passed, now we can use this app.


				
					#region Load Quiz
					if (args.Length == 0)
					{
						OpenFileDialog dlgOpen = new OpenFileDialog();

						dlgOpen.Title = IQLib.Resources.SelectaQuiz;
						dlgOpen.Filter = IQLib.Resources.iQFiles;
						if (dlgOpen.ShowDialog() == DialogResult.OK)
						{
							quizFile = dlgOpen.FileName;
						}
					}
					else
					{
						quizFile = args[0];
					}

					#endregion

					InitializeComponent();

					_fields = new SoloFields().load();

					this._resultFile = DataDir() + "\\" + resultFileName;

					// Needs _fields and _resultFile set first, because a new table gets one column
					// per field and an existing file is read from _resultFile.
					_dataTable = CreateDataTable();


					#region Load Backround Image
					string backgroundFile = System.Windows.Forms.Application.StartupPath + @"\ValsaNoSolo.jpg";

					if (File.Exists(backgroundFile) == false)
					{
						backgroundFile = System.Windows.Forms.Application.StartupPath + @"\ValsaNoSolo.png";
					}

					if (File.Exists(backgroundFile))
					{
						BackgroundImage = Image.FromFile(backgroundFile);
					}
					#endregion

					// These buttons stay hidden until Ctrl is held; see ProcessKeyPreview.
					buttonOpenResults.Visible = false;
					buttonSetup.Visible = false;
					buttonExit.Visible = false;
				}

			}
			catch(Exception exc)
			{
				// A failure here is only reported; the form is still created and shown by the
				// caller.
				ReportError(exc);
			}

		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mainform));
            this.dataPanel = new System.Windows.Forms.Panel();
            this.buttonErase = new System.Windows.Forms.Button();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonOpenResults = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonSetup = new System.Windows.Forms.Button();
            this.dataPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataPanel
            // 
            resources.ApplyResources(this.dataPanel, "dataPanel");
            this.dataPanel.BackColor = System.Drawing.Color.DodgerBlue;
            this.dataPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dataPanel.Controls.Add(this.buttonErase);
            this.dataPanel.Controls.Add(this.buttonStart);
            this.dataPanel.Name = "dataPanel";
            // 
            // buttonErase
            // 
            resources.ApplyResources(this.buttonErase, "buttonErase");
            this.buttonErase.Name = "buttonErase";
            this.buttonErase.UseVisualStyleBackColor = true;
            this.buttonErase.Click += new System.EventHandler(this.buttonErase_Click);
            // 
            // buttonStart
            // 
            resources.ApplyResources(this.buttonStart, "buttonStart");
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonOpenResults
            // 
            resources.ApplyResources(this.buttonOpenResults, "buttonOpenResults");
            this.buttonOpenResults.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonOpenResults.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Teal;
            this.buttonOpenResults.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.buttonOpenResults.Name = "buttonOpenResults";
            this.buttonOpenResults.UseVisualStyleBackColor = false;
            this.buttonOpenResults.Click += new System.EventHandler(this.buttonOpenResults_Click);
            // 
            // buttonExit
            // 
            resources.ApplyResources(this.buttonExit, "buttonExit");
            this.buttonExit.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Teal;
            this.buttonExit.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.UseVisualStyleBackColor = false;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // buttonSetup
            // 
            resources.ApplyResources(this.buttonSetup, "buttonSetup");
            this.buttonSetup.BackColor = System.Drawing.Color.RoyalBlue;
            this.buttonSetup.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Teal;
            this.buttonSetup.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.buttonSetup.Name = "buttonSetup";
            this.buttonSetup.UseVisualStyleBackColor = false;
            this.buttonSetup.Click += new System.EventHandler(this.buttonSetup_Click);
            // 
            // Mainform
            // 
            this.AcceptButton = this.buttonStart;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(82)))), ((int)(((byte)(159)))));
            this.ControlBox = false;
            this.Controls.Add(this.buttonSetup);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonOpenResults);
            this.Controls.Add(this.dataPanel);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Mainform";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Mainform_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.dataPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Implementation
		/// <summary>
		/// Returns the application's folder under the roaming AppData path. A failed create is
		/// ignored, so callers still get the path and fail later on file access.
		/// </summary>
		private string DataDir()
		{
			string retValue = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\ValsaNo";

			try
			{
				System.IO.Directory.CreateDirectory(retValue);
			}
			catch
			{
			}

			return retValue;
		}

		/// <summary>
		/// Lights go on only when enable is true and the device is connected. Otherwise they go
		/// off. Does nothing while no buzzer object exists, as between a launch and the quiz
		/// process exiting.
		/// </summary>
		private void SetBuzzerState(bool enable)
		{
			if (_buzzerHAL == null)
			{
				return;
			}

			if (_buzzerHAL.Connected && enable)
			{
				_buzzerHAL.LigthsOn();
			}
			else
			{
				_buzzerHAL.LigthsOff();
			}
		}
		#endregion


		#region Buzzer Implementation
		private void Form1_Load(object sender, EventArgs e)
		{
			try
			{
				// Captured before ApplyLayoutForZeroFields shrinks anything. Only the size is kept
				// for the panel, since ResetPanel centres it again anyway.
				_rectPanel = new Rectangle(0, 0, dataPanel.Width, dataPanel.Height);
				_rectButtonstart = new Rectangle(buttonStart.Left, buttonStart.Top, buttonStart.Width, buttonStart.Height);

				if (quizFile.Length == 0)
				{
					// Closed once Load has returned: a form closed inside its own Load cannot be shown.
					BeginInvoke(new InvokeDelegate(Close));
					return;
				}

				ApplyLayoutForZeroFields();

				Rectangle rectForm = ClientRectangle;
				Rectangle rectPanelClient = dataPanel.ClientRectangle;

				// Centres the panel: for a 1920-wide client area and a 600-wide panel, Left =
				// (1920 - 600) / 2 = 660.
				dataPanel.Left = (rectForm.Width - rectPanelClient.Width) / 2;
				dataPanel.Top = (rectForm.Height - rectPanelClient.Height) / 2;

				ConnectBuzzerHal();

				createFields();

				UpdateUI();
				BringToFront();
				Activate();
				if (_textboxes.Count > 0)
				{
					_textboxes[0].Focus();
				}
			}
			catch(Exception exc)
			{
				ReportError(exc);
			}
		}

		/// <summary>
		/// Our app is able to run without fields as well, but we need to have some adjustments to
		/// the layout to make it look pretty
		/// </summary>
		private void ApplyLayoutForZeroFields()
		{
			// With no fields, the panel shrinks to a third of its height and the Start button is
			// centred in it. For a 600×300 panel: height 100, button 150×33, Left (600-150)/2 =
			// 225, Top (100-33)/2 = 33.
			if (_fields.Count == 0)
			{
				dataPanel.Height = dataPanel.Height / 3;

				buttonStart.Height = (dataPanel.Height / 3);
				buttonStart.Width = (dataPanel.Width / 4);
				
				buttonStart.Left = (dataPanel.Width - buttonStart.Width) / 2;
				buttonStart.Top = (dataPanel.Height - buttonStart.Height) / 2;

			}
		}


		/// <summary>
		/// Resets the startpanel back to its original size and location
		/// </summary>
		private void ResetPanel()
		{
			// Restores the captured bounds first, so the zero-field shrink is applied to the full
			// size and not to an already-shrunk panel.
			dataPanel.Left = _rectPanel.Left;
			dataPanel.Top = _rectPanel.Top;
			dataPanel.Width = _rectPanel.Width;
			dataPanel.Height = _rectPanel.Height;

			buttonStart.Left = _rectButtonstart.Left;
			buttonStart.Top = _rectButtonstart.Top;
			buttonStart.Width = _rectButtonstart.Width;
			buttonStart.Height = _rectButtonstart.Height;

			ApplyLayoutForZeroFields();

			Rectangle rectForm = ClientRectangle;
			Rectangle rectPanelClient = dataPanel.ClientRectangle;

			dataPanel.Left = (rectForm.Width - rectPanelClient.Width) / 2;
			dataPanel.Top = (rectForm.Height - rectPanelClient.Height) / 2;
		}

		/// <summary>
		/// Creates a new buzzer object each time it is called, so the handler subscription and USB
		/// registration are repeated for each object. Disconnect before Connect starts from a fresh
		/// connection.
		/// </summary>
		private void ConnectBuzzerHal()
		{
			Settings.Load(Settings.DefaultSettingsFile, System.Windows.Forms.Application.StartupPath);

			_buzzerHAL = Factory.Create(Settings.BuzzerSystem);
			_buzzerHAL.OnBuzz += new BuzzEventHandler(_buzzerHAL_OnBuzz);
			_hUsbEventHandle = _buzzerHAL.RegisterForUsbEvents(this.Handle);

			_buzzerHAL.Disconnect();
			_buzzerHAL.Connect(this, Settings.KeypadString, Settings.Channel);
		}

		/// <summary>
		/// Only queues Start while the Start button is enabled, which UpdateUI allows only when
		/// every obligatory field has text. BeginInvoke runs Start on the UI thread.
		/// </summary>
		private void _buzzerHAL_OnBuzz(int nKeyPad, BuzzerHAL.ButtonStates state)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(_syncRoot, ref lockTaken);
				if (buttonStart.Enabled == true && !_processingBuzz)
				{
					_processingBuzz = true;
					BeginInvoke(new InvokeDelegate(Start));
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(_syncRoot);
				}
			}
		}

		/// <summary>
		/// Clears _processingBuzz even when the launch throws, so later buzzes can start the quiz
		/// again.
		/// </summary>
		private void Start()
		{
			try
			{
				buttonStart_Click(this, new EventArgs());
			}
			catch (Exception exc)
			{
				ReportError(exc);
			}
			finally
			{
				_processingBuzz = false;
			}
		}

		#endregion

		public delegate void InvokeDelegate();
		#region Event Handlers
		private void buttonStart_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				// The USB registration and the buzzer object are released before launch and
				// rebuilt by ProcessResults after the quiz process exits. Start stays disabled
				// meanwhile.
				if (_hUsbEventHandle != System.IntPtr.Zero && _buzzerHAL != null)
				{
					_buzzerHAL.UnregisterForUsbEvents(_hUsbEventHandle);
				}

				if (_buzzerHAL != null)
				{
					_buzzerHAL.Disconnect();
					_buzzerHAL.Dispose();
					_buzzerHAL = null;
				}

				buttonStart.Enabled = false;

				string exePath = Path.Combine(System.Windows.Forms.Application.StartupPath, "Quiz Show.exe");
				if (File.Exists(exePath) == false)
				{
					// Falls back to a path three directories above the startup folder when the
					// executable is not next to this program.
					exePath = System.Windows.Forms.Application.StartupPath + @"\..\..\..\torsanix\bin\release\Quiz Show.exe";
				}

				Process iq = new Process();
				iq.Exited += new EventHandler(iq_Exited);
				// Without EnableRaisingEvents, Exited is never raised and results would never be
				// processed.
				iq.EnableRaisingEvents = true;

				// Makes the score file name from the time of day. For example, 14:05:09 gives
				// "scores14_05_09.xml" where the time uses colons.
				string fileName = System.DateTime.Now.ToLongTimeString().Replace(':', '_');
				scoreFile = DataDir() + "\\" + scoreFileName + fileName + ".xml";

				iq.StartInfo.FileName = exePath;
				if (_textboxes.Count > 0)
				{
					// Quotes are removed and trailing backslashes trimmed, because a backslash
					// just before the closing quote would escape it in Windows command-line
					// parsing and merge the following arguments.
					string playerName = _textboxes[0].Text.Replace("\"", String.Empty).TrimEnd('\\');
					iq.StartInfo.Arguments = "\"" + quizFile + "\" -windowed -borderless -nosnapshot -scorefile=\"" + scoreFile + "\" -singleuser=\"" + playerName + "\"";
				}
				else
				{
					iq.StartInfo.Arguments = "\"" + quizFile + "\" -windowed -borderless -nosnapshot -scorefile=\"" + scoreFile + "\" -singleuser=\"ValsaNo Player\"";
				}

				iq.Start();
			}
			catch (Exception exc)
			{
				// On a failed launch, the button and buzzer are restored so the player can retry.
				buttonStart.Enabled = true;
				if (_buzzerHAL == null)
				{
					try
					{
						ConnectBuzzerHal();
					}
					catch (Exception connectExc)
					{
						ReportException(connectExc, "ValsaNo Solo");
					}
				}
				SetBuzzerState(true);
				ReportError(exc);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion

		private System.Data.DataTable CreateDataTable()
		{
			System.Data.DataTable retValue = null;

			bool makeNewFile = true;

			//Check if the datafile existes
			if (File.Exists(_resultFile))
			{
				try
				{
					try
					{
						// Backs up the existing results with a time suffix. File.Copy throws if
						// that backup name already exists, and the failure is ignored.
						String backupFile = System.DateTime.Now.ToShortTimeString().Replace(':', '_'); ;
						File.Copy(_resultFile, _resultFile + "." + backupFile);
					}
					catch(Exception)
					{
					}

					using (TextReader readfile = new StreamReader(_resultFile))
					{
						char separatorChar = ',';

						// Cultures that use a comma as decimal separator get ';' as the CSV
						// separator, so decimal numbers keep their commas.
						if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ",")
						{
							separatorChar = ';';
						}
						
						retValue = CsvParser.Parse(readfile, true, separatorChar);
						//If the existing file is imported succesfull, there is no need to make a new one.
						makeNewFile = false;
					}
				}
				catch (Exception exc)
				{
					// If reading fails, the error is shown and makeNewFile stays true, so an empty
					// table replaces the unreadable one.
					MessageBox.Show(exc.ToString());
				}
			}
			
			if (makeNewFile)
			{
				retValue = new System.Data.DataTable();
				// Column layout is Nr, Time, one column per field, Score, Answering Time.
				// ProcessResults fills a row by these names.
				retValue.Columns.Add("Nr", typeof(string));
				retValue.Columns.Add("Time", typeof(string));
				
				foreach (SoloField field in _fields)
				{
					retValue.Columns.Add(field._fieldName, typeof(string));
				}

				retValue.Columns.Add("Score", typeof(string));
				retValue.Columns.Add("Answering Time", typeof(string));

				DataSet ds = new DataSet();
				ds.Tables.Add(retValue);
			}
			return retValue;
		}

		private void iq_Exited(object sender, EventArgs e)
		{
			// Exited arrives on a worker thread, so processing is marshalled to the UI thread.
			if (InvokeRequired)
			{
				BeginInvoke(new InvokeDelegate(ProcessResults));
			}
		}

		private void loadScoreAndTime(ref string score, ref string time)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// With no resolver, DTDs and external entities referenced by the score file are not
			// fetched.
			doc.XmlResolver = null;
			doc.Load(scoreFile); 

			// Takes the first player element. If the element or either attribute is missing, this
			// throws, and ProcessResults reports it.
			System.Xml.XmlNode node = doc.SelectSingleNode("//player");
			score = node.Attributes["score"].Value;
			time = node.Attributes["time"].Value;
		}

		private void ProcessResults()
		{
			try
			{
				try
				{
					// Reconnects first so the buzzer works again even if processing the results
					// fails.
					ConnectBuzzerHal();
				}
				catch(Exception exc)
				{
						ReportException(exc, "ValsaNo Solo");
				}

				Cursor.Current = Cursors.WaitCursor;

				if (File.Exists(scoreFile))
				{
					using (TextReader teamsFile = new StreamReader(scoreFile))
					{
						char separatorChar = ',';

						if (CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator == ",")
						{
							separatorChar = ';';
						}

						CsvParser.Parse(teamsFile, true, separatorChar);

						DataRow newRow = _dataTable.NewRow();
						// Nr is the row count before adding, so the first stored row gets "0".
						newRow["Nr"] = _dataTable.Rows.Count.ToString();
						newRow["Time"] = DateTime.Now.ToString("dd-MM-yyyy HH:mm");;

						foreach (SoloField field in _fields)
						{
							//Determine the index of the field
							int count = 0;
							// Finds the textbox by matching the label text to the field name,
							// because empty-named fields have no controls. With no match, count
							// equals the textbox count and the guard below skips the field.
							foreach (Label label in _labels)
							{
								if (label.Text == field._fieldName)
								{
									break;
								}
								count++;
							}

							if (_textboxes.Count > count)
							{
								newRow[field._fieldName] = _textboxes[count].Text;
							}
						}

						string score = "";
						string time = "";
						loadScoreAndTime(ref score, ref time);

						newRow["Score"] = score;

						newRow["Answering Time"]=time;

						_dataTable.Rows.Add(newRow);
					}
					// The whole table is rewritten on each result, then the inputs are cleared for
					// the next player.
					SaveResults();
					ClearInput();

				}
				else
				{
					if ((_fields != null) && (_fields.Count > 0))
					{
						MessageBox.Show("No quiz results found!");
					}
				}

				// Removes the per-run score file after it has been read.
				File.Delete(scoreFile);
			}
			catch (Exception exc)
			{
				MessageBox.Show("An error occured during processing of the quiz results.\nDetails:\n" + exc.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			UpdateUI();
		}


		private void SaveResults()
		{
			using (TextWriter csvFile = new StreamWriter(_resultFile))
			{
				CsvWriter.WriteToStream(csvFile, _dataTable, true, true);
			}
		}

		/// <summary>
		/// Box.Tag holds the field's obligatory flag, set in createFields. The first obligatory box
		/// left empty disables Start, turns the buzzer lights off and greys the button.
		/// </summary>
		private void UpdateUI()
		{
			foreach (TextBox box in _textboxes)
			{
				if (((bool)box.Tag) && (box.Text.Length == 0))
				{
					buttonStart.Enabled = false;
					SetBuzzerState(false);
					buttonStart.BackColor = Color.FromKnownColor(KnownColor.ControlLight);
					return;
				}
			}
			buttonStart.Enabled = true;
			SetBuzzerState(true);
			buttonStart.BackColor = Color.Green;
		}

		private void ClearInput()
		{
			foreach (TextBox box in _textboxes)
			{
				box.Text = String.Empty;
			}
			if (_textboxes.Count > 0)
			{
				_textboxes[0].Focus();
			}
			UpdateUI();
		}

		private void ReportError(Exception exc)
		{
			MessageBox.Show(exc.ToString(), "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}


		private void buttonExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Opens the resultsform
		/// </summary>
		private void buttonOpenResults_Click(object sender, EventArgs e)
		{
			try
			{
				// Modal: the results table cannot change while the dialog is open.
				ResultsForm resultForm = new ResultsForm(_dataTable, _fields);
				resultForm.ShowDialog();

				// The admin buttons are hidden again after the dialog, whatever the state of the
				// Ctrl key.
				buttonOpenResults.Visible = false;
				buttonSetup.Visible = false;
				buttonExit.Visible = false;


				// Clearing removes all rows and overwrites the CSV with just the header.
				if (resultForm.ClearTable == true)
				{
					_dataTable.Clear();
					SaveResults();
				}

				if (_textboxes.Count > 0)
				{
					_textboxes[0].Focus();
				}
			}
			catch (Exception exc)
			{
				ReportError(exc);
			}
		}

		private void textBox_TextChanged(object sender, EventArgs e)
		{
			UpdateUI();
		}

		private void buttonErase_Click(object sender, EventArgs e)
		{
			ClearInput();
			UpdateUI();
		}



		/// <summary>
		/// Masking with Keys.KeyCode removes modifier bits. Pressing Ctrl shows the three admin
		/// buttons, and releasing it hides them. All key messages still pass to the base handler.
		/// </summary>
		protected override bool ProcessKeyPreview(ref Message m)
		{

			if (m.Msg == WM_KEYDOWN)
			{
				Keys key = (Keys)(int)m.WParam & Keys.KeyCode;

				switch (key)
				{
					case Keys.ControlKey:

						buttonOpenResults.Visible = true;
						buttonSetup.Visible = true;
						buttonExit.Visible = true;
						break;
				}
			}

			if (m.Msg == WM_KEYUP)
			{
				Keys key = (Keys)(int)m.WParam & Keys.KeyCode;
				switch (key)
				{
					case Keys.ControlKey:
						buttonOpenResults.Visible = false;
						buttonSetup.Visible = false;
						buttonExit.Visible = false;
						break;
				}
			}

			return base.ProcessKeyPreview(ref m);
		}

		/// <summary>
		/// Removes the previous controls before rebuilding, so calling it again after setup does
		/// not stack duplicates.
		/// </summary>
		private void createFields()
		{
			foreach (TextBox box in _textboxes)
			{
				dataPanel.Controls.Remove(box);
			}

			foreach (Label label in _labels)
			{
				dataPanel.Controls.Remove(label);
			}


			_labels.Clear();
			_textboxes.Clear();

			// Rows start at y = 35 and step 35, so the third shown field sits at y = 105. Labels
			// sit at x = 13 and textboxes at x = 178.
			int left = 13;
			int delta = 35;
			int textBoxLeft = 178;
			int top = delta;

			foreach (SoloField field in _fields)
			{
				if (field._fieldName.Length > 0)
				{
					Label label = new Label();
					label.Text = field._fieldName;
					label.Location = new System.Drawing.Point(left, top);
					label.Size = new Size(140, 25);


					// Obligatory fields are marked by an underlined label.
					if (field._obligatory)
					{
						label.Font = new Font("Microsoft Sans Serif", 14.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Underline)), System.Drawing.GraphicsUnit.Point, ((byte)(178)));
					}
					else
					{
						label.Font = new Font("Microsoft Sans Serif", 14.25F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Regular)), System.Drawing.GraphicsUnit.Point, ((byte)(178)));
					}

					TextBox box = new TextBox();
					box.Location = new System.Drawing.Point(textBoxLeft, top);
					box.Size = new Size(350, 50);
					box.TextChanged += new EventHandler(textBox_TextChanged);
					box.Tag = field._obligatory;

					dataPanel.Controls.Add(label);
					dataPanel.Controls.Add(box);

					_labels.Add(label);
					_textboxes.Add(box);

					top = top + delta;
				}
			}
			// The erase button is shown only when at least one input exists.
			buttonErase.Visible = _labels.Count > 0;
		}


		private void buttonSetup_Click(object sender, EventArgs e)
		{
			SoloSetupForm setupForm = new SoloSetupForm();
			//Configure the state of the setupForm
			setupForm.ResultsPresent = File.Exists(_resultFile);


			//Start the form
			setupForm.ShowDialog();

			//Process the result
			if (setupForm.ClearTable)
			{

				// The results file is deleted before CreateDataTable, so the new table is built
				// with columns for the new fields, not read from the old file.
				File.Delete(_resultFile);

				_fields = setupForm.Fields;
				createFields();

				if (_dataTable != null)
				{
					_dataTable.Clear();
				}

				_dataTable = CreateDataTable();

				// Re-lays out the panel, since the number of fields may have changed to or from
				// zero.
				ResetPanel();

				UpdateUI();
			}
			buttonOpenResults.Visible = false;
			buttonSetup.Visible = false;
			buttonExit.Visible = false;
		}

		private void Mainform_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Errors are ignored so closing always proceeds.
			try
			{
				if (_buzzerHAL != null)
				{
					_buzzerHAL.LigthsOff();
					_buzzerHAL.Disconnect();
					_buzzerHAL.Dispose();
				}
			}
			catch
			{ 
			}
		}


        /// <summary>
        /// Appends a timestamped entry to solo.log in the log folder. A failed write is ignored,
        /// and the message box still names the file.
        /// </summary>
        private void ReportException(Exception exc, string caption)
        {
            string fileName = Path.Combine(QXEnvironment.LogFolder, "solo.log");

            try
            {
                File.AppendAllText(fileName, String.Format("{0}: {1}{2}", DateTime.Now.ToString(), exc.ToString(), Environment.NewLine));
            }
            catch { }

            MessageBox.Show(String.Format("{0}\n\nMore information can be found in the logfile at '{1}'", exc.Message, fileName), caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
	}
}
