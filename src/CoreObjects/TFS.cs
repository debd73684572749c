#region using directive
using System;
using Sage.Install.SparrowSDK;
using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.Resources;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
#endregion

namespace Sage.Install.SparrowSDK.CoreObjects {
	[Serializable]
	public class TFS {
		[XmlAttribute ( DataType = "string" )]
		public string Name;
		[XmlAttribute ( DataType = "string" )]
		public string TFSPath;
		[XmlAttribute ( DataType = "string" )]
		public string SandboxPath;
		[XmlAttribute]
		public SCC_BEHAVIOR Behavior;
		public TFS() {
			this.Initialize( "", "", "", SCC_BEHAVIOR.Undefined );
		}
		public TFS( string sName, string sTFSPath, string sSandboxPath, SCC_BEHAVIOR eSCCBehavior ) {
			this.Initialize( sName, sTFSPath, sSandboxPath, eSCCBehavior );
		}
		/// <summary>
		///  A function to initialize the object
		/// </summary>
		/// <param name="sName">The name of the file</param>
		/// <param name="sTFSPath">The full source path</param>
		/// <param name="sSandboxPath">The full destination path</param>
		/// <param name="eSCCBehavior">The behavior</param>
		private void Initialize( string sName, string sTFSPath, string sSandboxPath, SCC_BEHAVIOR eSCCBehavior ) {
			this.Name = sName;
			this.TFSPath = sTFSPath;
			this.SandboxPath = sSandboxPath;
			this.Behavior = eSCCBehavior;
		}
	}
}
