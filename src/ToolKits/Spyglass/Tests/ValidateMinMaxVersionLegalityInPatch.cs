using System;
using System.Diagnostics;
using System.IO;

using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.Libraries;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	/// <summary>
	/// Checks that each versioned file's min and max versions are consistent with the version of
	/// the file being shipped.
	/// </summary>
	public class ValidateMinMaxVersionLegalityInPatch: SpyglassTestBase
	{
		public ValidateMinMaxVersionLegalityInPatch() : base()
		{
			_eTestType		= SPYGLASS_TEST_TYPE.ValidateAgainstSelf;
		}

		public override TestResult				ExecuteTest()
		{
			string			sDescription	= @"This test checks the min and max versions listed for each file being deployed and verifies that it is valid given the file that's being laid down.  Note:  Does not apply to detached key files since this is a validation against self.";
			TestResult		trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags				= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				System.Diagnostics.FileVersionInfo	viLocalFileVersion;
				System.Version						vLocalFile, vMin, vMax;

				foreach( Product p in _oSTC.patch.Products )
				{
					trOut.Details.Add( new Detail( "Checking Product " + p.Name + ".", "", SPYGLASS_TESTRESULT_FLAGS.Comment ) );
					foreach( PatchFile pFile in p.Files )
					{
						// valid only when there are min, max versions specified and when a version check is desired upon deployment
						if ( ""	   != pFile.MinVersion 
							&& ""  != pFile.MaxVersion 
							&& false == pFile.IgnoreVersionCheck
							&& File.Exists( StrMan.ExpVar( pFile.Source() ) ) ) // must be source file and not target since
																				// a good portion of the time, min, max version will
																				// be validated *after* a file is on disk
						{
							// The source file's existence is already confirmed by the condition
							// above.
							viLocalFileVersion	= FileVersionInfo.GetVersionInfo( StrMan.ExpVar( pFile.Source() ) );

							// Built from the four numeric parts of the version resource, not its
							// version string.
							vLocalFile		= new Version( viLocalFileVersion.FileMajorPart, viLocalFileVersion.FileMinorPart, viLocalFileVersion.FileBuildPart, viLocalFileVersion.FilePrivatePart );
							// A malformed or single-part string makes the constructor throw. The
							// whole test then ends as AbnormalExit, even if earlier files already
							// failed.
							vMax			= new Version( pFile.MaxVersion );		// patch's max version
							vMin			= new Version( pFile.MinVersion );		// patch's min version
						
							// check for whether or not the patch is trying to deploy patchfiles that
							// don't meet its min, max version requirements ( illegal values ).
							if ( vMin <= vMax && vMax <= vLocalFile )
							{
								// Legal means min <= max <= file, e.g. min 1.0, max 2.0, file
								// 2.1.0.0. Omitted parts sort below zero, so max "2.0" is below
								// file 2.0.0.0.
								trOut.Details.Add( new Detail( "The min,max version information for " + StrMan.ExpVar( pFile.Source() ) + " is legal:  Update File v" + vLocalFile.ToString() + ", Min v" + vMin.ToString() + ", Max v" + vMax.ToString(), "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
							}
							else
							{
								trOut.Details.Add( new Detail( "The min,max version information for " + StrMan.ExpVar( pFile.Source() ) + " is not legal:  Update File v" + vLocalFile.ToString() + ", Min v" + vMin.ToString() + ", Max v" + vMax.ToString(), "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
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
