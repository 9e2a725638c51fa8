/*
 * Holds a service's GUID, type GUID, category GUID and launch URL as strings, and joins them into
 * the string returned by GetHashInputString, recomputed on each read.
 */
namespace BRIRERA.Crypto
{
	public class IPDRServiceAttributes
	{
		private string _IPDRServiceGUID = "";
		private string _IPDRServiceTypeGUID = "";
		private string _IPDRCategoryGUID = "";
		private string _ServiceLaunchURL = "";

		public string IPDRServiceGUID
		{
			get{return _IPDRServiceGUID;}
			set{_IPDRServiceGUID = value;}
		}

		public string IPDRServiceTypeGUID
		{
			get{return _IPDRServiceTypeGUID;}
			set{_IPDRServiceTypeGUID = value;}
		}

		public string IPDRCategoryGUID
		{
			get{return _IPDRCategoryGUID;}
			set{_IPDRCategoryGUID = value;}
		}

		public string ServiceLaunchURL
		{
			get{return _ServiceLaunchURL;}
			set{_ServiceLaunchURL = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// The fixed literal follows the service GUID, and the rest are appended with no separator;
		/// for example, GUIDs "a", "b", "c" and URL "u" give "a", then the literal, then "bcu".
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_IPDRServiceGUID);
			sb.Append("IPDRSERVICE_HASH_KEY_PLACEHOLDER");
			sb.Append(_IPDRServiceTypeGUID);
			sb.Append(_IPDRCategoryGUID);
			sb.Append(_ServiceLaunchURL);
			return sb.ToString();
		}


	}
}
