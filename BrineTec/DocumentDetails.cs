/*
 * Loads, saves, lists and counts rows of the Documents table in the ApplicationData database,
 * carrying each row as a DocumentDetails object whose properties mirror its columns. Single rows
 * are read through the GetDocument or GetDocumentDetails stored procedures, the first also
 * bringing the Content bytes, and Add, Update and Delete write through stored procedures fed from
 * the same properties. The paged and filtered lists build a SELECT text, fill a DataTable with
 * every matching row and then copy a window of it that starts at startRowIndex. The
 * TotalNumberOfDocuments overloads count rows under the same WHERE rules as the lists, so counts
 * and lists agree. Users in neither the Administrators nor the BrineTecOwners role see only rows
 * whose AllowFriendsREAD flag is set, a rule read from HttpContext.Current.User, so those methods
 * need a current request; each database call opens its own connection and nothing is shared
 * between calls.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using BRIRERA.ExceptionManagement;
using BRIRERA.Crypto;

/// <summary>
/// Classes reperesent document details
/// </summary>
public class DocumentDetails
{
    /// <summary>
    /// There is no setter, so this is filled only by the constructors and the private loaders;
    /// InitializeDefaults leaves it at 0, and Add does not send it.
    /// </summary>
    private int _documentid;
    private string _filename;
    private string _displayname;
    private string _description;
    /// <summary>
    /// Filled from the AuthorUserID column as text; an empty string stands for a NULL column or a
    /// new object.
    /// </summary>
    private string _authoruserid;
    private DateTime _createddate;
    private DateTime _lastaccessed;
    private DateTime _lastmodified;
    /// <summary>
    /// Raw file bytes. From the database they are filled only by RetrieveDocument and GetDocuments;
    /// before that the field holds the one-byte array from InitializeDefaults.
    /// </summary>
    private byte[] _content;
    private string _contenttype;
    /// <summary>
    /// Read from the ContentSize column, not taken from the length of _content, so the two can
    /// differ. RetrieveDocument uses it to size a zero-filled array when the Content column is
    /// NULL.
    /// </summary>
    private int _contentsize;
    private bool _enabled;
    private bool _encrypted;
    private bool _approved;
    /// <summary>
    /// A new object starts with true here, but a NULL IsPublic column loads as false.
    /// </summary>
    private bool _ispublic;
    /// <summary>
    /// The one flag that the list and count queries filter on for users in neither the
    /// Administrators nor the BrineTecOwners role.
    /// </summary>
    private bool _allowfriendsread;
    private bool _allowfriendswrite;
    private bool _allowfriendsdelete;
    private bool _allowregisteredusers;

    //------------------------------------------------------------------------
    public int DocumentID 
    {
        // Update sends this value as @DocumentID to pick the row, so an object must come from a
        // constructor that takes an id before it is updated.
        get { return _documentid; } 
    }
    public string FileName
    {
        get { return _filename; }
        set { _filename = value; }
    }
    public string DisplayName
    {
        get { return _displayname; }
        set { _displayname = value; }
    }
    public string Description
    {
        get { return _description; }
        set { _description = value; }
    }
    public string AuthorUserID
    {
        get { return _authoruserid; }
        set { _authoruserid = value; }
    }
    public DateTime CreatedDate
    {
        get { return _createddate; }
        set { _createddate = value; }
    }
    public DateTime LastAccessed
    {
        get { return _lastaccessed; }
        set { _lastaccessed = value; }
    }
    public DateTime LastModified
    {
        get { return _lastmodified; }
        set { _lastmodified = value; }
    }
    public byte[] Content
    {
        get { return _content; }
        set { _content = value; }
    }
    public string ContentType
    {
        get { return _contenttype; }
        set { _contenttype = value; }
    }
    public int ContentSize
    {
        get { return _contentsize; }
        set { _contentsize = value; }
    }
    public bool Enabled
    {
        get { return _enabled; }
        set { _enabled = value; }
    }
    public bool Encrypted
    {
        get { return _encrypted; }
        set { _encrypted = value; }
    }
    public bool Approved
    {
        get { return _approved; }
        set { _approved = value; }
    }
    public bool IsPublic
    {
        get { return _ispublic; }
        set { _ispublic = value; }
    }
    public bool AllowFriendsREAD
    {
        get { return _allowfriendsread; }
        set { _allowfriendsread = value; }
    }
    public bool AllowFriendsWRITE
    {
        get { return _allowfriendswrite; }
        set { _allowfriendswrite = value; }
    }
    public bool AllowFriendsDELETE
    {
        get { return _allowfriendsdelete; }
        set { _allowfriendsdelete = value; }
    }
    public bool AllowRegisteredUsers
    {
        get { return _allowregisteredusers; }
        set { _allowregisteredusers = value; }
    }

    // ---------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------
    /// <summary> 
    ///  Class Constructors
    /// </summary>
    public DocumentDetails()
    {
        // Fills every field with the defaults below; nothing is read from the database.
        InitializeDefaults();
    }

    /// <summary>
    /// Carries the id and the defaults only, without reading the row. The list methods build each
    /// result this way and then copy the columns in themselves.
    /// </summary>
    public DocumentDetails(int DocumentID)
    {
        InitializeDefaults();
        this._documentid = DocumentID;
    }

    /// <summary>
    /// Loads the row while constructing. InitializeDefaults is not called on this path, so if no
    /// row comes back the fields keep their language defaults: null strings and Content, zero,
    /// false and DateTime.MinValue.
    /// </summary>
    public DocumentDetails(int DocumentID, bool IncludeContent)
    {
        try
        {
            this._documentid = DocumentID;
            if (IncludeContent)
            {
                // GetDocument includes the Content column, so Content ends up holding the stored
                // bytes.
                RetrieveDocument(DocumentID);
            }
            else
            {
                // GetDocumentDetails is read without a Content column, so Content stays at its
                // language default of null on this path.
                RetrieveDocumentDetails(DocumentID);
            }
        }
        catch (Exception Ex)
        {
            // The type is compared by its full name. Anything but a ThreadAbortException is handed
            // to ExceptionManager.Publish and then dropped, so the constructor returns a partly
            // filled object instead of throwing.
            if (Ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
                ExceptionManager.Publish(Ex);
            }
        }

    }

    /// <summary> 
    ///  Private methods
    /// </summary>
    private void InitializeDefaults()
    {
        // A new document starts public and readable by friends, but disabled, unapproved and
        // unencrypted.
        _documentid = 0;
        _filename = String.Empty;
        _displayname = String.Empty;
        _description = String.Empty;
        _authoruserid = String.Empty;
        // All three dates take the local time at construction. Add and Update send none of them,
        // so these values never reach the database.
        _createddate = DateTime.Now;
        _lastaccessed = DateTime.Now;
        _lastmodified = DateTime.Now;
        // A one-byte array rather than null, so Content can be read before anything is loaded. Add
        // sends that single zero byte as @Content if nothing else is assigned.
        _content = new byte[1];
        _contenttype = String.Empty;
        _contentsize = 0;
        _enabled = false;
        _encrypted = false;
        _approved = false;
        _ispublic = true;
        _allowfriendsread = true;
        _allowfriendswrite = false;
        _allowfriendsdelete = false;
        _allowregisteredusers = false;
    }

    /// <summary>
    /// Copies every column of the first row from GetDocument into the properties. Each column is
    /// tested for DBNull and falls back to an empty string, the current local time, zero or false.
    /// </summary>
    private void RetrieveDocument(int DocumentID)
    {
        try
        {
            // The using statement covers the whole if, so the reader is disposed after the copy.
            // Because GetDocument opened it with CommandBehavior.CloseConnection, disposing it
            // also closes the connection.
            using (SqlDataReader myReader = GetDocument(DocumentID))
            if (myReader != null)
            {
                // Only the first row is read. An id with no matching row leaves Read false and
                // every field unchanged.
                if (myReader.Read())
                {
                    this._documentid = DocumentID;
                    if (myReader["FileName"] != System.DBNull.Value)
                    {
                        FileName = (string)myReader["FileName"];
                    }
                    else
                    {
                        FileName = String.Empty;
                    }
                    if (myReader["DisplayName"] != System.DBNull.Value)
                    {
                        DisplayName = (string)myReader["DisplayName"];
                    }
                    else
                    {
                        DisplayName = String.Empty;
                    }
                    if (myReader["Description"] != System.DBNull.Value)
                    {
                        Description = (string)myReader["Description"];
                    }
                    else
                    {
                        Description = String.Empty;
                    }
                    if (myReader["AuthorUserID"] != System.DBNull.Value)
                    {
                        AuthorUserID = (string)myReader["AuthorUserID"];
                    }
                    else
                    {
                        AuthorUserID = String.Empty;
                    }
                    if (myReader["CreatedDate"] != System.DBNull.Value)
                    {
                        // The dates are set through the fields rather than the properties. A NULL
                        // column gets the time of loading, not a stored time.
                        _createddate = (DateTime)myReader["CreatedDate"];
                    }
                    else
                    {
                        _createddate = DateTime.Now;
                    }
                    if (myReader["LastAccessed"] != System.DBNull.Value)
                    {
                        _lastaccessed = (DateTime)myReader["LastAccessed"];
                    }
                    else
                    {
                        _lastaccessed = DateTime.Now;
                    }
                    if (myReader["LastModified"] != System.DBNull.Value)
                    {
                        _lastmodified = (DateTime)myReader["LastModified"];
                    }
                    else
                    {
                        _lastmodified = DateTime.Now;
                    }
                    if (myReader["ContentType"] != System.DBNull.Value)
                    {
                        ContentType = (string)myReader["ContentType"];
                    }
                    else
                    {
                        ContentType = String.Empty;
                    }
                    if (myReader["ContentSize"] != System.DBNull.Value)
                    {
                        // Parsed from the value's text, so any integer column type gives the same
                        // number. A value outside the int range throws here, which ends the copy.
                        ContentSize = int.Parse(myReader["ContentSize"].ToString());
                    }
                    else
                    {
                        ContentSize = 0;
                    }

                    // Initialize the content array
                    byte[] byteaContent = new byte[this.ContentSize];

                    // A non-NULL Content column replaces the array with the stored bytes, whatever
                    // their length. ContentSize keeps the value read above even if the two differ.
                    if (myReader["Content"] != System.DBNull.Value)
                    {
                        byteaContent = (byte[])myReader["Content"];
                        Content = byteaContent;
                    }
                    else
                    {
                        // Example: ContentSize 2048 with a NULL Content column gives 2048 zero
                        // bytes. ContentSize 0 gives an empty array, not null.
                        Content = new byte[ContentSize];
                    }
                    if (myReader["Enabled"] != System.DBNull.Value)
                    {
                        // bool.Parse takes the value's text, which for a SQL bit column is "True"
                        // or "False". Other text, such as "1", throws a FormatException and stops
                        // the copy at this field.
                        Enabled = bool.Parse(myReader["Enabled"].ToString());
                    }
                    else
                    {
                        Enabled = false;
                    }
                    if (myReader["Encrypted"] != System.DBNull.Value)
                    {
                        Encrypted = bool.Parse(myReader["Encrypted"].ToString());
                    }
                    else
                    {
                        Encrypted = false;
                    }
                    if (myReader["Approved"] != System.DBNull.Value)
                    {
                        Approved = bool.Parse(myReader["Approved"].ToString());
                    }
                    else
                    {
                        Approved = false;
                    }
                    if (myReader["IsPublic"] != System.DBNull.Value)
                    {
                        // Loads as false on NULL, unlike the true that InitializeDefaults gives a
                        // new object.
                        IsPublic = bool.Parse(myReader["IsPublic"].ToString());
                    }
                    else
                    {
                        IsPublic = false;
                    }
                    if (myReader["AllowFriendsREAD"] != System.DBNull.Value)
                    {
                        AllowFriendsREAD = bool.Parse(myReader["AllowFriendsREAD"].ToString());
                    }
                    else
                    {
                        AllowFriendsREAD = false;
                    }
                    if (myReader["AllowFriendsWRITE"] != System.DBNull.Value)
                    {
                        AllowFriendsWRITE = bool.Parse(myReader["AllowFriendsWRITE"].ToString());
                    }
                    else
                    {
                        AllowFriendsWRITE = false;
                    }
                    if (myReader["AllowFriendsDELETE"] != System.DBNull.Value)
                    {
                        AllowFriendsDELETE = bool.Parse(myReader["AllowFriendsDELETE"].ToString());
                    }
                    else
                    {
                        AllowFriendsDELETE = false;
                    }
                    if (myReader["AllowRegisteredUsers"] != System.DBNull.Value)
                    {
                        AllowRegisteredUsers = bool.Parse(myReader["AllowRegisteredUsers"].ToString());
                    }
                    else
                    {
                        AllowRegisteredUsers = false;
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            // Every exception ends the load without being raised. Fields already copied keep their
            // new values, and the rest keep what they held before.
            if (Ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
            }
        }
    }

    /// <summary>
    /// Performs the same column-by-column copy as RetrieveDocument, but reads from
    /// GetDocumentDetails and has no Content step, so Content is left as it was.
    /// </summary>
    private void RetrieveDocumentDetails(int DocumentID)
    {
        try
        {
            // The id is set before the query, so it is kept even when no row is found or the read
            // fails.
            this._documentid = DocumentID;
            using (SqlDataReader myReader = GetDocumentDetails(DocumentID))
            if (myReader != null)
            {
                if (myReader.Read())
                {
                    // Each text column maps a NULL to an empty string, matching RetrieveDocument,
                    // so callers never see null for these four after a successful read.
                    if (myReader["FileName"] != System.DBNull.Value)
                    {
                        FileName = (string)myReader["FileName"];
                    }
                    else
                    {
                        FileName = String.Empty;
                    }
                    if (myReader["DisplayName"] != System.DBNull.Value)
                    {
                        DisplayName = (string)myReader["DisplayName"];
                    }
                    else
                    {
                        DisplayName = String.Empty;
                    }
                    if (myReader["Description"] != System.DBNull.Value)
                    {
                        Description = (string)myReader["Description"];
                    }
                    else
                    {
                        Description = String.Empty;
                    }
                    if (myReader["AuthorUserID"] != System.DBNull.Value)
                    {
                        AuthorUserID = (string)myReader["AuthorUserID"];
                    }
                    else
                    {
                        AuthorUserID = String.Empty;
                    }
                    if (myReader["CreatedDate"] != System.DBNull.Value)
                    {
                        _createddate = (DateTime)myReader["CreatedDate"];
                    }
                    else
                    {
                        _createddate = DateTime.Now;
                    }
                    if (myReader["LastAccessed"] != System.DBNull.Value)
                    {
                        _lastaccessed = (DateTime)myReader["LastAccessed"];
                    }
                    else
                    {
                        _lastaccessed = DateTime.Now;
                    }
                    if (myReader["LastModified"] != System.DBNull.Value)
                    {
                        _lastmodified = (DateTime)myReader["LastModified"];
                    }
                    else
                    {
                        _lastmodified = DateTime.Now;
                    }
                    if (myReader["ContentType"] != System.DBNull.Value)
                    {
                        ContentType = (string)myReader["ContentType"];
                    }
                    else
                    {
                        ContentType = String.Empty;
                    }
                    if (myReader["ContentSize"] != System.DBNull.Value)
                    {
                        // ContentSize follows the same parse rule as in RetrieveDocument; on this
                        // path it is the only record of the file's size.
                        ContentSize = int.Parse(myReader["ContentSize"].ToString());
                    }
                    else
                    {
                        ContentSize = 0;
                    }
                    if (myReader["Enabled"] != System.DBNull.Value)
                    {
                        Enabled = bool.Parse(myReader["Enabled"].ToString());
                    }
                    else
                    {
                        Enabled = false;
                    }
                    if (myReader["Encrypted"] != System.DBNull.Value)
                    {
                        Encrypted = bool.Parse(myReader["Encrypted"].ToString());
                    }
                    else
                    {
                        Encrypted = false;
                    }
                    if (myReader["Approved"] != System.DBNull.Value)
                    {
                        Approved = bool.Parse(myReader["Approved"].ToString());
                    }
                    else
                    {
                        Approved = false;
                    }
                    if (myReader["IsPublic"] != System.DBNull.Value)
                    {
                        IsPublic = bool.Parse(myReader["IsPublic"].ToString());
                    }
                    else
                    {
                        IsPublic = false;
                    }
                    if (myReader["AllowFriendsREAD"] != System.DBNull.Value)
                    {
                        AllowFriendsREAD = bool.Parse(myReader["AllowFriendsREAD"].ToString());
                    }
                    else
                    {
                        AllowFriendsREAD = false;
                    }
                    if (myReader["AllowFriendsWRITE"] != System.DBNull.Value)
                    {
                        AllowFriendsWRITE = bool.Parse(myReader["AllowFriendsWRITE"].ToString());
                    }
                    else
                    {
                        AllowFriendsWRITE = false;
                    }
                    if (myReader["AllowFriendsDELETE"] != System.DBNull.Value)
                    {
                        AllowFriendsDELETE = bool.Parse(myReader["AllowFriendsDELETE"].ToString());
                    }
                    else
                    {
                        AllowFriendsDELETE = false;
                    }
                    if (myReader["AllowRegisteredUsers"] != System.DBNull.Value)
                    {
                        AllowRegisteredUsers = bool.Parse(myReader["AllowRegisteredUsers"].ToString());
                    }
                    else
                    {
                        AllowRegisteredUsers = false;
                    }
                }
            }
        }
        catch (Exception Ex)
        {
            // This catch behaves like the one in RetrieveDocument: whatever was copied before the
            // failure stays in place.
            if (Ex.GetType().ToString() != "System.Threading.ThreadAbortException")
            {
            }
        }
    }

    /// <summary>
    /// Opens a connection and returns the reader from the GetDocument procedure still open.
    /// CommandBehavior.CloseConnection ties the connection's life to the reader, so the caller must
    /// close or dispose the reader, as RetrieveDocument does with using.
    /// </summary>
    public static SqlDataReader GetDocument(int DocumentID)
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
        SqlCommand myCommand = new SqlCommand("GetDocument", myConnection);
        myCommand.CommandType = CommandType.StoredProcedure;
        // The id parameter is declared as an NVarChar of at most 25 characters and given the int
        // id.
        SqlParameter parameterDocumentID = new SqlParameter("@DocumentID", SqlDbType.NVarChar, 25);
        parameterDocumentID.Value = DocumentID;
        myCommand.Parameters.Add(parameterDocumentID);

        myConnection.Open();
        // If Open or ExecuteReader throws, no reader is returned and the exception goes to the
        // caller.
        SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
        return myReader;
    }

    /// <summary>
    /// Works like GetDocument but calls the GetDocumentDetails procedure; RetrieveDocumentDetails
    /// reads no Content column from its result.
    /// </summary>
    public static SqlDataReader GetDocumentDetails(int DocumentID)
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
        SqlCommand myCommand = new SqlCommand("GetDocumentDetails", myConnection);
        myCommand.CommandType = CommandType.StoredProcedure;
        SqlParameter parameterDocumentID = new SqlParameter("@DocumentID", SqlDbType.NVarChar, 25);
        parameterDocumentID.Value = DocumentID;
        myCommand.Parameters.Add(parameterDocumentID);

        myConnection.Open();
        SqlDataReader myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
        return myReader;
    }

    // ---------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------
    public static void Delete(int DocumentID)
    {
        // Runs the DeleteDocument procedure for one id. The usings dispose the connection and
        // command on every path, and any SqlException goes to the caller.
        using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
        {
            using (SqlCommand myCommand = new SqlCommand("DeleteDocument", myConnection))
            {
                // Mark the Command as a SPROC
                myCommand.CommandType = CommandType.StoredProcedure;
                // Add Parameters to SPROC
                myCommand.Parameters.Add(new SqlParameter("@DocumentID", DocumentID));

                myConnection.Open();
                int result = myCommand.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Sends every property except DocumentID and the three dates to the AddDocument procedure.
    /// Each parameter takes its type from the .NET value: string, byte array, int or bool. The new
    /// row's id is not read back, so the object passed in keeps whatever DocumentID it had.
    /// </summary>
    public static void Add(DocumentDetails Document)
    {
        using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
        {
            using (SqlCommand myCommand = new SqlCommand("AddDocument", myConnection))
            {
                // Mark the Command as a SPROC
                myCommand.CommandType = CommandType.StoredProcedure;
                // Add Parameters to SPROC
                myCommand.Parameters.Add(new SqlParameter("@FileName", Document.FileName));
                myCommand.Parameters.Add(new SqlParameter("@DisplayName", Document.DisplayName));
                myCommand.Parameters.Add(new SqlParameter("@Description", Document.Description));
                myCommand.Parameters.Add(new SqlParameter("@AuthorUserID", Document.AuthorUserID));
                // Goes as a byte array. A Content of null, which GetDocuments sets for a NULL
                // column, is passed as a null parameter value.
                myCommand.Parameters.Add(new SqlParameter("@Content", Document.Content));
                myCommand.Parameters.Add(new SqlParameter("@ContentType", Document.ContentType));
                myCommand.Parameters.Add(new SqlParameter("@ContentSize", Document.ContentSize));
                myCommand.Parameters.Add(new SqlParameter("@Enabled", Document.Enabled));
                myCommand.Parameters.Add(new SqlParameter("@Encrypted", Document.Encrypted));
                myCommand.Parameters.Add(new SqlParameter("@Approved", Document.Approved));
                myCommand.Parameters.Add(new SqlParameter("@IsPublic", Document.IsPublic));
                myCommand.Parameters.Add(new SqlParameter("@AllowFriendsREAD", Document.AllowFriendsREAD));
                myCommand.Parameters.Add(new SqlParameter("@AllowFriendsWRITE", Document.AllowFriendsWRITE));
                myCommand.Parameters.Add(new SqlParameter("@AllowFriendsDELETE", Document.AllowFriendsDELETE));
                myCommand.Parameters.Add(new SqlParameter("@AllowRegisteredUsers", Document.AllowRegisteredUsers));
                

                // Any SqlException from opening or executing goes to the caller, with the
                // connection disposed by the using.
                myConnection.Open();
                int result = myCommand.ExecuteNonQuery();
            }
        }
    }

    // ---------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------
    public static void Update(DocumentDetails Document)
    {
        // Takes the same parameters as Add plus @DocumentID, which picks the row for
        // UpdateDocument. An object built with the no-argument constructor carries DocumentID 0.
        using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
        {
            using (SqlCommand myCommand = new SqlCommand("UpdateDocument", myConnection))
            {
                // Mark the Command as a SPROC
                myCommand.CommandType = CommandType.StoredProcedure;
                // Add Parameters to SPROC
                myCommand.Parameters.Add(new SqlParameter("@DocumentID", Document.DocumentID));
                myCommand.Parameters.Add(new SqlParameter("@FileName", Document.FileName));
                myCommand.Parameters.Add(new SqlParameter("@DisplayName", Document.DisplayName));
                myCommand.Parameters.Add(new SqlParameter("@Description", Document.Description));
                myCommand.Parameters.Add(new SqlParameter("@AuthorUserID", Document.AuthorUserID));
                myCommand.Parameters.Add(new SqlParameter("@Content", Document.Content));
                myCommand.Parameters.Add(new SqlParameter("@ContentType", Document.ContentType));
                myCommand.Parameters.Add(new SqlParameter("@ContentSize", Document.ContentSize));
                myCommand.Parameters.Add(new SqlParameter("@Enabled", Document.Enabled));
                myCommand.Parameters.Add(new SqlParameter("@Encrypted", Document.Encrypted));
                myCommand.Parameters.Add(new SqlParameter("@Approved", Document.Approved));
                myCommand.Parameters.Add(new SqlParameter("@IsPublic", Document.IsPublic));
                myCommand.Parameters.Add(new SqlParameter("@AllowFriendsREAD", Document.AllowFriendsREAD));
                myCommand.Parameters.Add(new SqlParameter("@AllowFriendsWRITE", Document.AllowFriendsWRITE));
                myCommand.Parameters.Add(new SqlParameter("@AllowFriendsDELETE", Document.AllowFriendsDELETE));
                myCommand.Parameters.Add(new SqlParameter("@AllowRegisteredUsers", Document.AllowRegisteredUsers));
                

                // The dates are not among the parameters, so none of CreatedDate, LastAccessed or
                // LastModified is changed through this method.
                myConnection.Open();
                int result = myCommand.ExecuteNonQuery();
            }
        }
    }

    // ---------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------
    public static List<DocumentDetails> GetPagedDocuments()
    {
        // Asks for int.MaxValue rows from index 0 with no sort: every visible row, in whatever
        // order the server returns.
        return GetPagedDocuments(int.MaxValue,0, string.Empty);
    }
    public static List<DocumentDetails> GetPagedDocuments(int maximumRows, int startRowIndex)
    {
        return GetPagedDocuments(maximumRows, startRowIndex, string.Empty);
    }
    public static List<DocumentDetails> GetPagedDocuments(string SortExpression)
    {
        // Returns the whole visible list, ordered by SortExpression only if it passes
        // IsValidSortExpression.
        return GetPagedDocuments(int.MaxValue, 0, SortExpression);
    }

    // One column, bracketed or not, with an optional ASC or DESC: all that the lists append to ORDER BY.
    private static bool IsValidSortExpression(string SortExpression)
    {
        // Example: "DisplayName DESC" and "[CreatedDate] asc" match. "DisplayName, Description"
        // does not, because of the comma, and the list then has no ORDER BY at all. Null and empty
        // fail before Regex.IsMatch, which would throw on null.
        return SortExpression != null && SortExpression != String.Empty &&
            Regex.IsMatch(SortExpression, @"^\s*\[?\w+\]?(\s+(ASC|DESC))?\s*$", RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Reads every visible row into a DataTable, then walks from startRowIndex, building one
    /// DocumentDetails per row until maximumRows are kept or the rows run out. Example: 25 visible
    /// rows, startRowIndex 20 and maximumRows 10 give rows 20 to 24, five documents; startRowIndex
    /// 30 gives an empty list.
    /// </summary>
    public static List<DocumentDetails> GetPagedDocuments(int maximumRows, int startRowIndex, string SortExpression)
    {
        try
        {
            // Listed documents keep the one-byte Content from InitializeDefaults, because the copy
            // below does not set Content.
            string strSQL = "SELECT [DocumentID], [Filename],[DisplayName],[Description],[AuthorUserID],";
            strSQL += "[CreatedDate],[LastAccessed],[LastModified],[Content],[ContentType],[ContentSize],";
            strSQL += "[Enabled],[Encrypted],[Approved], [IsPublic], [AllowFriendsREAD],[AllowFriendsWRITE],";
            strSQL += "[AllowFriendsDELETE],[AllowRegisteredUsers] ";
            strSQL += "FROM Documents ";
            // Rows that friends may not read are left out here, so startRowIndex counts only the
            // rows this user is shown, as TotalNumberOfDocuments does.
            if ((!HttpContext.Current.User.IsInRole("Administrators")) && (!HttpContext.Current.User.IsInRole("BrineTecOwners")))
            {
                strSQL += "WHERE [AllowFriendsREAD] = 1 ";
            }
            if (IsValidSortExpression(SortExpression))
            {
                // Appended as text after the check, since ORDER BY cannot take a parameter.
                // Without it, the order of rows, and so which rows each startRowIndex reaches, is
                // whatever the server returns.
                strSQL = strSQL + " ORDER BY " + SortExpression;
            }

            using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
                SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
                myConnection.Open();
                DataTable myDataTable = new DataTable();
                // Fill loads every matching row, not just one page; the page is cut from it in
                // memory below.
                myAdapter.Fill(myDataTable);

                // Create list of documents from data
                List<DocumentDetails> retDocs = new List<DocumentDetails>();
                // construct the list of documents returned
                int rowStart = startRowIndex;
                int rowCount = 0;
                int rowLimit = myDataTable.Rows.Count;
                // rowCount counts kept documents and rowStart counts every row passed, so the loop
                // stops at maximumRows kept or at the end of the table.
                while ((rowCount < maximumRows) && (rowStart < rowLimit))
                {
                    // Convert.ToInt32 accepts any numeric id type. This constructor sets the
                    // defaults first, then each column below overwrites them.
                    DocumentDetails doc = new DocumentDetails(Convert.ToInt32(myDataTable.Rows[rowStart]["DocumentID"]));
                    if (doc != null)
                    {
                        // ToString turns a NULL text column into an empty string.
                        // Convert.ToDateTime, ToInt32 and ToBoolean throw InvalidCastException on
                        // NULL; the catch below takes only SqlException, so that exception reaches
                        // the caller.
                        doc.FileName = myDataTable.Rows[rowStart]["FileName"].ToString();
                        doc.DisplayName = myDataTable.Rows[rowStart]["DisplayName"].ToString();
                        doc.Description = myDataTable.Rows[rowStart]["Description"].ToString();
                        doc.AuthorUserID = myDataTable.Rows[rowStart]["AuthorUserID"].ToString();
                        doc.CreatedDate = Convert.ToDateTime(myDataTable.Rows[rowStart]["CreatedDate"]);
                        doc.LastAccessed = Convert.ToDateTime(myDataTable.Rows[rowStart]["LastAccessed"]);
                        doc.LastModified = Convert.ToDateTime(myDataTable.Rows[rowStart]["LastModified"]);
                        doc.ContentType = myDataTable.Rows[rowStart]["ContentType"].ToString();
                        doc.ContentSize = Convert.ToInt32(myDataTable.Rows[rowStart]["ContentSize"]);
                        doc.Enabled = Convert.ToBoolean(myDataTable.Rows[rowStart]["Enabled"]);
                        doc.Encrypted = Convert.ToBoolean(myDataTable.Rows[rowStart]["Encrypted"]);
                        doc.Approved = Convert.ToBoolean(myDataTable.Rows[rowStart]["Approved"]);
                        doc.IsPublic = Convert.ToBoolean(myDataTable.Rows[rowStart]["IsPublic"]);
                        doc.AllowFriendsREAD = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowFriendsREAD"]);
                        doc.AllowFriendsWRITE = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowFriendsWRITE"]);
                        doc.AllowFriendsDELETE = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowFriendsDELETE"]);
                        doc.AllowRegisteredUsers = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowRegisteredUsers"]);

                        if ((HttpContext.Current.User.IsInRole("Administrators")) || (HttpContext.Current.User.IsInRole("BrineTecOwners")))
                        {
                            retDocs.Add(doc);
                            rowCount++;
                        }
                        else
                        {
                            // For these users the WHERE clause above already limits rows to
                            // AllowFriendsREAD = 1, so every row that reaches here is kept.
                            if (doc.AllowFriendsREAD)
                            {
                                retDocs.Add(doc);
                                rowCount++;
                            }
                        }
                    }
                    rowStart++;
                }
                // return list
                myConnection.Close();

                return retDocs;
            }
        }
        catch (SqlException Ex)
        {
            // Any SqlException, whatever its message, ends in an empty list, so to the caller a
            // database failure looks like no documents.
            if (Ex.Message == "DBERROR")
            {
                return new List<DocumentDetails>();
            }
        }
        return new List<DocumentDetails>();
    }

    
    // ---------------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------------
    public static List<DocumentDetails> GetFilteredDocuments()
    {
        // Passes the fixed text "aaa" as the search. These overloads therefore return only rows
        // whose DisplayName or Description contains it, not the whole list.
        return GetFilteredDocuments(int.MaxValue, 0, "aaa");
    }
    public static List<DocumentDetails> GetFilteredDocuments(int maximumRows, int startRowIndex)
    {
        return GetFilteredDocuments(maximumRows, startRowIndex, "aaa");
    }
    public static List<DocumentDetails> GetFilteredDocuments(string SearchExpression)
    {
        return GetFilteredDocuments(int.MaxValue, 0, SearchExpression);
    }

    public static List<DocumentDetails> GetFilteredDocuments(int maximumRows, int startRowIndex, string SearchExpression)
    {
        // Calls the full overload with no sort.
        return GetFilteredDocuments(maximumRows, startRowIndex, SearchExpression, string.Empty);
    }

    /// <summary>
    /// Uses the same paging as GetPagedDocuments, with an added search: a trimmed SearchExpression
    /// that is neither empty nor the text "search word or phrase" must appear in DisplayName or
    /// Description.
    /// </summary>
    public static List<DocumentDetails> GetFilteredDocuments(int maximumRows, int startRowIndex, string SearchExpression, string SortExpression)
    {
        try
        {
            string strSQL = "SELECT [DocumentID], [Filename],[DisplayName],[Description],[AuthorUserID],";
            strSQL += "[CreatedDate],[LastAccessed],[LastModified],[Content],[ContentType],[ContentSize],";
            strSQL += "[Enabled],[Encrypted],[Approved], [IsPublic], [AllowFriendsREAD],[AllowFriendsWRITE],";
            strSQL += "[AllowFriendsDELETE],[AllowRegisteredUsers] ";
            strSQL += "FROM Documents ";

            // The test ignores surrounding spaces. "  report " searches for "report", while "   "
            // or the placeholder text falls through to the plain role filter below.
            if ( (SearchExpression != null) && 
                 (SearchExpression.Trim() != "search word or phrase") &&
                 (SearchExpression.Trim().ToLower() != String.Empty) &&
                 (SearchExpression.Trim() != "") )
            {
                // The search text is bound as @searchValue rather than joined into the SQL. LIKE
                // still treats any % or _ inside it as wildcards.
                strSQL += " WHERE (([DisplayName] LIKE '%' + ";
                strSQL += "@searchValue + '%') ";
                strSQL += " OR ([Description] LIKE '%' + ";
                strSQL += "@searchValue + '%')) ";
                if ((!HttpContext.Current.User.IsInRole("Administrators")) && (!HttpContext.Current.User.IsInRole("BrineTecOwners")))
                {
                    // Joined with AND after the bracketed search, so these users get only matches
                    // that friends may read.
                    strSQL += "AND [AllowFriendsREAD] = 1 ";
                }
            }
            else if ((!HttpContext.Current.User.IsInRole("Administrators")) && (!HttpContext.Current.User.IsInRole("BrineTecOwners")))
            {
                // With no usable search, the only filter is the role rule from GetPagedDocuments.
                strSQL += "WHERE [AllowFriendsREAD] = 1 ";
            }
            if (IsValidSortExpression(SortExpression))
            {
                // Uses the same check and the same appended ORDER BY as GetPagedDocuments.
                strSQL = strSQL + " ORDER BY " + SortExpression;
            }

            using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
            {
                SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

                SqlParameter searchParam;
                // This condition must agree with the one that wrote @searchValue into the text.
                // Otherwise the query would refer to a parameter that was never added.
                if ((SearchExpression != null) &&
                 (SearchExpression.Trim() != "search word or phrase") &&
                 (SearchExpression.Trim().ToLower() != String.Empty))
                {
                    // Declared as NVarChar of size 100; a longer search text is cut to 100
                    // characters when sent.
                    searchParam = new SqlParameter("@searchValue", SqlDbType.NVarChar, 100);
                    searchParam.Value = SearchExpression.Trim();
                    myCommand.Parameters.Add(searchParam);
                }

                SqlDataAdapter myAdapter = new SqlDataAdapter(myCommand);
                myConnection.Open();
                DataTable myDataTable = new DataTable();
                // As in GetPagedDocuments, every match is loaded and the page is cut in memory.
                myAdapter.Fill(myDataTable);

                // Create list of documents from data
                List<DocumentDetails> retDocs = new List<DocumentDetails>();
                // construct the list of documents returned
                int rowStart = startRowIndex;
                int rowCount = 0;
                int rowLimit = myDataTable.Rows.Count;
                // Builds the page with the same loop and the same row copy as GetPagedDocuments,
                // including the exceptions on NULL dates, sizes or flags.
                while ((rowCount < maximumRows) && (rowStart < rowLimit))
                {
                    DocumentDetails doc = new DocumentDetails(Convert.ToInt32(myDataTable.Rows[rowStart]["DocumentID"]));
                    if (doc != null)
                    {
                        doc.FileName = myDataTable.Rows[rowStart]["FileName"].ToString();
                        doc.DisplayName = myDataTable.Rows[rowStart]["DisplayName"].ToString();
                        doc.Description = myDataTable.Rows[rowStart]["Description"].ToString();
                        doc.AuthorUserID = myDataTable.Rows[rowStart]["AuthorUserID"].ToString();
                        doc.CreatedDate = Convert.ToDateTime(myDataTable.Rows[rowStart]["CreatedDate"]);
                        doc.LastAccessed = Convert.ToDateTime(myDataTable.Rows[rowStart]["LastAccessed"]);
                        doc.LastModified = Convert.ToDateTime(myDataTable.Rows[rowStart]["LastModified"]);
                        doc.ContentType = myDataTable.Rows[rowStart]["ContentType"].ToString();
                        doc.ContentSize = Convert.ToInt32(myDataTable.Rows[rowStart]["ContentSize"]);
                        doc.Enabled = Convert.ToBoolean(myDataTable.Rows[rowStart]["Enabled"]);
                        doc.Encrypted = Convert.ToBoolean(myDataTable.Rows[rowStart]["Encrypted"]);
                        doc.Approved = Convert.ToBoolean(myDataTable.Rows[rowStart]["Approved"]);
                        doc.IsPublic = Convert.ToBoolean(myDataTable.Rows[rowStart]["IsPublic"]);
                        doc.AllowFriendsREAD = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowFriendsREAD"]);
                        doc.AllowFriendsWRITE = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowFriendsWRITE"]);
                        doc.AllowFriendsDELETE = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowFriendsDELETE"]);
                        doc.AllowRegisteredUsers = Convert.ToBoolean(myDataTable.Rows[rowStart]["AllowRegisteredUsers"]);

                        if ((HttpContext.Current.User.IsInRole("Administrators")) || (HttpContext.Current.User.IsInRole("BrineTecOwners")))
                        {
                            retDocs.Add(doc);
                            rowCount++;
                        }
                        else
                        {
                            if (doc.AllowFriendsREAD)
                            {
                                retDocs.Add(doc);
                                rowCount++;
                            }
                        }
                    }
                    rowStart++;
                }
                // return list
                myConnection.Close();
                return retDocs;
            }
        }
        catch (SqlException Ex)
        {
            // Any SqlException yields an empty list here too.
            if (Ex.Message == "DBERROR")
            {
                return new List<DocumentDetails>();
            }
        }
        return new List<DocumentDetails>();
    }

    // ---------------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------------
    public static int TotalNumberOfDocuments()
    {
        // Counts the rows GetPagedDocuments can list for the current user under the same role
        // rule. Example: with 25 visible rows and maximumRows 10, start indexes 0, 10 and 20 cover
        // them all.
        try
        {
            string strSQL = "SELECT COUNT(*) FROM Documents ";
            if ((!HttpContext.Current.User.IsInRole("Administrators")) && (!HttpContext.Current.User.IsInRole("BrineTecOwners")))
            {
                strSQL += "WHERE [AllowFriendsREAD] = 1 ";
            }

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
            myCommand.CommandType = CommandType.Text;
            myConnection.Open();
            // COUNT(*) comes back as an int, so the cast holds. Only SqlException is caught, and
            // it becomes 0.
            Int32 totalArticles = (int)myCommand.ExecuteScalar();
            myConnection.Close();
            return totalArticles;
        }
        catch (SqlException)
        {
            return 0;
        }
    }

    // Named as the document list's data source hands the search text to its count method.
    public static int TotalNumberOfDocuments(string SearchExpression)
    {
        // Counts with the same search and role rules as GetFilteredDocuments, so the total matches
        // that list. As there, the WHERE text and the parameter test must stay in step.
        string SearchValue = SearchExpression;
        try
        {
            string strSQL = "SELECT COUNT(*) FROM Documents ";
            if ( (SearchValue != null) && 
                 (SearchValue.Trim() != "search word or phrase") &&
                 (SearchValue.Trim().ToLower() != String.Empty) &&
                 (SearchValue.Trim() != "") )
            {
                strSQL += " WHERE (([DisplayName] LIKE '%' + ";
                strSQL += "@searchValue + '%') ";
                strSQL += " OR ([Description] LIKE '%' + ";
                strSQL += "@searchValue + '%')) ";
                if ((!HttpContext.Current.User.IsInRole("Administrators")) && (!HttpContext.Current.User.IsInRole("BrineTecOwners")))
                {
                    strSQL += "AND [AllowFriendsREAD] = 1 ";
                }
            }
            else if ((!HttpContext.Current.User.IsInRole("Administrators")) && (!HttpContext.Current.User.IsInRole("BrineTecOwners")))
            {
                strSQL += "WHERE [AllowFriendsREAD] = 1 ";
            }

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
            myCommand.CommandType = CommandType.Text;
            SqlParameter parameterSearchValue;
            if ( (SearchValue != null) && 
                 (SearchValue.Trim() != "search word or phrase") &&
                 (SearchValue.Trim().ToLower() != String.Empty))
            {
                // Bound as in GetFilteredDocuments, so it is trimmed and cut to 100 characters the
                // same way.
                parameterSearchValue = new SqlParameter("@searchValue", SqlDbType.NVarChar, 100);
                parameterSearchValue.Value = SearchValue.Trim();
                myCommand.Parameters.Add(parameterSearchValue);
            }

            myConnection.Open();
            Int32 totalArticles = (int)myCommand.ExecuteScalar();
            myConnection.Close();
            return totalArticles;
        }
        catch (SqlException)
        {
            return 0;
        }
    }

    /// <summary>
    /// Sums ContentSize over all rows with no role filter, so every user gets the total for the
    /// whole table.
    /// </summary>
    public static int GetBrineTecStorageBytes()
    {
        try
        {
            string strSQL = "SELECT SUM(contentSize) FROM Documents ";

            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
            myCommand.CommandType = CommandType.Text;
            myConnection.Open();
            // With no rows, SUM gives NULL, ExecuteScalar returns DBNull, and the int cast throws
            // the InvalidCastException caught below, which gives 0. A sum that comes back as a
            // type other than int fails the cast the same way.
            Int32 totalStorage = (int)myCommand.ExecuteScalar();
            myConnection.Close();
            return totalStorage;
        }
        catch (InvalidCastException)
        {
            return 0;
        }
        catch (SqlException)
        {
            return 0;
        }
    }

    // ---------------------------------------------------------------------------------------------------------
    // ---------------------------------------------------------------------------------------------------------

    public static List<DocumentDetails> GetDocuments()
    {
        // Lists every row from the GetDocuments procedure, content included, with no role filter
        // and no paging.
        DocumentDetails myDocument;

        try
        {
            using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
            {
                using (SqlCommand myCommand = new SqlCommand("GetDocuments", myConnection))
                {
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myConnection.Open();

                    List<DocumentDetails> docList = new List<DocumentDetails>();
                    // This reader is opened without CommandBehavior.CloseConnection; the outer
                    // using closes the connection instead.
                    using (SqlDataReader myReader = myCommand.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // The direct casts need exactly int, DateTime and bool columns and
                            // throw InvalidCastException on NULL, which is not caught here.
                            // Content uses as, so a NULL Content becomes null.
                            myDocument = new DocumentDetails((int)myReader["DocumentID"]);
                            if (myDocument != null)
                            {
                                myDocument.FileName = myReader["FileName"].ToString();
                                myDocument.DisplayName = myReader["DisplayName"].ToString();
                                myDocument.Description = myReader["Description"].ToString();
                                myDocument.AuthorUserID = myReader["AuthorUserID"].ToString();
                                myDocument.CreatedDate = (DateTime)myReader["CreatedDate"];
                                myDocument.LastAccessed = (DateTime)myReader["LastAccessed"];
                                myDocument.LastModified = (DateTime)myReader["LastModified"];
                                myDocument.Content = myReader["Content"] as byte[];
                                myDocument.ContentType = myReader["ContentType"].ToString();
                                myDocument.ContentSize = (int)myReader["ContentSize"];
                                myDocument.Enabled = (bool)myReader["Enabled"];
                                myDocument.Encrypted = (bool)myReader["Encrypted"];
                                myDocument.Approved = (bool)myReader["Approved"];
                                myDocument.IsPublic = (bool)myReader["IsPublic"];
                                myDocument.AllowFriendsREAD = (bool)myReader["AllowFriendsREAD"];
                                myDocument.AllowFriendsWRITE = (bool)myReader["AllowFriendsWRITE"];
                                myDocument.AllowFriendsDELETE = (bool)myReader["AllowFriendsDELETE"];
                                myDocument.AllowRegisteredUsers = (bool)myReader["AllowRegisteredUsers"];

                                docList.Add(myDocument);
                            }
                        }
                    }
                    // The reader is disposed before this return, and the connection when the
                    // usings exit.
                    return docList;
                }
            }
        }
        catch (SqlException Ex)
        {
            // Any SqlException returns null rather than an empty list, unlike the paged lists, so
            // callers must test for null.
            if (Ex.Message == "DBERROR")
            {
                return null;
            }
        }
        return null;
    }
}
