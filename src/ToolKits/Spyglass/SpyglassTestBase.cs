/*
 * Gives every Spyglass test a shared SpyglassTestContext, a test type, and a display name derived
 * from the class name. Subclasses set _eTestType in their constructors and implement ExecuteTest,
 * which reads the patch from _oSTC. When the parameterless constructor is used, an Initialize
 * overload has to run before ExecuteTest.
 */
using System;

using Sage.Install.SparrowSDK.ToolKits;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{
	public abstract class SpyglassTestBase: ISpyglassTest
	{
		protected SpyglassTestContext _oSTC;
		protected SPYGLASS_TEST_TYPE  _eTestType;

		public SpyglassTestBase() 
		{
		}

		public SpyglassTestBase( string sPatchPath )
		{
			Initialize( sPatchPath );
		}

		public SpyglassTestBase( SpyglassTestContext stc )
		{
			Initialize( stc );
		}

		/// <summary>
		/// Both overloads also set the test type to PerformNoTests, so calling one after a subclass
		/// constructor replaces the type that constructor chose.
		/// </summary>
		public void		Initialize( string sPatchPath )
		{
			_eTestType	= SPYGLASS_TEST_TYPE.PerformNoTests;
			_oSTC		= new SpyglassTestContext( sPatchPath );
		}

		public void		Initialize( SpyglassTestContext stc )
		{
			_eTestType	= SPYGLASS_TEST_TYPE.PerformNoTests;
			_oSTC		= stc;
		}

		public virtual	string						Name 
		{
			get 
			{
				string	sClassName	= GetType().Name;
				string	sOut		= "";

				try
				{
					// Inserts a space before each capital letter except the first character, so
					// VerifyKeyFileDefined becomes "Verify Key File Defined"; consecutive capitals
					// each get their own space.
					foreach(char ch in sClassName)
					{
						if( true == Char.IsUpper( ch )
							&& sOut != "" )
						{
							sOut	= sOut + @" " + ch.ToString();
						}
						else 
						{
							sOut	+= ch.ToString();
						}
					}
				}
				catch 
				{
					sOut	= "";
				}

				return sOut;
			}

			set 
			{
			}
		}

		public abstract TestResult					ExecuteTest();

		public virtual	SPYGLASS_TEST_TYPE			GetTestType()
		{ 
			return _eTestType;
		}
	}
}
