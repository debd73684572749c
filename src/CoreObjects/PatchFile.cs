/*
 * Describes one file that a patch deploys: where its source lives, where it goes, and the checks
 * and registration options that apply. XmlSerializer maps most settings to attributes. Source and
 * Target join folder and file name, with embedded sources joined by a dot instead of a path
 * separator. SourceExists and TargetExists test those names after passing them through
 * StrMan.ExpVar. Both constructors share Initialize. Version settings are held as Version objects
 * but exposed as strings, with an empty string standing for no version.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.Resources;

namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// When XmlSerializer creates objects, it uses the parameterless constructor, which does not
	/// run Initialize. Any field the XML does not set then keeps its type default, so NGenAction,
	/// for example, is null rather than the empty string Initialize would give.
	/// </summary>
	[Serializable]
	public class PatchFile
	{
		// Fields 

		private string _sSourceFile;
		/// <summary>
		/// Combined with _sSourceFile by Source(). For embedded sources it is the first part of a
		/// dotted name rather than a directory.
		/// </summary>
		private string _sSourceFolder;

		private string _sTargetFile;
		private string _sTargetFolder;

		private string _sSandboxFolder;
		private string _sAppliesToConfigurations;

		/// <summary>
		/// Decides how Source() joins folder and file.
		/// </summary>
		private PF_SOURCE_TYPE _eSourceType; 

		private string _sIssue;
		private string _sContact;
		private string _sNotes;
		private string _sKey;
        
        /// <summary>
        /// Null means no bound. MinVersion and MaxVersion expose these as strings, with null
        /// appearing as an empty string.
        /// </summary>
        private Version _vMinVersion;
        private Version _vMaxVersion;

        private bool _bMustExist;

        /// <summary>
        /// Same null-as-empty-string convention, exposed through SourceVersion and TargetVersion.
        /// </summary>
        private Version _vSourceVersion;
        private Version _vTargetVersion;

		private bool _bBackup;
		private string _sBackupFolder;

		private bool _bDeployOnlyIfFound;
		/// <summary>
		/// Runtime state only. The Deployed property is marked XmlIgnore, so this value is never
		/// read from or written to the manifest.
		/// </summary>
		private bool _bDeployed;
		private bool _bIsCountrySpecific;
        private bool _bGACInstall;
        private bool _bComRegister;
        private bool _bRegisterAssembly;
        private string _sNGenAction;
        private string _sNGenParameters;

		private bool _bIgnoreDateTimeCheck;
		private bool _bIgnoreVersionCheck;

		// constructors
		public PatchFile()
		{
		}

        /// <summary>
        /// Shorter form that adds no existence requirement and no version bounds.
        /// </summary>
        public PatchFile(string SourceFile, string SourceFolder, string TargetFile, string TargetFolder, bool Backup, string BackupPath, bool DeployOnlyIfFound, PF_SOURCE_TYPE SourceType)
        {
            this.Initialize(SourceFile, SourceFolder, TargetFile, TargetFolder, Backup, BackupPath, DeployOnlyIfFound, SourceType, false, null, null);
        }

        public PatchFile(string SourceFile, string SourceFolder, string TargetFile, string TargetFolder, bool Backup, string BackupPath, bool DeployOnlyIfFound, PF_SOURCE_TYPE SourceType, bool MustExist, Version MinVersion, Version MaxVersion)
        {
            this.Initialize(SourceFile, SourceFolder, TargetFile, TargetFolder, Backup, BackupPath, DeployOnlyIfFound, SourceType, MustExist, MinVersion, MaxVersion);
        }

        /// <summary>
        /// Sets each field from the arguments or to a fixed default. Fields not named here keep
        /// their type defaults: sandbox folder, issue, contact, notes, key, and the GAC, COM and
        /// assembly registration flags.
        /// </summary>
        private void Initialize(string SourceFile, string SourceFolder, string TargetFile, string TargetFolder, bool Backup, string BackupPath, bool DeployOnlyIfFound, PF_SOURCE_TYPE SourceType, bool MustExist, Version MinVersion, Version MaxVersion)
        {
            _bDeployed = false;
            _bIsCountrySpecific = false;
            _sSourceFile = SourceFile;
            _sSourceFolder = SourceFolder;
            _sTargetFile = TargetFile;
            _sTargetFolder = TargetFolder;
            _bBackup = Backup;
            _sBackupFolder = BackupPath;
            _bMustExist = MustExist;
            _eSourceType = SourceType;
            _bDeployOnlyIfFound = DeployOnlyIfFound;

            // Builds a new Version from the argument's string form, so the stored bound is a
            // separate instance. A null argument leaves the bound unset.
            if (MinVersion != null)
            {
                _vMinVersion = new Version(MinVersion.ToString());
            }
            else
            {
                _vMinVersion = null;
            }

            if (MaxVersion != null)
            {
                _vMaxVersion = new Version(MaxVersion.ToString());
            }
            else
            {
                _vMaxVersion = null;
            }
            _vSourceVersion = null;
            _vTargetVersion = null;

            _bIgnoreDateTimeCheck = false;
            _bIgnoreVersionCheck = false;
            // Empty strings rather than null, matching what the AppliesToConfigurations getter
            // returns for an unset value.
            this._sAppliesToConfigurations = "";
            this._sNGenAction = "";
            this._sNGenParameters = "";
        }
	

		/// <summary>
		/// For EMBEDDED sources the folder and file are joined with a dot, so folder Resources and
		/// file app.config give Resources.app.config. Every other source type uses Path.Combine,
		/// giving Resources\app.config.
		/// </summary>
		public string Source()
		{ 
            if (_eSourceType == PF_SOURCE_TYPE.EMBEDDED)
            {
                return _sSourceFolder + "." + _sSourceFile;
            }
            else
            {
                 return Path.Combine(_sSourceFolder, _sSourceFile);
            }
		}

        /// <summary>
        /// Tests the Source() name after StrMan.ExpVar has processed it. An embedded source's
        /// dotted name is checked as a file path like any other.
        /// </summary>
        public bool SourceExists()
        {            
            return File.Exists(StrMan.ExpVar(Source()));
        }

		/// <summary>
		/// Always a Path.Combine of target folder and file, which throws if either is null.
		/// </summary>
		public string Target()
		{
            return Path.Combine(_sTargetFolder, _sTargetFile);
		}

        public bool TargetExists()
        {
            return File.Exists(StrMan.ExpVar(Target()));
        }
        
        #region "properties"

        /// <summary>
        /// Properties marked XmlAttribute become attributes of the PatchFile element, named after
        /// the property.
        /// </summary>
        [XmlAttribute(DataType = "string")]
		public string SourceFile
		{
			get { return _sSourceFile; }
			set { _sSourceFile = value; }
		}

        [XmlAttribute(DataType = "string")]
		public string SourceFolder
		{
			get { return _sSourceFolder; }
			set { _sSourceFolder = value; }
		}

        [XmlAttribute(DataType = "string")]
		public string TargetFile
		{
			get { return _sTargetFile; }
			set { _sTargetFile = value; }
		}

        [XmlAttribute(DataType = "string")]
		public string TargetFolder
		{
			get { return _sTargetFolder; }
			set { _sTargetFolder = value; }
		}

        [XmlAttribute(DataType = "string")]
		public string SandboxFolder
		{
			get { return _sSandboxFolder; }
			set { _sSandboxFolder = value; }
		}

        [XmlAttribute(DataType = "boolean")]
		public bool Backup
		{
			get { return _bBackup; }
			set { _bBackup = value; }
		}

        [XmlAttribute(DataType = "string")]
		public string BackupFolder
		{
			get { return _sBackupFolder; }
			set { _sBackupFolder = value; }
		}

        [XmlAttribute(DataType = "boolean")]
		public bool DeployOnlyIfFound
		{
			get { return _bDeployOnlyIfFound; }
			set { _bDeployOnlyIfFound = value; }
		}

        [XmlAttribute(DataType = "boolean")]
        public bool MustExist
        {
            get { return _bMustExist; }
            set { _bMustExist = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string MinVersion
        {
            get 
            {
                if (_vMinVersion != null)
                {
                    return _vMinVersion.ToString();
                }
                else
                {
                    return "";
                }
            }
            set 
            { 
                if (value != null && value != "")                
                {
                    _vMinVersion = new Version(value);
                }
                else
                {
                    _vMinVersion = null;
                }
            }
        }

        /// <summary>
        /// Same rules as MinVersion, applied to the upper bound.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string MaxVersion
        {
            get 
            {
                if (_vMaxVersion != null)
                {
                    return _vMaxVersion.ToString();
                }
                else
                {
                    return "";
                }
            }
            set 
            {
                if (value != null && value != "")
                {
                    _vMaxVersion = new Version(value);
                }
                else
                {
                    _vMaxVersion = null;
                }
            }
        }

        [XmlAttribute(DataType = "boolean")]
        public bool IsCountrySpecific
        {
            get { return _bIsCountrySpecific; }
            set { _bIsCountrySpecific = value; }
        }

        [XmlAttribute(DataType = "boolean")]
        public bool ComRegister
        {
            get { return _bComRegister; }
            set { _bComRegister = value; }
        }

        [XmlAttribute(DataType = "boolean")]
        public bool GACInstall
        {
            get { return _bGACInstall; }
            set { _bGACInstall = value; }
        }

        [XmlAttribute(DataType = "boolean")]
        public bool RegisterAssembly
        {
            get { return _bRegisterAssembly; }
            set { _bRegisterAssembly = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string NGenAction
        {
            get { return _sNGenAction; }
            set { _sNGenAction = value; }
        }

        [XmlAttribute(DataType = "string")]
        public string NGenParameters
        {
            get { return _sNGenParameters; }
            set { _sNGenParameters = value; }
        }

        /// <summary>
        /// SourceVersion and TargetVersion follow the same string-to-Version rules as MinVersion.
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string SourceVersion
        {
            get 
            {
                if (_vSourceVersion != null)
                {
                    return _vSourceVersion.ToString();
                }
                else
                {
                    return "";
                }
            }
            set 
            { 
                if (value != null && value != "")                
                {
                    _vSourceVersion = new Version(value);
                }
                else
                {
                    _vSourceVersion = null;
                }
            }
        }

        [XmlAttribute(DataType = "string")]
        public string TargetVersion
        {
            get 
            {
                if (_vTargetVersion != null)
                {
                    return _vTargetVersion.ToString();
                }
                else
                {
                    return "";
                }
            }
            set 
            {
                if (value != null && value != "")
                {
                    _vTargetVersion = new Version(value);
                }
                else
                {
                    _vTargetVersion = null;
                }
            }
        }

        [XmlAttribute(DataType = "boolean")]
		public bool IgnoreDateTimeCheck
		{
			get { return _bIgnoreDateTimeCheck; }
			set { _bIgnoreDateTimeCheck = value; }
		}
		
        [XmlAttribute(DataType = "boolean")]
		public bool IgnoreVersionCheck
		{
			get { return _bIgnoreVersionCheck; }
			set { _bIgnoreVersionCheck = value; }
		}

        /// <summary>
        /// XmlIgnore keeps this runtime flag out of the manifest. Initialize sets it to false.
        /// </summary>
        [XmlIgnore()]
		public bool Deployed
		{
			get { return _bDeployed; }
			set { _bDeployed = value; }
		}

		/// <summary>
		/// Issue, Contact and Notes carry no XmlAttribute, so XmlSerializer writes them as child
		/// elements rather than attributes.
		/// </summary>
		public string Issue
		{
			get { return _sIssue; }
			set{ _sIssue = value; }
		}

		public string Contact
		{
			get { return _sContact; }
			set{ _sContact = value; }
		}

		public string Notes
		{
			get { return _sNotes; }
			set{ _sNotes = value; }
		}

        [XmlAttribute(DataType = "string")]
		public string Key
		{
			get { return _sKey; }
			set{ _sKey = value; }
		}

		/// <summary>
		/// Also serialized as a child element, holding the enum member's name.
		/// </summary>
		public PF_SOURCE_TYPE SourceType
		{
			get { return _eSourceType; }
			set{ _eSourceType = value; }
		}

        [XmlAttribute(DataType = "string")]
        public string AppliesToConfigurations
        {
            // Never returns null. A missing attribute leaves the field null, and the getter
            // replaces it with an empty string.
            get
            {
                if (_sAppliesToConfigurations == null)
                {
                    _sAppliesToConfigurations = "";
                }
                return _sAppliesToConfigurations;
            }
            set
            {
                if (value == null)
                {
                    _sAppliesToConfigurations = "";
                }
                else
                {
                    _sAppliesToConfigurations = value;
                }
            }
        }
        #endregion
    }		
}
