using System;

namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// Represents enumeration data-types (xs:string) used for handling banned processes encountered during execution on a client system.
	/// </summary>
	[Serializable]
	public enum BANNED_PROC_HANDLING
	{
		/// <summary>
		/// (RETRY) Retry execution after checking for running banned processes again.
		/// </summary>
		RETRY = 0,
		/// <summary>
		/// (ABORT) Abort Execution completing.
		/// </summary>
		ABORT,
		/// <summary>
		/// (LOG_ONLY) Write to the log file only.
		/// </summary>
		LOG_ONLY
	}
}
