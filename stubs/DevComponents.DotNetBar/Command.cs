// Stand-in for DevComponents DotNetBar: commands bound to items (a command's Enabled, Checked and
// Text reach every item bound to it, and Executed is raised with the item that ran it), the style
// manager and the enums the callers use.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevComponents.DotNetBar
{
    /// <summary>Something that runs a command with a parameter: an item or a control.</summary>
    public interface ICommandSource
    {
        Command Command { get; set; }

        object CommandParameter { get; set; }
    }

    /// <summary>What a command changes on the sources bound to it.</summary>
    internal interface ICommandTarget
    {
        void SetEnabledFromCommand(bool enabled);

        void SetCheckedFromCommand(bool check);

        void SetTextFromCommand(string text);
    }

    public class Command : Component
    {
        private readonly List<ICommandSource> _sources = new List<ICommandSource>();
        private bool _enabled = true;
        private bool _checked;
        private string _text;

        public Command()
        {
        }

        public Command(IContainer container) : this()
        {
            container.Add(this);
        }

        /// <summary>Raised when the command runs; the sender is the source that ran it, or the command itself.</summary>
        public event EventHandler Executed;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                foreach (ICommandTarget target in Targets())
                    target.SetEnabledFromCommand(value);
            }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                foreach (ICommandTarget target in Targets())
                    target.SetCheckedFromCommand(value);
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                foreach (ICommandTarget target in Targets())
                    target.SetTextFromCommand(value);
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        /// <summary>Runs the command for the source; a disabled command does nothing.</summary>
        public void Execute(ICommandSource commandSource)
        {
            if (!_enabled)
                return;
            Executed?.Invoke((object)commandSource ?? this, EventArgs.Empty);
        }

        /// <summary>Moves the source from its old command to the new one; returns the new one.</summary>
        internal static Command Rebind(Command old, Command value, ICommandSource source)
        {
            if (old != value)
            {
                if (old != null)
                    old._sources.Remove(source);
                if (value != null)
                    value.Attach(source);
            }
            return value;
        }

        private void Attach(ICommandSource source)
        {
            if (!_sources.Contains(source))
                _sources.Add(source);
            ICommandTarget target = source as ICommandTarget;
            if (target != null)
            {
                target.SetEnabledFromCommand(_enabled);
                target.SetCheckedFromCommand(_checked);
                if (!string.IsNullOrEmpty(_text))
                    target.SetTextFromCommand(_text);
            }
        }

        private IEnumerable<ICommandTarget> Targets()
        {
            foreach (ICommandSource source in _sources.ToArray())
                if (source is ICommandTarget)
                    yield return (ICommandTarget)source;
        }
    }

    public enum eStyle
    {
        Office2010Silver,
        Office2013,
        Metro
    }

    public enum eShortcut
    {
        None,
        F2
    }

    public enum eCornerType
    {
        Inherit,
        Square
    }

    public enum eOrientation
    {
        Horizontal,
        Vertical
    }

    /// <summary>The colour scheme of the ribbon controls.</summary>
    public class StyleManager : Component
    {
        private static eStyle _style = eStyle.Office2010Silver;

        public StyleManager()
        {
        }

        public StyleManager(IContainer container) : this()
        {
            container.Add(this);
        }

        internal static event EventHandler StyleChanged;

        public static eStyle Style
        {
            get { return _style; }
            set
            {
                _style = value;
                StyleChanged?.Invoke(null, EventArgs.Empty);
            }
        }

        public static bool IsMetro(eStyle style)
        {
            return style == eStyle.Metro || style == eStyle.Office2013;
        }

        internal static System.Drawing.Color BackColor
        {
            get { return IsMetro(_style) ? System.Drawing.Color.White : System.Drawing.Color.Gainsboro; }
        }
    }
}
