/*
 * Reads install details for the Timberline products from HKLM. The constructor opens the root
 * Timberline key through GetKey, whose first call picks the 32- or 64-bit path, then opens the
 * General, OfficeInstalls, Accounting, Estimating and desktop subkeys relative to that root. After
 * that it swaps the Accounting and Estimating keys for the subkey named by their current version.
 * Every other property reads values from these cached keys on each get through two helpers. Folder
 * values count only when the folder exists on disk, most failures become an empty string or false,
 * and setters ignore the assigned value.
 */
using System;
using Microsoft.Win32;

namespace Sage.Install.SparrowSDK.Libraries
{
	[Serializable]
	public sealed class tsRegistryAnalyzer
	{
		/// <summary>
		/// Set only when the root Timberline key was found.
		/// </summary>
		bool bInitialized = false;

		/// <summary>
		/// Root key: GetKey walks every later path from here and never closes it.
		/// </summary>
		public readonly RegistryKey HKLM_Software_Timberline;

		public readonly RegistryKey HKLM_Software_Timberline_General;
		public readonly RegistryKey HKLM_Software_Timberline_OfficeInstalls;
		public readonly RegistryKey HKLM_Software_Timberline_OfficeInstalls_Accounting;
		public readonly RegistryKey HKLM_Software_Timberline_OfficeInstalls_Estimating;
		public readonly RegistryKey HKLM_Software_Timberline_TimberlineOfficeDesktop;
			
		public tsRegistryAnalyzer()
		{
			try
			{
				// This must be assigned first: while the root field is still null, GetKey ignores
				// its argument and opens the root path, and every later call relies on the root
				// being set.
				HKLM_Software_Timberline = GetKey(@"");

				HKLM_Software_Timberline_General = GetKey(@"General");

				HKLM_Software_Timberline_OfficeInstalls = GetKey(@"OfficeInstalls");
				HKLM_Software_Timberline_OfficeInstalls_Accounting = GetKey(@"OfficeInstalls\Accounting");
				HKLM_Software_Timberline_OfficeInstalls_Estimating = GetKey(@"OfficeInstalls\Estimating");

				HKLM_Software_Timberline_TimberlineOfficeDesktop = GetKey(@"Timberline Office Desktop");

				// Keep the OfficeInstalls\Accounting key so it can be closed once its version
				// subkey replaces it; AccountingVersion reads CurrentVersion from it before the
				// swap, so a value of X opens OfficeInstalls\Accounting\X.
				RegistryKey rkAccountingInstalls = HKLM_Software_Timberline_OfficeInstalls_Accounting;
				if (AccountingVersion != null)
				{
					HKLM_Software_Timberline_OfficeInstalls_Accounting = HKLM_Software_Timberline_OfficeInstalls_Accounting.OpenSubKey(AccountingVersion);
				}
				else
				{
					// A missing Accounting key or a non-string CurrentVersion gives null, so the
					// version key is null as well.
					HKLM_Software_Timberline_OfficeInstalls_Accounting = null;
				}
				if (rkAccountingInstalls != null)
					rkAccountingInstalls.Close();

				// Same swap for Estimating, driven by its Version value.
				RegistryKey rkEstimatingInstalls = HKLM_Software_Timberline_OfficeInstalls_Estimating;
				if (EstimatingVersion != null)
				{
					HKLM_Software_Timberline_OfficeInstalls_Estimating = HKLM_Software_Timberline_OfficeInstalls_Estimating.OpenSubKey(EstimatingVersion);
				}
				else
				{
					HKLM_Software_Timberline_OfficeInstalls_Estimating = null;
				}
				if (rkEstimatingInstalls != null)
					rkEstimatingInstalls.Close();

				if (HKLM_Software_Timberline != null)
				{
					bInitialized = true;
				}
			}
			catch (Exception Ex)
			{
				// Registry errors during construction surface as a single ApplicationException.
				throw new System.ApplicationException(Sage.Install.SparrowSDK.Resources.Errors.READING_REGISTRY, Ex);
			}
		}

