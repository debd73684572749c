using System;

namespace Sage.Install.SparrowSDK.CoreObjects {
	/// <summary>
	/// A custom dialog listed in a Patch Manifest.
	/// </summary>
	[Serializable]
	public class CustomDialog {
		public CustomDialog() {
		}
	}
}
