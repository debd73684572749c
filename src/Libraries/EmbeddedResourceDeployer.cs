/*
 * Copies a resource embedded in an assembly to a file on disk. The two shorter DeployFile
 * overloads only work out the target path and the overwrite flag, then pass to the full overload.
 * The full overload decides whether to write, creates the target folder, opens the resource stream
 * and hands both streams to StreamToFile. Any failure leaves it as an ApplicationException that
 * names the resource.
 */
using System;
using System.Reflection;
using System.IO;

namespace Sage.Install.SparrowSDK.Libraries
{
	public sealed class EmbeddedResourceDeployer
	{
		private EmbeddedResourceDeployer()
		{
		}

		public static void DeployFile(System.Reflection.Assembly inAssembly, string sResource, string sDestinationPath)
		{
			// The resource name doubles as the output file name, and an existing file is left
			// alone.
			DeployFile(inAssembly, sResource, sDestinationPath, sResource, false);
		}

		public static void DeployFile(System.Reflection.Assembly inAssembly, string sResource, string sDestinationPath, string sOutputFilename, bool bAlwaysDeploy)
		{
			DeployFile(inAssembly, sResource, System.IO.Path.Combine(sDestinationPath, sOutputFilename), bAlwaysDeploy);
		}

		public static void DeployFile(System.Reflection.Assembly inAssembly, string sResource, string sDestinationFQFile, bool bAlwaysDeploy)
		{
			try
			{
				bool bWrite = true;

				if (!bAlwaysDeploy)
				{
					// Without forced deployment an existing file is kept; with it, FileMode.Create
					// below truncates and rewrites the file.
					bWrite = !System.IO.File.Exists(sDestinationFQFile);
				}

				if (bWrite)
				{
					if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(sDestinationFQFile)))
					{
						System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(sDestinationFQFile));
					}

					// A null assembly writes nothing and raises no error.
					if (null != inAssembly)
					{
						using (Stream sRead = inAssembly.GetManifestResourceStream(sResource))
						{
							if (null != sRead)
							{
								using (System.IO.FileStream sWrite = new System.IO.FileStream(sDestinationFQFile, FileMode.Create, FileAccess.Write))
								{
									if (null != sWrite)
									{
										StreamToFile(sRead, sWrite);
									}
									else
									{
										throw new System.ApplicationException( Sage.Install.SparrowSDK.Resources.Errors.COULD_NOT_WRITE);
									}
								}
							}
							else
							{
								throw new System.ApplicationException( Sage.Install.SparrowSDK.Resources.Errors.COULD_NOT_RETRIEVE);
							}
						}
					}
				}
			}
			catch (Exception Ex)
			{
				// This also catches the ApplicationExceptions thrown above, so callers see those
				// only as the inner exception.
				throw new System.ApplicationException(String.Format(Sage.Install.SparrowSDK.Resources.Errors.FILE_ACCESS_PROBLEM, sResource), Ex);
			}
		}

		private static void StreamToFile(System.IO.Stream sRead, System.IO.Stream sWrite)
		{
			// Copies in 255-byte chunks until Read returns 0 at the end of the stream, writing
			// only the bytes actually read in each pass.
			int iSize = 255;
			byte[] b = new byte[iSize];
			int iBytesRead = sRead.Read(b, 0, iSize);

			while (iBytesRead > 0)
			{
				sWrite.Write(b, 0, iBytesRead);
				iBytesRead = sRead.Read(b, 0, iSize);
			}

			sRead.Close();

			sWrite.Flush();
			sWrite.Close();
		}
	}
}
