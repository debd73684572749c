using System;

namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// Represents pf source type datatypes (xs:string) used to signify the source of a file being acted upon by the install engine.  
	/// This attribute of a <see cref="PatchFile"/> or <see cref="ProductFile"/> signifies from what location the installation file being acted upon originated.
	/// </summary>
	[Serializable]
	public enum PF_SOURCE_TYPE
	{
		/// <summary>
		/// (EMBEDDED) The file was both provided in and originated from the PMD.
		/// </summary>
		EMBEDDED = 1,
		/// <summary>
		/// (LOCAL) The file was originated from the client machine.
		/// </summary>
		LOCAL = 2,
		/// <summary>
		/// (NETWORK) The file originated from a supplier location, such as an update pack.
		/// </summary>
		NETWORK = 3
	}
}
