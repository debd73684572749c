using System;
using System.Xml;
using System.ServiceProcess;

using Sage.Install.SparrowSDK.Libraries;


namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// ExternalAction is a definition object for the schema xs:complexType Name = ExternalAction.  An ExternalAction performs processing on a file or webpage.
	/// The specific action performed on the file or webpage is defined by its <see cref="ActionType"/>.
	/// </summary>
	public class ExternalAction 
	{

		private string sName;
		private string sActionType;
		private string sActionStage;
		private string sFile;
		private string sFlags;
        private string sAppliesToConfigurations;
		private string sKey;
		private bool bHidden;
		private bool bWait;
		

		/// <summary>
		/// Constructor for the ExternalAction object.
		/// </summary>
		public ExternalAction()
		{
			sName = "";
			sActionType = "";
			sActionStage = "";
			sFile = "";
			sFlags = "";
			sKey = "";
            sAppliesToConfigurations = "";
			bWait = true;
		}


		/// <summary>
		/// Launch the specified external action based on its property atttributes.
		/// </summary>		
		public int Launch()
		{
			int iRC = 0;

			try
			{
				//  There are various actions nativly supported.  This method decides which action to take based on the ActionType property and 
				//  makes the method call accordingly.  All Launch methods make calls to system methods exposed by StdLib. 
				//
				switch (this.ActionType)
				{
					case EXTERNALACTION_TYPE.LAUNCH_EXE:
					case EXTERNALACTION_TYPE.LAUNCH_BATCHFILE:
                    case EXTERNALACTION_TYPE.LAUNCH_SCRIPT:
					case EXTERNALACTION_TYPE.OPEN_FILE:
						iRC = StdLib.LaunchFile(StrMan.ExpVar(this.File),StrMan.ExpVar(this.Flags),this.Wait,this.Hidden);
						break;

					case EXTERNALACTION_TYPE.OPEN_WEBPAGE:
						iRC = StdLib.LaunchWebPage(StrMan.ExpVar(this.File));
						break;
				}

			}
			catch (Exception ex)
			{
                throw (new ApplicationException("Failed External Action Name = " + this.Name, ex));
			}

			return iRC;
		}
		
		/// <summary>
		/// (xs:string) The Name of the external action which can be referenced in SparrowScripts.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="string")] public string Name
		{
			set{sName = value;}
			get{return sName;}
		}


		/// <summary>
		/// (xs:string) The type of action this external action will take.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="string")] public string ActionType
		{
			set{sActionType = value;}
			get{return sActionType;}
		}

        /// <summary>
        /// (xs:string) The stage at which the external action runs.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string ActionStage
		{
			set{sActionStage = value;}
			get{return sActionStage;}
		}

		/// <summary>
		/// (xs:string) The file to use when launching this external action.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="string")] public string File
		{
			set{sFile = value;}
			get{return sFile;}
		}

		/// <summary>
		/// (xs:string) Flags to use when launching this external action.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="string")] public string Flags
		{
			set{sFlags = value;}
			get{return sFlags;}
		}
		/// <summary>
		/// (xs:string) Registry key value to use when launching this external action.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="string")] public string Key
		{
			set{sKey = value;}
			get{return sKey;}
		}


		/// <summary>
		/// (xs:boolean) Wait until the specified external action completes before continuing.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute(DataType="boolean")] public bool Wait
		{
			set{bWait = value;}
			get{return bWait;}
		}
        /// <summary>
        /// (xs:boolean) Execute the action externally but hidden.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "boolean")]
        public bool Hidden
        {
            set { bHidden = value; }
            get { return bHidden; }
        }

        /// <summary>
        /// (xs:string) The configurations to which this external action applies, or blank for all configurations.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(DataType = "string")]
        public string AppliesToConfigurations
        {
            set
            {
                if (value == null)
                {
                    sAppliesToConfigurations = "";
                }
                else
                {
                    sAppliesToConfigurations = value;
                }
            }
            get
            {
                if (sAppliesToConfigurations == null)
                {
                    sAppliesToConfigurations = "";
                }
                return sAppliesToConfigurations;
            }
        }

	}
}
