/*
 * Maps an XLIFF document for XmlSerializer: the xliff root holds one file element whose body lists
 * trans-unit entries, each with a numeric id, a resname attribute and source text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selravex.Vendetta
{
    [XmlRoot("xliff")]
    public class XLIFF
    {
        [XmlElement("file")]
        public FileXLIFF file;

        /// <summary>
        /// XmlIgnore keeps this shortcut out of serialization; reading it throws when file is null.
        /// </summary>
        [XmlIgnore]
        public List<TransUnit> TransUnits
        {
            get
            {
                return file.transUnits;
            }
        }
    }

    public class FileXLIFF
    {
        [XmlArray("body"), XmlArrayItem("trans-unit")]
        public List<TransUnit> transUnits = new List<TransUnit>();
    }

    [XmlRoot("trans-unit")]
    public class TransUnit
    {
        [XmlAttribute("id")]
        public int id;

        [XmlAttribute("resname")]
        public string resname;
        public string source;
    }
}
