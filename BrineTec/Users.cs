using System;
using System.Web.Security;

/// <summary>
/// Figures about the site's members.
/// </summary>
public class Users
{
    /// <summary>
    /// Returns the number of members on file.
    /// </summary>
    public static int Count()
    {
        int totalRecords;
        Membership.GetAllUsers(0, 1, out totalRecords);
        return totalRecords;
    }
}
