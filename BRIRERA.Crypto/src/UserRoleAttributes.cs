/*
 * Links a user ID to a security role ID and concatenates them around a fixed literal, role ID
 * first, in the string returned by GetHashInputString.
 */
namespace BRIRERA.Crypto
{
	public class UserRoleAttributes
	{
		private string _UserID = "";
		private string _SecurityRoleID = "";

		public string UserID
		{
			get{return _UserID;}
			set{_UserID = value;}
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

		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_SecurityRoleID);
			sb.Append("USERROLE_HASH_KEY_PLACEHOLDER");
			sb.Append(_UserID);
			return sb.ToString();
		}


	}
}
