/*
 * Holds the patch that a Spyglass run checks, along with a list of earlier update folders.
 * Assigning PatchPath loads PatchManifest.xml from that folder into the public patch field, which
 * the tests then read. A folder is accepted, as the patch path or as a previous update path, only
 * if it exists and contains that manifest; any other folder is silently ignored.
 */
using System.Collections;
using System.IO;
using Sage.Install.SparrowSDK.CoreObjects;

namespace Sage.Install.SparrowSDK.ToolKits.Spyglass
{	
	public class SpyglassTestContext
	{
		public Patch patch;

		#region Public Constructors
		public SpyglassTestContext()
		{
			Initialize("");
		}

		public SpyglassTestContext(string sPatchPath)
		{
			Initialize(sPatchPath);
		}
		#endregion
		#region Public Methods
		private void Initialize(string sPatchPath)
		{
			this.PatchPath = sPatchPath;
			this._alPreviousUpdatePaths = new ArrayList();
		}

		public void AddPreviousUpdatePath(string sUpdatePath)
		{
			if ((Directory.Exists(sUpdatePath)) &&
				(File.Exists(Path.Combine(sUpdatePath, "PatchManifest.xml"))))
			{
				this._alPreviousUpdatePaths.Add(sUpdatePath);
			}
		}
		#endregion
		#region Public Accessors
		public string PatchPath
		{
			get { return _sPatchPath; }
			set
			{
				// A folder that fails either check leaves both the stored path and the loaded
				// patch as they were, so any earlier valid values survive.
				if ((Directory.Exists(value)) &&
					(File.Exists(Path.Combine(value, "PatchManifest.xml"))))
				{
					_sPatchPath = value;
					this.patch = Patch.LoadXML(Path.Combine(_sPatchPath, "PatchManifest.xml"));
				}
			}
		}
		#endregion
		#region Private Member Variables
		private string _sPatchPath;
		public ArrayList _alPreviousUpdatePaths;
		#endregion
	}
}
