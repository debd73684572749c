/*
 * Represents one Windows service, found by a case-insensitive match on display name among the
 * local machine's services, and stops, starts, installs or uninstalls it. Setting Name runs the
 * lookup and caches a ServiceController in a field. StopService, StartService and Uninstall act on
 * that cached controller, while Stopped, Started, Installed and Status look the service up again
 * before reading it. Install and Uninstall run InstallUtil.exe from the framework folder under the
 * Windows directory against FileName, then repeat the lookup so the cache reflects the result. The
 * HasBeen flags record which actions succeeded and are excluded from XML; Stop, Restart, UnInstall
 * and ReInstall are serialized settings that this class only stores.
 */
#region Using directives

using System;
using System.IO;
using Sage.Install.SparrowSDK;
using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.Resources;
using System.ServiceProcess;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

#endregion

namespace Sage.Install.SparrowSDK.CoreObjects {
	/// ----------------------------------------------------------------------------
	/// <summary>
	/// An object containing information on a service
	/// </summary>
	/// <remarks>
	/// This object represents a Service and all of the information pertaining to
	/// stopping and/or starting of the WinNT service.
	/// </remarks>
	/// ----------------------------------------------------------------------------
	[Serializable]
	public class Service {
		#region Variable declarations
		/// <summary>
		/// Controller from the most recent FindService call, or null when no service matched.
		/// StopService, StartService and Uninstall use it without looking the service up again, so
		/// it reflects the last lookup rather than the current machine state.
		/// </summary>
		private ServiceController	service;
		private string sName;
		private string sFilename;
		private string sProduct;
		private string sKey;
		private bool bStop;
		private bool bRestart;
		private bool bUnInstall;
		private bool bReInstall;
		private bool bHasBeenStopped;
		private bool bHasBeenRestarted;
		private bool bHasBeenUnInstalled;
		private bool bHasBeenReInstalled;
		private string sAppliesToConfigurations;

		[DllImport( "advapi32.dll" )]
		public static extern IntPtr OpenSCManager( string lpMachineName, string lpSCDB, int scParameter );
		[DllImport( "advapi32.dll", SetLastError=true )]
		public static extern IntPtr OpenService( IntPtr SCHANDLE, string lpSvcName, int dwNumServiceArgs );
		[DllImport( "advapi32.dll" )]
		public static extern void CloseServiceHandle( IntPtr SCHANDLE );
		[DllImport( "advapi32.dll" )]
		public static extern int DeleteService( IntPtr SVHANDLE );

		/// <summary>
		/// Upper bound of two minutes on how long StopService and StartService wait for the target
		/// status.
		/// </summary>
		private TimeSpan _MaxServiceWaitTimeSpan = new TimeSpan( 0, 2, 0 );
		#endregion
		#region Public Functions

		/************************************************************************
		 *	Installer Specific Public Functions (Basic built in types)
		 ************************************************************************/
		#region Installer Specific Public Functions (Basic built in types)
		
		public Service() {
		}
		/// <summary>
		/// Delegates with an empty file name, and both Install and Uninstall skip their work when
		/// the file name is empty.
		/// </summary>
		public Service( string Name, bool Stop, bool Restart ) : this( Name, "", Stop, Restart, false, false ) {
		}
		public Service( string Name, string FullyQualifiedFilename, bool Stop, bool Restart ) : this( Name, FullyQualifiedFilename, Stop, Restart, false, false ) {
		}
		/// <summary>
		/// Name is assigned through the property rather than the field, so the service lookup
		/// already runs during construction.
		/// </summary>
		public Service( string Name, string FullyQualifiedFilename, bool Stop, bool Restart, bool UnInstall, bool ReInstall ) {
			this.Name = Name;
			this.sFilename = FullyQualifiedFilename;
			this.bStop = Stop;
			this.bRestart = Restart;
			this.bUnInstall = UnInstall;
			this.bReInstall = ReInstall;
			this.bHasBeenStopped = false;
			this.bHasBeenRestarted = false;
			this.bHasBeenUnInstalled = false;
			this.bHasBeenReInstalled = false;
		}

