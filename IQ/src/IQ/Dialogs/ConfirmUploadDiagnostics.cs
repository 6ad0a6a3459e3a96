namespace IQ.Dialogs
{
    /// <summary>Asks before the log files are uploaded; Yes uploads.</summary>
    public class ConfirmUploadDiagnostics : IQLib.Forms.YesNoDialog
    {
        public ConfirmUploadDiagnostics()
            : base("Upload diagnostics", "The log files of this computer will be uploaded for support. Continue?", "Yes", "No")
        {
        }
    }
}
