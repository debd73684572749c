/*
 * Holds a script's name; XML serialization writes it as a Name attribute, and both constructors
 * set it, defaulting to an empty string.
 */
using System;
using System.Xml.Serialization;

namespace Sage.Install.SparrowSDK.CoreObjects
{
	#region tsInstaller

	[Serializable()]
	public class Script
	{
		[XmlAttributeAttribute(DataType="string")]
		public string Name;

		public Script()
		{
			Initialize("");
		}
		public Script(string sName)
		{
			Initialize(sName);
		}

		private void Initialize(string sName)
		{
			Name = sName;
		}
	}


	#endregion

}
