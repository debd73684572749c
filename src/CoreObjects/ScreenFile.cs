#region Using directives

using System;
using System.IO;
using System.Runtime.InteropServices;
using Sage.Install.SparrowSDK.Resources;
using System.Text;

#endregion

namespace Sage.Install.SparrowSDK.CoreObjects{
	/// ----------------------------------------------------------------------------
	/// <summary>
	///  An object to represent a Screen (i.e. activation) file
	/// </summary>
	/// <remarks>
	///  This class represents a screen file and all of its methods
	///  required by the SparrowSDK installs
	/// </remarks>
	/// ----------------------------------------------------------------------------
	[Serializable]
	public sealed class ScreenFile{
		#region TSD_GetCountryCode

		/// <summary>
		///  The following declaration is for TSD_GetCountryCode
		/// </summary>
		[DllImport("Tsnstall.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int TSD_GetCountryCode(string sAppAbbr, string sPath, out IntPtr ipReturnedCountryCode);

		/// <summary>
		///  Return types for TSD_GetCountryCode
		/// </summary>
		/// <remarks>
		///  This enum represents THE valid return types for TSD_GetCountryCode.
		/// </remarks>
		private enum CountryCode: int {
			UnitedStates= 0,
			Canada= 2,
			Australia= 61
		}
		#endregion

		#region TSD_GetRegName

		/// <summary>
		///  The following declaration is for TSD_GetRegName
		/// </summary>
		[DllImport("Tsnstall.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int TSD_GetRegName(string sAppAbbr, string sPath, StringBuilder sbRegistrationName);
		#endregion

		#region TSD_GetNumUses

		/// <summary>
		///  The following declaration is for TSD_GetNumUses
		/// </summary>
		[DllImport("Tsnstall.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int TSD_GetNumUses(string sAppAbbr, string sPath, out IntPtr iNumUses);
		#endregion

		#region TSD_GetOldActivation

		/// <summary>
		///  The following declaration is for TSD_GetOldActivation
		/// </summary>
		[DllImport("Tsnstall.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int TSD_GetOldActivation(string sAppAbbr, string sPath, StringBuilder sbRegistrationName, out IntPtr ipNumUsers, out IntPtr ipActivationCode);
		#endregion

		#region TSD_SaveActivation

		/// <summary>
		///  The following declaration is for TSD_SaveActivation
		/// </summary>
		[DllImport("Tsnstall.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern int TSD_SaveActivation(string sAppAbbr, string sPath, string sRegistrationName, int iNumUses, int iActivationCode, int iUpgrade);
		#endregion

		#region Variable Declarations
		private bool bInitialized = false;
		private int iNumberOfUses = -1;
		private bool bActivated;
		private string sFile = "";
		private string sAppAbbreviation = "";
		private string sAccPath = "";
		private string sRegistrationName = "";
		#endregion

		#region Constructor
		///----------------------------------------------------------------------------
		/// <summary>
		/// Default constructor for a ScreenFile object.
		/// </summary>
		/// <remarks>
		/// This function simply creates an instance of a ScreenFile object.
		/// </remarks>
		///----------------------------------------------------------------------------
		public ScreenFile(){}

		///----------------------------------------------------------------------------
		/// <summary>
		///  A function to construct a ScreenFile object
		/// </summary>
		/// <param name="sScreenFile">The full path to the screen file</param>
		/// <param name="sAccountingPath">The path off of which SoftRun Installer is running</param>
		/// <param name="sApplicationAbbreviation">The application abbreviation of the target applications</param>
		/// <remarks>
		///  This function constructs a ScreenFile object given the following.  This function is
		///  only to be used within the Initialize function, and by the settings class.
		/// </remarks>
		///----------------------------------------------------------------------------
		public ScreenFile( string  sScreenFile, string sAccountingPath, string sApplicationAbbreviation ){
			try{
				this.Initialize( sScreenFile, sAccountingPath, sApplicationAbbreviation );
			}
			catch( Exception ex ){
				throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_INITIALIZATION, sScreenFile), ex );
			}
		}
		#endregion		

		#region Initialize

		/// ----------------------------------------------------------------------------
		/// <summary>
		///  This function initializes a ScreenFile object
		/// </summary>
		/// <param name="sScreenFile">The full path to the screen file</param>
		/// <param name="sAccountingPath">The path off of which SoftRun Installer is running</param>
		/// <param name="sApplicationAbbreviation">The application abbreviation of the target applications</param>
		/// <remarks>
		///  This function sets the uses, registration name, country, and activation status
		///  information for the screen file.
		/// </remarks>
		/// <returns>true on successful initialization, false otherwise</returns>
		/// ----------------------------------------------------------------------------

		public bool Initialize( string sScreenFile, string sAccountingPath, string sApplicationAbbreviation ){
			this.bInitialized = false;
			this.sAppAbbreviation = sApplicationAbbreviation;

			if( Directory.Exists( sAccountingPath ) ){
				this.sAccPath = sAccountingPath;
			}

			// set the file path
			sScreenFile.ToLower();
			if( System.IO.File.Exists( sScreenFile ) && sScreenFile.ToLower().EndsWith( ".scr" ) ){
				this.sFile = sScreenFile;
			}

			sRegistrationName = this.GetRegistrationName();
			this.iNumberOfUses = this.GetNumberOfUses();
			this.bActivated = this.GetActivationStatus();
			
			if( this.sFile != "" && this.sAppAbbreviation != "" ){
				// these two values have been set, meaning that we found a screen file that pertains
				// to your application, and that we dereferenced the application abbreviation
				this.bInitialized = true;
				return	true;
			}
			return	false;
		}
		#endregion
		#region Reload

		/// ----------------------------------------------------------------------------
		/// <summary>
		///  This function reloads a ScreenFile object
		/// </summary>
		/// <remarks>
		///  This function simply allows a user to reload a ScreenFile object that has already
		///  been loaded.
		/// </remarks>
		/// <returns>true on success, false otherwise</returns>
		/// ----------------------------------------------------------------------------
		public bool Reload() {
		return this.Initialized ? this.Initialize( this.File, this.AccountingPath, this.AppAbbreviation ) : false;
		}
		#endregion

		#region IsCountry Functions
		/// ----------------------------------------------------------------------------
		/// <summary>
		///  This function returns whether or not a United States screen file is loaded
		/// </summary>
		/// <remarks>
		///  This function uses a private function to determine whether the
		///  loaded screen file is for the United States.
		/// </remarks>
		/// ----------------------------------------------------------------------------
		public bool IsCountryCodeUS{
			get{
				try{
					if( this.GetCountryCode() == (int)CountryCode.UnitedStates ) return true;
					else return	false;
				}
				catch( Exception ex ){
					throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_READINGCOUNTRY, this.sAppAbbreviation), ex );
				}
			}
			set{	}
		}
		/// ----------------------------------------------------------------------------
		/// <summary>
		///  This function returns whether or not a Canadian screen file is loaded
		/// </summary>
		/// <remarks>
		///  This function uses a private function to determine whether the
		///  loaded screen file is for Canada.
		/// </remarks>
		/// ----------------------------------------------------------------------------
		public bool IsCountryCodeCanada{
			get{
				try{
					if( this.GetCountryCode() == (int)CountryCode.Canada ) return true;
					else return	false;
				}
				catch( Exception ex ){
					throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_READINGCOUNTRY, this.sAppAbbreviation), ex );
				}
			}
			set{	}
		}
		/// ----------------------------------------------------------------------------
		/// <summary>
		///  This function returns whether or not an Australian screen file is loaded
		/// </summary>
		/// <remarks>
		///  This function uses a private function to determine whether the
		///  loaded screen file is for Australia.
		/// </remarks>
		/// ----------------------------------------------------------------------------
		public bool IsCountryCodeAustralia{
			get{
				try{
					if( this.GetCountryCode() == (int)CountryCode.Australia ) return true;
					else return	false;
				}
				catch( Exception ex ){
					throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_READINGCOUNTRY, this.sAppAbbreviation), ex );
				}
			}
			set{	}
		}
		#endregion

		#region Private Functions

		///----------------------------------------------------------------------------
		/// <summary>
		///  This function determines the activation status of the screen file.
		/// </summary>
		/// <remarks>
		///  This function simply calls the dll function and returns the activation status of
		///  the screen file.
		/// </remarks>
		/// <returns>true if activated, false otherwise</returns>
		///----------------------------------------------------------------------------	
		private bool GetActivationStatus(){
			try{
				StringBuilder sbRegName = new StringBuilder( 31 );
				IntPtr numOfUsers = new IntPtr( 0 );
				IntPtr ipActivationStatus = new IntPtr( 0 );
				int iReturn = TSD_GetOldActivation( this.sAppAbbreviation, this.sAccPath + @"\screen", sbRegName, out numOfUsers, out ipActivationStatus );
				if( iReturn == -1 ) return false;

				// we use the ipActivationStatus int to return the equivalent of a BOOL
				if( ipActivationStatus.ToInt32() != 0 ) return true;
				else return false;
				}
			catch( Exception ex ){
			throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_READINGACTIVATION, this.sAppAbbreviation), ex );
		}
		}