		public bool IsServer
		{
			get
			{
				try
				{
					string sInstallType = GetStringFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Accounting, "InstallType");

					// SystemDirectory is non-empty only when its folder exists, so a server
					// install whose system folder is missing counts as not a server.
					if (sInstallType == "SERVER" && SystemDirectory != "")
					{
						return true;
					}

					return false;
				}
				catch
				{
					return false;
				}
			}
			// Setters on the properties here discard the assigned value.
			set { }
		}

		public bool IsClient
		{
			get
			{
				try
				{
					string sInstallType = GetStringFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Accounting, "InstallType");

					// A client also needs the workstation system folder to exist on disk.
					if (sInstallType == "CLIENT" && SystemDirectory != "" && WorkstationSystemDirectory != "")
					{
						return true;
					}

					return false;
				}
				catch
				{
					return false;
				}
			}
			set { }
		}

		public bool IsWorkstationFull
		{
			get
			{
				try
				{
					string sClientType = GetStringFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Accounting, "ClientType");

					// A full workstation is a client install whose ClientType is LOCAL.
					if (IsClient && sClientType == "LOCAL" && SystemDirectory != "" && WorkstationSystemDirectory != "")
					{
						return true;
					}

					return false;
				}
				catch
				{
					return false;
				}
			}
			set { }
		}

		public bool IsWorkstationPartial
		{
			get
			{
				try
				{
					string sClientType = GetStringFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Accounting, "ClientType");

					// Checks for a ClientType of PARTIAL and both folders, without reading
					// InstallType.
					if (sClientType == "PARTIAL" && SystemDirectory != "" && WorkstationSystemDirectory != "")
					{
						return true;
					}

					return false;
				}
				catch
				{
					return false;
				}
			}
			set { }
		}

		public bool IsAccountingInstalled
		{
			get
			{
				// AccountingPath is empty when the version key is missing or its InstallPath
				// folder does not exist.
				if (AccountingPath != "")
				{
					return true;
				}

				return false;
			}
			set { }
		}
		
		public bool IsEstimatingInstalled
		{
			get
			{
				if (EstimatingPath != "")
				{
					return true;
				}

				return false;
			}
			set { }
		}
		
		#region Registry Crap

		/// <summary>
		/// Opens a key below the cached root by walking sSubPath one segment at a time. Before the
		/// root is cached, the argument is replaced: a 64-bit process (IntPtr.Size 8) uses
		/// Software\Wow6432Node\Timberline and a 32-bit one uses Software\Timberline, both starting
		/// from HKLM.
		/// </summary>
		public RegistryKey GetKey(string sSubPath)
		{
			RegistryKey rkRegKey;

			if (HKLM_Software_Timberline != null)
			{
				rkRegKey = HKLM_Software_Timberline;
			}
			else
			{
				//check for os type (32-bit or 64-bit).  PointerSize = 8 is 64-bit.  PointerSize = 4 is 32-bit.
				if (IntPtr.Size == 8)
				{
					sSubPath = @"Software\Wow6432Node\Timberline";
				}
				else if (IntPtr.Size == 4)
				{
					sSubPath = @"Software\Timberline";
				}
				
				rkRegKey = Microsoft.Win32.Registry.LocalMachine;
			}

			// For example, OfficeInstalls\Accounting opens OfficeInstalls under the root, then
			// Accounting under it, closing OfficeInstalls; the result is the Accounting key.
			string[] sSubPathList = sSubPath.Split('\\');

			foreach (string sPath in sSubPathList)
			{
				RegistryKey rkParentKey = rkRegKey;
				rkRegKey = rkRegKey.OpenSubKey(sPath);
				// Intermediate keys are closed as the walk moves on; the cached root is spared
				// because later calls and properties reuse it.
				if (rkParentKey != HKLM_Software_Timberline)
					rkParentKey.Close();

				// A missing segment ends the walk, and the method returns null.
				if (rkRegKey == null)
					break;
			}
			
			return rkRegKey;
		}

		public bool Initialized
		{
			get { return bInitialized; }
			set { }
		}

		public string CommonAppDatafolder
		{
			get
			{
				try
				{
					return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string CDVersion
		{
			get
			{
				try
				{
					return GetStringFromRegistryValue(HKLM_Software_Timberline_General, "CDVersion");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string AccountingVersion
		{
			get
			{
				try
				{
					// A null Accounting key makes the helper return null rather than throw, so
					// this property then gives null, not an empty string.
					return GetStringFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Accounting, "CurrentVersion");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string EstimatingVersion
		{
			get
			{
				try
				{
					return GetStringFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Estimating, "Version");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string AccountingPath
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Accounting, "InstallPath");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string EstimatingPath
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_OfficeInstalls_Estimating, "InstallPath");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		/////////////////////////////////////////////////////////////////////////////////
		// These are all folders under the "General" section.
		/////////////////////////////////////////////////////////////////////////////////

		public string SystemDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "System Directory");
				}
				catch
				{
					return "";
				}
			}

			set { }
		}

		public string SharedDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Shared Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string TSOfficeDirectory
		{
			get
			{
				try
				{
					// SharedDirectory ends with a backslash, so GetDirectoryName returns the
					// folder itself and GetParent steps up one level: C:\TS\Shared\ becomes
					// C:\TS\. Any failure, such as an empty SharedDirectory, gives an empty
					// string.
					return System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(SharedDirectory)).ToString() + @"\";
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string ShowMeDemoFolder
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "ShowmeDemoFolder");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}
				
		public string DocumentsDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Documents Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string ApplicationDataDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Application Data Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string LocalApplicationDataDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Local Application Data Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string WorkstationDocumentsDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Workstation Documents Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string WorkstationAppDataDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Workstation App Data Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string WorkstationAllUsersDirectory
		{
			get
			{
				try
				{
					return GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Workstation All Users Directory");
				}
				catch
				{
					return "";
				}
			}
			set { }
		}

		public string WorkstationSystemDirectory
		{
			get
			{
				try
				{
					string WorkstationSystemDirectory = GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Workstation System Directory");

					// Falls back to the Workstation Directory value when the first value is absent
					// or its folder does not exist.
					if (String.IsNullOrEmpty(WorkstationSystemDirectory))
						WorkstationSystemDirectory = GetFolderFromRegistryValue(HKLM_Software_Timberline_General, "Workstation Directory");

					return WorkstationSystemDirectory;
				}
				catch
				{
					return "";
				}
			}
			set { }
		}
		
		#endregion

		#region ReadRegistry Helper Methods

		private string GetStringFromRegistryValue(RegistryKey rkCurrent, string sValueName)
		{
			try
			{
				// A null key throws NullReferenceException here, which the handler below turns
				// into null.
				object objValue = rkCurrent.GetValue(sValueName);

				// Only string values count; a DWORD or binary value gives null.
				if (objValue != null && objValue.GetType().ToString() == "System.String")
				{
					return (string)objValue;
				}
				else
				{
					return null;
				}
			}
			catch (NullReferenceException)
			{
				return null;
			}
			catch (Exception Ex)
			{
				throw new ApplicationException(Sage.Install.SparrowSDK.Resources.Errors.READING_REGISTRY, Ex);
			}
		}

		/// <summary>
		/// Returns the value with a trailing backslash only when it names an existing folder, and
		/// otherwise an empty string. A null key throws here and becomes an ApplicationException,
		/// which the property getters turn into an empty string.
		/// </summary>
		private string GetFolderFromRegistryValue(RegistryKey rkCurrent, string sValueName)
		{
			try
			{
				object objValue = rkCurrent.GetValue(sValueName);

				if (objValue != null)
				{
					if (System.IO.Directory.Exists(objValue.ToString()))
					{
						// make sure it has a backslash at the end
						return AppendBackslash(objValue.ToString());
					}
				}

				return "";
			}
			catch
			{
				throw new ApplicationException(Sage.Install.SparrowSDK.Resources.Errors.READING_REGISTRY);
			}
		}

		private string AppendBackslash(string inString)
		{
			try
			{
				string outString = inString;

				// C:\TS becomes C:\TS\, a path that already ends in a backslash is unchanged, and
				// an empty string stays empty.
				if (0 < inString.Length && inString.Substring(inString.Length - 1, 1) != @"\")
				{
					outString += @"\";
				}

				return outString;
			}
			catch (Exception Ex)
			{
				throw new ApplicationException(Sage.Install.SparrowSDK.Resources.Errors.READING_REGISTRY, Ex);
			}
		}

		#endregion
	}
}
