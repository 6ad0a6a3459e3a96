namespace WheelOfFortune {
    
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.StyleCop.CSharp.OrderingRules", "SA1401:FieldsMustBePrivate", Justification="Reviewed.")]
    internal class MessageBoxAccessor : global::System.Windows.Forms.NativeWindow {
        public global::System.Windows.Forms.Button button1;
        public global::System.Windows.Forms.Button button2;
        public global::System.Windows.Forms.Button button3;
    }
}