		///----------------------------------------------------------------------------
		/// <summary>
		///  This function determines the registration name in a screen file.
		/// </summary>
		/// <remarks>
		///  This function simply calls the dll function and returns the registration name of
		///  the screen file.
		/// </remarks>
		/// <returns>The registration name of the screen file</returns>
		///----------------------------------------------------------------------------	
		private string GetRegistrationName(){	
			StringBuilder regname = new StringBuilder( 31 );

			try{
				if( TSD_GetRegName( this.sAppAbbreviation, sAccPath, regname ) == -1){
					throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_READING, File ) );
				}
				return regname.ToString();
			}
			catch( Exception ex ){
				throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_REGISTRATIONNAME, this.sAppAbbreviation ), ex );
			}
		}

		///----------------------------------------------------------------------------
		/// <summary>
		///  This function determines the country code of the loaded screen file
		/// </summary>
		/// <remarks>
		///  This function simply calls the dll function and returns the CountryCode found in the 
		///	 screen file.
		/// </remarks>
		/// <returns>The CountryCode that was read</returns>
		///----------------------------------------------------------------------------	
		private int GetCountryCode(){
			IntPtr cc = new IntPtr( 0 );
			int returnValue = 0;

			try{ 
				returnValue = TSD_GetCountryCode( this.sAppAbbreviation, this.sAccPath, out cc );				
				if( returnValue == -1) throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_READING, File ) );

				return cc.ToInt32();
			}
			catch( Exception ex ){
				throw new ApplicationException( Exceptions.INSTALL_GENERAL_EXCEPTION, ex );
			}
		}

		///----------------------------------------------------------------------------
		/// <summary>
		///  This function determines the number of computers that the screen file
		///  allows for installation
		/// </summary>
		/// <remarks>
		///  This function simply calls the dll function and returns the number of computers on which
		///  the screen will allow product installation.
		/// </remarks>
		/// <returns>The number of computers</returns>
		///----------------------------------------------------------------------------	
		private int GetNumberOfUses(){
			try{
				IntPtr numOfUsers = new IntPtr( 0 );
				int temp = TSD_GetNumUses( this.sAppAbbreviation, this.sAccPath, out numOfUsers );
				if( -2 == temp ){
					throw new ApplicationException( String.Format( Errors.FAILURE_SCREENFILE_READING, File ) );
				}
				return numOfUsers.ToInt32();
			}
			catch( Exception ex ){
				throw new ApplicationException( Exceptions.INSTALL_GENERAL_EXCEPTION, ex );
			}
		}
		#endregion

		#region Transfer Activation

		///----------------------------------------------------------------------------
		/// <summary>
		///  This function transfers activation information to the currently loaded screen file.
		/// </summary>
		/// <param name="sAbbreviation">The application abbreviation of the target application</param>
		/// <param name="sPath">The path of the target application</param>
		/// <remarks>
		///  This function reads the activation information of the given application's screen
		///  and saves it into the currently loaded screen file, which is then reloaded.
		/// </remarks>
		/// <returns>true on success, false otherwise.</returns>
		/// <example>
		///  The code to use this function is as follows:
		///  try{
		///		ScreenFile scrFile = new ScreenFile();
		///		scrFile.TransferActivationInformation( "ASBU", sScreenPath );
		///	}
		///	catch( Exception ex ){
		///		// error handling in here
		///	}
		/// </example>
		///----------------------------------------------------------------------------	
		public bool TransferActivationInformation( string sAbbreviation, string sPath){
			StringBuilder regname = new StringBuilder( 31 );
			IntPtr numOfUsers = new IntPtr( 0 );
			IntPtr actStatus = new IntPtr( 0 );

			if( -1 == TSD_GetOldActivation( sAbbreviation, sPath, regname, out numOfUsers, out actStatus ) )
				throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_2, sAbbreviation ) );

			if( -1 == TSD_SaveActivation( this.sAppAbbreviation, this.sAccPath,regname.ToString(), numOfUsers.ToInt32(),actStatus.ToInt32(),(int)1 ) )
				throw new ApplicationException( string.Format( Errors.FAILURE_SCREENFILE_TRANSFERING_ACTIVATION_3, sAbbreviation, File ) );
			
			return	this.Reload();
		}
		#endregion

		#region Properties
		public bool Initialized {
			get {
				return this.bInitialized;
			}
			set {

			}
		}
		public string File {
			get { 
				return this.sFile;
			}
			set {}
		}
		public string AccountingPath {
			get {
				return this.sAccPath;
			}
			set {}
		}
		public string AppAbbreviation {
			get { 
				return this.sAppAbbreviation;
			}
			set {}
		}
		public string RegistrationName {
			get{ 
				return this.sRegistrationName;
			}
			set{}
		}
		public int NumberOfUses {
			get{ 
				return this.iNumberOfUses;
			}
			set {}
		}
		public bool Activated {
			get { return this.bActivated; }
			set {}
		}
		#endregion
	}
}
