/*
 * Stores a service contract's IDs, user and two flags as strings, and concatenates them into the
 * string exposed by GetHashInputString. The AllowContractChanges and Enabled setters store only
 * "YES" or "NO"; until set, these flags hold "NO" and "YES".
 */
using System;

namespace BRIRERA.Crypto
{
	public class IPDRServiceContractAttributes
	{
		private string _IPDRServiceContractID = "";
		private string _IPDRServiceGUID = "";
		private string _IPDRServiceContractTypeID = "";
		private string _UserID = "";
		private string _AllowContractChanges = "NO";
		private string _Enabled = "YES";

		public string IPDRServiceContractID
		{
			get{return _IPDRServiceContractID;}
			set{_IPDRServiceContractID = value;}
		}

		public string IPDRServiceGUID
		{
			get{return _IPDRServiceGUID;}
			set{_IPDRServiceGUID = value;}
		}

		public string IPDRServiceContractTypeID
		{
			get{return _IPDRServiceContractTypeID;}
			set{_IPDRServiceContractTypeID = value;}
		}

		public string UserID
		{
			get{return _UserID;}
			set{_UserID = value;}
		}
	
		public string AllowContractChanges
		{
			get{return _AllowContractChanges;}
			set
			{
				// The value is lowered before matching, so "TRUE" maps to "YES", and anything
				// other than "t", "yes" or "true", such as "y", maps to "NO"; null throws
				// NullReferenceException.
				switch (value.ToLower())
				{
					case "t" : case "yes" : case "true" :
						_AllowContractChanges = "YES";
						break;
					default:
						_AllowContractChanges = "NO";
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
		/// The literal sits after the contract type ID, and the two normalised flags close the
		/// string.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_IPDRServiceContractID);
			sb.Append(_IPDRServiceGUID);
			sb.Append(_IPDRServiceContractTypeID);
			sb.Append("IPDRSERVICECONTRACT_HASH_KEY_PLACEHOLDER");
			sb.Append(_UserID);
			sb.Append(_AllowContractChanges);
			sb.Append(_Enabled);
			return sb.ToString();
		}
	}
}
