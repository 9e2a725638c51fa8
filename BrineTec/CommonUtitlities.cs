/*
 * Static helpers that create new GUIDs as Guid values, hyphenated strings, or 25-character
 * uppercase hex strings.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Security.Cryptography;


public class CommonUtitlities
{
	public CommonUtitlities()
	{
	}
    #region Guid methods
    public static string GenerateGuidAsString()
    {
        return Guid.NewGuid().ToString();
    }

    public static Guid GenerateGuid()
    {
        return Guid.NewGuid();
    }

    public static string GenerateGUID25()
    {
        string strGuid25 = "";
        strGuid25 = Guid.NewGuid().ToString().Replace("-","").ToUpper();
        // Stripping hyphens leaves 32 hex digits, so this keeps the first 25 and drops 7.
        return strGuid25.Substring(0,25);
    }
    #endregion

}
