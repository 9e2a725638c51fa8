/*
 * Reports connectivity by requesting a fixed external web page with a ten-second timeout,
 * returning true when GetResponse succeeds and false on any exception.
 */
using System.Net;
using Humanity.Utilities;

namespace PriveRia
{
	/// <summary>
	/// Checks whether an internet connection is available.
	/// </summary>
	public class InternetUtility
	{
		public bool IsInternetConnected()
		{
			try
			{
                WebRequest objReq = WebRequest.Create("http://www.intel.com");
                objReq.Timeout = 10000;
				WebResponse objResp = objReq.GetResponse();
				objResp.Close();
				return true;
			}
			catch
			{
				return false;
			}				
		}
	}
}
