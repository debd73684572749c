/*
 * Options passed to PMDVersionAutomator's constructor; PatchBuilder passes
 * SET_MAX_BY_SOURCE_UPDATE with SET_MAX_EQUALS_MINUS_ONE.
 */
namespace Sage.Install.SparrowSDK.ToolKits
{
    public enum VERSIONING_ACTION
    {
        SET_MAX_BY_DEFAULT = 0,
        SET_MAX_BY_SOURCE_UPDATE = 1,
        SET_MAX_BY_SECONDARY_UPDATE = 2,
        SET_MAX_BY_SECONDARY_PMD = 3
    }

    public enum VERSIONING_METHOD
    {

        SET_MAX_EQUALS_MINUS_ONE = 1,
        SET_MAX_EQUALS = 2
    }
   
}
