#region Using directives

using System;
using System.Diagnostics;
using Sage.Install.SparrowSDK;
using Sage.Install.SparrowSDK.Resources;
using Sage.Install.SparrowSDK.Libraries;
using System.Xml.Serialization;
using System.IO;
#endregion

namespace Sage.Install.SparrowSDK.CoreObjects {
	/// ----------------------------------------------------------------------------
	/// <summary>
	/// A class to represent a Windows Task.
	/// </summary>
	/// <remarks>
	/// This class represents a Windows Task.  It has functions to stop and restart the Task.
	/// </remarks>
	/// ----------------------------------------------------------------------------
	[Serializable]
	public class Process {
		#region Declarations
		private System.Diagnostics.Process[]	processes;
		private string	_sName;
		private string[] _sMatchingProcessFileNames;
		private string	_sProcessToStart;
		private string	_sArguments;
		private string	sProduct;
		private string	sKey;
		private bool	_bStop;
		private bool	_bReStart;
		private bool	_bReboot;
		private bool	_bRebootMachine;
		private string 	_sAppliesToConfigurations;

		/// <summary>
		/// Per-instance wait after Kill, 60 seconds.
		/// </summary>
		private TimeSpan  _MaxProcessWaitTimeSpan = new TimeSpan( 0, 0, 60 );
		#endregion

		#region Constructor
		
		/// <summary>
		///  Default constructor, constructing an empty Process object
		/// </summary>
		public Process(){
			this.Initialize( "", false, false, "", "" );
		}

		/// <summary>
		/// A constructor for the Process object
		/// </summary>
		/// <param name="Name">The name of the Process</param>
		/// <param name="Stop">A boolean value that represents whether or not to stop this Process</param>
		/// <param name="ReStart">A boolean value that represents whether or not to restart this Process</param>
		public Process( string Name, bool Stop, bool ReStart ) {
			this.Initialize( Name, Stop, ReStart, "", "" );
		}

		/// <summary>
		/// A constructor for the Process object
		/// </summary>
		/// <param name="Name">The name of the Process</param>
		/// <param name="Stop">A boolean value that represents whether or not to stop this Process</param>
		/// <param name="ReStart">A boolean value that represents whether or not to restart this Process</param>
		/// <param name="ProcessToStart">The name of the Process to start</param>
		/// <param name="Arguments">The commandline arguments to pass to the Process</param>
		public Process( string Name, bool Stop, bool ReStart, string ProcessToStart, string Arguments ) {
			this.Initialize( Name, Stop, ReStart, ProcessToStart, Arguments );
		}
		#endregion

		#region Initialize
		/// <summary>
        /// initialization function
        /// </summary>
        /// <param name="Name">The name of the Process</param>
		/// <param name="Stop">A boolean value that represents whether or not to stop this Process</param>
        /// <param name="ReStart">A boolean value that represents whether or not to restart this Process</param>
        /// <param name="ProcessToStart">The Process that is used to start another process (if any)</param>
        /// <param name="Arguments">The command line arguments to run with ProcessToStart</param>
        /// <returns>true on success, false otherwise</returns>
		public bool Initialize( string Name, bool Stop, bool ReStart, string ProcessToStart, string Arguments ) {
			// Initialize returns false only when a setter throws, for example when the process
			// lookup in Name fails.
			bool bReturn = false;
            try {
				this.Name		 = Name;
                this.Stop		 = Stop;
                this.ReStart	 = ReStart;
                this.ProcessToStart	 = ProcessToStart;
                this.Arguments	 = Arguments;
                bReturn			= true;
            } catch	{
				// do nothing
			}
            return bReturn;
        }
		#endregion

