using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace iQSetup
{
    /// <summary>
    /// A radio button for the buzzer systems, which the form checks itself (handleRadioClick).
    /// With AutoCheck off, .NET leaves Checked alone on a click and only raises Click; Mono's
    /// RadioButton flips Checked before raising Click, so the handler would find the button
    /// already checked. This button raises Click the .NET way on both.
    /// </summary>
    internal class ManualRadioButton : RadioButton
    {
        private static readonly Action<Control, EventArgs> ControlOnClick = CreateControlOnClick();

        public ManualRadioButton()
        {
            AutoCheck = false;
        }

        protected override void OnClick(EventArgs e)
        {
            if (AutoCheck)
            {
                base.OnClick(e);
            }
            else
            {
                ControlOnClick(this, e);
            }
        }

        /// <summary>Calls Control.OnClick itself, passing over the override of RadioButton.</summary>
        private static Action<Control, EventArgs> CreateControlOnClick()
        {
            MethodInfo onClick = typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);
            DynamicMethod method = new DynamicMethod("ControlOnClick", null, new Type[] { typeof(Control), typeof(EventArgs) }, typeof(ManualRadioButton), true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Call, onClick);
            il.Emit(OpCodes.Ret);
            return (Action<Control, EventArgs>)method.CreateDelegate(typeof(Action<Control, EventArgs>));
        }
    }
}