		[XmlAttribute( DataType = "string" )]
		public string Name {
			get {
				return	sName;
			}
			// Every assignment, including one made by XML deserialization, enumerates all services
			// on the machine to refresh the cached controller.
			set {
				sName = value;
				service = this.FindService();
			}
		}
		[XmlAttribute ( DataType = "string" )]
		public string FileName {
			get {
				return	this.sFilename;
			}
			set {
				this.sFilename = value;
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

		[XmlAttribute( DataType = "boolean" )]
		public bool Stop {
			get {
				return	this.bStop;
			}
			set {
				this.bStop = value;
			}
		}
		[XmlAttribute( DataType = "boolean" )]
		public bool Restart {
			get {
				return	this.bRestart;
			}
			set {
				this.bRestart = value;
			}
		}
		[XmlAttribute( DataType = "boolean" )]
		public bool UnInstall {
			get {
				return this.bUnInstall;
			}
			set {
				this.bUnInstall = value;
			}
		}
		[XmlAttribute( DataType = "boolean" )]
		public bool ReInstall {
			get {
				return	this.bReInstall;
			}
			set {
				this.bReInstall = value;
			}
		}
		[XmlIgnore]
		public bool HasBeenStopped {
			get {
				return	this.bHasBeenStopped;
			}
			set {
				this.bHasBeenStopped = value;
			}
		}
		[XmlIgnore]
		public bool HasBeenRestarted {
			get {
				return	this.bHasBeenRestarted;
			}
			set {
				this.bHasBeenRestarted = value;
			}
		}
		[XmlIgnore]
		public bool HasBeenUnInstalled {
			get {
				return	this.bHasBeenUnInstalled;
			}
			set {
				this.bHasBeenUnInstalled = value;
			}
		}
		[XmlIgnore]
		public bool HasBeenReInstalled {
			get {
				return	this.bHasBeenReInstalled;
			}
			set {
				this.bHasBeenReInstalled = value;
			}
		}
		/// <summary>
		/// Never returns null: a null field or a null assigned value is stored as an empty string.
		/// </summary>
		[XmlAttribute( DataType = "string" )]
		public string AppliesToConfigurations {
			get {
				if( null == sAppliesToConfigurations ) {
					sAppliesToConfigurations = "";
				}
				return	this.sAppliesToConfigurations;
			}
			set {
				if( null == value) {
					sAppliesToConfigurations = "";
				} else {
					this.sAppliesToConfigurations = value;
				}
			}
		}


		#endregion


		/************************************************************************
		 *	Object Specific Public Functions (Composite Types)
		 ************************************************************************/
		#region Object Specific Public Functions (Composite Types)

		[XmlIgnore]
		public bool Stopped {
			// Looks the service up again on each read. A service that is not installed reads as
			// not stopped, so in that case Stopped and Started are both false.
			get {
				service = this.FindService();
				if( null != service ) {
					if( ServiceControllerStatus.Stopped == service.Status ) {
						return	true;
					} else {
						return	false;
					}
				} else {
					return	false;
				}
			}
			set {
			}
		}
		[XmlIgnore]
		public bool Installed {
			get {
				service = this.FindService();
				if( null != service ) {
					return	true;
				} else {
					return	false;
				}
			}
			set {
			}
		}
		[XmlIgnore]
		public bool Started {
			get {
				service = this.FindService();
				if( null != service ) {
					if( ServiceControllerStatus.Running == service.Status ) {
						return	true;
					} else {
						return	false;
					}
				} else {
					return	false;
				}
			}
			set {
			}
		}
		/// <summary>
		/// Blocks until InstallUtil exits, then sets the reinstalled flag and refreshes the cached
		/// controller. An empty file name means nothing happens. Any failure, including a missing
		/// InstallUtil, is rethrown as ApplicationException carrying the service name and the inner
		/// message.
		/// </summary>
		public void Install() {
			try {
				if( 0 < sFilename.Length ) {
					System.Diagnostics.Process currentProcess = new System.Diagnostics.Process();
					currentProcess.StartInfo.Arguments = "/LogFile= \"" + StrMan.ExpVar( sFilename );
					currentProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
					// The tool path is the windir environment variable combined with the framework
					// folder and InstallUtil.exe, and it is checked for existence before the
					// process starts.
					currentProcess.StartInfo.FileName = Path.Combine( Environment.GetEnvironmentVariable( "windir" ) , Paths.DOT_NET_2_FOLDER + @"\InstallUtil.exe" );
					if( File.Exists( currentProcess.StartInfo.FileName ) ) {
						currentProcess.Start();
						currentProcess.WaitForExit();
						this.bHasBeenReInstalled = true;
						service = this.FindService();
					} else {
						throw new ApplicationException( Messages.DOT_NET_1_NOT_INSTALLED );
					}
				}
			} catch( Exception ex ) {
				throw new ApplicationException( String.Format( Errors.ERROR_INSTALLING_SERVICE_2, sName, ex.Message ), ex );
			}
		}
		/// <summary>
		/// Acts only when the last lookup found the service and a file name is set; otherwise it
		/// returns silently. InstallUtil is passed /u followed by the expanded file name in quotes.
		/// </summary>
		public void Uninstall() {
			try {
				if( ( null != service ) && ( 0 < sFilename.Length ) ) {
					System.Diagnostics.Process process = new System.Diagnostics.Process();
					process.StartInfo.Arguments = " /u \"" + StrMan.ExpVar( sFilename ) + "\"";
					process.StartInfo.FileName = Path.Combine( Environment.GetEnvironmentVariable( "windir" ), Paths.DOT_NET_2_FOLDER + @"\InstallUtil.exe" );
					process.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
					if( File.Exists( process.StartInfo.FileName ) ) {
						process.Start();
						process.WaitForExit();
						this.bHasBeenUnInstalled = true;
						service = this.FindService();
					} else {
						throw new ApplicationException( Messages.DOT_NET_2_NOT_INSTALLED );
					}
				}
			} catch( Exception ex ) {
				throw new ApplicationException( String.Format( Errors.ERROR_UNINSTALL_SERVICE_2, sName, ex.Message ), ex );
			}
		}
		/// <summary>
		/// Returns without action when no service was cached or it is already stopped, so
		/// HasBeenStopped is set only when this call actually stopped the service. A status other
		/// than Stopped after the wait is raised as a timeout, and every error is wrapped in
		/// ApplicationException.
		/// </summary>
		public void StopService() {
			try {
				if( null != service ) {
					if( ServiceControllerStatus.Stopped != service.Status ) {
						service.Stop();
						service.WaitForStatus( ServiceControllerStatus.Stopped, _MaxServiceWaitTimeSpan );
						if( ServiceControllerStatus.Stopped == service.Status ) {
							this.bHasBeenStopped = true;
						} else {
							throw new System.ServiceProcess.TimeoutException();
						}
					}
				}
			} catch( Exception ex ) {
				throw new ApplicationException( String.Format( Errors.ERROR_STOPPING_SERVICE_2, sName ), ex );
			}
		}
		/// <summary>
		/// Mirrors StopService for the Running state and sets HasBeenRestarted only when this call
		/// brought the service to Running within the wait limit.
		/// </summary>
		public void StartService() {
			try {
				if( null != service ) {
					if( ServiceControllerStatus.Running != service.Status ) {
						service.Start();
						service.WaitForStatus( ServiceControllerStatus.Running, _MaxServiceWaitTimeSpan );
						if( ServiceControllerStatus.Running == service.Status ) {
							this.bHasBeenRestarted = true;
						} else {
							throw new System.ServiceProcess.TimeoutException();
						}
					}
				}
			} catch( Exception ex ) {
				throw new ApplicationException( String.Format( Errors.ERROR_STARTING_SERVICE_2, sName ), ex );
			}
		}

		/// <summary>
		/// Returns the name of the current ServiceControllerStatus value, for example "Running", or
		/// an empty string when the service is not found.
		/// </summary>
		[XmlIgnore]
		public string Status {
			get {
				service = this.FindService();
				if( null != service ) {
					return service.Status.ToString();
				} else {
					return "";
				}
			}
			set {
			}
		}

		/// <summary>
		/// Scans every service linearly and compares lower-cased DisplayName values, not the short
		/// service names. The first match is refreshed, so its Status is current, and returned;
		/// null means no match. A failure to enumerate services is wrapped with the service name.
		/// </summary>
		private ServiceController FindService() {
			ServiceController[]	services;

			try {
				services = ServiceController.GetServices();
				foreach( ServiceController current in services ) {
					if( current.DisplayName.ToLower() == this.sName.ToLower() ) {
						current.Refresh();
						return	current;
					}
				}
				return	null;
			} catch( Exception ex ) {
				throw new ApplicationException( String.Format( Errors.ERROR_FINDING_SERVICE, sName ), ex );
			}
		}

		#endregion
		#endregion
	}
}
