/*
 * Stores a tab's ID, portal, name and two flags as strings, and concatenates them into the string
 * exposed by GetHashInputString. The IsSystemDefault and Enabled setters store only "YES" or "NO",
 * starting at "NO" and "YES".
 */
using System;

namespace BRIRERA.Crypto
{
	public class TabDefinitionAttributes
	{
		private string _TabID = "";
		private string _PortalID = "";
		private string _TabName = "";
		private string _IsSystemDefault = "NO";
		private string _Enabled = "YES";

		public string TabID
		{
			get{return _TabID;}
			set{_TabID = value;}
		}

		public string PortalID
		{
			get{return _PortalID;}
			set{_PortalID = value;}
		}

		public string TabName
		{
			get{return _TabName;}
			set{_TabName = value;}
		}

		public string IsSystemDefault
		{
			get{return _IsSystemDefault;}
			set
			{
				// Matching runs on the lowered value, so "Yes" gives "YES", while "no" or "false"
				// gives "NO"; a null value throws NullReferenceException.
				switch (value.ToLower())
				{
					case "t" : case "yes" : case "true" :
						_IsSystemDefault = "YES";
						break;
					default:
						_IsSystemDefault = "NO";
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
		/// Tab ID comes first, then the literal, then portal, name and both flags, with no
		/// separator.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_TabID);
			sb.Append("TABDEFINITION_HASH_KEY_PLACEHOLDER");
			sb.Append(_PortalID);
			sb.Append(_TabName);
			sb.Append(_IsSystemDefault);
			sb.Append(_Enabled);
			return sb.ToString();
		}


	}
}
