/*
 * Writes the score and time used of the first enabled team to an indented XML file under a
 * versioned soloexport root with one player element. No file is written when no team is enabled.
 */
using System.Xml;

namespace torsaNix.Helpers
{
    class SoloExporter
    {
        public static void Export(string fileName)
        {
            Team[] enabledTeams = TeamTracker.Instance.GetEnabledTeams();

            // Returning here leaves any existing file untouched and keeps enabledTeams[0] below
            // from throwing.
            if (enabledTeams.Length == 0)
            {
                return;
            }

            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("soloexport");
            AddAttribute(root, "version", "1.0");

            xmlDoc.AppendChild(root);

            XmlElement playerNode = xmlDoc.CreateElement("player");
            root.AppendChild(playerNode);

            // Only the first enabled team is exported; any others are ignored.
            AddAttribute(playerNode, "score", enabledTeams[0].Score.ToString());
            AddAttribute(playerNode, "time", enabledTeams[0].TimeUsed.ToString());
            
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;

            // Disposing the writer flushes and closes the file, replacing any existing one.
            using (XmlWriter writer = XmlWriter.Create(fileName, xmlSettings))
            {
                xmlDoc.WriteTo(writer);
            }
        }

        private static void AddAttribute(XmlElement elm, string attName, string attValue)
        {
            XmlAttribute xmlAtt = elm.OwnerDocument.CreateAttribute(attName);
            xmlAtt.Value = attValue;
            elm.Attributes.Append(xmlAtt);
        }
    }
}
