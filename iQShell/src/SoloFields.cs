/*
 * Persists a list of numbered form fields, each with a name and an obligatory flag, as XML in the
 * user's application-data folder. load reads the file into _fields when it exists and otherwise
 * adds ten default entries. save writes _fields back to the same path, so a save after a load
 * round-trips the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using iQ4Campus.IQLib;
using System.IO;
using System.Xml.Serialization;

namespace iQShell
{
    public class SoloField
    {
        /// <summary>
        /// Stored as XML attributes rather than child elements, so each field serializes as a
        /// single element.
        /// </summary>
        [XmlAttribute("fieldnumber")]
        public string _fieldNumber;
        [XmlAttribute("fieldname")]
        public string _fieldName;
        [XmlAttribute("obligatory")]
        public bool _obligatory;

        public SoloField(string fieldNumber, string fieldName, bool obligatory)
        {
            _fieldNumber = fieldNumber;
            _fieldName = fieldName;
            _obligatory = obligatory;
        }
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild entries on load.
        /// </summary>
        public SoloField(){}
    }

    public class SoloFields
    {
        /// <summary>
        /// Shared by load, init and save, and load may replace this list outright.
        /// </summary>
        public List<SoloField> _fields = new List<SoloField>();

        public List<SoloField> load()
        {
            if (File.Exists(SoloFormSetupPath))
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(List<SoloField>));
                FileStream fileStream = new FileStream(SoloFormSetupPath, FileMode.Open);

                // Replaces the whole list with the file's contents instead of merging with it.
                _fields = xmlSer.Deserialize(fileStream) as List<SoloField>;
                fileStream.Close();
            }
            else
                init();

            return _fields;
        }

        public void save()
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(List<SoloField>));
            // StreamWriter overwrites any existing file at this path.
            StreamWriter streamWriter = new StreamWriter(SoloFormSetupPath);

            xmlSer.Serialize(streamWriter, _fields);
            streamWriter.Close();
        }

        private void init()
        {
            _fields.Add(new SoloField("1",  "Name"     , true));
            _fields.Add(new SoloField("2",  "Job Title", false));
            _fields.Add(new SoloField("3",  "Company"  , true));
            _fields.Add(new SoloField("4",  "Address"  , false));
            _fields.Add(new SoloField("5",  "City"     , true));
            _fields.Add(new SoloField("6",  "Phone"    , false));
            _fields.Add(new SoloField("7",  "E-mail"   , true));
            // Entries 8 to 10 start with empty names and are not obligatory.
            _fields.Add(new SoloField("8",  ""         , false));
            _fields.Add(new SoloField("9",  ""         , false));
            _fields.Add(new SoloField("10", ""         , false));
        }

        public void addField(string fieldNumber, string fieldName, bool obligatory)
        {
        }

        public string SoloFormSetupPath
        {
            get
            {
                // Recomputed on each access as the QuizXpress subfolder of the roaming
                // application-data folder.
                string filename = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), String.Format("QuizXpress\\{0}", "SoloFormSetup.xml"));
                return filename;
            }
        }
    }
}
