/*
 * Reads an XML update manifest on a background thread and raises an event when it advertises a
 * version newer than the running assembly. CheckAsync starts a BackgroundWorker whose DoWork calls
 * GetVersion, which fills Version, Url, Message and Date from the manifest's elements, and then
 * compares versions. The event is raised from the worker thread, so handlers do not run on the
 * caller's thread.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Xml;

namespace IQ.Helpers
{
    class PhoneHome
    {
        public delegate void NewVersionAvailableDelegate(Version version, string message);
        public event NewVersionAvailableDelegate NewVersionAvailableEvent;

        public string Url
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }

        public Version Version
        {
            get;
            set;
        }

        public DateTime Date
        {
            get;
            set;
        }

        /// <summary>
        /// Version stays null until a manifest supplies one, and Date keeps its default value.
        /// </summary>
        public PhoneHome()
        {
            Url = string.Empty;
            Message = string.Empty;
            Version = null;
        }

        public void CheckAsync()
        {
            BackgroundWorker backgroundLoader = new BackgroundWorker();

            backgroundLoader.DoWork += new DoWorkEventHandler(BackgroundLoaderDoWork);
            backgroundLoader.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundLoaderCompleted);

            backgroundLoader.RunWorkerAsync();
        }

        private void BackgroundLoaderDoWork(object sender, DoWorkEventArgs e)
        {
            // The versions are compared only when the manifest was read without an exception.
            if (GetVersion() == true)
            {
                Version applicationVersion = Assembly.GetExecutingAssembly().GetName().Version;

                if (applicationVersion.CompareTo(Version) < 0)
                {
                    if (NewVersionAvailableEvent != null)
                    {
                        NewVersionAvailableEvent(Version, Message);
                    }
                }
            }
        }

        private void BackgroundLoaderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        public bool GetVersion()
        {
            try
            {
                string file = "http://updates.example/installer/product4.xml";
                XmlTextReader reader = new XmlTextReader(file);
                reader.DtdProcessing = DtdProcessing.Ignore;
                reader.MoveToContent();

                string name = "";
                // If the root element has any other name, nothing is read and the method still
                // returns true.
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "quizxpress"))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // The name of the most recent element is kept so that the next text
                            // node is assigned to it.
                            name = reader.Name;
                        }
                        else
                        {
                            if ((reader.NodeType == XmlNodeType.Text) && (reader.HasValue))
                            {
                                switch (name)
                                {
                                    // A malformed version string throws, which makes the method
                                    // return false, but any fields set before it keep their new
                                    // values.
                                    case "version": Version = new Version(reader.Value); break;
                                    case "url": Url = reader.Value; break;
                                    case "message": Message = reader.Value; break;
                                    case "date":
                                        // The Dutch culture parses the day before the month, and
                                        // .Date drops any time part.
                                        IFormatProvider format = new CultureInfo("nl-NL", true);
                                        Date = DateTime.Parse(reader.Value, format).Date;
                                        break;
                                }
                            }
                        }
                    }
                }
                reader.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
