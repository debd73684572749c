using System;
using System.Xml.Serialization;
using Sage.Install.SparrowSDK.CoreObjects;

namespace Sage.Install.SparrowSDK.CoreObjects
{
    /// <summary>
    /// This class defines mappings of Patch Files and their appropriate Files/Folders within StarTeam.
    /// </summary>
    [Serializable]
    public class StarTeam
    {
        /// <summary>
        /// The Name of the StarTeam object
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string Name;
        /// <summary>
        /// The StarTeam server name
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string Server;
        /// <summary>
        /// The Starteam Project name
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string Project;
        /// <summary>
        /// The Starteam View name
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string View;
        /// <summary>
        /// The Expected SourceControl behavior as enumerated by SCC_BEHAVIOR
        /// See Sage.Install.SparrowSDK.CoreObjects.SCC_BEHAVIOR
        /// </summary>
        [XmlAttribute()]
        public SCC_BEHAVIOR Behavior;

        /// <summary>
        /// Creates an instance of the StarTeam Object with the default values 
        /// </summary>
        public StarTeam() 
        {
            // XmlSerializer builds objects through this constructor. Any attribute absent from the
            // XML keeps these defaults: empty strings and SCC_BEHAVIOR.Undefined.
            this.Initialize("", "", "", "", SCC_BEHAVIOR.Undefined);
        }

        /// <summary>
        /// Creates an instance of the StarTeam Object with the given values 
        /// </summary>
        /// <param name="sName">The Name of the StarTeam object</param>
        /// <param name="sServer">The StarTeam server name</param>
        /// <param name="sProject">The Starteam Project name</param>
        /// <param name="sView">The Starteam View name</param>
        /// <param name="eSCCBehavior">The Expected SourceControl behavior as enumerated by SCC_BEHAVIOR</param>
        public StarTeam( string sName, string sServer, string sProject, string sView, SCC_BEHAVIOR eSCCBehavior )
        {
            this.Initialize( sName, sServer, sProject, sView, eSCCBehavior );
        }

        /// <summary>
        /// Initializes the Object
        /// </summary>
        /// <param name="sName">The Name of the StarTeam object</param>
        /// <param name="sServer">The StarTeam server name</param>
        /// <param name="sProject">The Starteam Project name</param>
        /// <param name="sView">The Starteam View name</param>
        /// <param name="eSCCBehavior">The Expected SourceControl behavior as enumerated by SCC_BEHAVIOR</param>
        private void Initialize( string sName, string sServer, string sProject, string sView, SCC_BEHAVIOR eSCCBehavior )
        {
            // Values are stored without validation. A null string, or an enum value with no
            // SCC_BEHAVIOR name, passes straight through and is serialized as is.
            this.Name = sName;
            this.Server = sServer;
            this.Project = sProject;
            this.View = sView;
            this.Behavior = eSCCBehavior;
        }
    }
}
