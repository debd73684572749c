using System;
using System.Security.Principal;
using System.Net;

namespace Sage.Install.SparrowSDK.Libraries
{
	public class SecurityLib
	{
		/// <summary>
		/// Logs us on to a domain
		/// </summary>
		/// <param name="sUsername"></param>
		/// <param name="sPassword"></param>
		/// <param name="sDomain"></param>
		public static void LoginUserToDomain(string sUsername, string sPassword, string sDomain)
		{
			try
			{
				Uri uri = new Uri(@"\\fileserver.example\intranet");
				WebRequest wr1 = WebRequest.Create(uri);

				//Instantiate NetworkCredential.
				NetworkCredential nc = new NetworkCredential(sUsername, sPassword, sDomain);

				//Assign the credential to the Credentials property on the 
				//WebRequest object.
				wr1.Credentials = nc;
				// The credentials are only tried when the request is sent, so a logon failure
				// surfaces here.
				wr1.GetResponse();
			}
			catch (Exception ex)
			{
				System.Windows.Forms.MessageBox.Show("Exception occurred. " + ex.Message);
				// The message box is shown first; the exception then continues with its original
				// stack trace.
				throw;
			}
		}
	}
}
