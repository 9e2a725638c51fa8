using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

/// <summary>
/// Summary description for constant
/// </summary>
public class CommonUtilities
 {
     public CommonUtilities()
     {
     }

    /// <summary>
	/// Method for Generating New GUID
	/// </summary>
	/// <returns></returns>
	public static string GenerateGuidAsString()
	{
		return System.Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Method for Generating New GUID
	/// </summary>
	/// <returns></returns>
	public static Guid GenerateGuid()
	{
		return System.Guid.NewGuid();
	}

    /// <summary>
    /// Method for Generate GUID i.e. 25 character unique ID
    /// </summary>
    /// <returns>GUID</returns>
    public static string GenerateGUID25()
    {
		  string StrGUID = "";
		  
		  //generate New Guid
          StrGUID = System.Guid.NewGuid().ToString().Replace("-", String.Empty).ToUpper();
		  
		  //Take the first 25 character
          return StrGUID.Substring(0,25);
    }

    /// <summary>
    /// Method for Generate Custom GUID i.e. 5 character unique ID
    /// </summary>
    /// <returns>GUID</returns>
    public static string GenerateGUID5()
    {
		  string StrGUID = "";
		  
		  //generate new guid
          StrGUID = System.Guid.NewGuid().ToString().Replace("-", "#").ToUpper();
		  
		  //take the first 5 character
          return StrGUID.Substring(0,5);
    }
	
	
	
}
public class Album
{
   private int _id;
   private int _count;
   private string _caption;
   private bool _ispublic;
	
   public int AlbumID
   {
	  get { return _id; }
   }

   public int Count
   {
	  get { return _count; }
   }

   public string Caption
   {
	  get { return _caption; }
   }

   public bool IsPublic
   {
	  get { return _ispublic; }
   }

   public Album(int id, int count, string caption,bool ispublic)
   {
	  _id = id;
	  _count = count;
	  _caption = caption;
	  _ispublic = ispublic;
   }
}
