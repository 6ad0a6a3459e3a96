// Stand-in for the DevAge libraries that come with SourceGrid (DevAge.Core, DevAge.Windows.Forms):
// the content alignment of a cell view, the value conversion of the cell editors, opening a file
// with its program, and the error dialog.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace DevAge.Drawing
{
    public enum ContentAlignment
    {
        TopLeft, TopCenter, TopRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        BottomLeft, BottomCenter, BottomRight
    }
}

namespace DevAge.ComponentModel
{
    /// <summary>Thrown when an edited value cannot be turned into the editor's value type.</summary>
    public class ConversionErrorException : Exception
    {
        public ConversionErrorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace DevAge.ComponentModel.Validator
{
    /// <summary>Turns an edited value into the value type of an editor with the type's converter.</summary>
    public class ValidatorTypeConverter
    {
        public ValidatorTypeConverter(Type valueType)
        {
            ValueType = valueType;
            AllowStringConversion = true;
        }

        public Type ValueType { get; set; }

        /// <summary>Whether a string may be parsed into a value type that is not string.</summary>
        public bool AllowStringConversion { get; set; }

        public object ObjectToValue(object value)
        {
            if (value == null || ValueType == null || ValueType.IsInstanceOfType(value))
                return value;
            try
            {
                if (value is string && !AllowStringConversion)
                    throw new InvalidCastException("String conversion is not allowed.");
                TypeConverter converter = TypeDescriptor.GetConverter(ValueType);
                if (value is string)
                    return converter.ConvertFromString((string)value);
                return converter.ConvertFrom(value);
            }
            catch (Exception ex)
            {
                throw new ConversionErrorException("'" + value + "' is not a valid " + ValueType.Name + ".", ex);
            }
        }
    }
}

namespace DevAge.Shell
{
    public static class Utilities
    {
        /// <summary>Opens the file with the program the system associates with it.</summary>
        public static void OpenFile(string fileName)
        {
            Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
        }
    }
}

namespace DevAge.Windows.Forms
{
    public static class ErrorDialog
    {
        public static void Show(IWin32Window owner, Exception exception, string caption)
        {
            MessageBox.Show(owner, exception.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
