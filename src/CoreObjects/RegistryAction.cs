/*
 * Describes one registry operation (a root hive, a subkey path, a value name, value data and an
 * action) and carries it out when PerformAction is called. The object is built either by the
 * constructors or by XML deserialization through its string properties, which map text such as
 * "HKEY_LOCAL_MACHINE" or "create_value" back to a root RegistryKey and a REGISTRY_ACTION.
 * PerformAction dispatches to one private method per action. Each method opens the subkey under
 * the stored root, acts only when its existence precondition holds, and rethrows failures as
 * ApplicationException carrying the action and the original message.
 */
using System;
using Microsoft.Win32;
using System.Xml.Serialization;
using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.Resources;

namespace Sage.Install.SparrowSDK.CoreObjects
{
    /// <summary>
    /// RegistryAction Object is a simple object which contains instructions on how a Registry Entry should be handled
    /// during the patching process.
    /// </summary>
    [Serializable]
    public class RegistryAction
    {
        // PRIVATE MEMBERS
        private string _sName;
        /// <summary>
        /// Root hive the subkey is resolved against. It is assigned only through the BaseKey
        /// setter, so it always holds one of the static Registry roots.
        /// </summary>
        private RegistryKey _rBaseKey;
        private string _sSubKey;
        private string _sValueName;
        /// <summary>
        /// Holds the data to write for create_value and set_data, and after get_data the value that
        /// was read. Before get_data runs, its text also selects an optional post-processing
        /// function.
        /// </summary>
        private Object _oValueData;
        /// <summary>
        /// Backing field for AppliesToConfigurations, whose accessors keep it non-null.
        /// </summary>
        private string sAppliesToConfigurations;
        
        /// <summary>
        /// Selected operation. PerformAction switches on it, and the Action property converts it to
        /// and from its enum member name.
        /// </summary>
        private REGISTRY_ACTION _nAction;
        /// <summary>
        /// Default Constructor
        /// </summary>
        public RegistryAction()
            : this("RegistryAction", Registry.CurrentUser, "", REGISTRY_ACTION.do_nothing, "", null)
        { 
        }
        /// <summary>
        /// Constructor Overload with required parameters
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="inRegistryClass"></param>
        /// <param name="sSubKey"></param>
        /// <param name="regAction"></param>
        public RegistryAction(String sName, 
                              RegistryKey inRegistryClass, 
                              string sSubKey, 
                              REGISTRY_ACTION regAction)
            : this(sName, inRegistryClass, sSubKey, regAction, "", null )
        {
        }
        /// <summary>
        /// Constructor Overload with required parameters
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="inRegistryClass"></param>
        /// <param name="sSubKey"></param>
        /// <param name="regAction"></param>
        /// <param name="sValueName"></param>
        public RegistryAction(String sName, 
                              RegistryKey inRegistryClass, 
                              string sSubKey, 
                              REGISTRY_ACTION regAction,
                              String sValueName)
            : this(sName, inRegistryClass, sSubKey, regAction, sValueName, null)
        {
        }
        /// <summary>
        /// Constructor Override with Value Data
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="inRegistryClass"></param>
        /// <param name="sSubKey"></param>
        /// <param name="regAction"></param>
        /// <param name="sValueName"></param>
        /// <param name="oValueData"></param>
        public RegistryAction( String sName, 
                                RegistryKey inRegistryClass, 
                                string sSubKey, 
                                REGISTRY_ACTION regAction,
                                String sValueName,
                                object oValueData)
        {
            // The root is checked by reference against the static Registry roots. Any other key,
            // including a subkey handle or null, fails the check and the action falls back to
            // HKEY_CURRENT_USER.
            if (this.IsValidRegistryClass(inRegistryClass))
            {
                // Goes through the BaseKey setter so that construction and XML deserialization
                // share one mapping: ToString gives the root's name, e.g. "HKEY_LOCAL_MACHINE",
                // which the setter turns back into Registry.LocalMachine.
                this.BaseKey = inRegistryClass.ToString();
            }
            else
            {
                // "CurrentUser" matches no case in the BaseKey setter and lands in its default
                // branch, which selects Registry.CurrentUser.
                this.BaseKey = "CurrentUser";
            }
            this._sName = sName;
            this._sSubKey = sSubKey;
            this._nAction = regAction;
            this._sValueName = sValueName;
            this._oValueData = oValueData;
        }

        /// <summary>
        /// Runs the stored action once; do_nothing and any unlisted value return without touching
        /// the registry. A get_data result is read back afterwards through ValueData.
        /// </summary>
        public void PerformAction()
        {
            switch (this._nAction)
            {
                case REGISTRY_ACTION.create_key:
                    CreateKey();
                    break;
                case REGISTRY_ACTION.create_value:
                    CreateValue();
                    break;
                case REGISTRY_ACTION.delete_key:
                    DeleteKey();
                    break;
                case REGISTRY_ACTION.delete_value:
                    DeleteValue();
                    break;
                case REGISTRY_ACTION.get_data:
                    GetData();
                    break;
                case REGISTRY_ACTION.set_data:
                    SetData();
                    break;
                case REGISTRY_ACTION.do_nothing:
                default:
                    break;
            }
        }

