/*
 * Hosts a .NET Remoting IPC endpoint that exposes one ReplyServerImpl object, and relays between
 * that object and a keypad hardware layer (IBuzzerHAL) from a tray-resident window. Callers reach
 * the form through the static Instance, and calls into the hardware layer are moved onto the
 * form's UI thread: Invoke when a result is returned, BeginInvoke otherwise. The hardware layer is
 * created on the first Connect, which also hooks its events and registers this window for USB
 * notifications. Hardware events are forwarded to the server's Raise methods. Closing the form
 * undoes the USB registration, the event hooks and the channel.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using BuzzerHAL;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace ReplySvr
{
	public class HiddenForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Null until the first Connect creates it. The queued and invoked calls below dereference
        /// it without a check, so they rely on Connect having run first.
        /// </summary>
        private IBuzzerHAL _buzzerHAL;
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed form.
        /// </summary>
        private static HiddenForm _instance;
        /// <summary>
        /// Created in Load and published over remoting; every Raise call, including the simulated
        /// ones, goes through it.
        /// </summary>
        private ReplyServerImpl _server;
        private IpcChannel serverChannel;

        public static HiddenForm Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Handle returned by RegisterForUsbEvents. Zero means no registration, and closing uses
        /// that to skip the unregister call.
        /// </summary>
        private IntPtr _hUsbEventHandle = IntPtr.Zero;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox textBoxStatus;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowStatus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
        /// <summary>
        /// Drives the simulation. Each tick consumes one keypad number from m_keypadList.
        /// </summary>
        private System.Windows.Forms.Timer m_simTimer = new System.Windows.Forms.Timer();
        private Queue<int> m_keypadList = new Queue<int>();
        private Random m_rnd = new Random(Environment.TickCount);
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.NumericUpDown numKeypadStart;
        private System.Windows.Forms.NumericUpDown numKeypadEnd;
        private System.Windows.Forms.NumericUpDown numSeconds;

        /// <summary>
        /// Stores the instance before InitializeComponent, so Instance is already set while the
        /// form is being built.
        /// </summary>
        public HiddenForm()
		{
            _instance = this;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The simulation controls start hidden, so the status text box is the only visible
            // content.
            buttonStart.Visible = false;
            numKeypadEnd.Visible = false;
            numKeypadStart.Visible = false;
            numSeconds.Visible = false;
            m_simTimer.Tick += new EventHandler(m_simTimer_Tick);
        }

		private void HiddenForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
                // Full lets remote calls carry object references such as event subscribers, which
                // the default Low level refuses to deserialize.
                provider.TypeFilterLevel = TypeFilterLevel.Full;
                BinaryClientFormatterSinkProvider sink = new BinaryClientFormatterSinkProvider();
                IDictionary props = new System.Collections.Hashtable();
                // Clients must connect to this same IPC port name. The authorized group is the
                // current Windows account, which limits who may open the pipe.
                props["portName"] = "localhost:9090";
                props["authorizedGroup"] = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                props["exclusiveAddressUse"] = false;
                // Tries up to ten times, one second apart. If every attempt throws, serverChannel
                // stays null when the loop ends.
                int retry = 10;
                while (retry > 0)
                {
                    try
                    {
                        serverChannel = new IpcChannel(props, sink, provider);
                        break;
                    }
                    catch (System.Exception)
                    {
                        retry--;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
                _server = new ReplyServerImpl();

                // Publishes this one instance under the URI "ReplyServer", so every client shares
                // the same object and its events.
                RemotingServices.Marshal(_server, "ReplyServer");

                ChannelServices.RegisterChannel(serverChannel, false);

                notifyIcon1.Icon = ReplySvr.Properties.Resources.Exec; 
            }
            catch (System.Exception)
            {
                // could not register the .NET Remoting object so exit nicely
                System.Threading.Thread.Sleep(1000);
                // Close runs HiddenForm_FormClosing, which unregisters whatever was already set
                // up.
                this.Close();
            }

            // Runs on both the success path and the failure path, so the tray menu offers only the
            // status window.
            toolStripMenuItemClose.Visible = false;
        }

        /// <summary>
        /// Disconnect only queues the hardware call, while Unhook detaches the event handlers
        /// immediately. The tray icon is disposed explicitly so it does not linger after exit.
        /// </summary>
        private void HiddenForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_hUsbEventHandle != IntPtr.Zero)
            {
                _buzzerHAL.UnregisterForUsbEvents(_hUsbEventHandle);
            }
            Disconnect();
            Unhook();
            if (serverChannel != null)
            {
                ChannelServices.UnregisterChannel(serverChannel);
                serverChannel.StopListening(null);
            }
            notifyIcon1.Visible = false;
            notifyIcon1.Dispose();
            notifyIcon1 = null;
        }
        /// <summary>
        /// On a device-arrival notification, an existing but disconnected hardware layer is
        /// reconnected, and clients are told only when ReConnect succeeds. Every message still
        /// reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == BuzzerHelper.WM_DEVICECHANGE)
            {
                IntPtr wp = m.WParam;
                int nChange = wp.ToInt32();
                if (BuzzerHelper.DBT_DEVICEARRIVAL == nChange)
                {
                    if (_buzzerHAL != null)
                    {
                        if (!_buzzerHAL.Connected)
                        {
                            if (_buzzerHAL.ReConnect())
                            {
                                _server.RaiseOnConnectionFound();
                            }
                        }
                    }
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Appends a time-stamped line, moves the caret to the end so ScrollToCaret shows the
        /// newest entry, then repaints at once. Because it touches a control, it must run on the UI
        /// thread.
        /// </summary>
        internal void Diag(string s)
        {
            textBoxStatus.Text += String.Format("{0} - {1}\r\n", DateTime.Now.ToLongTimeString(), s);
            textBoxStatus.SelectionStart = textBoxStatus.Text.Length;
            textBoxStatus.ScrollToCaret();
            textBoxStatus.Refresh();
        }

        /// <summary>
        /// Returns as soon as the call is queued on the UI thread. The two trailing flags passed to
        /// the hardware layer are always false here.
        /// </summary>
        internal void BeginQuestion(int nQuestion, bool bCheckBattery)
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.BeginQuestion(nQuestion, bCheckBattery,false,false);
                    }));
        }
        internal void EndQuestion()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.EndQuestion();
                    }));
        }

        /// <summary>
        /// Lets Connect call itself through Control.Invoke with its two arguments.
        /// </summary>
        private delegate bool ConnectDelegate(string keypadString, int channel);

        /// <summary>
        /// When called from a remoting thread, Connect re-enters itself on the UI thread and
        /// returns that call's result. The first call creates the layer, hooks its events and
        /// registers this window's handle, so device changes reach WndProc. Later calls reuse the
        /// same layer.
        /// </summary>
        internal bool Connect(string keypadString, int channel)
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new ConnectDelegate(this.Connect), new object[] { keypadString, channel }); 
            }
            if (_buzzerHAL == null)
            {
                _buzzerHAL = Factory.Create(Device.RTPG12);
                Hook();
                _hUsbEventHandle = _buzzerHAL.RegisterForUsbEvents(this.Handle);
            }
            bool result = _buzzerHAL.Connect(this, keypadString, channel);
            return result;
        }
        void Hook()
        {
            _buzzerHAL.OnBuzz += new BuzzEventHandler(_buzzerHAL_OnBuzz);
            _buzzerHAL.OnConnectionLost += new ConnectionLostEventHandler(_buzzerHAL_OnConnectionLost);
            _buzzerHAL.OnError += new ErrorEventHandler(_buzzerHAL_OnError);
            _buzzerHAL.OnLowBattery += new LowBatteryEventHandler(_buzzerHAL_OnLowBattery);
        }
        /// <summary>
        /// Removal matches handlers by target and method, so the new delegate instances detach the
        /// ones Hook added. It does nothing if Connect never ran.
        /// </summary>
        void Unhook()
        {
            if (_buzzerHAL == null)
            {
                return;
            }
            _buzzerHAL.OnBuzz -= new BuzzEventHandler(_buzzerHAL_OnBuzz);
            _buzzerHAL.OnConnectionLost -= new ConnectionLostEventHandler(_buzzerHAL_OnConnectionLost);
            _buzzerHAL.OnError -= new ErrorEventHandler(_buzzerHAL_OnError);
            _buzzerHAL.OnLowBattery -= new LowBatteryEventHandler(_buzzerHAL_OnLowBattery);
        }
        /// <summary>
        /// Each of the four hardware handlers forwards the event to the server. If forwarding
        /// throws, the form closes, which tears down the channel.
        /// </summary>
        private void _buzzerHAL_OnLowBattery(int nKeyPad)
        {
            try
            {
                _server.RaiseOnLowBattery(nKeyPad);
            }
            catch (Exception)
            {
                this.Close();
            }
        }
        private void _buzzerHAL_OnError(int code, string message)
        {
            try
            {
                _server.RaiseOnError(code, message);
            }
            catch (Exception)
            {
                this.Close();
            }
        }
        private void _buzzerHAL_OnConnectionLost()
        {
            try
            {
                _server.RaiseOnConnectionLost();
            }
            catch (Exception)
            {
                this.Close();
            }
        }
        private void _buzzerHAL_OnBuzz(int nKeyPad, ButtonStates state)
        {
            try
            {
                _server.RaiseOnBuzz(nKeyPad, state);
            }
            catch (Exception)
            {
                this.Close();
            }
        }
        private delegate bool ConnectedDelegate();

        /// <summary>
        /// Uses the same Invoke pattern as Connect, so the state is read on the UI thread.
        /// </summary>
        internal bool Connected()
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new ConnectedDelegate(this.Connected));
            }
            return _buzzerHAL.Connected;
        }

        /// <summary>
        /// Queued rather than run inline. FormClosing calls this, so the hardware call runs after
        /// the handler returns.
        /// </summary>
        internal void Disconnect()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.Disconnect();
                    }));
        }

        internal void LockKey(string key)
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.LockKey(key);
                    }));
        }
        internal void LockKeys()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.LockKeys();
                    }));
        }
        internal void RemoveKeypad(int nKeyPad)
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.RemoveKeypad(nKeyPad);
                    }));
        }
        internal void RestoreKeypads()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.RestoreKeypads();
                    }));
        }
        internal void Restorekeys()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.Restorekeys();
                    }));
        }
        internal void UnlockKey(string key)
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.UnlockKey(key);
                    }));
        }
        internal void UnlockAllKeys()
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        _buzzerHAL.UnlockAllKeys();
                    }));
        }
        /// <summary>
        /// Any exception from the hardware layer is swallowed here. Remote callers get no result
        /// either way.
        /// </summary>
        internal void SetWifiAvoidance(WifiAvoidanceEnum e)
        {
            this.BeginInvoke(new MethodInvoker(
                delegate
                    {
                        try
                        {
                            _buzzerHAL.SetWifiAvoidance(e);
                        }
                        catch
                        {
                        }
                    }));
        }
        private delegate int HandsetCountDelegate();

        /// <summary>
        /// Uses the same Invoke pattern as Connected, to read the count on the UI thread.
        /// </summary>
        internal int HandsetCount()
        {
            if (this.InvokeRequired)
            {
                return (int)this.Invoke(new HandsetCountDelegate(this.HandsetCount));
            }
            return _buzzerHAL.HandsetCount;
        }
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
        }
        /// <summary>
        /// Together with ShowInTaskbar off, minimizing leaves the window reachable only from the
        /// tray icon.
        /// </summary>
        private void HiddenForm_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == WindowState)
            {
                Hide();
            }
        }

        private void toolStripMenuItemShowStatus_Click(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
        }

        private void toolStripMenuItemClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void buttonStart_Click(object sender, EventArgs e)
        {
            // every keypad of the range buzzes once, spread over the given seconds
            m_keypadList.Clear();
            for (int n = (int)numKeypadStart.Value; n <= (int)numKeypadEnd.Value; n++)
            {
                m_keypadList.Enqueue(n);
            }
            // For example, keypads 1 to 50 over 20 seconds give 20000 / 50 = 400 ms per tick. If
            // the end is below the start, the queue is empty and the divisor is clamped to 1, so
            // the interval becomes 20000 ms. The outer Max keeps the interval at least 1 ms when
            // seconds is 0.
            m_simTimer.Interval = Math.Max(1, (int)numSeconds.Value * 1000 / Math.Max(1, m_keypadList.Count));
            m_simTimer.Start();
        }

        /// <summary>
        /// After the last keypad is dequeued, one extra tick finds the queue empty and stops the
        /// timer.
        /// </summary>
        void m_simTimer_Tick(object sender, EventArgs e)
        {
            if (m_keypadList.Count == 0)
            {
                m_simTimer.Stop();
                return;
            }
            SimBuzz();
        }

        private void SimBuzz()
        {
            ButtonStates bs = new ButtonStates();
            // Next(5) yields 0 to 4, and 0 falls to default, so each of A to E is chosen with a 1
            // in 5 chance.
            switch (m_rnd.Next(5))
            {
                default:
                    bs.A = true;
                    break;
                case 1:
                    bs.B = true;
                    break;
                case 2:
                    bs.C = true;
                    break;
                case 3:
                    bs.D = true;
                    break;
                case 4:
                    bs.E = true;
                    break;
            }
            int nKeypad = m_keypadList.Dequeue();
            _server.RaiseOnBuzz(nKeypad, bs);
            // Each simulated buzz also raises a low-battery event for the same keypad with a 1 in
            // 5 chance.
            if (m_rnd.Next(5) == 1)
            {
                _server.RaiseOnLowBattery(nKeypad);
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released here. The hardware layer and the channel are
			// handled in FormClosing.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HiddenForm));
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemShowStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonStart = new System.Windows.Forms.Button();
            this.numKeypadStart = new System.Windows.Forms.NumericUpDown();
            this.numKeypadEnd = new System.Windows.Forms.NumericUpDown();
            this.numSeconds = new System.Windows.Forms.NumericUpDown();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numKeypadStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numKeypadEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSeconds)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxStatus.Location = new System.Drawing.Point(0, 0);
            this.textBoxStatus.Multiline = true;
            this.textBoxStatus.Name = "textBoxStatus";
            this.textBoxStatus.Size = new System.Drawing.Size(285, 21);
            this.textBoxStatus.TabIndex = 0;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Reply Server";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemShowStatus,
            this.toolStripMenuItemClose});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(186, 48);
            // 
            // toolStripMenuItemShowStatus
            // 
            this.toolStripMenuItemShowStatus.Name = "toolStripMenuItemShowStatus";
            this.toolStripMenuItemShowStatus.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuItemShowStatus.Text = "Show Status Window";
            this.toolStripMenuItemShowStatus.Click += new System.EventHandler(this.toolStripMenuItemShowStatus_Click);
            // 
            // toolStripMenuItemClose
            // 
            this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
            this.toolStripMenuItemClose.Size = new System.Drawing.Size(185, 22);
            this.toolStripMenuItemClose.Text = "Close";
            this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
            // 
            // buttonStart
            // 
            this.buttonStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonStart.Location = new System.Drawing.Point(196, 25);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(89, 23);
            this.buttonStart.TabIndex = 1;
            this.buttonStart.Text = "Start";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // numKeypadStart
            // 
            this.numKeypadStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numKeypadStart.Location = new System.Drawing.Point(0, 27);
            this.numKeypadStart.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numKeypadStart.Name = "numKeypadStart";
            this.numKeypadStart.Size = new System.Drawing.Size(62, 20);
            this.numKeypadStart.TabIndex = 2;
            this.numKeypadStart.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numKeypadEnd
            // 
            this.numKeypadEnd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numKeypadEnd.Location = new System.Drawing.Point(68, 27);
            this.numKeypadEnd.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numKeypadEnd.Name = "numKeypadEnd";
            this.numKeypadEnd.Size = new System.Drawing.Size(58, 20);
            this.numKeypadEnd.TabIndex = 3;
            this.numKeypadEnd.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            // 
            // numSeconds
            // 
            this.numSeconds.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numSeconds.Location = new System.Drawing.Point(132, 27);
            this.numSeconds.Name = "numSeconds";
            this.numSeconds.Size = new System.Drawing.Size(58, 20);
            this.numSeconds.TabIndex = 4;
            this.numSeconds.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // HiddenForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 53);
            this.Controls.Add(this.numSeconds);
            this.Controls.Add(this.numKeypadEnd);
            this.Controls.Add(this.numKeypadStart);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.textBoxStatus);
            this.MaximizeBox = false;
            this.Name = "HiddenForm";
            this.ShowInTaskbar = false;
            this.Text = "Reply Server Status";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.HiddenForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HiddenForm_FormClosing);
            this.Resize += new System.EventHandler(this.HiddenForm_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numKeypadStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numKeypadEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSeconds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
