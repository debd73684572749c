namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// Represents externalaction type data-types (xs:string) used when launching external actions.
	/// </summary>
	public struct EXTERNALACTION_TYPE
	{
		/// <summary>
		/// (LAUNCH_EXE) Launch executable.
		/// </summary>
		public const string LAUNCH_EXE = "LAUNCH_EXE";

		/// <summary>
		/// (LAUNCH_BATCHFILE) Launch batch file.
		/// </summary>
		public const string LAUNCH_BATCHFILE = "LAUNCH_BATCHFILE";

	    /// <summary>
	    /// (LAUNCH_SCRIPT) Launch script.
	    /// </summary>
	    public const string LAUNCH_SCRIPT = "LAUNCH_SCRIPT";

		/// <summary>
		/// (OPEN_FILE) Open file.
		/// </summary>
		public const string OPEN_FILE = "OPEN_FILE";

		/// <summary>
		/// (OPEN_WEBPAGE) Open web page.
		/// </summary>
		public const string OPEN_WEBPAGE = "OPEN_WEBPAGE";

		/// <summary>
		/// Instances carry no data of their own; the action types are the string constants above,
		/// spelled exactly as the xs:string values.
		/// </summary>
		public EXTERNALACTION_TYPE(string s)
		{
		}
	}
}
