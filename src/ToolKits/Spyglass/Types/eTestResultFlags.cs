/*
 * Defines the status values a Spyglass TestResult carries, with XML names equal to the member
 * names for XML serialization.
 */
using System;
using System.Xml.Serialization;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{
    [Serializable()]
    public enum SPYGLASS_TESTRESULT_FLAGS
    {
        [XmlEnum(Name = "Null")]
        Null = 0,
        /// <summary>
        /// From Success on, each value is a distinct power of two from 1 through 128, each taking
        /// its own bit.
        /// </summary>
        [XmlEnum(Name = "Success")]
        Success = 1,
        [XmlEnum(Name = "Failure")]
        Failure = 2,
        [XmlEnum(Name = "Inconclusive")]
        Inconclusive = 4,
        [XmlEnum(Name = "Skipped")]
        Skipped = 8,
        [XmlEnum(Name = "Warning")]
        Warning = 16,
        [XmlEnum(Name = "Comment")]
        Comment = 32,
        [XmlEnum(Name = "Incomplete")]
        Incomplete = 64,
        [XmlEnum(Name = "AbnormalExit")]
        AbnormalExit = 128,
    }
}
