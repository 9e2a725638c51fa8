/*
 * Maps rows of the Links table to and from LinksDAL objects, which are both the record type and
 * the home of the static data-access calls. One link is loaded through the GetLink stored
 * procedure, and all writes go through stored procedures: add, update, delete and click-count
 * changes. The listing methods run inline SELECTs, copy the whole result into a DataTable, and
 * page through it in memory. A caller-supplied sort expression reaches SQL only after
 * IsValidSortExpression accepts it. Every method opens its own connection from the
 * "ApplicationData" connection string, so no connection is shared between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Collections.Generic;

/// <summary>
/// Summary description for links
/// </summary>
public class LinksDAL
{
	private string _linkid;
	private string _linkcategoryid;
	private string _title;
	private string _description;
	private string _url;
	private string _mobileurl;
	private string _authoruserid;
	private DateTime _createddate;
	private bool _enabled;
	private bool _ispublic;
	private int _clickcount;

	/// <summary>
	/// Whitelist of column names that IsValidSortExpression accepts, compared case-insensitively. A
	/// column left out of this list cannot be used for sorting in GetPagedLinks or
	/// GetPagedPublicLinks.
	/// </summary>
	private static readonly string[] SortableColumns = { "LinkID", "LinkCategoryID", "Title", "Description", "Url", "MobileUrl", "AuthorUserID", "CreatedDate", "Enabled", "IsPublic", "ClickCount" };

	public string LinkID
	{
		get
		{
			return _linkid;
		}
		set
		{
			_linkid = value;
		}
	}

	public string LinkCategoryID
	{
	  get
	  {
		 return _linkcategoryid;
	  }
	  set
	  {
		 _linkcategoryid = value;
	  }
	}

	public string Title
	{
	  get
	  {
		 return _title;
	  }
	  set
	  {
		 _title = value;
	  }
	}

	public string Description
	{
	  get
	  {
		 return _description;
	  }
	  set
	  {
		 _description = value;
	  }
	}

	public string Url
	{
	  get
	  {
		 return _url;
	  }
	  set
	  {
		 _url = value;
	  }
	}

	public string MobileUrl
	{
	  get
	  {
		 return _mobileurl;
	  }
	  set
	  {
		 _mobileurl = value;
	  }
	}

	public string AuthorUserID
	{
	  get
	  {
		 return _authoruserid;
	  }
	  set
	  {
		 _authoruserid = value;
	  }
	}

	public DateTime CreatedDate
	{
	  get
	  {
		 return _createddate;
	  }
	  set
	  {
		 _createddate = value;
	  }
	}

	public bool Enabled
	{
	  get
	  {
		 return _enabled;
	  }
	  set
	  {
		 _enabled = value;
	  }
	}

	public bool IsPublic
	{
	  get
	  {
		 return _ispublic;
	  }
	  set
	  {
		 _ispublic = value;
	  }
	}

	public int ClickCount
	{
	  get
	  {
		 return _clickcount;
	  }
	  set
	  {
		 _clickcount = value;
	  }
	}


	public LinksDAL()
	{
		// A new object gets a fresh 25-character ID and default values, ready to pass to Add.
		InitializeDefaults();
	}

	public LinksDAL(string linkid)
	{
		// Defaults must be set before loading, because LoadObjectData overwrites only the columns
		// that are present and not null. If no row matches linkid, the object keeps its defaults,
		// including a newly generated LinkID rather than the one requested.
		InitializeDefaults();
		LoadObjectData(linkid);
	}

	private void InitializeDefaults()
	{
	// GenerateGUID25 returns the first 25 upper-case hex characters of a new GUID with its dashes
	// removed, which fits the 25-character @LinkID parameter in GetLink.
	_linkid = CommonUtilities.GenerateGUID25();
	_linkcategoryid =  "DA8910D18A7946D9A75879925" ;
	// The strings start empty rather than null, so an object that is only partly filled still
	// sends empty strings to Add and Update.
	_title =  string.Empty ;
	_description =  string.Empty ;
	_url =  string.Empty ;
	_mobileurl =  string.Empty ;
	_authoruserid =  string.Empty ;
	// Local server time. Add does not send CreatedDate, so this value never reaches the database
	// through that call.
	_createddate = DateTime.Now ;
	_enabled =  true ;
	_ispublic =  true ;
	_clickcount =  0 ;

	}

	/// <summary>
	/// Copies the first row returned by GetLink into this object. A column that is DBNull leaves
	/// the default value from InitializeDefaults in place.
	/// </summary>
	private void LoadObjectData(string LinkID)
	{
		try
		{
			// Disposing the reader also closes its connection, because GetLink opened it with
			// CommandBehavior.CloseConnection.
			using (SqlDataReader rdr = GetLink(LinkID))
			if (rdr !=null && rdr.Read())
			{
				if ((rdr["LinkID"] != System.DBNull.Value))
					this.LinkID = (string)rdr["LinkID"];
				if ((rdr["LinkCategoryID"] != System.DBNull.Value))
				  LinkCategoryID = (string) rdr["LinkCategoryID"] ;
				if ((rdr["Title"] != System.DBNull.Value))
				  Title = (string) rdr["Title"] ;
				if ((rdr["Description"] != System.DBNull.Value))
				  Description = (string) rdr["Description"] ;
				if ((rdr["Url"] != System.DBNull.Value))
				  Url = (string) rdr["Url"] ;
				if ((rdr["MobileUrl"] != System.DBNull.Value))
				  MobileUrl = (string) rdr["MobileUrl"] ;
				if ((rdr["AuthorUserID"] != System.DBNull.Value))
				  AuthorUserID = (string) rdr["AuthorUserID"] ;
				// Sets the field directly rather than going through the property. The effect is
				// the same, since the setter only assigns.
				if ((rdr["CreatedDate"] != System.DBNull.Value))
				  _createddate = (DateTime) rdr["CreatedDate"] ;
				// The value is converted to text and parsed, so bool.Parse sees "True" or "False"
				// for a bit column. Any other text throws a FormatException.
				if ((rdr["Enabled"] != System.DBNull.Value))
				  Enabled = bool.Parse(rdr["Enabled"].ToString()) ;
				if ((rdr["IsPublic"] != System.DBNull.Value))
				  IsPublic = bool.Parse(rdr["IsPublic"].ToString()) ;
				// A direct unboxing cast, so this only works when the column holds a 32-bit int.
				// Any other numeric type throws InvalidCastException.
				if ((rdr["ClickCount"] != System.DBNull.Value))
				  ClickCount = (int) rdr["ClickCount"] ;
			}
		}
		catch(Exception e)
		{
			// Every exception except ThreadAbortException is rethrown to the caller. The abort is
			// matched by its type name, and the runtime raises it again itself when the catch
			// block ends.
			if(e.GetType().ToString() !="System.Threading.ThreadAbortException")

		throw;
		}
	}

	/// <summary>
	/// Returns an open reader, and the caller owns it. Disposing the reader closes the connection,
	/// and a reader that is never disposed keeps its connection open.
	/// </summary>
	public static SqlDataReader GetLink(string LinkID)
  {
	SqlConnection myConnection = new SqlConnection
	(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString) ;

	SqlCommand myCommand = new SqlCommand ("GetLink",myConnection) ;

	myCommand.CommandType=CommandType.StoredProcedure ;

	// The parameter is typed as NVarChar with size 25, the same length that InitializeDefaults
	// generates for IDs.
	SqlParameter parameterLinkID = new SqlParameter("@LinkID",SqlDbType.NVarChar,25) ;
	parameterLinkID.Value=LinkID ;
	myCommand.Parameters.Add(parameterLinkID) ;

	myConnection.Open() ;

	SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection) ;

	return result ;
  }

	/// <summary>
	/// Runs the stored procedure once for the given ID. The count of affected rows is discarded, so
	/// the caller learns nothing when no row matches.
	/// </summary>
	public static void IncrementClickCount(string LinkID)
	{
		using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand myCommand = new SqlCommand("IncrementClickCount", myConnection))
			{
				myCommand.CommandType = CommandType.StoredProcedure;
				myCommand.Parameters.Add(new SqlParameter("@LinkID", LinkID));
				// Execute the command
				myConnection.Open();
				myCommand.ExecuteNonQuery();
			}
		}
	}

	/// <summary>
	/// Works like IncrementClickCount but runs the decrement procedure, and likewise does not
	/// report whether any row changed.
	/// </summary>
	public static void DecrementClickCount(string LinkID)
	{
		using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand myCommand = new SqlCommand("DecrementClickCount", myConnection))
			{
				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.Parameters.Add(new SqlParameter("@LinkID", LinkID));

				// Execute the command
				myConnection.Open();
				myCommand.ExecuteNonQuery();
			}
		}
	}

	/// <summary>
	/// Deletes through a stored procedure. The affected-row count is ignored, so deleting an ID
	/// that does not exist raises no error here.
	/// </summary>
	public static void Delete(string LinkID)
	{
	  using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand myCommand = new SqlCommand("DeleteLink", myConnection))
			{

				myCommand.CommandType = CommandType.StoredProcedure;

				myCommand.Parameters.Add(new SqlParameter("@LinkID", LinkID));


				// Execute the command
				myConnection.Open();
				myCommand.ExecuteNonQuery();
			}
		}
	}

	/// <summary>
	/// Sends nine of the object's values to AddLink. CreatedDate and ClickCount are not passed, so
	/// for a new row those two values depend on the procedure and not on this object.
	/// </summary>
	public static void Add(LinksDAL Link)
	{

		using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand myCommand = new SqlCommand("AddLink", myConnection))
			{

				myCommand.CommandType = CommandType.StoredProcedure;

				// The LinkID comes from the caller's object, usually the one InitializeDefaults
				// generated. Each SqlParameter infers its SQL type from the runtime type of the
				// value.
				myCommand.Parameters.Add(new SqlParameter("@LinkID", Link.LinkID));
				myCommand.Parameters.Add(new SqlParameter("@LinkCategoryID", Link.LinkCategoryID));
				myCommand.Parameters.Add(new SqlParameter("@Title", Link.Title));
				myCommand.Parameters.Add(new SqlParameter("@Description", Link.Description));
				myCommand.Parameters.Add(new SqlParameter("@Url", Link.Url));
				myCommand.Parameters.Add(new SqlParameter("@MobileUrl", Link.MobileUrl));
				myCommand.Parameters.Add(new SqlParameter("@AuthorUserID", Link.AuthorUserID));
				myCommand.Parameters.Add(new SqlParameter("@Enabled", Link.Enabled));
				myCommand.Parameters.Add(new SqlParameter("@IsPublic", Link.IsPublic));

				//Execute the command
				myConnection.Open();
				myCommand.ExecuteNonQuery();
			}
		}
	}

	/// <summary>
	/// Sends every value except CreatedDate, so an update can change ClickCount but cannot change
	/// the creation date.
	/// </summary>
	public static void Update(LinksDAL Link)
	{

	  using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand myCommand = new SqlCommand("UpdateLink", myConnection))
			{

				myCommand.CommandType = CommandType.StoredProcedure;

				//Create paramter IDLink
				myCommand.Parameters.Add(new SqlParameter("@LinkID", Link.LinkID));

				//create other paramter
				myCommand.Parameters.Add(new SqlParameter("@LinkCategoryID", Link.LinkCategoryID));
				myCommand.Parameters.Add(new SqlParameter("@Title", Link.Title));
				myCommand.Parameters.Add(new SqlParameter("@Description", Link.Description));
				myCommand.Parameters.Add(new SqlParameter("@Url", Link.Url));
				myCommand.Parameters.Add(new SqlParameter("@MobileUrl", Link.MobileUrl));
				myCommand.Parameters.Add(new SqlParameter("@AuthorUserID", Link.AuthorUserID));
				myCommand.Parameters.Add(new SqlParameter("@Enabled", Link.Enabled));
				myCommand.Parameters.Add(new SqlParameter("@IsPublic", Link.IsPublic));
				myCommand.Parameters.Add(new SqlParameter("@ClickCount", Link.ClickCount));


				//Execute the command
				myConnection.Open();
				myCommand.ExecuteNonQuery();
			}
		}
	}

	//only known columns with an optional ASC/DESC may be used for sorting
	private static bool IsValidSortExpression(string SortExpression)
	{
		// An empty or null expression is rejected, so callers fall back to their unsorted or
		// default ordering.
		if (string.IsNullOrEmpty(SortExpression))
			return false;

		// Each comma-separated part must be a column name, optionally followed by ASC or DESC. For
		// example, "Title DESC, [ClickCount]" passes. "Title;DROP" fails because "Title;" is not a
		// known column, and "Title," fails because its empty second part has zero tokens.
		foreach (string part in SortExpression.Split(','))
		{
			string[] tokens = part.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length < 1 || tokens.Length > 2)
				return false;

			// Only leading and trailing brackets are removed, so "[Url]" matches "Url" but
			// "[dbo].[Url]" does not.
			string column = tokens[0].Trim('[', ']');
			bool known = false;
			foreach (string sortable in SortableColumns)
			{
				if (string.Equals(sortable, column, StringComparison.OrdinalIgnoreCase))
				{
					known = true;
					break;
				}
			}
			if (!known)
				return false;

			if (tokens.Length == 2 &&
				!string.Equals(tokens[1], "ASC", StringComparison.OrdinalIgnoreCase) &&
				!string.Equals(tokens[1], "DESC", StringComparison.OrdinalIgnoreCase))
				return false;
		}
		// Every part has passed all checks, which makes the expression safe to append verbatim to
		// the ORDER BY clause.
		return true;
	}


	//create From GetPagedLinks
	public static List<LinksDAL> GetPagedLinks()
	{
		// Int32.MaxValue rows starting at index 0 means the whole table, with no ORDER BY.
		return GetPagedLinks(Int32.MaxValue, 0, string.Empty);
	}

	//create From GetPagedLinks
	public static List<LinksDAL> GetPagedLinks(int maximumRows, int startRowIndex)
	{
		return GetPagedLinks(maximumRows, startRowIndex, string.Empty);
	}

	//create From GetPagedLinks
	public static List<LinksDAL> GetPagedLinks(string SortExpression)
	{
		return GetPagedLinks(Int32.MaxValue, 0, SortExpression);
	}

	//create From GetPagedLinks
	public static List<LinksDAL> GetPagedLinks(int maximumRows, int startRowIndex, string SortExpression)
	{

		try
		{

			//buat query upaya menampilkan semua link
			string SQLQuery = "SELECT [LinkID], [LinkCategoryID], [Title], [Description], [url], [MobileUrl], [AuthorUserID], [CreatedDate], [Enabled], [IsPublic], [ClickCount] FROM Links ";
			// The raw SortExpression is concatenated into SQL, and only a whitelist check allows
			// it. Any other input is silently dropped rather than reported.
			if (IsValidSortExpression(SortExpression))
			{
				//gabung dengan perintah order by
				SQLQuery = SQLQuery + " ORDER BY " + SortExpression;
			}

			using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
			{
				//buat command object
				SqlCommand myCommand = new SqlCommand(SQLQuery, myConnection);

				//create new dataadapter
				SqlDataAdapter ds = new SqlDataAdapter(myCommand);
				myConnection.Open();

				//fill command into new data table
				DataTable dt = new DataTable();
				ds.Fill(dt);

				//buat sebuah generic collection untuk menyimpan data di memory
				List<LinksDAL> links = new List<LinksDAL>();

				// Lakukan pemrosesan untuk paging kustom
				// Pastikan maximumrows tidak melebihi rpws di resultset
				int i = startRowIndex, j = 0;
				// Paging walk: i starts at startRowIndex and j counts the rows taken. With
				// maximumRows 10, startRowIndex 20 and 25 rows, the loop takes rows 20 to 24 and
				// returns 5 items. A maximumRows of 0 or less returns an empty list. A negative
				// startRowIndex fails when the row is indexed, and that exception is not caught
				// here.
				int recordcount = dt.Rows.Count;
				while (j < maximumRows && i < recordcount)
				{
					// The constructor first generates a throwaway ID and defaults, and the
					// assignments below then overwrite them with the row's values.
					LinksDAL Link = new LinksDAL();

					if(Link != null)
					{
						// ToString turns a DBNull text column into an empty string. The Convert
						// calls below throw InvalidCastException on DBNull, and that exception is
						// not a SqlException, so it reaches the caller.
						Link.LinkID = dt.Rows[i]["LinkID"].ToString();
						Link.LinkCategoryID = dt.Rows[i]["LinkCategoryID"].ToString();
						Link.Title = dt.Rows[i]["Title"].ToString();
						Link.Description = dt.Rows[i]["Description"].ToString();
						Link.Url = dt.Rows[i]["Url"].ToString();
						Link.MobileUrl = dt.Rows[i]["MobileUrl"].ToString();
						Link.AuthorUserID = dt.Rows[i]["AuthorUserID"].ToString();
						Link.CreatedDate = Convert.ToDateTime(dt.Rows[i]["CreatedDate"]);
						Link.Enabled = Convert.ToBoolean(dt.Rows[i]["Enabled"]);
						Link.IsPublic = Convert.ToBoolean(dt.Rows[i]["IsPublic"]);
						Link.ClickCount = Convert.ToInt32(dt.Rows[i]["ClickCount"]);
						links.Add(Link);

						j++;
						i++;

					}
				}

				myConnection.Close();
				return links;
			}
		}
		catch (SqlException exc)
		{
			// Both branches return an empty list, so any SqlException, whatever its message, ends
			// as an empty result. Callers cannot tell an error apart from an empty table.
			if (exc.Message == "DBERROR")
			{
				return new List<LinksDAL>();
			}
		}
		return new List<LinksDAL>();
	}

   /// <summary>
   /// Returns up to five enabled, public links with the most clicks. Links with equal click counts
   /// come back in an order the query does not define.
   /// </summary>
   public static List<LinksDAL> GetTop5PublicLinks()
   {

	  try
	  {

		 //tampilkan 5 link teratas
		 string SQLQuery = "SELECT TOP 5 [LinkID], [LinkCategoryID], [Title], [Description], [Url], ";
		 SQLQuery += "[MobileUrl], [CreatedDate], [Enabled], [IsPublic], [ClickCount] FROM Links ";
		 SQLQuery += " WHERE [Enabled] = 1 AND [IsPublic] = 1 ";
		 SQLQuery += " ORDER BY [ClickCount] DESC ";

		 using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		 {
			//buat command object
			SqlCommand myCommand = new SqlCommand(SQLQuery, myConnection);

			//create new dataadapter
			SqlDataAdapter ds = new SqlDataAdapter(myCommand);
			myConnection.Open();

			//fill command into new data table
			DataTable dt = new DataTable();
			ds.Fill(dt);

			//buat sebuah generic collection untuk menyimpan data di memory
			List<LinksDAL> links = new List<LinksDAL>();

			int i = 0, j = 0;
			int recordcount = dt.Rows.Count;

			// The limit of 5 matches TOP 5 in the query, so the loop only guards against fewer
			// rows coming back.
			while (j < 5 && i < recordcount)
			{
			   LinksDAL Link = new LinksDAL();

				if(Link != null)
				{
					Link.LinkID = dt.Rows[i]["LinkID"].ToString();
					Link.LinkCategoryID = dt.Rows[i]["LinkCategoryID"].ToString();
					Link.Title = dt.Rows[i]["Title"].ToString();
					Link.Description = dt.Rows[i]["Description"].ToString();
					Link.Url = dt.Rows[i]["Url"].ToString();
					Link.MobileUrl = dt.Rows[i]["MobileUrl"].ToString();
					Link.CreatedDate = Convert.ToDateTime(dt.Rows[i]["CreatedDate"]);
					Link.Enabled = Convert.ToBoolean(dt.Rows[i]["Enabled"]);
					Link.IsPublic = Convert.ToBoolean(dt.Rows[i]["IsPublic"]);
					Link.ClickCount = Convert.ToInt32(dt.Rows[i]["ClickCount"]);
					links.Add(Link);

					j++;
					i++;

				}
			}

			myConnection.Close();
			return links;
		 }
	  }
	  catch (SqlException exc)
	  {
		 if (exc.Message== "DBERROR")
		 {
			return new List<LinksDAL>();
		 }
	  }
	  return new List<LinksDAL>();
   }

   //create From GetTop5Links
   public static List<LinksDAL> GetTop5Links()
   {

	  try
	  {
		 //Get top 5 link
		 string SQLQuery = "SELECT TOP 5 [LinkID], [LinkCategoryID], [Title], [Description], [Url], ";
		 SQLQuery += "[MobileUrl], [CreatedDate], [Enabled], [IsPublic], [ClickCount] FROM Links ";
		 SQLQuery += " WHERE [Enabled] = 1 ";
		 SQLQuery += " ORDER BY [ClickCount] DESC ";

		 using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		 {
			//buat command object
			SqlCommand myCommand = new SqlCommand(SQLQuery, myConnection);

			//create new dataadapter
			SqlDataAdapter ds = new SqlDataAdapter(myCommand);
			myConnection.Open();

			//fill command into new data table
			DataTable dt = new DataTable();
			ds.Fill(dt);

			//define a generic collection to store the data in memory
			List<LinksDAL> links = new List<LinksDAL>();
			int i = 0, j = 0;
			int recordcount = dt.Rows.Count;

			while (j < 5 && i < recordcount)
			{
			   LinksDAL Link = new LinksDAL();

				if(Link != null)
				{
					Link.LinkID = dt.Rows[i]["LinkID"].ToString();
					Link.LinkCategoryID = dt.Rows[i]["LinkCategoryID"].ToString();
					Link.Title = dt.Rows[i]["Title"].ToString();
					Link.Description = dt.Rows[i]["Description"].ToString();
					Link.Url = dt.Rows[i]["Url"].ToString();
					Link.MobileUrl = dt.Rows[i]["MobileUrl"].ToString();
					Link.CreatedDate = Convert.ToDateTime(dt.Rows[i]["CreatedDate"]);
					Link.Enabled = Convert.ToBoolean(dt.Rows[i]["Enabled"]);
					Link.IsPublic = Convert.ToBoolean(dt.Rows[i]["IsPublic"]);
					Link.ClickCount = Convert.ToInt32(dt.Rows[i]["ClickCount"]);
					links.Add(Link);

					j++;
					i++;

				}
			}

			myConnection.Close();
			return links;
		 }
	  }
	  catch (SqlException exc)
	  {
		 if (exc.Message== "DBERROR")
		 {
			return new List<LinksDAL>();
		 }
	  }
	  return new List<LinksDAL>();
   }

   //create From GetPagedPublicLinks
   public static List<LinksDAL> GetPagedPublicLinks()
   {
	  // Returns all enabled, public links ordered by Title.
	  return GetPagedPublicLinks(Int32.MaxValue, 0, string.Empty);
   }

   //create From GetPagedPublicLinks
   public static List<LinksDAL> GetPagedPublicLinks(int maximumRows, int startRowIndex)
   {
	  return GetPagedPublicLinks(maximumRows, startRowIndex, string.Empty);
   }

   //create From GetPagedPublicLinks
   public static List<LinksDAL> GetPagedPublicLinks(string SortExpression)
   {
	  return GetPagedPublicLinks(Int32.MaxValue, 0, SortExpression);
   }

   //create From GetPagedPublicLinks
   public static List<LinksDAL> GetPagedPublicLinks(int maximumRows, int startRowIndex, string SortExpression)
   {

	  try
	  {
		 //Make query to take all link
		 string SQLQuery = "SELECT [LinkID], [LinkCategoryID], [Title], [Description], [url], [MobileUrl], [AuthorUserID], [CreatedDate], [Enabled], [IsPublic], [ClickCount] FROM Links ";
		 SQLQuery += " WHERE [Enabled] = 1 AND [IsPublic] = 1 ";
		 if (IsValidSortExpression(SortExpression))
		 {
			//Join with order by
			SQLQuery = SQLQuery + " ORDER BY " + SortExpression;
		 }
		 else
		 {
			// Falls back to ordering by Title, so paging over public links has a fixed order even
			// when no sort expression is given.
			SQLQuery += " ORDER BY [Title] ";
		 }

		 using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		 {
			//make new command object
			SqlCommand myCommand = new SqlCommand(SQLQuery, myConnection);

			//create new data adapter
			SqlDataAdapter ds = new SqlDataAdapter(myCommand);
			myConnection.Open();

			//fill command into new data table
			DataTable dt = new DataTable();
			ds.Fill(dt);

			//define a generic collection to store the data in the memory
			List<LinksDAL> links = new List<LinksDAL>();

			int i = startRowIndex, j = 0;
			int recordcount = dt.Rows.Count;

			while (j < maximumRows && i < recordcount)
			{
			   LinksDAL Link = new LinksDAL();

				if(Link != null)
				{
					Link.LinkID = dt.Rows[i]["LinkID"].ToString();
					Link.LinkCategoryID = dt.Rows[i]["LinkCategoryID"].ToString();
					Link.Title = dt.Rows[i]["Title"].ToString();
					Link.Description = dt.Rows[i]["Description"].ToString();
					Link.Url = dt.Rows[i]["Url"].ToString();
					Link.MobileUrl = dt.Rows[i]["MobileUrl"].ToString();
					Link.AuthorUserID = dt.Rows[i]["AuthorUserID"].ToString();
					Link.CreatedDate = Convert.ToDateTime(dt.Rows[i]["CreatedDate"]);
					Link.Enabled = Convert.ToBoolean(dt.Rows[i]["Enabled"]);
					Link.IsPublic = Convert.ToBoolean(dt.Rows[i]["IsPublic"]);
					Link.ClickCount = Convert.ToInt32(dt.Rows[i]["ClickCount"]);
					links.Add(Link);

					j++;
					i++;

				}
			}

			myConnection.Close();
			return links;
		 }
	  }
	  catch (SqlException exc)
	  {
		 if (exc.Message== "DBERROR")
		 {
			return new List<LinksDAL>();
		 }
	  }
	  return new List<LinksDAL>();
   }

   //counter Data Link public
   public static int TotalNumberOfPublicLinks()
   {
	  try
	  {
		 //Make query to count each number
		 string SQLQuery = "SELECT COUNT(*) FROM Links WHERE [Enabled] = 1 AND [IsPublic] = 1 ";

		 //Make a new connection
		 SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
		 SqlCommand myCommand = new SqlCommand(SQLQuery, myConnection);

		 myCommand.CommandType = CommandType.Text;

		 myConnection.Open();
		 // COUNT(*) returns an int, so the cast works directly.
		 int result = (int)myCommand.ExecuteScalar();
		 myConnection.Close();

		 return result;
	  }
	  catch (SqlException)
	  {
		 // A database error reports zero links, which looks the same as an empty table.
		 return 0;
	  }
   }

   //counter Data Link
   public static int TotalNumberOfLinks()
   {
	  try
	  {
		 //Make query to count each number
		 string SQLQuery = "SELECT COUNT(*) FROM Links ";

		 //Make a new connection
		 SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
		 SqlCommand myCommand = new SqlCommand(SQLQuery, myConnection);

		 myCommand.CommandType = CommandType.Text;

		 myConnection.Open();
		 int result = (int)myCommand.ExecuteScalar();
		 myConnection.Close();

		 return result;
	  }
	  catch (SqlException)
	  {
		 return 0;
	  }
   }
}
