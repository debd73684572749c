using System;

namespace Sage.Install.SparrowSDK.Libraries
{
    public sealed class StrMan
    {
        /// <summary>
        /// The bracketed variables that tsRegistryAnalyzer answers, each under the name of its property
        /// </summary>
        private static readonly string[] RegistryVariables = {
            "AccountingPath", "AccountingVersion", "ApplicationDataDirectory", "CDVersion",
            "CommonAppDatafolder", "DocumentsDirectory", "EstimatingPath", "EstimatingVersion",
            "LocalApplicationDataDirectory", "SharedDirectory", "ShowMeDemoFolder", "SystemDirectory",
            "TSOfficeDirectory", "WorkstationAllUsersDirectory", "WorkstationAppDataDirectory",
            "WorkstationDocumentsDirectory", "WorkstationSystemDirectory" };

        private StrMan()
        {
        }

        /// <summary>
        /// Expands the SDK's bracketed variables ([ExecutingAssemblyPath] and the registry based ones)
        /// </summary>
        /// <param name="sText">The text holding the variables</param>
        /// <returns>The text with each variable replaced by its value</returns>
        public static string ExpVar(string sText)
        {
            if (sText == null || sText.IndexOf('[') < 0)
            {
                return sText;
            }

            string sReturn = sText.Replace("[ExecutingAssemblyPath]", StdLib.ExecutingAssemblyPath());
            tsRegistryAnalyzer oRA = null;
            foreach (string sVariable in RegistryVariables)
            {
                if (sReturn.IndexOf("[" + sVariable + "]") >= 0)
                {
                    if (oRA == null)
                    {
                        oRA = new tsRegistryAnalyzer();
                    }
                    string sValue = (string)typeof(tsRegistryAnalyzer).GetProperty(sVariable).GetValue(oRA, null);
                    sReturn = sReturn.Replace("[" + sVariable + "]", sValue == null ? "" : sValue);
                }
            }
            return sReturn;
        }
    }
}
