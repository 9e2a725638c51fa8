/*
 * Pairs a tab ID with a security role ID, and joins them after a fixed literal into the string
 * returned by GetHashInputString.
 */
namespace BRIRERA.Crypto
{
	public class TabAccessRoleAttributes
	{
		private string _TabID = "";
		private string _SecurityRoleID = "";

		public string TabID
		{
			get{return _TabID;}
			set{_TabID = value;}
		}

		public string SecurityRoleID
		{
			get{return _SecurityRoleID;}
			set{_SecurityRoleID = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// With both IDs empty, the result is the literal alone.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append("TABACCESSROLE_HASH_KEY_PLACEHOLDER");
			sb.Append(_TabID);
			sb.Append(_SecurityRoleID);
			return sb.ToString();
		}


	}
}
