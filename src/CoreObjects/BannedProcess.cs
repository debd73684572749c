#region Using directives

using System;
using System.Xml.Serialization;

#endregion

namespace Sage.Install.SparrowSDK.CoreObjects {
	/// ----------------------------------------------------------------------------
	/// <summary>
	/// A process that must not be running while a patch is applied.
	/// </summary>
	/// ----------------------------------------------------------------------------
	[Serializable]
	public class BannedProcess {
		private string	_sName;

		/// <summary>
		/// The name of the process, as System.Diagnostics.Process.GetProcessesByName takes it
		/// </summary>
		[XmlAttribute ( DataType = "string" )]
		public string Name {
			get {
				return	_sName;
			}
			set {
				_sName = value;
			}
		}

		/// <summary>
		///  True when a process of this name is running
		/// </summary>
		public bool IsRunning() {
			return	0 < System.Diagnostics.Process.GetProcessesByName( this.Name ).Length;
		}
	}
}
