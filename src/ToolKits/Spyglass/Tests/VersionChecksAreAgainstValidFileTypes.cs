/*
 * Checks that every file whose version will be checked has an .exe or .dll extension on its
 * SourceFile; such a file has both MinVersion and MaxVersion set and IgnoreVersionCheck off.
 * Matching files give Success details, and any other extension gives a Failure detail and status.
 * Files without a version check get no detail.
 */
using System;
using System.IO;

using Sage.Install.SparrowSDK.CoreObjects;
using Sage.Install.SparrowSDK.ToolKits.Spyglass;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	public class VersionChecksAreAgainstValidFileTypes: SpyglassTestBase
	{
		/// <summary>
		/// There is no explicit base call, so the parameterless base constructor runs and the
		/// context still has to be set through Initialize.
		/// </summary>
		public VersionChecksAreAgainstValidFileTypes()
		{
			_eTestType	= SPYGLASS_TEST_TYPE.ValidateAgainstSelf;
		}

		public override TestResult				ExecuteTest()
		{
			string			sDescription	= @"Tests to insure that all version checks being performed are against valid file types.  These types currently include:  *.exe and *.dll";
			TestResult		trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags				= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				foreach(Product p in _oSTC.patch.Products)
				{
					trOut.Details.Add( new Detail( "Checking Product " + p.Name + ".", "", SPYGLASS_TESTRESULT_FLAGS.Comment ) );
					foreach(PatchFile pFile in p.Files)
					{
						if(pFile.MaxVersion != "" && pFile.MinVersion != "" && !pFile.IgnoreVersionCheck)
						{
							// Only the last extension counts, ignoring case. "Setup.DLL" passes,
							// while "lib.dll.bak" (extension ".bak") and a name with no extension
							// fail.
							if(
								Path.GetExtension( pFile.SourceFile.ToLower() ) == @".exe"   
								|| Path.GetExtension( pFile.SourceFile.ToLower() ) == @".dll")
							{
								trOut.Details.Add( new Detail( "" + pFile.SourceFile + " is a valid file to perform a version check against.", "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
							}
							else
							{
								trOut.Details.Add( new Detail( "" + pFile.SourceFile + " is not a valid file to perform a version check against!", "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
								trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Failure;
							}
						}
					}
				}

				// if no failures, automatically set to success
				if( SPYGLASS_TESTRESULT_FLAGS.Failure != trOut.eStatusFlags )
				{
					// Null becomes Success, including when no file needed a version check.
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