		#region Public Properties
		#region Basic
		[XmlAttribute ( DataType = "string" )]
		public string Name {
			get {
				return	_sName;
			}
			set {
				_sName = value;
				// Every assignment, including the one made by each constructor and by XML
				// deserialization, looks up the running processes with this name. A failure there
				// surfaces from the setter as an ApplicationException.
				this.processes = this.GetProcesses();
			}
		}
		[XmlAttribute ( DataType = "string" )]
		public string ProcessToStart {
			get {
				return	_sProcessToStart;
			}
			set {
				// Only a path to an existing file is kept. Anything else, including null, is
				// stored as "", which StartProcesses treats as nothing to start.
				if( File.Exists( value ) ) {
					this._sProcessToStart = value;
				} else {
					this._sProcessToStart = "";
				}
			}
		}
		[XmlAttribute ( DataType = "string" )]
		public string Arguments {
			get {
				return	this._sArguments;
			}
			set {
				this._sArguments = value;
			}
		}
		[XmlAttribute ( DataType = "boolean" )]
		public bool Stop {
			get {
				return	this._bStop;
			}
			set {
				this._bStop = value;
			}
		}
		[XmlAttribute ( DataType = "boolean" )]
		public bool ReStart {
			get {
				return	this._bReStart;
			}
			set {
				this._bReStart = value;
			}
		}
		[XmlAttribute ( DataType = "boolean" )]
		public bool Reboot {
			get {
				return	this._bReboot;
			}
			set {
				this._bReboot = value;
			}
		}
		[XmlAttribute ( DataType = "string" )]
		public string AppliesToConfigurations {
			get {
				// Never returns null, so callers can compare or split the value without a null
				// check.
				if( null == _sAppliesToConfigurations ) {
					this._sAppliesToConfigurations = "";
				}
				return	this._sAppliesToConfigurations;
			}
			set {
				if( null == value) {
					this._sAppliesToConfigurations = "";
				} else {
					this._sAppliesToConfigurations = value;
				}
			}
		}
		[XmlIgnore]
		public bool RebootMachine {
			get {
				return	this._bRebootMachine;
			}
			set {
				this._bRebootMachine = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string Product {
			get {
				return	this.sProduct;
			}
			set {
				this.sProduct = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string Key {
			get {
				return	this.sKey;
			}
			set {
				this.sKey = value;
			}
		}
		#endregion
		#endregion

		#region Object Specific Functions (Composite Types)

		/// <summary>
		///  This function stops all running instances of the process( es)
		/// </summary>
		public void StopProcesses() {
			try {
				// The list is fetched again here, because the set captured when Name was assigned
				// may no longer match what is running.
				this.processes = this.GetProcesses();
				if( 0 < this.processes.Length ) {				
					foreach( System.Diagnostics.Process proc in this.processes ) {
						proc.Kill();
						// Each instance gets up to 60 seconds to exit before the next one is
						// killed, so stopping n instances can take up to n times 60 seconds.
						proc.WaitForExit( (int)_MaxProcessWaitTimeSpan.TotalMilliseconds );
						// RebootMachine is raised only when at least one instance was actually
						// killed. It is not serialized, so it exists only at run time.
						if( this.Reboot ) {
							this.RebootMachine = true;
						}
					}
				}
			} catch( Exception ex ) {
				// Instances killed before the failure stay killed. The wrapped error names the
				// process.
				throw new ApplicationException( string.Format( Errors.ERROR_STOPPING_PROCESS_2, this.Name ), ex );		
			}
		}

		/// <summary>
		///  This function starts ProcessToStart with its Arguments, when it is set
		/// </summary>
		public void StartProcesses() {
			try {
				// "" is what the ProcessToStart setter leaves when the given file did not exist.
				if( "" != this.ProcessToStart ) {
					System.Diagnostics.Process.Start( this.ProcessToStart, this.Arguments );
				}
			} catch( Exception ex ) {
				throw new ApplicationException( string.Format( Errors.ERROR_STARTING_PROCESS_2, this.Name ), ex );
			}
		}

		/// <summary>
		///  A private function that returns an array of Process that represents all the instances of a specific
		///  Process
		/// </summary>
		private System.Diagnostics.Process[] GetProcesses() {
			try {
				return	System.Diagnostics.Process.GetProcessesByName( this.Name );
			} catch( Exception ex ) {
				throw new ApplicationException( String.Format( Errors.ERROR_FINDING_PROCESS, this._sName ), ex );
			}
		}
		#endregion
	}
}
