/*
 * Checks, for each version-checked file of each product in the patch, that the file at its source
 * path was last written no earlier than its copy in the patch backup folder. Files without a
 * backup copy are skipped silently. Each comparison becomes a Success or Failure detail. The
 * overall status ends as Failure if any file failed, AbnormalExit on an exception inside the loop,
 * and Success otherwise, including when nothing was checked.
 */
using System;
using System.IO;

using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	public class ProductFilesPassDateTimeChecks: SpyglassTestBase
	{
		public ProductFilesPassDateTimeChecks() : base()
		{
			_eTestType		= SPYGLASS_TEST_TYPE.ValidateAgainstInstallation;
		}

		public override TestResult				ExecuteTest()
		{
			string			sDescription	= "This test iterates through all Products on the machine and determines if the files listed meet the DateTime requirements.";

			// The backup folder lookup and creation run before the try block. A null context or a
			// failing CreateDirectory therefore throws out of ExecuteTest instead of producing
			// AbnormalExit.
			string			sBackupFolder	= StrMan.ExpVar( _oSTC.patch.PatchBackupFolder );

			if ( false == Directory.Exists( sBackupFolder ) )
			{
				Directory.CreateDirectory( sBackupFolder );
			}

			TestResult		trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags				= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				DateTime	dtLocalFileDateTime, dtBackupFileDateTime;

				string								sBackupFullyQualifiedFileName;

				foreach( Product p in _oSTC.patch.Products )
				{
					trOut.Details.Add( new Detail( "Checking files under product " + p.Name + ".", "", SPYGLASS_TESTRESULT_FLAGS.Comment ) );
					foreach ( PatchFile pFile in p.Files )
					{
						// Only files with both MinVersion and MaxVersion set and
						// IgnoreDateTimeCheck off are compared.
						if ( true == ( "" != pFile.MinVersion && "" != pFile.MaxVersion && false == pFile.IgnoreDateTimeCheck ) )
						{
							// The backup copy's path is the backup folder, then the file's
							// BackupFolder subfolder, then its SourceFile name.
							sBackupFullyQualifiedFileName	= Path.Combine( Path.Combine( sBackupFolder, pFile.BackupFolder ), pFile.SourceFile );
							if ( true == File.Exists( sBackupFullyQualifiedFileName ) )
							{
								dtLocalFileDateTime			= File.GetLastWriteTime( StrMan.ExpVar( pFile.Source() ) );
								dtBackupFileDateTime		= File.GetLastWriteTime( sBackupFullyQualifiedFileName );

								// check for whether or not the local file falls within the PM's datetime ranges
								if ( 0 <= dtLocalFileDateTime.CompareTo( dtBackupFileDateTime ) )
								{
									trOut.Details.Add( new Detail( sBackupFullyQualifiedFileName + " passes the DateTime check.", "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
								}
								else
								{
									trOut.Details.Add( new Detail( sBackupFullyQualifiedFileName + " fails the DateTime check!", "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
									trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Failure;
								}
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
