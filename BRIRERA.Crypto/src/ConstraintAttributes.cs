/*
 * Holds a constraint's ID, display name and min and max values as strings, and concatenates them
 * into the string returned by GetHashInputString, with a fixed literal after the display name.
 */
namespace BRIRERA.Crypto
{
	public class ConstraintAttributes
	{
		private string _ConstraintID = "";
		private string _displayName = "";
		private string _MinValue = "";
		private string _MaxValue = "";

		public string ConstraintID
		{
			get{return _ConstraintID;}
			set{_ConstraintID = value;}
		}

		public string displayName
		{
			get{return _displayName;}
			set{_displayName = value;}
		}

		public string MinValue
		{
			get{return _MinValue;}
			set{_MinValue = value;}
		}

		public string Maxvalue
		{
			get{return _MaxValue;}
			set{_MaxValue = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// Unset fields stay empty strings, so a new instance yields just the literal.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_ConstraintID);
			sb.Append(_displayName);
			sb.Append("CONSTRAINT_HASH_KEY_PLACEHOLDER");
			sb.Append(_MinValue);
			sb.Append(_MaxValue);
			return sb.ToString();
		}


	}
}
