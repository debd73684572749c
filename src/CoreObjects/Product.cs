/*
 * Holds one product's description as an XML-serializable record. String and boolean attributes
 * identify the product and the manifest version expected on the machine. Public lists hold its
 * external actions, processes, registry actions, services, IIS application pools, scripts and
 * files, each serialized under its own wrapper element. The four-argument constructor sets the
 * identifying values and clears Version and Found, while the parameterless one leaves every field
 * at its default for the serializer. KeyFile and AppliesToConfigurations return an empty string
 * rather than null.
 */
#region Using directives

using System;
using System.Collections;
using System.IO;
using Sage.Install.SparrowSDK;
using Sage.Install.SparrowSDK.Resources;
using Sage.Install.SparrowSDK.Libraries;
using Sage.Install.SparrowSDK.CoreObjects;
using System.Xml.Serialization;
using Microsoft.Win32;

#endregion

namespace Sage.Install.SparrowSDK.CoreObjects {
	/// ----------------------------------------------------------------------------
	/// <summary>
	/// A class to represent an entire product
	/// </summary>
	/// <remarks>
	/// This class represents a Product - and all things that exist within a product
	/// elements/files/registry keys/etc.
	/// </remarks>
	/// ----------------------------------------------------------------------------
	[Serializable]
	public class Product{
		#region Declarations
		private bool _bFound;
		private bool _bDetachedKeyFile;
		private string _sName;
		private string _sVersion;
		private string _sKeyFile;
		private string _sKey;
		private string _sProductManifestVersion;
		private string _sAppliesToConfigurations;

		/// <summary>
		/// ArrayList is untyped, so the type in each XmlArrayItem is what tells the serializer
		/// which class an item element maps to; items of any other type are not covered by that
		/// mapping.
		/// </summary>
		[XmlArray( "ExternalActions" )]
		[XmlArrayItem( "ExternalAction", typeof( ExternalAction ) )]
		public ArrayList ExternalActions = new ArrayList();
		[XmlArray( "Processes" )]
		[XmlArrayItem( "Process", typeof( Process ) )]
		public ArrayList Processes = new ArrayList();
		[XmlArray( "RegistryActions" )]
		[XmlArrayItem( "RegistryAction", typeof( RegistryAction ) )]
		public ArrayList RegistryActions = new ArrayList();
		[XmlArray( "Services" )]
		[XmlArrayItem( "Service", typeof( Service ) )]
		public ArrayList Services = new ArrayList();
		[XmlArray( "IISApplicationPools" )]
		[XmlArrayItem( "IISApplicationPool", typeof( IISApplicationPool ) )]
		public ArrayList IISApplicationPools = new ArrayList();
		[XmlArray( "Scripts" )]
		[XmlArrayItem( "Script", typeof( Script ) )]
		public ArrayList Scripts = new ArrayList();
		/// <summary>
		/// Entries are written and read as PatchFile objects under the element name File, not as
		/// plain file records.
		/// </summary>
		[XmlArray( "Files" )]
		[XmlArrayItem( "File", typeof( PatchFile ) )]
		public ArrayList Files = new ArrayList();
		#endregion

		#region Constructors
		
		/// <summary>
		///  Default constructor for a Product object
		/// </summary>
		public Product() {
		}

		/// <summary>
		/// A constructor for the Product object
		/// </summary>
		/// <param name="Name">The name of the Product</param>
		/// <param name="ProductManifestVersion">The version of product manifest that we're expecting installed on this machine</param>
		/// <param name="KeyFile">The product manifest to be "validated"</param>
		public Product( string Name, string ProductManifestVersion, string KeyFile ) {
			this.Name = Name;
			this.ProductManifestVersion = ProductManifestVersion;
			this.KeyFile = KeyFile;
			// Version starts empty and Found false, so a newly built product reads as not yet
			// located until a caller sets these.
			this.Version = "";
			this.Found = false;
		}
		#endregion

		#region Properties

		#region Basic
		[XmlAttribute( DataType = "string" )]
		public string Name {
			get {
				return _sName;
			}
			set {
				this._sName = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string ProductManifestVersion {
			get {
				return _sProductManifestVersion;
			}
			set {
				this._sProductManifestVersion = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string KeyFile {
			get {
				// A null field is replaced with an empty string on read and stored back, so after
				// the first read the field itself holds an empty string.
				if( null == _sKeyFile ) {
					this._sKeyFile = "";
				}
				return	this._sKeyFile;
			}
			set {
				this._sKeyFile = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string Key {
			get {
				return this._sKey;
			}
			set {
				this._sKey = value;
			}
		}
		[XmlAttribute( DataType = "boolean" )]
		public bool DetachedKeyFile {
			get {
				return this._bDetachedKeyFile;
			}
			set {
				this._bDetachedKeyFile = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string Version {
			get {
				return	this._sVersion ;
			}
			set {
				this._sVersion = value;
			}
		}
		[XmlAttribute( DataType = "boolean" )]
		public bool Found {
			get {
				return	this._bFound;
			}
			set {
				this._bFound = value;
			}
		}
		[XmlAttribute( DataType = "string" )]
		public string AppliesToConfigurations {
			get {
				if( null == _sAppliesToConfigurations ) {
					this._sAppliesToConfigurations = "";
				}
				return	this._sAppliesToConfigurations;
			}
			set {
				// Null is turned into an empty string on write as well as on read, so this
				// property never returns null.
				if( null == value) {
					this._sAppliesToConfigurations = "";
				} else {
					this._sAppliesToConfigurations = value;
				}
			}
		}
		#endregion
		#endregion
	}
}
