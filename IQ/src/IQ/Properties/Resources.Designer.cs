namespace IQ.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан генератором классов StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, используемого этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IQ.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Icon mainform {
            get {
                object obj = ResourceManager.GetObject("mainform", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string Answer1 {
            get {
                return ResourceManager.GetString("Answer1", resourceCulture);
            }
        }

        internal static string Answer2 {
            get {
                return ResourceManager.GetString("Answer2", resourceCulture);
            }
        }

        internal static string Answer3 {
            get {
                return ResourceManager.GetString("Answer3", resourceCulture);
            }
        }

        internal static string Answer4 {
            get {
                return ResourceManager.GetString("Answer4", resourceCulture);
            }
        }

        internal static string AskSave {
            get {
                return ResourceManager.GetString("AskSave", resourceCulture);
            }
        }

        internal static string BigImageWarning {
            get {
                return ResourceManager.GetString("BigImageWarning", resourceCulture);
            }
        }

        internal static string CaptionDeleteCategory {
            get {
                return ResourceManager.GetString("CaptionDeleteCategory", resourceCulture);
            }
        }

        internal static string CaptionDeleteSlide {
            get {
                return ResourceManager.GetString("CaptionDeleteSlide", resourceCulture);
            }
        }

        internal static string CaptionTransform {
            get {
                return ResourceManager.GetString("CaptionTransform", resourceCulture);
            }
        }

        internal static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }

        internal static string ClipboardPasteFailed {
            get {
                return ResourceManager.GetString("ClipboardPasteFailed", resourceCulture);
            }
        }

        internal static string CorrectAnswer {
            get {
                return ResourceManager.GetString("CorrectAnswer", resourceCulture);
            }
        }

        internal static string DanglingVideo {
            get {
                return ResourceManager.GetString("DanglingVideo", resourceCulture);
            }
        }

        internal static string DeleteBackground {
            get {
                return ResourceManager.GetString("DeleteBackground", resourceCulture);
            }
        }

        internal static string DownloadNewVersion {
            get {
                return ResourceManager.GetString("DownloadNewVersion", resourceCulture);
            }
        }

        internal static string EmptyNotesPlaceHolder {
            get {
                return ResourceManager.GetString("EmptyNotesPlaceHolder", resourceCulture);
            }
        }

        internal static string FailedToCheckForUpdates {
            get {
                return ResourceManager.GetString("FailedToCheckForUpdates", resourceCulture);
            }
        }

        internal static string FindNothingFound {
            get {
                return ResourceManager.GetString("FindNothingFound", resourceCulture);
            }
        }

        internal static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }

        internal static string LayoutgroupCommon {
            get {
                return ResourceManager.GetString("LayoutgroupCommon", resourceCulture);
            }
        }

        internal static string LayoutgroupFiveAnswers {
            get {
                return ResourceManager.GetString("LayoutgroupFiveAnswers", resourceCulture);
            }
        }

        internal static string LayoutgroupSixAnswers {
            get {
                return ResourceManager.GetString("LayoutgroupSixAnswers", resourceCulture);
            }
        }

        internal static string LayoutgroupThreeAnswers {
            get {
                return ResourceManager.GetString("LayoutgroupThreeAnswers", resourceCulture);
            }
        }

        internal static string LayoutgroupTwoAnswers {
            get {
                return ResourceManager.GetString("LayoutgroupTwoAnswers", resourceCulture);
            }
        }

        internal static string MaxQuestionsLimit {
            get {
                return ResourceManager.GetString("MaxQuestionsLimit", resourceCulture);
            }
        }

        internal static string MsgDeleteLastSlide {
            get {
                return ResourceManager.GetString("MsgDeleteLastSlide", resourceCulture);
            }
        }

        internal static string MsgEmptyPicture {
            get {
                return ResourceManager.GetString("MsgEmptyPicture", resourceCulture);
            }
        }

        internal static string MsgErrorSavingFile {
            get {
                return ResourceManager.GetString("MsgErrorSavingFile", resourceCulture);
            }
        }

        internal static string MsgSureDeleteCategory {
            get {
                return ResourceManager.GetString("MsgSureDeleteCategory", resourceCulture);
            }
        }

        internal static string MsgSureDeleteLastSlide {
            get {
                return ResourceManager.GetString("MsgSureDeleteLastSlide", resourceCulture);
            }
        }

        internal static string NoPDFForHelp {
            get {
                return ResourceManager.GetString("NoPDFForHelp", resourceCulture);
            }
        }

        internal static string OpenQuizLiveOnly {
            get {
                return ResourceManager.GetString("OpenQuizLiveOnly", resourceCulture);
            }
        }

        internal static string OpenQuizNonActivated {
            get {
                return ResourceManager.GetString("OpenQuizNonActivated", resourceCulture);
            }
        }

        internal static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }

        internal static string RibbonBarTitleCategories {
            get {
                return ResourceManager.GetString("RibbonBarTitleCategories", resourceCulture);
            }
        }

        internal static string RibbonBarTitleQuizSlides {
            get {
                return ResourceManager.GetString("RibbonBarTitleQuizSlides", resourceCulture);
            }
        }

        internal static string SelectEffect {
            get {
                return ResourceManager.GetString("SelectEffect", resourceCulture);
            }
        }

        internal static string SoundFilesFilter {
            get {
                return ResourceManager.GetString("SoundFilesFilter", resourceCulture);
            }
        }

        internal static string StatusBarSelectValidVideo {
            get {
                return ResourceManager.GetString("StatusBarSelectValidVideo", resourceCulture);
            }
        }

        internal static string StatusbarUploadingDiagnostics {
            get {
                return ResourceManager.GetString("StatusbarUploadingDiagnostics", resourceCulture);
            }
        }

        internal static string StatusbarUploadingDiagnosticsDone {
            get {
                return ResourceManager.GetString("StatusbarUploadingDiagnosticsDone", resourceCulture);
            }
        }

        internal static string VersionUpToDate {
            get {
                return ResourceManager.GetString("VersionUpToDate", resourceCulture);
            }
        }

        internal static string VideoPreviewFailed {
            get {
                return ResourceManager.GetString("VideoPreviewFailed", resourceCulture);
            }
        }

        internal static string ZipAndSendNoMail {
            get {
                return ResourceManager.GetString("ZipAndSendNoMail", resourceCulture);
            }
        }

        internal static string iQStudio {
            get {
                return ResourceManager.GetString("iQStudio", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap clock_delay {
            get {
                object obj = ResourceManager.GetObject("clock_delay", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