        // PRIVATE METHODS
        private void CreateKey()
        {
            try
            {
                // An empty subkey makes the call a no-op rather than acting on the root itself.
                // CreateSubKey opens the key if it already exists, so repeating the action does
                // not fail.
                if (this._sSubKey != "")
                {
                    this._rBaseKey.CreateSubKey(this._sSubKey);
                }
            }
            catch (System.Exception e)
            {
                // The original exception is kept as InnerException, while the formatted message
                // names the action that failed; the other actions wrap errors the same way.
                throw new ApplicationException(string.Format(Errors.ERROR_APPLYING_REGISTRY_ACTION_2, this._nAction, e.Message), e);
            }
        }

        private void CreateValue()
        {
            try
            {
                // Both a subkey and a value name are required; with either one empty the action
                // silently does nothing.
                if( this._sSubKey != "" && this._sValueName != "")
                {
                    // Opened writable because SetValue needs write access. A missing subkey gives
                    // null and the action ends without creating it, so create_key has to run first
                    // for a new key.
                    RegistryKey key = this._rBaseKey.OpenSubKey(this._sSubKey, true);
                    if (key != null)
                    {
                        // create_value only adds a missing value. An existing value keeps its
                        // data, which is what sets it apart from set_data.
                        if (key.GetValue(this._sValueName) == null)
                        {
                            key.SetValue(this._sValueName, this._oValueData);
                        }
                        key.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new ApplicationException(string.Format(Errors.ERROR_APPLYING_REGISTRY_ACTION_2, this._nAction, e.Message), e);
            }
        }

        private void DeleteKey()
        {
            try
            {
                if (this._sSubKey != "")
                {
                    // DeleteSubKey raises an exception when the subkey is missing or still has
                    // child keys. Unlike delete_value, such a failure is not ignored and surfaces
                    // as the wrapped ApplicationException.
                    this._rBaseKey.DeleteSubKey(this._sSubKey);
                }
            }
            catch (System.Exception e)
            {
                throw new ApplicationException(string.Format(Errors.ERROR_APPLYING_REGISTRY_ACTION_2, this._nAction, e.Message), e);
            }
        }

        private void DeleteValue()
        {
            try
            {
                if (this._sSubKey != "" && this._sValueName != "")
                {
                    RegistryKey key = this._rBaseKey.OpenSubKey(this._sSubKey, true);
                    if (key != null)
                    {
                        // The existence check skips the delete for an absent value. The
                        // ArgumentException handler below also absorbs the case where DeleteValue
                        // still reports the value as missing.
                        if (key.GetValue(this._sValueName) != null)
                        {
                            key.DeleteValue(this._sValueName);
                        }
                        key.Close();
                    }
                }
            }
            catch( System.ArgumentException )
            {
                // Do nothing, exception is shrugged off, as it could be the case that
                // the key we are trying to delete is in fact already removed.
            }
            catch (System.Exception e)
            {
                throw new ApplicationException(string.Format(Errors.ERROR_APPLYING_REGISTRY_ACTION_2, this._nAction, e.Message), e);
            }
        }

        private void GetData()
        {
            try
            {
                // Captured before the read, because the read overwrites _oValueData: on entry
                // ValueData names a post-processing function, and afterwards it holds the result.
                String sFunctionToPerform = this.ValueData;
                if (this._sSubKey != "" && this._sValueName != "")
                {
                    // Opened read-only, since get_data never writes.
                    RegistryKey key = this._rBaseKey.OpenSubKey(this._sSubKey);
                    if (key != null)
                    {
                        if (key.GetValue(this._sValueName) != null)
                        {
                            // If the subkey or value is missing this line is not reached, and
                            // ValueData still returns the function name that was passed in.
                            this._oValueData = key.GetValue(this._sValueName);
                            
                            // Do something with special function
                            switch (sFunctionToPerform)
                            {
                                // Example: with ValueData set to "GetPathFromFilename()", the text
                                // of the value just read is passed to StdLib.GetPathFromFilename
                                // and its result replaces the raw data. Any other text leaves the
                                // data exactly as read.
                                case "GetPathFromFilename()":
                                    this._oValueData = StdLib.GetPathFromFilename(this._oValueData.ToString());
                                    break;
                                default:
                                    break;
                            }                            
                        }
                        key.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new ApplicationException(string.Format(Errors.ERROR_APPLYING_REGISTRY_ACTION_2, this._nAction, e.Message), e);
            }
        }

        private void SetData()
        {
            try
            {
                if (this._sSubKey != "" && this._sValueName != "")
                {
                    RegistryKey key = this._rBaseKey.OpenSubKey(this._sSubKey, true);
                    if (key != null)
                    {
                        // set_data only overwrites a value that already exists. An absent value is
                        // not created; that is left to create_value.
                        if (key.GetValue(this._sValueName) != null)
                        {
                            // Data assigned through ValueData is a string, so SetValue stores it
                            // as a string value whatever kind the existing value had.
                            key.SetValue(this._sValueName, this._oValueData);
                        }
                        key.Close();
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new ApplicationException(string.Format(Errors.ERROR_APPLYING_REGISTRY_ACTION_2, this._nAction, e.Message), e);
            }
        }

        private bool IsValidRegistryClass(RegistryKey inKey)
        {
            bool result = false;
            // Plain == compares references here, so only the static root objects themselves pass,
            // not a separately opened handle to the same hive.
            if( inKey == Registry.ClassesRoot )
            {
                result = true;
            }
            if( inKey == Registry.CurrentConfig )
            {
                result = true;
            }
            if( inKey == Registry.CurrentUser )
            {
                result = true;
            }
            if( inKey == Registry.DynData )
            {
                result = true;
            }
            if( inKey == Registry.LocalMachine )
            {
                result = true;
            }
            if( inKey == Registry.PerformanceData )
            {
                result = true;
            }
            if( inKey == Registry.Users )
            {
                result = true;
            }

            return result;
        }

        [XmlAttribute(DataType = "string")]
        public string BaseKey
        {
            get
            {
                // Returns the root's name, e.g. "HKEY_CURRENT_USER", which is the same text the
                // setter accepts, so the attribute round-trips through XML serialization.
                return this._rBaseKey.ToString();
            }
            set
            {
                // Matching is exact and case-sensitive. Any unlisted text, including null, an
                // empty string or "HKLM", selects HKEY_CURRENT_USER instead of failing.
                switch (value)
                {
                    case "HKEY_DYN_DATA":
                        this._rBaseKey = Registry.DynData;
                        break;
                    case "HKEY_CLASSES_ROOT":
                        this._rBaseKey = Registry.ClassesRoot;
                        break;
                    case "HKEY_LOCAL_MACHINE":
                        this._rBaseKey = Registry.LocalMachine;
                        break;
                    case "HKEY_USERS":
                        this._rBaseKey = Registry.Users;
                        break;
                    case "HKEY_PERFORMANCE_DATA":
                        this._rBaseKey = Registry.PerformanceData;
                        break;
                    case "HKEY_CURRENT_CONFIG":
                        this._rBaseKey = Registry.CurrentConfig;
                        break;
                    case "HKEY_CURRENT_USER":
                    default:
                        this._rBaseKey = Registry.CurrentUser;
                        break;
                }
            }
        }

        /// <summary>
        /// The Name of the Registry Action
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string Name
        {
            get
            {
                return this._sName;
            }
            set
            {
                this._sName = value;
            }
        }

        /// <summary>
        /// Defines the SubKey used for the following actions:
        ///     create_key
        ///     delete_key
        ///     set_data
        ///     get_data
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string SubKey
        {
            get
            {
                return this._sSubKey;
            }
            set
            {
                this._sSubKey = value;
            }
        }

        /// <summary>
        /// Defines the ValueName used for the following actions:
        ///     create_value
        ///     delete_value
        ///     set_data
        ///     get_data
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string ValueName
        {
            get
            {
                return this._sValueName;
            }
            set
            {
                this._sValueName = value;
            }
        }

        /// <summary>
        /// Defines the ValueData used for the following actions:
        ///     create_value
        ///     set_data
        ///     get_data
        /// </summary>
        [XmlAttribute(DataType = "string")]
        public string ValueData
        {
            get
            {
                // Data read by get_data may be any registry type and is reported through ToString;
                // null stays null.
                return this._oValueData == null ? null : this._oValueData.ToString();
            }
            set
            {
                // Stores the text as given, so anything later written by create_value or set_data
                // from this property is a string.
                this._oValueData = value;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string AppliesToConfigurations
        {
            get
            {
                // Null is normalized to an empty string in both accessors, so callers never see
                // null.
                if( this.sAppliesToConfigurations == null )
                {
                    this.sAppliesToConfigurations = "";
                }
                return this.sAppliesToConfigurations;
            }
            set
            {
                if( value == null )
                {
                    this.sAppliesToConfigurations = "";
                    return;
                }

                this.sAppliesToConfigurations = value;
            }
        }

        [XmlAttribute(DataType = "string")]
        public string Action
        {
            get
            {
                // Enum ToString yields the member name, e.g. "create_value", which is exactly the
                // text the setter matches, so XML round-trips stay stable.
                return this._nAction.ToString();
            }
            set
            {
                // Case-sensitive. Unknown text, including null, silently becomes do_nothing, so a
                // misspelled action runs without error and changes nothing.
                switch( value )
                {
                	case "create_key":
                        this._nAction = REGISTRY_ACTION.create_key;
                        break;
                	case "create_value":
                        this._nAction = REGISTRY_ACTION.create_value;
                        break;
                	case "delete_key":
                        this._nAction = REGISTRY_ACTION.delete_key;
                        break;
                	case "delete_value":
                        this._nAction = REGISTRY_ACTION.delete_value;
                        break;
                	case "get_data":
                        this._nAction = REGISTRY_ACTION.get_data;
                        break;
                	case "set_data":
                        this._nAction = REGISTRY_ACTION.set_data;
                        break;
                    case "do_nothing":
                    default:
                        this._nAction = REGISTRY_ACTION.do_nothing;
                        break;
                }
            }
        }
    }
    
}
