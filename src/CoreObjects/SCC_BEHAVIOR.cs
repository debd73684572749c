using System;

using System.Xml.Serialization;

namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// Represents the types of options available to be performed on <see cref="Product"/>/<see cref="PatchFile"/>/<see cref="ProductFile"/> during the execution of a PMD.
	/// </summary>
	[Serializable]
	public enum SCC_BEHAVIOR
	{
        /// <summary>
        /// (Undefined) Source Code Management will not be used for all files.
        /// </summary>
        [XmlEnum("Undefined")]
        Undefined,
		/// <summary>
		/// (Label) Label SCC files during execution.
		/// </summary>
        [XmlEnum("Label")]
        Label,
		/// <summary>
		/// (Get) Get the SCC files during execution.
		/// </summary>
        [XmlEnum("Get")]
        Get,
		/// <summary>
		/// (LabelThenGet) Label then Get the SCC files during execution .
		/// </summary>
        [XmlEnum("LabelThenGet")]
        LabelThenGet,
		/// <summary>
		/// (CheckIn) Check-In SCC files during execution.
		/// </summary>
        [XmlEnum("CheckIn")]
        CheckIn,
		/// <summary>
		/// (CheckOut) Check-out SCC files during execution.
		/// </summary>
        [XmlEnum("CheckOut")]
        CheckOut
    }
}
