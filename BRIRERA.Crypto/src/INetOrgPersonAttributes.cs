/*
 * Holds a user's ID, sn and givenName, and concatenates them around a fixed literal into the
 * string read through GetHashInputString.
 */
namespace BRIRERA.Crypto
{
	public class INetOrgPersonAttributes
	{
		/// <summary>
		/// These fields start as null; StringBuilder.Append adds nothing for a null string, so
		/// unset fields are left out of the output.
		/// </summary>
		private string _UserID;
		private string _sn;
		private string _givenName;

		public string UserID
		{
			get{return _UserID;}
			set{_UserID = value;}
		}

		public string sn
		{
			get{return _sn;}
			set{_sn = value;}
		}

		public string givenName
		{
			get{return _givenName;}
			set{_givenName = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_UserID);
			sb.Append("INETORGPERSON_HASH_KEY_PLACEHOLDER");
			sb.Append(_sn);
			sb.Append(_givenName);
			return sb.ToString();
		}
	}
}
