/*
 * Holds one navigation tab's settings as plain properties and orders tabs by TabOrder through
 * IComparable, so an array or ArrayList of tabs can be sorted with its Sort method.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Data.SqlClient;
using Humanity.Utilities;
using BRIRERA.ExceptionManagement;

namespace PriveRia
{
	/// <summary>
	/// A navigation tab, sortable by tab order.
	/// </summary>
	public class TabItem: IComparable
	{
		int _tabOrder;
		string _name;
		string _id;
		string _branchID;
		bool _IsSystemDefault;
		string _ParentTabID;
		bool _enabled;
		bool _DisplayOnTabBar;
		string _BreadCrumbText;
		string _AttributeHash;


		public int TabOrder
		{
			get { return _tabOrder; }
			set { _tabOrder = value; }
		}
			
		public string TabName
		{
			get { return _name; }
			set { _name = value; }
		}

		public string BranchID
		{
			get { return _branchID; }
			set { _branchID = value; }
		}
		
		public string TabId
		{
			get { return _id; }
			set { _id = value; }
		}

		public bool IsSystemDefault
		{
			get { return _IsSystemDefault; }
			set { _IsSystemDefault = value; }
		}


		public bool IsChild
		{
			// Throws NullReferenceException when ParentTabID was never set; a whitespace-only
			// parent ID counts as no parent.
			get { return _ParentTabID.Trim().Length > 0; }
		}

		public string ParentTabID
		{
			get { return _ParentTabID; }
			set { _ParentTabID = value; }
		}

		public string BreadCrumbText
		{
			get { return _BreadCrumbText; }
			set { _BreadCrumbText = value; }
		}

		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool DisplayOnTabBar
		{
			get { return _DisplayOnTabBar; }
			set { _DisplayOnTabBar = value; }
		}

		public string AttributeHash
		{
			get { return _AttributeHash; }
			set { _AttributeHash = value; }
		}

		public int CompareTo(object value) 
		{            
			// Null sorts before every tab, and an argument that is not a TabItem throws
			// InvalidCastException. For example, TabOrder 2 against 5 returns -1, so the first tab
			// sorts earlier. Equal orders return 0, and Sort keeps no fixed order between such
			// tabs.
			if (value == null) { return 1; }
			
			int otherTab = ((TabItem)value).TabOrder;
			if (TabOrder == otherTab) { return 0; }	    //Equal                
			if (TabOrder < otherTab)  { return -1; }    //this instance comes before object
			if (TabOrder > otherTab)  { return 1; }     //this instance comes after object
			
			return 0;
		}

	}
}
