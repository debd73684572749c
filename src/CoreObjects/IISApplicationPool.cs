using System;

namespace Sage.Install.SparrowSDK.CoreObjects {
	/// <summary>
	/// An IIS application pool listed in a Patch Manifest or a Product.
	/// </summary>
	[Serializable]
	public class IISApplicationPool {
		public IISApplicationPool() {
		}
	}
}
