/*
 * Holds a security role's ID, name, type, portal and owner as strings, and builds from them the
 * string exposed by GetHashInputString.
 */
namespace BRIRERA.Crypto
{
	public class SecurityRoleAttributes
	{
		private string _SecurityRoleID = "";
		private string _RoleName = "";
		private string _RoleTypeID = "";
		private string _PortalID = "";
		private string _OwnerID = "";
		
		public string SecurityRoleID
		{
			get{return _SecurityRoleID;}
			set{_SecurityRoleID = value;}
		}
		
		public string RoleName
		{
			get{return _RoleName;}
			set{_RoleName = value;}
		}
		
		public string RoleTypeID
		{
			get{return _RoleTypeID;}
			set{_RoleTypeID = value;}
		}
		
		public string PortalID
		{
			get{return _PortalID;}
			set{_PortalID = value;}
		}
		
		public string OwnerID
		{
			get{return _OwnerID;}
			set{_OwnerID = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// Portal ID and role ID lead, then the fixed literal, owner, name and type, all appended
		/// with no separator; this order, not the field order, fixes the output.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_PortalID);
			sb.Append(_SecurityRoleID);
			sb.Append("SECURITYROLE_HASH_KEY_PLACEHOLDER");
			sb.Append(_OwnerID);
			sb.Append(_RoleName);
			sb.Append(_RoleTypeID);
			return sb.ToString();
		}


	}
}
