namespace Sage.Install.SparrowSDK.CoreObjects
{
	/// <summary>
	/// Represents registry action datatypes (xs:string) used to signify the type of action to take when performing operations on <see cref="Registry"/>.
	/// </summary>
	public enum REGISTRY_ACTION
	{
		/// <summary>
		/// (create_key) Create a registry key.
		/// </summary>
		create_key = 1,
		/// <summary>
		/// (delete_key) Delete the registry key path.
		/// </summary>
		delete_key = 2,
		/// <summary>
		/// (create_value) Create a registry value (values are a part of keys)..
		/// </summary>
		create_value = 3,
		/// <summary>
		/// (delete_value) Delete a registry value (values are a part of keys).
		/// </summary>
		delete_value = 4,
		/// <summary>
		/// (set_data) Set the data in a registry key or value, dependant on usage in defining a <see cref="Registry"/>.
		/// </summary>
		set_data = 5,
		/// <summary>
		/// (get_data) Get the data from a registry key or value, dependant on usage in defining a <see cref="Registry"/>.
		/// </summary>
		get_data = 6,
        /// <summary>
        /// (do_nothing) Take no registry action.
        /// </summary>
        do_nothing = 7

	}
}
