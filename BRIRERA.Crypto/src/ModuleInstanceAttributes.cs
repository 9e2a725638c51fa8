/*
 * Holds a module instance's ID, tab, template, title and pane as strings, and builds from them the
 * string returned by GetHashInputString.
 */
namespace BRIRERA.Crypto
{
	public class ModuleInstanceAttributes
	{

		private string _ModuleInstanceID = "";
		private string _TabID = "";
		private string _ModuleTemplateID = "";
		private string _ModuleTitle = "";
		private string _PaneName = "";
		
		public string ModuleInstanceID
		{
			get{return _ModuleInstanceID;}
			set{_ModuleInstanceID = value;}
		}

		public string ModuleTitle
		{
			get{return _ModuleTitle;}
			set{_ModuleTitle = value;}
		}

		public string TabID
		{
			get{return _TabID;}
			set{_TabID = value;}
		}

		public string ModuleTemplateID
		{
			get{return _ModuleTemplateID;}
			set{_ModuleTemplateID = value;}
		}

		public string PaneName
		{
			get{return _PaneName;}
			set{_PaneName = value;}
		}

		public string GetHashInputString
		{
			get {return _GetHashInputString();}
		}

		/// <summary>
		/// Append order differs from field order: tab ID and title come first, then the fixed
		/// literal, template ID, instance ID and pane name, with no separators; keep this order or
		/// every result changes.
		/// </summary>
		private string _GetHashInputString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_TabID);
			sb.Append(_ModuleTitle);
			sb.Append("MODULEINSTANCE_HASH_KEY_PLACEHOLDER");
			sb.Append(_ModuleTemplateID);
			sb.Append(_ModuleInstanceID);
			sb.Append(_PaneName);
			return sb.ToString();
		}

	}
}
