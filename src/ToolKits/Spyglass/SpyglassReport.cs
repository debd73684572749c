/*
 * Collects the TestResult objects produced by Spyglass tests for one patch and writes them as an
 * XML report. Patch fields are read live from the shared SpyglassTestContext, and every count and
 * Contains flag is recomputed from TestResults on each read. The serializer therefore captures
 * whatever results are in the list at the moment WriteXML runs. WriteXML serializes to a temporary
 * file, then copies it to the target, inserting an xml-stylesheet instruction right after the XML
 * declaration.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{
	[XmlRootAttribute("SpyglassReport", IsNullable=false)]
	[Serializable()]
	public class SpyglassReport
	{
		/// <summary>
		/// Excluded from the XML. The Patch* attributes below dereference it, so it must be
		/// non-null before they are read or the report is serialized.
		/// </summary>
		[XmlIgnoreAttribute()]
		public SpyglassTestContext oTestContext;

		[XmlAttribute(DataType="string")]
		public string PatchPath
		{
			get 
			{ 
				return oTestContext.PatchPath;
			}
			// XmlSerializer only writes public properties that have both get and set, so this
			// empty setter, like the others in this class, exists so the value appears in the
			// report; anything assigned, including during deserialization, is discarded.
			set 
			{
			}
		}

		[XmlAttribute(DataType="string")]
		public string PatchName
		{
			get 
			{ 
				return oTestContext.patch.Name;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="string")]
		public string PatchDescription
		{
			get 
			{ 
				return oTestContext.patch.Description;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="string")]
		public string PatchSuiteBuildNumber
		{
			get 
			{ 
				return oTestContext.patch.PatchSuiteBuild;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Nulls 
		{
			get
			{
				// Counts only results whose flags equal Null exactly, unlike the counts below,
				// which test a single bit. If enumeration throws, for instance on an element that
				// is not a TestResult, the count falls back to 0.
				int	iNulls	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						if ( SPYGLASS_TESTRESULT_FLAGS.Null == TestResult.eStatusFlags )
						{
							iNulls++;
						}
					}
				}
				catch
				{
					iNulls	= default(int);
				}

				return iNulls;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Successes
		{
			get
			{
				int	iSuccesses	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						// A bit test: a result carrying Success combined with other flags is
						// counted here and in those other counts too, so the counts can add up to
						// more than TestResults.Count.
						if ( ( TestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Success ) == SPYGLASS_TESTRESULT_FLAGS.Success ) 
						{
							iSuccesses++;
						}
					}
				}
				catch
				{
					iSuccesses	= default(int);
				}

				return iSuccesses;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Comments 
		{
			get
			{
				int	iComments	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						if ( ( TestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Comment ) == SPYGLASS_TESTRESULT_FLAGS.Comment ) 
						{
							iComments	 += 1;
						}
					}
				}
				catch
				{
					iComments	= default(int);
				}

				return iComments;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Failures
		{
			get
			{
				int	iFailures	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						if ( ( TestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Failure ) == SPYGLASS_TESTRESULT_FLAGS.Failure ) 
						{
							iFailures += 1;
						}
					}
				}
				catch
				{
					iFailures	= default(int);
				}

				return iFailures;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Inconclusives
		{
			get
			{
				int	iInconclusives	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						if ( ( TestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Inconclusive ) == SPYGLASS_TESTRESULT_FLAGS.Inconclusive ) 
						{
							iInconclusives += 1;
						}
					}
				}
				catch
				{
					iInconclusives	= default(int);
				}

				return iInconclusives;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Skips
		{
			get
			{
				int	iSkips	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						if ( ( TestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Skipped ) == SPYGLASS_TESTRESULT_FLAGS.Skipped ) 
						{
							iSkips += 1;
						}
					}
				}
				catch
				{
					iSkips	= default(int);
				}

				return iSkips;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="int")]
		public int Warnings
		{
			get
			{
				int	iWarnings	= 0;
				try 
				{
					foreach(TestResult TestResult in TestResults)
					{
						if ( (TestResult.eStatusFlags & SPYGLASS_TESTRESULT_FLAGS.Warning ) == SPYGLASS_TESTRESULT_FLAGS.Warning ) 
						{
							iWarnings += 1;
						}
					}
				}
				catch
				{
					iWarnings	= default(int);
				}

				return iWarnings;
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="boolean")]
		public bool ContainsSuccesses 
		{ 
			get 
			{
				// Recounts the whole list on every read; ContainsFailures and ContainsWarnings
				// follow the same pattern.
				if ( 0 < Successes )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="boolean")]
		public bool ContainsFailures 
		{ 
			get 
			{
				if ( 0 < Failures )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set 
			{
			}
		}

		[XmlAttribute(DataType="boolean")]
		public bool ContainsWarnings 
		{ 
			get 
			{
				if ( 0 < Warnings )
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			set 
			{
			}
		}

		/// <summary>
		/// Serialized as a TestResults element with TestResult children; the type argument tells
		/// XmlSerializer what the untyped ArrayList holds. This initializer is replaced by
		/// Initialize in both constructors.
		/// </summary>
		[XmlArray("TestResults"), XmlArrayItemAttribute("TestResult",typeof(TestResult))] public ArrayList			TestResults 			= new ArrayList();

		/// <summary>
		/// Parameterless constructor, as XmlSerializer requires; it leaves the context null.
		/// </summary>
		public SpyglassReport() 
		{
			Initialize( null );
		}

		public SpyglassReport( SpyglassTestContext stc ) 
		{
			Initialize( stc );
		}

		/// <summary>
		/// Shared by both constructors: stores the context, which may be null, and starts an empty
		/// result list.
		/// </summary>
		private void	Initialize( 
			SpyglassTestContext stc
			)
		{
			oTestContext			= stc;
			TestResults				= new ArrayList();
		}


		/// <summary>
		/// Errors are shown in a message box and not rethrown, so callers cannot tell whether the
		/// file was written. Because the target is deleted first, a failure later on leaves no
		/// report at that path.
		/// </summary>
		public void	WriteXML( 
			string	sFullyQualifiedOutputFilename
			)
		{
			XmlSerializer			oXmlSer; 
			XmlTextWriter			oXw;
			string					sFullyQualifiedInputTmpFilename;
			string					line;

			try
			{
				// First, delete if exists.
				if( true == File.Exists( sFullyQualifiedOutputFilename ) )
				{
					File.Delete( sFullyQualifiedOutputFilename );
				}	

				// Build tmp file name.
				sFullyQualifiedInputTmpFilename	= sFullyQualifiedOutputFilename + @".tmp";

				// Serialize object.
				oXmlSer						= new XmlSerializer( typeof( SpyglassReport ) );
				// Written to the output path plus ".tmp". Disposing the base stream at the end of
				// the using block closes the file so it can be reopened for reading below.
				oXw							= new XmlTextWriter( sFullyQualifiedInputTmpFilename, Encoding.UTF8 );
				using ( oXw.BaseStream ) 
				{
					// Indented output puts the XML declaration alone on the first line, which the
					// copy step relies on when it inserts the stylesheet instruction.
					oXw.Formatting			= Formatting.Indented;
					XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
					// Declares the xsi prefix on the root element.
					ns.Add("xsi",  "http://www.w3.org/2001/XMLSchema-instance");
					oXmlSer.Serialize( oXw, this, ns );
				}

				// Copy the tmp file to the output file, inserting the xslt import line after the first line.
				using ( TextReader	tr		= new StreamReader( sFullyQualifiedInputTmpFilename ) )
				using ( TextWriter	tw		= new StreamWriter( sFullyQualifiedOutputFilename ) )
				{
					// Read first line of the tmp file.
					line					= tr.ReadLine();
					// The XML declaration has to stay first in the document, so the stylesheet
					// instruction is written after it rather than at the top.
					tw.WriteLine( line );

					tw.WriteLine( "<?xml-stylesheet type=\"text/xsl\" href=\"\\\\reports.example\\intranet\\BuildWeb\\Tools\\XSLT\\SpyglassReport.xsl\"?>" );

					// Copies the remaining lines unchanged until ReadLine returns null at end of
					// file.
					while ( false == ( null == ( line = tr.ReadLine() ) ) )
					{
						tw.WriteLine( line );
					}

					tr.Close();
					tw.Close();
				}

				// cleanup
				File.Delete( sFullyQualifiedInputTmpFilename );
			}
			catch( Exception e )
			{
				MessageBox.Show( @"Error writing out " + sFullyQualifiedOutputFilename + @"( " + e.Message + @")" );
			}
		}
	}
}
