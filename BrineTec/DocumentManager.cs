/*
 * Compares the stored document count from DocumentDetails.TotalNumberOfDocuments with a limit, and
 * splits physical paths into a name and an extension. The limit is the string that
 * CryptoNotesSupport.D2621C1231544D1E9BFBD9333 returns for a fixed pair of strings, parsed as an
 * integer. Each numbered pair of IsLicenseSchemeLimitReached and MaxDocumentsAllowed methods
 * passes the same second string, so a check and its maximum read the same limit. No state is kept
 * between calls: each call builds a new CryptoNotesSupport and queries the count again.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using BrineTecs;


public class DocumentManager
{
	//constructor
	public DocumentManager(){}

    /// <summary>
    /// Returns the total count of documents in the system
    /// </summary>
    /// <returns></returns>
    public static Int32 Count()
    {
        Int32 totalCount = DocumentDetails.TotalNumberOfDocuments();
        return totalCount;
    }

    public static bool IsLicenseSchemeLimitReached()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "5qxvdalC97zWmBrireRaKwRTgQ==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            // The limit counts as reached once the count equals or exceeds the parsed value: with
            // a limit of 50, 50 documents gives true and 49 gives false. A returned string that is
            // not an integer makes int.Parse throw, and that exception reaches the caller.
            if (Count() >= int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b)))
                return true;
            else
                return false;
        }
        return false;
    }

    /// <summary>
    /// True when no more documents may be added. A licence check that cannot be decoded counts
    /// as the limit reached.
    /// </summary>
    public static bool GetQuotaExceeded()
    {
        // Only NotSupportedException is turned into true; any other exception, such as a
        // FormatException from parsing the limit, still reaches the caller.
        try
        {
            return IsLicenseSchemeLimitReached();
        }
        catch (NotSupportedException)
        {
            return true;
        }
    }

    /// <summary>
    /// Forwards to GetQuotaExceeded, so it treats exceptions the same way.
    /// </summary>
    public static bool DetermineIfDocumentLimitsExceeded()
    {
        return GetQuotaExceeded();
    }

    /// <summary>
    /// Reports the same limit that IsLicenseSchemeLimitReached compares against, because both pass
    /// the same pair of strings; changing one string without the other makes them disagree.
    /// </summary>
    public static int MaxDocumentsAllowed()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "5qxvdalC97zWmBrireRaKwRTgQ==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            return int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b));
        }
        return 1;
    }

    /// <summary>
    /// Same comparison as IsLicenseSchemeLimitReached with a different second string, so it reads a
    /// separate limit, which MaxDocumentsAllowed2 reports.
    /// </summary>
    public static bool IsLicenseSchemeLimitReached2()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "L2rSnmY1yAvtBMfRRCt2zg==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            if (Count() >= int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b)))
                return true;
            else
                return false;
        }
        return false;
    }

    public static int MaxDocumentsAllowed2()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "L2rSnmY1yAvtBMfRRCt2zg==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            return int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b));
        }
        return 1;
    }

    /// <summary>
    /// Pairs with MaxDocumentsAllowed3 through the shared second string.
    /// </summary>
    public static bool IsLicenseSchemeLimitReached3()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "7FBSAEKs0xOHeNowCbqb6A==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            if (Count() >= int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b)))
                return true;
            else
                return false;
        }
        return false;
    }

    public static int MaxDocumentsAllowed3()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "7FBSAEKs0xOHeNowCbqb6A==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            return int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b));
        }
        return 1;
    }

    /// <summary>
    /// Pairs with MaxDocumentsAllowed4 through the shared second string.
    /// </summary>
    public static bool IsLicenseSchemeLimitReached4()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "5AggloYyRhYI0HfdmcekDg==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            if (Count() >= int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b)))
                return true;
            else
                return false;
        }
        return false;
    }

    public static int MaxDocumentsAllowed4()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "5AggloYyRhYI0HfdmcekDg==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            return int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b));
        }
        return 1;
    }

    /// <summary>
    /// Pairs with MaxDocumentsAllowed5 through the shared second string.
    /// </summary>
    public static bool IsLicenseSchemeLimitReached5()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "SNXR+3ut/gICyhlEGUYXXw==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            if (Count() >= int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b)))
                return true;
            else
                return false;
        }
        return false;
    }

    public static int MaxDocumentsAllowed5()
    {
        string a = "LICENSE_KEY_PLACEHOLDER";
        string b = "SNXR+3ut/gICyhlEGUYXXw==";
        CryptoNotesSupport cs = new CryptoNotesSupport();

        if (cs != null)
        {
            return int.Parse(cs.D2621C1231544D1E9BFBD9333(a, b));
        }
        return 1;
    }

    /// <summary>
    /// Name is the last path segment, so C:\docs\report.pdf gives report.pdf. A null or empty path
    /// makes the FileInfo constructor throw before any return is reached.
    /// </summary>
    public static string ExtractFileName(string PhysicalPath)
    {
        FileInfo doctInfo = new FileInfo(PhysicalPath);
        if (doctInfo != null)
            return doctInfo.Name;
        return String.Empty;
    }

    ///used to return the file name without the extension
     
    public static string ExtractFileNameWithoutExtension(string PhysicalPath)
    {
        string docfileName = "";
        string outValue = "";
        FileInfo fInfo = new FileInfo(PhysicalPath);
        if (fInfo != null)
        {
            //this returns the full file name with the ext => easy maintenance
            docfileName = fInfo.Name;

            //remove the extension => easy maintenance
            int dotIndex = docfileName.LastIndexOf(".");
            // Cutting at the last dot keeps earlier dots, so archive.tar.gz gives archive.tar; a
            // name with no dot is returned whole.
            outValue = dotIndex >= 0 ? docfileName.Substring(0, dotIndex) : docfileName;
            return outValue;
        }
        else
        { return String.Empty; }
    }

    public static string GetFileExtension(string FileNameWithExtension)
    {
        try
        {
            // Takes everything after the last dot of the whole string: report.pdf gives pdf, and a
            // trailing dot gives an empty string. With no dot, LastIndexOf returns -1 and
            // Substring(0, -1) throws, so the catch returns an empty string; a null input also
            // ends there. A dot in a folder name counts too, so C:\my.dir\file gives dir\file.
            string fNameWithoutExt = FileNameWithExtension.Substring(0, FileNameWithExtension.LastIndexOf("."));
            int i = fNameWithoutExt.Length + 1;
            string ext = FileNameWithExtension.Substring(i);

            return ext;
        }
        catch
        {
            return string.Empty;
        }
    }
}
