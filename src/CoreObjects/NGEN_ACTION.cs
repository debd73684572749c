using System;

using System.Xml.Serialization;

namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// Represents the types of options available to be performed on <see cref="Product"/>/<see cref="PatchFile"/>/<see cref="ProductFile"/> during the execution of a PMD.
	/// </summary>
	[Serializable]
	public enum NGEN_ACTION
	{  
        /// <summary>
        /// (False) Don't take any action when evaluating files with respect to NGen.
        /// </summary>
        [XmlEnum("False")]
        False,  
		/// <summary>
		/// (Install) Run Ngen during installs.
		/// </summary>
        [XmlEnum("Install")]
        Install,      
		/// <summary>
		/// (Uninstall) Run Ngen during uninstalls .
		/// </summary>
        [XmlEnum("Uninstall")]
        Uninstall,					
		/// <summary>
		/// (Update) Run Ngen during updates.
		/// </summary>
        [XmlEnum("Update")]
        Update,
        /// <summary>
        /// (ExecuteQueuedItems) Run Ngen at the end of an install.
        /// </summary>
        [XmlEnum("ExecuteQueuedItems")]
        ExecuteQueuedItems
    }
}
