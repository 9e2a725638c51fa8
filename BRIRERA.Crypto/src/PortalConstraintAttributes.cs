/*
 * Holds a portal ID, constraint ID and constraint value as strings, and concatenates them into the
 * string returned by GetHashInputString, rebuilt from the current fields on each read.
 */
namespace BRIRERA.Crypto
{
	public class PortalConstraintAttributes
	{
		private string _PortalID = "";
		private string _ConstraintID = "";
		private string _ConstraintValue = "";

		public string PortalID
		{
			get{return _PortalID;}
			set{_PortalID = value;}
		}

		public string ConstraintID
		{
			get{return _ConstraintID;}
			set{_ConstraintID = value;}
		}

		public string ConstraintValue
		{
			get{return _ConstraintValue;}
			set{_ConstraintValue = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// The literal follows the portal ID, and no separators are added between values.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_PortalID);
			sb.Append("PORTALCONSTRAINT_HASH_KEY_PLACEHOLDER");
			sb.Append(_ConstraintID);
			sb.Append(_ConstraintValue);
			return sb.ToString();
		}

	}
}
