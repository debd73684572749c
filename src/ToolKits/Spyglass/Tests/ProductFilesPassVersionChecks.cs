/*
 * Checks the version resource of each file's copy in the patch backup folder against the
 * MinVersion and MaxVersion the patch lists for it. A version inside the inclusive range is a
 * Success, one exactly one revision above MaxVersion is a Warning, and anything else is a Failure.
 * The overall status ranks Failure over Warning over Success. An exception inside the loop,
 * including an unparseable version string, turns the whole result into AbnormalExit.
 */
using System;
using System.Diagnostics;
using System.IO;

using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	public class ProductFilesPassVersionChecks: SpyglassTestBase
	{
		public ProductFilesPassVersionChecks() : base()
		{
			_eTestType		= SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}

		public override TestResult				ExecuteTest()
		{
			string			sDescription	= "This test iterates through all Products on the machine and determines if the files listed meet the minimum and maximum version requirements as specified in the Patch Manifest Definition file.  Note:  All files found in the backups folder are checked; this test does not test whether or not they're actually meant to be deployed or not";

			// As in the date check, this runs outside the try block, so its exceptions propagate
			// to the caller.
			string			sBackupFolder	= StrMan.ExpVar( _oSTC.patch.PatchBackupFolder );

			if ( false == Directory.Exists( sBackupFolder ) )
			{
				Directory.CreateDirectory( sBackupFolder );
			}

			TestResult		trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags				= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				System.Diagnostics.FileVersionInfo	viLocalFileVersion;
				System.Version						vLocalFile, vMin, vMax, vMaxNext;
				string								sBackupFullyQualifiedFileName;

				foreach( Product p in _oSTC.patch.Products )
				{
					trOut.Details.Add( new Detail( "Checking files under product " + p.Name + ".", "", SPYGLASS_TESTRESULT_FLAGS.Comment ) );
					foreach ( PatchFile pFile in p.Files )
					{
						// valid only when there are min, max versions specified and when a version check is desired upon deployment
						if ( true == ( "" != pFile.MinVersion && "" != pFile.MaxVersion && false == pFile.IgnoreVersionCheck ) )
						{
							sBackupFullyQualifiedFileName	= Path.Combine( Path.Combine( sBackupFolder, pFile.BackupFolder ), pFile.SourceFile );
							// Files missing from the backup folder are skipped without a detail.
							if ( true == File.Exists( sBackupFullyQualifiedFileName ) )
							{
								viLocalFileVersion	= FileVersionInfo.GetVersionInfo( sBackupFullyQualifiedFileName );

								// Built from the four numeric file-version parts, so it always has
								// all four components, unlike versions parsed from strings.
								vLocalFile		= new Version( viLocalFileVersion.FileMajorPart, viLocalFileVersion.FileMinorPart, viLocalFileVersion.FileBuildPart, viLocalFileVersion.FilePrivatePart );
								vMax			= new Version( pFile.MaxVersion );		// patch's max version
								vMaxNext		= new Version( vMax.Major, vMax.Minor, vMax.Build, vMax.Revision + 1 );
								vMin			= new Version( pFile.MinVersion );		// patch's min version
							
								// check for whether or not the local file falls within the PM's min, max version ranges
								if ( vMin <= vLocalFile && vLocalFile <= vMax )
								{
									trOut.Details.Add( new Detail( sBackupFullyQualifiedFileName + 
										" (v" + vLocalFile.ToString() + ")" +
										" meet the min, max (v" + vMin.ToString() + ", " + vMax.ToString() + ")" +
										" version requirements.", "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
								}
								else if ( vLocalFile == vMaxNext )
								{
									trOut.Details.Add( new Detail( sBackupFullyQualifiedFileName + 
										" (v" + vLocalFile.ToString() + ")" +
										" meets the max + 1 version (v" + vMin.ToString() + ", " + vMax.ToString() + ")" +
										" version requirement.", "", SPYGLASS_TESTRESULT_FLAGS.Warning ) );
									// A Warning never overrides a Failure already recorded, while
									// a later Failure still overrides a Warning.
									if ( SPYGLASS_TESTRESULT_FLAGS.Failure != trOut.eStatusFlags )
									{
										trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Warning;
									}
								}
								else
								{
									trOut.Details.Add( new Detail( sBackupFullyQualifiedFileName + 
										" (v" + vLocalFile.ToString() + ")" +
										" does not meet the min, max (v" + vMin.ToString() + ", " + vMax.ToString() + ")" +
										" version requirements!", "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
									trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Failure;
								}
							}
						}
					}
				}

				// if no failures, automatically set to success
				if( SPYGLASS_TESTRESULT_FLAGS.Failure != trOut.eStatusFlags 
					&& ( SPYGLASS_TESTRESULT_FLAGS.Warning != ( trOut.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Warning ) ) )
				{
					// Failure and Warning are left in place; only Null becomes Success.
					trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Success;
				}
			}
			catch 
			{
				trOut.eStatusFlags		= SPYGLASS_TESTRESULT_FLAGS.AbnormalExit;
			}
			
			return trOut;
		}
	}
}
