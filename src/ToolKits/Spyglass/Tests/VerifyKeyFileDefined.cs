/*
 * Checks that each product in the patch names a key file and that one of its files has that name
 * as SourceFile, compared ignoring case. Each product yields a defined or not-defined detail. Any
 * not-defined product makes the result Failure, an exception makes it AbnormalExit, and otherwise
 * it is Success, including when there are no products.
 */
using System;
using System.IO;

using Sage.Install.SparrowSDK.CoreObjects;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass.Tests
{
	public class VerifyKeyFileDefined: SpyglassTestBase
	{
		public VerifyKeyFileDefined() : base()
		{
			_eTestType		= SPYGLASS_TEST_TYPE.ValidateAgainstSelf;
		}

		public override TestResult				ExecuteTest()
		{
			bool				bFound;
			string				sDescription	= "Check to insure that each Product has a key file listed and that it is defined in the Patch Manifest Definition.";
			TestResult			trOut			= new TestResult( this.Name, sDescription );
			trOut.eStatusFlags					= SPYGLASS_TESTRESULT_FLAGS.Null;

			try
			{
				foreach(Product p in _oSTC.patch.Products)
				{
					// Reset for each product so a match in an earlier product does not carry over.
					// An empty KeyFile skips the search and is reported as not defined.
					bFound	= false;
					if(p.KeyFile != "")
					{
						foreach(PatchFile pFile in p.Files)
						{
							// Case-insensitive, so KeyFile "App.EXE" matches SourceFile "app.exe";
							// the first match stops the search.
							if(pFile.SourceFile.ToLower() == p.KeyFile.ToLower())
							{
								bFound		= true;
								break;
							}
						}
					}

					if(bFound)
					{
						trOut.Details.Add( new Detail( "The Key File " + p.KeyFile + " for Product " + p.Name + " is defined.", "", SPYGLASS_TESTRESULT_FLAGS.Success ) );
					}
					else
					{
						trOut.Details.Add( new Detail( "The Key File " + p.KeyFile + " for Product " + p.Name + " is not defined.", "", SPYGLASS_TESTRESULT_FLAGS.Failure ) );
						trOut.eStatusFlags	= SPYGLASS_TESTRESULT_FLAGS.Failure;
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
