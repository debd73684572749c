/*
 * Defines the XML-serializable records that Spyglass tests return: a TestResult holds a name,
 * description, timestamp, overall status and a list of Detail lines, and each Detail carries its
 * own text, key and status. Both types expose their status twice. eStatusFlags is the enum that
 * test code reads and writes. StatusFlags is the string form the serializer writes as an
 * attribute, and it is parsed back into the enum when the XML is read. A test builds a TestResult,
 * appends Details as it goes, and sets the overall eStatusFlags before returning it.
 */
using System;
using System.Xml.Serialization;
using System.Collections;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{
	[Serializable()]
	public class Detail
	{
		#region Public Methods
		public Detail()
		{
			Initialize("", "", SPYGLASS_TESTRESULT_FLAGS.Null);
		}

		public Detail(string sText, string sKey, SPYGLASS_TESTRESULT_FLAGS eStatusFlags)
		{
			Initialize(sText, sKey, eStatusFlags);
		}

		public void Initialize(string sText, string sKey, SPYGLASS_TESTRESULT_FLAGS eStatusFlags)
		{
			this.Text = sText;
			this.Key = sKey;
			this.eStatusFlags = eStatusFlags;
		}
		#endregion
		#region Public Accessors
		/// <summary>
		/// The getter returns the enum's ToString. The setter recognises only the nine exact,
		/// case-sensitive names below, and any other string leaves the current status unchanged. A
		/// status whose ToString is not one of these names therefore does not survive a
		/// write-then-read round trip.
		/// </summary>
		[XmlAttribute(DataType="string")]
		public string StatusFlags
		{
			get { return _eStatusFlags.ToString(); }
			set
			{
				switch (value)
				{
					case "Null" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
						break;
					}
					case "Success" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Success;
						break;
					}
					case "Failure" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Failure;
						break;
					}
					case "Inconclusive" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Inconclusive;
						break;
					}
					case "Skipped" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Skipped;
						break;
					}
					case "Warning" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Warning;
						break;
					}
					case "Comment" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Comment;
						break;
					}
					case "Incomplete" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Incomplete;
						break;
					}
					case "AbnormalExit" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.AbnormalExit;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Excluded from XML so that only the string StatusFlags attribute is written; code should
		/// use this property, not the string.
		/// </summary>
		[XmlIgnore()]
		public SPYGLASS_TESTRESULT_FLAGS eStatusFlags
		{
			get { return _eStatusFlags; }
			set { _eStatusFlags = value; }
		}

		[XmlAttribute(DataType="string")]
		public string Key
		{
			get { return _sKey; }
			set { _sKey = value; }
		}

		[XmlAttribute(DataType="string")]
		public string Text
		{
			get { return _sText; }
			set { _sText = value; }
		}
		#endregion
		#region Private Member Variables
		private string _sText = "";
		private string _sKey = "";
		private SPYGLASS_TESTRESULT_FLAGS _eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
		#endregion
	}

	[Serializable()]
	public class TestResult
	{
		#region Public Constructors
		public TestResult()
		{
			Initialize("", "", SPYGLASS_TESTRESULT_FLAGS.Null);
		}

		public TestResult(string sName)
		{
			Initialize(sName, "", SPYGLASS_TESTRESULT_FLAGS.Null);
		}

		public TestResult(string sName, string sDescription)
		{
			Initialize(sName, sDescription, SPYGLASS_TESTRESULT_FLAGS.Null);
		}

		public TestResult(string sName, SPYGLASS_TESTRESULT_FLAGS eStatusFlags)
		{
			Initialize(sName, "", eStatusFlags);
		}

		public TestResult(string sName, string sDescription, SPYGLASS_TESTRESULT_FLAGS eStatusFlags)
		{
			Initialize(sName, sDescription, eStatusFlags);
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Resets every field, which is why each constructor routes through here. The status passes
		/// through the string setter, so a value whose name is not matched there leaves the field
		/// default of Null. Details gets a fresh empty list, and passing null to TimeStamp stamps
		/// the current local time.
		/// </summary>
		public void Initialize(string sName, string sDescription, SPYGLASS_TESTRESULT_FLAGS eStatusFlags)
		{
			this.Name = sName;
			this.Description = sDescription;
			this.StatusFlags = eStatusFlags.ToString();
			this.Details = new ArrayList();
			this.TimeStamp = null;
		}
		#endregion
		#region Public Accessors
		[XmlAttribute(DataType="string")]
		public string Name
		{
			get { return _sName; }
			set { _sName = value; }
		}

		[XmlAttribute(DataType="string")]
		public string Description
		{
			get { return _sDescription; }
			set { _sDescription = value; }
		}

		/// <summary>
		/// Stored as a DateTime but exposed as a string. The getter formats it with
		/// DateTime.ToString in the current culture. The setter treats null as now and parses any
		/// other text with DateTime.Parse, which throws on text it cannot read.
		/// </summary>
		[XmlAttribute(DataType="string")]
		public string TimeStamp
		{
			get { return _dtTimeStamp.ToString(); }
			set { _dtTimeStamp = (value == null) ? DateTime.Now : DateTime.Parse(value); }
		}

		/// <summary>
		/// Same string-to-enum mapping as Detail.StatusFlags. Unrecognised strings are ignored
		/// rather than rejected.
		/// </summary>
		[XmlAttribute(DataType="string")]
		public string StatusFlags 
		{
			get { return _eStatusFlags.ToString(); }
			set
			{
				switch (value)
				{
					case "Null" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
						break;
					}
					case "Success" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Success;
						break;
					}
					case "Failure" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Failure;
						break;
					}
					case "Inconclusive" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Inconclusive;
						break;
					}
					case "Skipped" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Skipped;
						break;
					}
					case "Warning" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Warning;
						break;
					}
					case "Comment" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Comment;
						break;
					}
					case "Incomplete" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Incomplete;
						break;
					}
					case "AbnormalExit" :
					{
						_eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.AbnormalExit;
						break;
					}
				}
			}
		}

		[XmlIgnore()]
		public SPYGLASS_TESTRESULT_FLAGS eStatusFlags
		{
			get { return _eStatusFlags; }
			set { _eStatusFlags = value; }
		}
		#endregion
		#region Public Member Variables
		/// <summary>
		/// Serialized as a Details element holding one Detail element per entry; the attribute
		/// declares Detail as the item type, so entries are expected to be Detail objects.
		/// </summary>
		[XmlArray("Details"), XmlArrayItem("Detail", typeof(Detail))]
		public ArrayList Details = new ArrayList();
		#endregion
		#region Private Member Variables
		private string _sName = "";
		private string _sDescription = "";
		private DateTime _dtTimeStamp;
		/// <summary>
		/// Protected rather than private, so derived classes can set the status without going
		/// through either property.
		/// </summary>
		protected SPYGLASS_TESTRESULT_FLAGS _eStatusFlags = SPYGLASS_TESTRESULT_FLAGS.Null;
		#endregion
	}
}
