/*
 * Stores one app container's attributes as strings and joins them into one string exposed by
 * GetHashInputString, rebuilt on every read from the current fields. The three flag setters reduce
 * any input to "YES" or "NO"; the other values are kept as given.
 */
using System;

namespace BRIRERA.Crypto
{
	public class AppContainerAttributes
	{

		private string _ModuleInstanceID = "";
		private string _IPDRServiceGUID = "";
		private string _ServiceLaunchURL = "";
		private string _OpenNewWindow = "NO";
		private string _RequiresSOAPToken = "NO";
		private string _Enabled = "YES";

		public string ModuleInstanceID
		{
			get{return _ModuleInstanceID;}
			set{_ModuleInstanceID = value;}
		}
		
		public string IPDRServiceGUID
		{
			get{return _IPDRServiceGUID;}
			set{_IPDRServiceGUID = value;}
		}
		
		public string ServiceLaunchURL
		{
			get{return _ServiceLaunchURL;}
			set{_ServiceLaunchURL = value;}
		}

		public string OpenNewWindow
		{
			get{return _OpenNewWindow;}
			set
			{
				// Input is lowered first, so "True" or "T" gives "YES" while "Y" or "1" gives
				// "NO"; a null value throws NullReferenceException from ToLower. The next two
				// setters follow the same rule.
				switch (value.ToLower())
				{
					case "t" : case "yes" : case "true" :
						_OpenNewWindow = "YES";
						break;
					default:
						_OpenNewWindow = "NO";
						break;
				}
			}
		}

		public string RequiresSOAPToken
		{
			get{return _RequiresSOAPToken;}
			set
			{
				switch (value.ToLower())
				{
					case "t" : case "yes" : case "true" :
						_RequiresSOAPToken = "YES";
						break;
					default:
						_RequiresSOAPToken = "NO";
						break;
				}
			}
		}
		
		public string Enabled
		{
			get{return _Enabled;}
			set
			{
				switch (value.ToLower())
				{
					case "t" : case "yes" : case "true" :
						_Enabled = "YES";
						break;
					default:
						_Enabled = "NO";
						break;
				}
			}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// Fields are appended with no separator, and the fixed literal sits after the service
		/// GUID; changing the append order changes every result.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_RequiresSOAPToken);
			sb.Append(_ModuleInstanceID);
			sb.Append(_IPDRServiceGUID);
			sb.Append("APPCONTAINER_HASH_KEY_PLACEHOLDER");
			sb.Append(_ServiceLaunchURL);
			sb.Append(_OpenNewWindow);
			sb.Append(_Enabled);
			return sb.ToString();
		}

	}
}
