/*
 * Holds a module template's ID, portal ID and friendly name as strings, and joins them into the
 * string read through GetHashInputString, with a fixed literal before the friendly name.
 */
namespace BRIRERA.Crypto
{
	public class ModuleTemplateAttributes
	{
		private string _ModuleTemplateID = "";
		private string _PortalID = "";
		private string _FriendlyName = "";
		
		public string ModuleTemplateID
		{
			get{return _ModuleTemplateID;}
			set{_ModuleTemplateID = value;}
		}

		public string PortalID
		{
			get{return _PortalID;}
			set{_PortalID = value;}
		}

		public string FriendlyName
		{
			get{return _FriendlyName;}
			set{_FriendlyName = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// Fields start empty, so an unset instance yields only the literal.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_ModuleTemplateID);
			sb.Append(_PortalID);
			sb.Append("MODULETEMPLATE_HASH_KEY_PLACEHOLDER");
			sb.Append(_FriendlyName);
			return sb.ToString();
		}



	}
}
