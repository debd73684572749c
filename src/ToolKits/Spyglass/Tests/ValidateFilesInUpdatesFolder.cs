/*
 * Checks that each patch file has a copy in the patch updates folder, under its BackupFolder
 * subfolder and TargetFile name. It also checks that this copy matches the file at its expanded
 * source path according to StdLib.DoFilesMatch. Each file yields a found or not-found detail and,
 * when found, a compare detail. The result is Failure if any file is missing or differs,
 * AbnormalExit on an exception, and Success otherwise.
 */
using System;
using System.IO;

using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	public class ValidateFilesInUpdatesFolder: SpyglassTestBase
	{
		public ValidateFilesInUpdatesFolder() : base()
		{
			_eTestType		= SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}

		public override TestResult				ExecuteTest()
		{
			string			sDescription	= "Checks that the updates folder on the target machine contains all the correct files.  Note:  This also performs binary compares against files in the update to insure they're exactly the same.";
			TestResult		trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags				= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				string		sUpdatesFolder	= StrMan.ExpVar( _oSTC.patch.PatchUpdatesFolder );
				string		sBackupFolder;

				foreach( Product p in _oSTC.patch.Products )
				{
					trOut.Details.Add( new Detail( "Checking files under product " + p.Name + ".", "", SPYGLASS_TESTRESULT_FLAGS.Comment ) );
					foreach ( PatchFile pFile in p.Files )
					{
						// note:  we do not want to stage a detached key file update; on account the version always changes
						if ( false == p.DetachedKeyFile || ! ( p.KeyFile.ToLower() == pFile.TargetFile.ToLower() ) )
						{
							sBackupFolder		= Path.Combine( sUpdatesFolder, pFile.BackupFolder );
							// Unlike the backup-folder tests, a missing copy here counts as a
							// Failure rather than being skipped.
							if( File.Exists( Path.Combine( sBackupFolder, pFile.TargetFile ) ) )
							{
								trOut.Details.Add( new Detail( "File " + pFile.TargetFile + " is found in the updates folder.", "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
								// Compares the staged copy with the file at the expanded source
								// path.
								if( StdLib.DoFilesMatch( Path.Combine( sBackupFolder, pFile.TargetFile ), StrMan.ExpVar( pFile.Source() ) ) )
								{
									trOut.Details.Add( new Detail( "The file passes the binary compare.", "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
								}
								else
								{
									trOut.Details.Add( new Detail( "The file fails the binary compare.", "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
									trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Failure;
								}
							}
							else
							{
								trOut.Details.Add( new Detail( "File " + pFile.TargetFile + " is not found in the updates folder.", "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
								trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Failure;
							}
						}
					}
				}

				// if no failures, automatically set to success
				if( SPYGLASS_TESTRESULT_FLAGS.Failure != trOut.eStatusFlags )
				{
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
