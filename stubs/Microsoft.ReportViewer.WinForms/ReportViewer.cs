// Stand-in for the ReportViewer control (Microsoft.Reporting.WinForms): shows a local report as
// its definition's table, one grid column per table cell (header text, Fields!X.Value, images from
// bytes, columns hidden by "=Not Parameters!P.Value"), with the body's logo image above it. Without
// a readable definition it shows the first data source with a column per public property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }

    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new StringCollection { value };
        }

        public string Name { get; set; }

        public StringCollection Values { get; private set; }
    }

    public class LocalReport
    {
        internal readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();

        public LocalReport()
        {
            DataSources = new ReportDataSourceCollection();
        }

        /// <summary>
        /// Has no effect in this stub, whereas the real report uses it to allow images from
        /// external URLs.
        /// </summary>
        public bool EnableExternalImages { get; set; }

        /// <summary>The manifest resource name of the report definition (.rdlc) in the program's assemblies.</summary>
        public string ReportEmbeddedResource { get; set; }

        public ReportDataSourceCollection DataSources { get; private set; }

        /// <summary>
        /// Only the first value is stored, whereas the real LocalReport keeps every value of the
        /// parameter.
        /// </summary>
        public void SetParameters(ReportParameter parameter)
        {
            Parameters[parameter.Name] = parameter.Values.Count > 0 ? parameter.Values[0] : null;
        }

        internal XDocument LoadDefinition()
        {
            if (string.IsNullOrEmpty(ReportEmbeddedResource))
                return null;
            foreach (Assembly assembly in new[] { Assembly.GetEntryAssembly() }.Concat(AppDomain.CurrentDomain.GetAssemblies()))
            {
                if (assembly == null || assembly.IsDynamic)
                    continue;
                using (Stream stream = assembly.GetManifestResourceStream(ReportEmbeddedResource))
                    if (stream != null)
                        return XDocument.Load(stream);
            }
            return null;
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, BackgroundColor = SystemColors.Window
        };
        private readonly PictureBox _logo = new PictureBox { Dock = DockStyle.Top, Height = 72, SizeMode = PictureBoxSizeMode.Zoom, Visible = false };

        public ReportViewer()
        {
            LocalReport = new LocalReport();
            Controls.Add(_grid);
            Controls.Add(_logo);
        }

        public LocalReport LocalReport { get; private set; }

        public ZoomMode ZoomMode
        {
            get { return _grid.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill ? ZoomMode.PageWidth : ZoomMode.FullPage; }
            // Percent is not kept, so the getter then gives FullPage, whereas the real control
            // returns the mode that was set.
            set { _grid.AutoSizeColumnsMode = value == ZoomMode.PageWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.AllCells; }
        }

        /// <summary>Drops the report: a new empty local report, nothing shown.</summary>
        public void Reset()
        {
            LocalReport = new LocalReport();
            _grid.Rows.Clear();
            _grid.Columns.Clear();
            _logo.Image = null;
            _logo.Visible = false;
        }

        /// <summary>Renders the local report with its data sources and parameters.</summary>
        public void RefreshReport()
        {
            // Fills the grid at once on the calling thread, whereas the real control processes the
            // report in the background.
            XDocument definition = LocalReport.LoadDefinition();
            XNamespace ns = definition == null ? XNamespace.None : definition.Root.Name.Namespace;
            XElement table = definition == null ? null : definition.Descendants(ns + "Table").FirstOrDefault();
            ReportDataSource source = table == null
                ? LocalReport.DataSources.FirstOrDefault()
                : LocalReport.DataSources.FirstOrDefault(d => d.Name == (string)table.Element(ns + "DataSetName"));
            // A missing data source gives an empty grid here, whereas the real control shows an
            // error instead.
            List<object> rows = source == null || !(source.Value is IEnumerable) ? new List<object>() : ((IEnumerable)source.Value).Cast<object>().ToList();

            _grid.Rows.Clear();
            _grid.Columns.Clear();
            List<string> fields = new List<string>();
            if (table != null)
            {
                List<XElement> headers = table.Element(ns + "Header").Descendants(ns + "TableCell").ToList();
                List<XElement> cells = table.Element(ns + "Details").Descendants(ns + "TableCell").ToList();
                for (int i = 0; i < cells.Count; i++)
                {
                    XElement item = cells[i].Element(ns + "ReportItems").Elements().First();
                    XElement hidden = item.Descendants(ns + "Hidden").FirstOrDefault();
                    if (hidden != null && IsTrue(hidden.Value, definition, ns))
                        continue;
                    string header = i < headers.Count ? headers[i].Descendants(ns + "Value").Select(v => v.Value).FirstOrDefault() : null;
                    Match field = Regex.Match(item.Element(ns + "Value").Value, @"Fields!(\w+)\.Value");
                    AddColumn(string.IsNullOrEmpty(header) ? item.Attribute("Name").Value : header, item.Name.LocalName == "Image");
                    fields.Add(field.Success ? field.Groups[1].Value : null);
                }
                ShowLogo(definition, ns);
            }
            else if (rows.Count > 0)
            {
                foreach (PropertyInfo property in rows[0].GetType().GetProperties())
                {
                    AddColumn(property.Name, property.PropertyType == typeof(byte[]));
                    fields.Add(property.Name);
                }
            }
            foreach (object row in rows)
            {
                object[] values = new object[fields.Count];
                for (int c = 0; c < fields.Count; c++)
                {
                    object value = fields[c] == null ? null : row.GetType().GetProperty(fields[c])?.GetValue(row, null);
                    values[c] = _grid.Columns[c] is DataGridViewImageColumn ? ToImage(value as byte[]) : value;
                }
                _grid.Rows.Add(values);
            }
        }

        private void AddColumn(string header, bool image)
        {
            DataGridViewColumn column = image ? (DataGridViewColumn)new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom }
                : new DataGridViewTextBoxColumn();
            column.HeaderText = header;
            if (image)
                column.DefaultCellStyle.NullValue = null;
            _grid.Columns.Add(column);
        }

        /// <summary>Evaluates "=Parameters!P.Value" or "=Not Parameters!P.Value" with the set or default value.</summary>
        private bool IsTrue(string expression, XDocument definition, XNamespace ns)
        {
            Match match = Regex.Match(expression, @"^=\s*(Not\s+)?Parameters!(\w+)\.Value$");
            if (!match.Success)
                return string.Equals(expression.Trim(), "true", StringComparison.OrdinalIgnoreCase);
            string name = match.Groups[2].Value;
            string value;
            if (!LocalReport.Parameters.TryGetValue(name, out value))
                value = definition.Descendants(ns + "ReportParameter").Where(p => (string)p.Attribute("Name") == name)
                    .Descendants(ns + "Value").Select(v => v.Value).FirstOrDefault();
            bool result = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            return match.Groups[1].Success ? !result : result;
        }

        /// <summary>Shows the body image bound as First(Fields!F.Value, "DataSet") above the table.</summary>
        private void ShowLogo(XDocument definition, XNamespace ns)
        {
            _logo.Visible = false;
            foreach (XElement image in definition.Root.Element(ns + "Body").Element(ns + "ReportItems").Elements(ns + "Image"))
            {
                Match match = Regex.Match(image.Element(ns + "Value").Value, "First\\(Fields!(\\w+)\\.Value,\\s*\"(\\w+)\"\\)");
                ReportDataSource source = match.Success ? LocalReport.DataSources.FirstOrDefault(d => d.Name == match.Groups[2].Value) : null;
                object first = source == null || !(source.Value is IEnumerable) ? null : ((IEnumerable)source.Value).Cast<object>().FirstOrDefault();
                Image picture = first == null ? null : ToImage(first.GetType().GetProperty(match.Groups[1].Value)?.GetValue(first, null) as byte[]);
                if (picture != null)
                {
                    _logo.Image = picture;
                    _logo.Visible = true;
                }
            }
        }

        private static Image ToImage(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
                return null;
            try
            {
                return Image.FromStream(new MemoryStream(bytes));
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
