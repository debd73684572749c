using System;
using System.ServiceProcess;
using Microsoft.Win32;
using Sage.Install.SparrowSDK.CoreObjects;

namespace Sage.Install.SparrowSDK.Libraries
{
    /// <summary>
    /// Sealed with a private constructor, so it only holds static helpers and is never
    /// instantiated.
    /// </summary>
    public sealed class CoreObjectLib
    {
        private CoreObjectLib()
        { 
        }

        /// <summary>
        /// Determines whether or not a specific product is installed with a PMD
        /// </summary>
        /// <param name="patch">The Patch object</param>
        /// <param name="sProduct">The name of the product to check for</param>
        /// <returns>True if the product is installed, False otherwise</returns>
        public static bool IsProductInstalled( Patch patch, string sProduct )
        {
            // Any exception, such as a null patch or null name, is swallowed and reported as not
            // installed.
            bool result = false;
            try
            {
                foreach (Product prod in patch.Products)
                {
                    if (prod.Name.ToLower() == sProduct.ToLower())
                    {
                        foreach (PatchFile pfile in prod.Files)
                        {
                            // Only the file whose SourceFile matches the product's KeyFile
                            // decides. The match ignores case.
                            if (prod.KeyFile.ToLower() == pfile.SourceFile.ToLower())
                            {
                                result = pfile.TargetExists();
                                break;
                            }
                        }
                    }
                    // A false result moves on to later products with the same name. The first true
                    // ends the search.
                    if( result ) 
                        break;
                }
            }
            catch { }
            return result;
        }
    }
}
