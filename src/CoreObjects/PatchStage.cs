using System;
using System.Xml.Serialization;

namespace Sage.Install.SparrowSDK.CoreObjects
{
    /// <summary>
    /// Public fields become XML attributes. XmlSerializer needs the parameterless constructor below
    /// to rebuild an instance.
    /// </summary>
    [Serializable()]
    public class PatchStage
    {
        /// <summary>
        /// The name of the Patch Stage
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public String Stage;
        /// <summary>
        /// The level of the Product being checked for and then applied against
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public String Level;
        /// <summary>
        /// The Product being checked for and then applied against 
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public String Product;
        /// <summary>
        /// The Full Qualified file that should exist on the local filesystem
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public String Key;

        /// <summary>
        /// All four attributes start as empty strings, so an attribute missing from the XML reads
        /// back as "" rather than null.
        /// </summary>
        public PatchStage()
        {
            this.Initialize("", "", "", "");
        }

        /// <summary>
        /// The fully qualified constructor for the PatchStage Object
        /// </summary>
        /// <param name="sStage">the name of the Patch Stage</param>
        /// <param name="sLevel">The level of the Product being checked for and then applied against</param>
        /// <param name="sProduct">The Product being checked for and then applied against </param>
        /// <param name="sKey">The Full Qualified file that should exist on the local filesystem</param>
        public PatchStage(string sStage, string sLevel, string sProduct, string sKey )
        {
            this.Initialize(sStage, sLevel, sProduct, sKey);
        }

        /// <summary>
        /// Initializes the object instance
        /// </summary>
        /// <param name="sStage">the name of the Patch Stage</param>
        /// <param name="sLevel">The level of the Product being checked for and then applied against</param>
        /// <param name="sProduct">The Product being checked for and then applied against </param>
        /// <param name="sKey">The Full Qualified file that should exist on the local filesystem</param>
        private void Initialize(String sStage, String sLevel, String sProduct, String sKey )
        {
            // Values are stored as given, with no checks, so null arguments stay null.
            this.Stage = sStage;
            this.Level = sLevel;
            this.Product = sProduct;
            this.Key = sKey;
        }
    }
}
