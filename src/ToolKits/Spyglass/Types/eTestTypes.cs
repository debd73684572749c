/*
 * Defines the kinds of Spyglass validation test as an enum whose XML text matches each member
 * name.
 */
using System.Xml.Serialization;
using System;


namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{
    [Serializable]
    public enum SPYGLASS_TEST_TYPE
    {
        /// <summary>
        /// Zero is the default value for an unset field of this type.
        /// </summary>
        [XmlEnum(Name = "PerformNoTests")]
        PerformNoTests = 0,
        /// <summary>
        /// The nonzero values 1, 2, 4 and 8 each occupy a separate bit.
        /// </summary>
        [XmlEnum(Name = "ValidateAgainstSelf")]
        ValidateAgainstSelf = 1,
        [XmlEnum(Name = "ValidateAgainstSandbox")]
        ValidateAgainstSandbox = 2,
        [XmlEnum(Name = "ValidateAgainstInstallation")]
        ValidateAgainstInstallation = 4,
        [XmlEnum(Name = "ValidateAgainstUpdates")]
        ValidateAgainstUpdates = 8
    }
}
