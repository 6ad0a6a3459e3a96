// Stand-in for the Unity Web Player ActiveX control as AxImp wraps it (AxInterop.UnityWebPlayerAXLib.dll).
// A plain Control (Mono's AxHost cannot create a window): the .unity3d content is not played. The control
// records every SendMessage the plug-in makes and shows the latest ones; what the content would call back
// (OnExternalCall) is raised by ExternalCall, from a test or by hand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AxUnityWebPlayerAXLib
{
    public delegate void _DUnityWebPlayerAXEvents_OnExternalCallEventHandler(object sender, _DUnityWebPlayerAXEvents_OnExternalCallEvent e);

    public class _DUnityWebPlayerAXEvents_OnExternalCallEvent
    {
        public string value;

        public _DUnityWebPlayerAXEvents_OnExternalCallEvent(string value)
        {
            this.value = value;
        }
    }

    public class AxUnityWebPlayer : Control, ISupportInitialize
    {
        private readonly List<string[]> _sent = new List<string[]>();

        public AxUnityWebPlayer()
        {
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        /// <summary>The content file the player is told to load.</summary>
        public string src { get; set; }

        /// <summary>The player's persisted properties (its src): read from one player and given to another, it carries them over.</summary>
        public AxHost.State OcxState
        {
            get { return new PlayerState(src); }
            set
            {
                var state = value as PlayerState;
                if (state != null)
                    src = state.Src;
            }
        }

        private sealed class PlayerState : AxHost.State
        {
            public readonly string Src;

            public PlayerState(string src) : base(null, 1, false, null)
            {
                Src = src;
            }
        }

        public event _DUnityWebPlayerAXEvents_OnExternalCallEventHandler OnExternalCall;

        /// <summary>Every message sent to the content, in order: object, method, value (null kept as null).</summary>
        public IList<string[]> SentMessages
        {
            get { lock (_sent) return _sent.ToList(); }
        }

        public void SendMessage(string obj, string method, object val)
        {
            lock (_sent)
                _sent.Add(new[] { obj, method, val == null ? null : val.ToString() });
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(Invalidate));
        }

        /// <summary>Raises OnExternalCall as the content does when its script calls out (e.g. "FinishedLoading();").</summary>
        public void ExternalCall(string value)
        {
            var handler = OnExternalCall;
            if (handler != null)
                handler(this, new _DUnityWebPlayerAXEvents_OnExternalCallEvent(value));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var lines = new List<string> { src };
            lines.AddRange(SentMessages.Reverse().Take(Math.Max(1, Height / Font.Height - 1)).Select(m => m[0] + "." + m[1] + "(" + m[2] + ")"));
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(string.Join("\n", lines), Font, brush, ClientRectangle);
        }
    }
}
