/*
 * Holds a patch manifest as an object graph that XmlSerializer maps to and from an XML file.
 * Scalar settings become attributes on the Patch root element, and each ArrayList becomes a
 * wrapper element holding typed items. LoadXML builds an instance from a file, callers then edit
 * the public lists and properties, and WriteXML saves it back. WriteXML goes through a temporary
 * file so that a stylesheet processing instruction can be inserted after the XML declaration.
 * IsProcessRunning walks BannedProcesses to decide whether any listed process is active, and the
 * backup and update folders are derived from PatchLocalLocation rather than stored.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Sage.Install.SparrowSDK.Resources;

namespace Sage.Install.SparrowSDK.CoreObjects
{
    /// <summary>
    /// The XmlRoot attribute names the document element Patch. XmlSerializer creates instances
    /// through the public parameterless constructor when reading, so that constructor has to
    /// remain.
    /// </summary>
    [Serializable]
    [XmlRootAttribute("Patch", IsNullable = false)]
	public class Patch
	{
        #region "Attributes"

        #region "Formatting"
        /// <summary>
        /// Written as xsi:noNamespaceSchemaLocation on the root, and WriteXML binds the xsi prefix
        /// to this namespace. When a manifest carries the attribute, the value read from it
        /// replaces the default given here.
        /// </summary>
        [XmlAttributeAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = @"\\buildhost.example\intranet\BuildWeb\Tools\XSD\PatchManifestDefinition1.0.xsd";
        #endregion Formatting

        #region "Patch Manifest"

        /// <summary>
        /// These are the backing fields for the manifest attributes. Each is exposed through an
        /// XmlAttribute property further down, so the property name, not the field name, becomes
        /// the attribute name.
        /// </summary>
        private string sName;
        private string sPatchID;
        private string sDescription;
        private string sCopyright;
        private string sAppliesTo;
        /// <summary>
        /// Unlike its siblings, this field is never handed out as null, because the
        /// AppliesToConfigurations property turns null into an empty string on both read and write.
        /// </summary>
        private string sAppliesToConfigurations;
        private string sSuiteName;
        private string sSuiteVersion;
        private string sPatchVersion;
        private string sPatchSuiteBuild;
        private string sSIMManagedProductName;
        private string sSIMManagedProductVersion;
        private string sPatchLocalLocation;
        private string sPatchRemoteLocation;
        private string sAssociatedApplications;
        private string sPMProductVersionsMustContain;
        private string sSilentMode;

        #endregion Patch Manifest

        #region "SCC Connector"
        /// <summary>
        /// The SCC wrapper element may mix two child element names, each mapped to its own type. An
        /// item of any other type in this list makes serialization fail.
        /// </summary>
        [XmlArrayAttribute("SCC"),
        XmlArrayItemAttribute("TFS", typeof(TFS)),
        XmlArrayItemAttribute("StarTeam", typeof(StarTeam))]
        public ArrayList SCC = new ArrayList();

        #endregion

        #region "Stages"

        /// <summary>
        /// PatchStage items are written and read back in list order, so the position of each stage
        /// in this list is preserved through a save and load.
        /// </summary>
        [XmlArrayAttribute("StageOrder"),
        XmlArrayItemAttribute("PatchStage", typeof(PatchStage))]
        public System.Collections.ArrayList StageOrder = new System.Collections.ArrayList();
        #endregion "Stages"

        #region "BannedProcesses"

        /// <summary>
        /// Read by IsProcessRunning. An empty list means no process is reported as running.
        /// </summary>
        [XmlArrayAttribute("BannedProcesses"),
        XmlArrayItemAttribute("BannedProcess", typeof(BannedProcess))]
        public System.Collections.ArrayList BannedProcesses = new System.Collections.ArrayList();
        #endregion BannedProcesses

        #region "CustomDialogs"

        /// <summary>
        /// Every list in this class follows the same pattern: the XmlArray name is the wrapper
        /// element, the XmlArrayItem name is each child element, and only the declared item type is
        /// accepted.
        /// </summary>
        [XmlArrayAttribute("CustomDialogs"),
        XmlArrayItemAttribute("CustomDialog", typeof(CustomDialog))]
        public System.Collections.ArrayList CustomDialogs = new System.Collections.ArrayList();
        #endregion CustomDialogs

        #region "ExternalActions"

        [XmlArrayAttribute("ExternalActions"),
        XmlArrayItemAttribute("ExternalAction", typeof(ExternalAction))]
        public System.Collections.ArrayList ExternalActions = new System.Collections.ArrayList();
        #endregion ExternalActions

        #region "Processes"
        [XmlArrayAttribute("Processes"),
        XmlArrayItemAttribute("Process", typeof(Process))]
        public System.Collections.ArrayList Processes = new System.Collections.ArrayList();
        #endregion Processes

        #region "RegistryActions"

        [XmlArrayAttribute("RegistryActions"),
        XmlArrayItemAttribute("RegistryAction", typeof(RegistryAction))]
        public System.Collections.ArrayList RegistryActions = new System.Collections.ArrayList();
        #endregion RegistryActions

        #region "Services"

        [XmlArrayAttribute("Services"),
        XmlArrayItemAttribute("Service", typeof(Service))]
        public System.Collections.ArrayList Services = new System.Collections.ArrayList();
        #endregion Services

        #region "IISApplicationPools"

        [XmlArrayAttribute("IISApplicationPools"),
        XmlArrayItemAttribute("IISApplicationPool", typeof(IISApplicationPool))]
        public System.Collections.ArrayList IISApplicationPools = new System.Collections.ArrayList();
        #endregion

        #region "Products"

        [XmlArrayAttribute("Products"),
        XmlArrayItemAttribute("Product", typeof(Product))]
        public System.Collections.ArrayList Products = new System.Collections.ArrayList();
        #endregion "Products"
        #endregion "Attributes"

        #region "Methods"
        #region "Constructors"
        /// <summary>
        /// XmlSerializer creates the object through this constructor and then fills fields and
        /// properties from the XML. All lists start empty rather than null, so code can iterate
        /// them even when the manifest omits a section.
        /// </summary>
        public Patch()
        {
        }

        /// <summary>
        /// Fills most manifest attributes in one call. AppliesToConfigurations,
        /// SIMManagedProductName and SIMManagedProductVersion are not parameters and stay unset, so
        /// the first reads back as an empty string and the other two as null.
        /// </summary>
        public Patch(string Name, string PatchID, string Description, string Copyright, string AppliesTo, string SuiteName, string SuiteVersion, string PatchVersion, string PatchSuiteBuild, string PatchLocalLocation, string PatchRemoteLocation, string AssociatedApplications, string PMProductVersionsMustContain, string SilentMode)
        {

            this.Name = Name;
            this.PatchID = PatchID;
            this.Description = Description;
            this.Copyright = Copyright;
            this.AppliesTo = AppliesTo;
            this.SuiteName = SuiteName;
            this.SuiteVersion = SuiteVersion;
            this.PatchVersion = PatchVersion;
            this.PatchSuiteBuild = PatchSuiteBuild;
            this.PatchLocalLocation = PatchLocalLocation;
            this.PatchRemoteLocation = PatchRemoteLocation;
            // These three assign backing fields directly, which matches going through their
            // properties since those properties contain no logic.
            this.sAssociatedApplications = AssociatedApplications;
            this.sPMProductVersionsMustContain = PMProductVersionsMustContain;
            this.sSilentMode = SilentMode;
        }
        #endregion "Constructors"

        /// <summary>
        /// Returns null, not an exception, when the file does not exist, so callers must check for
        /// null. A file that exists but cannot be read or does not match the Patch mapping raises
        /// an ApplicationException whose message carries the path and whose inner exception holds
        /// the cause.
        /// </summary>
        public static Patch LoadXML(string sFullyQualifiedPatchManifestXML)
        {
            Patch objAppUpgrade = null;
            if (File.Exists(sFullyQualifiedPatchManifestXML))
            {
                try
                {
                    // A new serializer is built on each call. The attributes on Patch and its item
                    // types decide which elements and attributes are read.
                    XmlSerializer xsInProduct = new XmlSerializer(typeof(Patch));
                    using (TextReader readXML = new StreamReader(sFullyQualifiedPatchManifestXML))
                    {
                        objAppUpgrade = (Patch)xsInProduct.Deserialize(readXML);
                        readXML.Close();
                    }
                }
                catch (Exception oException)
                {
                    throw new
                        ApplicationException(
                        String.Format(Errors.FAILURE_PATCHMANIFEST_READING, sFullyQualifiedPatchManifestXML),
                        oException
                        );
                }
            }

            return objAppUpgrade;
        }

        /// <summary>
        /// Returns true as soon as one entry in BannedProcesses reports it is running, ending the
        /// scan there. Returns false when the list is empty or no entry is running.
        /// </summary>
        public bool IsProcessRunning()
        {
            bool bReturn = false;
            try
            {
                // Cycle through all of the checks to see if any are running or not
                foreach (BannedProcess bp in this.BannedProcesses)
                {
                    if (bp.IsRunning())
                    {
                        bReturn = true;
                        break;
                    }
                }
            }
            catch
            {
                // Any exception during the check is treated as a running process, so a failed
                // check gives the same answer as a blocked one.
                bReturn = true;
            }
            return bReturn;
        }
        /// <summary>
        /// Saves in four steps. First it serializes to the path plus ".tmp", so Manifest.xml
        /// becomes Manifest.xml.tmp. Then it deletes any existing target, copies the temp file line
        /// by line into the target with a stylesheet instruction added, and finally deletes the
        /// temp file.
        /// </summary>
        public void WriteXML(string sFullyQualifiedPatchManifestXML)
        {
            try
            {
                string sFullyQualifiedPatchManifestTEMP = sFullyQualifiedPatchManifestXML + ".tmp";
                XmlSerializer xsInProduct = new XmlSerializer(typeof(Patch));
                XmlTextWriter xtwInProduct = new XmlTextWriter(sFullyQualifiedPatchManifestTEMP, Encoding.UTF8);
                using (xtwInProduct.BaseStream)
                {
                    xtwInProduct.Formatting = System.Xml.Formatting.Indented;
                    // Declaring the xsi prefix makes the schema location attribute come out as
                    // xsi:noNamespaceSchemaLocation rather than under a prefix chosen by the
                    // serializer.
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                    ns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                    xsInProduct.Serialize(xtwInProduct, this, ns);
                }
                if (File.Exists(sFullyQualifiedPatchManifestXML))
                {
                    File.Delete(sFullyQualifiedPatchManifestXML);
                }
                //Now open the sFullyQualifiedPatchManifestXML file and insert the style sheet
                string sLine;
                using (TextReader readXML = new StreamReader(sFullyQualifiedPatchManifestTEMP))
                using (TextWriter writeXML = new StreamWriter(sFullyQualifiedPatchManifestXML))
                {
                    // The first line is the XML declaration, which must remain first in the
                    // document. The xml-stylesheet processing instruction therefore goes directly
                    // after it, ahead of the root element.
                    sLine = readXML.ReadLine();
                    writeXML.WriteLine(sLine);
                    writeXML.WriteLine(@"<?xml-stylesheet type=""text/xsl"" href=""PatchManifest.xsl""?>");
                    while ((sLine = readXML.ReadLine()) != null)
                    {
                        writeXML.WriteLine(sLine);
                    }
                    readXML.Close();
                    writeXML.Close();
                }
                // The temp file is removed only after the copy finishes. If any earlier step
                // throws, control jumps to the catch and the temp file stays on disk.
                File.Delete(sFullyQualifiedPatchManifestTEMP);
            }
            catch (Exception oException)
            {
                // The message box appears only in an interactive session, so unattended runs are
                // not held up by a dialog. In both cases the failure is rethrown wrapped with the
                // manifest path.
                if (Environment.UserInteractive)
                {
                    MessageBox.Show("Exception = " + oException.ToString());
                }
                throw new
                    ApplicationException(
                    String.Format(Errors.FAILURE_PATCHMANIFEST_WRITING, sFullyQualifiedPatchManifestXML),
                    oException
                    );
            }
        }
        #endregion "Methods"

        #region "Properties"
        #region "Patch Manifest"

        /// <summary>
        /// Each property in this region maps to an attribute of the Patch root element named after
        /// the property.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string Name
        {
            get { return sName; }
            set { sName = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string PatchID
        {
            get { return sPatchID; }
            set { sPatchID = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string Description
        {
            get { return sDescription; }
            set { sDescription = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string Copyright
        {
            get { return sCopyright; }
            set { sCopyright = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string AppliesTo
        {
            get { return sAppliesTo; }
            set { sAppliesTo = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string AppliesToConfigurations
        {
            // Never returns null. When the attribute is absent from the XML the setter is not
            // called and the field stays null, so the getter substitutes an empty string.
            get
            {
                if (this.sAppliesToConfigurations == null)
                {
                    this.sAppliesToConfigurations = "";
                }
                return this.sAppliesToConfigurations;
            }
            set
            {
                if (value == null)
                {
                    this.sAppliesToConfigurations = "";
                }
                else
                {
                    this.sAppliesToConfigurations = value;
                }
            }
        }

        [XmlAttribute(DataType = "string")]
        public string SuiteName
        {
            get { return sSuiteName; }
            set { sSuiteName = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string SuiteVersion
        {
            get { return sSuiteVersion; }
            set { sSuiteVersion = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string PatchVersion
        {
            get { return sPatchVersion; }
            set { sPatchVersion = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string PatchSuiteBuild
        {
            get { return sPatchSuiteBuild; }
            set { sPatchSuiteBuild = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string SIMManagedProductName
        {
            get { return sSIMManagedProductName; }
            set { sSIMManagedProductName = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string SIMManagedProductVersion
        {
            get { return sSIMManagedProductVersion; }
            set { sSIMManagedProductVersion = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string PatchLocalLocation
        {
            get { return sPatchLocalLocation; }
            set { sPatchLocalLocation = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string PatchRemoteLocation
        {
            get { return sPatchRemoteLocation; }
            set { sPatchRemoteLocation = value; }
        }

        /// <summary>
        /// Derived as PatchLocalLocation plus Backups, so C:\Patch gives C:\Patch\Backups.
        /// XmlIgnore keeps it out of the file, and assigning it has no effect. Path.Combine throws
        /// when PatchLocalLocation is null.
        /// </summary>
        [XmlIgnore()]
        public string PatchBackupFolder
        {
            get
            {
                return Path.Combine(PatchLocalLocation, @"Backups");
            }
            set
            {
                ;
            }
        }

        /// <summary>
        /// Same derivation as PatchBackupFolder, with Updates as the last path segment.
        /// </summary>
        [XmlIgnore()]
        public string PatchUpdatesFolder
        {
            get
            {
                return Path.Combine(PatchLocalLocation, @"Updates");
            }
            set
            {
                ;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string AssociatedApplications
        {
            get { return sAssociatedApplications; }
            set { sAssociatedApplications = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string PMProductVersionsMustContain
        {
            get { return sPMProductVersionsMustContain; }
            set { sPMProductVersionsMustContain = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string SilentMode
        {
            get { return sSilentMode; }
            set { sSilentMode = value; }
        }
        #endregion "Patchmanifest"
        #endregion "Properties"
    }
}
