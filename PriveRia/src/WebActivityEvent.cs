/*
 * Records one web activity event per construction. The constructor reads the current request's
 * user, address, browser, referrer and URL, and generates the event identifiers. It also fetches
 * the event type's display details through the GetIPDREventType stored procedure. WriteToLog then
 * sends those values to the UpdateActivityLog stored procedure. Each instance keeps its own
 * values, so concurrent requests do not see each other's; the properties return, and WriteToLog
 * sends, what this instance's constructor or setters wrote. Callers construct first and then call
 * WriteToLog. Any failure is swallowed: it leaves Initialized false, and WriteToLog then does
 * nothing.
 */
using System;
using System.Web;
using System.Data; 
using System.Data.SqlClient;
using System.Configuration;
using System.Security.Principal;
using System.Web.Caching;
using BRIRERA.Persons;
using Humanity.Utilities;

namespace PriveRia 
{
	/// <summary>
	/// This class records an event
	/// </summary>
	[Serializable()]
	public class WebActivityEvent
	{
		// Private methods and properties...
		private string _IPDREventID = "";
		private string _IPDREventTypeID = "";
		/// <summary>
		/// The culture is "en" until the constructor replaces it with the caller's value. If that
		/// value is null or blank, GetEventTypeDetails looks up "en" instead.
		/// </summary>
		private string _InvariantCulture = "en";
		private string _ResourceName =		"";
		private string _DisplayName = 		"";
		private string _XMLTemplateUrl = 		"";
		private string _IPDRServiceID = 		"";
		/// <summary>
		/// Holds the instance's creation time until the constructor overwrites it.
		/// </summary>
		private DateTime _IPDREventDateTime = DateTime.Now;
		private bool _IsSystemDefault = false;
		private string _AttributeHash = "";
	
		/// <summary>
		/// These request-scoped values belong to the instance built for that request.
		/// </summary>
		[NonSerialized] private HttpContext	 		_context;
		private string				_HumanityUserID;
		private string				_UserName;
		private string 				_UserHostAddress;
		private string  				_Organization;
		private string 				_UserAgent;
		private string 				_RequestReferrer;
		private string 				_RequestURL;
		[NonSerialized] private HttpBrowserCapabilities 		_browser;
		private DateTime				_LastUpdated;
		
		// set to true only if constructor is successful
		private bool Initialized = false;

		/// <summary>
		/// WebActivityEvent
		/// Constructor - generates a new IPDR event ID
		/// The constructor executes a System.Data.SqlClient.SqlDataReader with GetIPDREventType to retrieve event details
		/// </summary>
		/// <param name="IPDRServiceID">25-character GUID used for tracking IPDRs (could be the WebService serviceID or the application serviceID)</param>
		/// <param name="ResourceName">Identifies the resource/application for which the IPDR is being created</param>
		/// <param name="IPDREventTypeID">25-character GUID that uniquely identifies the type of event for which the IPDR is created</param>
		/// <param name="InvariantCulture">String in the form of "en-us" - "en" for English, "fr" for French, "sp" for Spanish, etc.</param>
		/// 
		
		public WebActivityEvent(string IPDRServiceID, string ResourceName, string IPDREventTypeID, string InvariantCulture)
		{								
			// Any exception here lands in the catch below, for example a null HttpContext.Current
			// outside a request, a User that is not a HumanityPrincipal, or a null IPDRServiceID
			// or ResourceName argument. Fields assigned before the failure keep their new values,
			// while WriteToLog stays disabled.
			try
			{
                _context = HttpContext.Current;
				
                if (_context.Request.IsAuthenticated)
                {
                    // Both casts throw InvalidCastException when the authenticated principal or
                    // identity is of another type, which aborts construction through the catch.
                    HumanityPrincipal p = (HumanityPrincipal)_context.User;
                    _HumanityUserID = p.Identity.Name;
                    HumanityIdentity hi = (HumanityIdentity)p.Identity;
                    // Stored as last name, a comma and a space, then first name.
                    _UserName = hi.LastName + ", " + hi.FirstName;
                }
                else
                {
                    _HumanityUserID = "Anonymous";
                    _UserName = "Anonymous";
                }

                // A fresh event ID is generated on each construction.
                _IPDREventID = GUIDSupport.GenerateGUID25();
				// The type ID is stored before the lookup below. When it is null or empty, the
				// lookup is skipped, and DisplayName, XMLTemplateUrl, LastUpdated and
				// IsSystemDefault keep their initial values.
				_IPDREventTypeID = IPDREventTypeID;
				_InvariantCulture = InvariantCulture;
                
				//Assign Service ID
				if (IPDRServiceID.Trim().Length > 0)
				{
					_IPDRServiceID = IPDRServiceID;
				}
				else
				{
					// A blank or whitespace-only IPDRServiceID falls back to "PORTAL". A null one
					// throws at Trim above and aborts construction.
					_IPDRServiceID = "PORTAL";
				}
				
				// define resource name
                if (ResourceName.Trim().Length > 0  )
				{
					_ResourceName = ResourceName;	
				}
				else if (_context.Request.Url != null)
				{
					_ResourceName = ExtractFileNameFromPath(_context.Request.Url.ToString());
				}
				else
				{
					_ResourceName = "UNKNOWN";
				}

				// Define DisplayName etc. to reflect the requested IPDREventTypeID
				if (_IPDREventTypeID != null && _IPDREventTypeID != "")
				{
					//do complete initialization with EventType code...
					GetEventTypeDetails(_IPDREventTypeID, _InvariantCulture);
				}

				_IPDREventDateTime = DateTime.Now;
				// A new value is generated on each construction and is sent by WriteToLog as
				// @AttributeHash.
				_AttributeHash = GUIDSupport.GenerateGUID();
		
				_UserHostAddress = _context.Request.UserHostAddress.ToString();
                
				if (_UserHostAddress == null ) { _UserHostAddress = "UNKNOWN" ; }
			
                // Always "INTERNAL" at construction; only the Organization setter changes what
                // WriteToLog sends.
                _Organization = "INTERNAL";

                _UserAgent = _context.Request.UserAgent;
                if (_UserAgent == null) { _UserAgent = "UNKNOWN"; }

                if (_context.Request.UrlReferrer != null)
                {
                    _RequestReferrer = _context.Request.UrlReferrer.ToString();
                }
                else
                {
                    _RequestReferrer = "UNKNOWN";
                }

                if (_context.Request.Url != null)
                {
                    _RequestURL = _context.Request.Url.ToString();
                }
                else
                {
                    _RequestURL = "UNKNOWN";
                }
	
                _browser = _context.Request.Browser;
                // When the request reports no capabilities, a new empty HttpBrowserCapabilities is
                // assigned, so WriteToLog can read its Browser name without a null check.
                if (_browser == null) { _browser = new HttpBrowserCapabilities(); }
 
				//if we've gotten this far, we're initialized...
				Initialized = true;

			}
			catch
			{
				// A failed construction disables WriteToLog for this instance.
				Initialized = false;
			}
		
		}
		
		//sample target:  http://localhost/SMC/CreateContract.aspx
		//sample result:  CreateContract.aspx
		
		private string ExtractFileNameFromPath(string CompleteFilePath)
		{
			try
			{
				string target = CompleteFilePath;
				string result = "";
				// LastIndexOf returns -1 when there is no slash, which makes x zero, so the whole
				// input is returned. Otherwise x points just past the last slash.
				int x = target.LastIndexOf("/") + 1;
		
				if (x > 0)
				{
					result = target.Substring(x);
				}
				else
				{
					result = CompleteFilePath;
				}
		
				return result;
			}
			catch
			{
				// Reached on a null input, where LastIndexOf throws; the null is handed back
				// unchanged.
				return CompleteFilePath;
			}
		}
	
		/// <summary>
		/// GetEventTypeDetails
		/// Executes a System.Data.SqlClient.SqlDataReader with GetIPDREventType to retrieve details about this event
		/// </summary>
		private void GetEventTypeDetails(string IPDREventTypeID, string InvariantCulture)
		{
			if (InvariantCulture == null || InvariantCulture.Trim() == "" ) { InvariantCulture = "en"; }
			// A blank type ID resets the four type details without querying. The constructor
			// passes any non-empty ID, so a whitespace-only ID such as " " reaches this branch.
			if (IPDREventTypeID == null || IPDREventTypeID.Trim() == "")
			{
				_DisplayName = "Unknown";
				_XMLTemplateUrl = "";
				_LastUpdated = DateTime.Now;
				_IsSystemDefault = false;
				return;
			}

			try
			{
				System.Data.SqlClient.SqlDataReader dr = GetIPDREventType(IPDREventTypeID, InvariantCulture);
				if (dr != null)
				{
					// Only the first row is read, and with no rows the details stay unchanged.
					// Each column is copied only when it is not DBNull, so a null column also
					// keeps the earlier value.
					if (dr.Read())
					{
						if (dr["DisplayName"] != System.DBNull.Value) { _DisplayName = (string) dr["DisplayName"];}
						if (dr["XMLTemplateUrl"] != System.DBNull.Value) { _XMLTemplateUrl = (string) dr["XMLTemplateUrl"];}
						if (dr["LastUpdated"] != System.DBNull.Value) { _LastUpdated = (DateTime) dr["LastUpdated"];}
						if (dr["IsSystemDefault"] != System.DBNull.Value) { _IsSystemDefault = (bool) dr["IsSystemDefault"];}	
					}
					// Closing the reader also closes its connection, because GetIPDREventType
					// opened it with CommandBehavior.CloseConnection.
					dr.Close();
				}
				else
				{
					// A null reader means the lookup failed, so the details are reset just as for
					// a blank ID.
					_DisplayName = "Unknown";
					_XMLTemplateUrl = "";
					_LastUpdated = DateTime.Now;
					_IsSystemDefault = false;
				}

			}
			catch
			{
			}
		}

		/// <summary>
		/// GetIPDREventType
		/// Executes a System.Data.SqlClient.SqlDataReader with GetIPDREventType to retrieve details about this event 
		/// </summary>
		public SqlDataReader GetIPDREventType(string IPDREventTypeID, string InvariantCulture)
		{
			try
			{
				// The connection string comes from the connectionString app setting, the same key
				// WriteToLog reads.
				SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetIPDREventType", conn);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parm = new SqlParameter("@IPDREventTypeID", SqlDbType.NVarChar, 25);
				parm.Value = IPDREventTypeID;
				myCommand.Parameters.Add(parm);
				// Size 2 caps the culture that is sent at two characters, so "en-us" reaches the
				// procedure as "en".
				SqlParameter parm2 = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 2);
				parm2.Value = InvariantCulture; 
				myCommand.Parameters.Add(parm2);
				conn.Open();
				SqlDataReader dr;
				// The connection stays open while the caller reads. CloseConnection ties it to the
				// reader, so the caller must close the reader to release it. Any failure returns
				// null instead of throwing.
				dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return dr;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// WriteToLog()
		/// Writes values to ActivityLog using UpdateActivityLog stored procedure
		/// </summary>
		public void WriteToLog()
		{
			try
			{
				// Runs only if the construction succeeded. The values sent are this instance's
				// fields, so they reflect its construction and any setter calls made
				// since.
				if (Initialized)
				{
					SqlConnection conn = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
					SqlCommand myCommand = new SqlCommand("UpdateActivityLog", conn);
					myCommand.CommandType = CommandType.StoredProcedure;
					SqlParameter parm = new SqlParameter("@IPDREventID", SqlDbType.NVarChar, 25);

					//IPDREventID - 25-Character GUID that uniquely identifies the event
					parm.Value = _IPDREventID;
					myCommand.Parameters.Add(parm);
					SqlParameter parm1 = new SqlParameter("@IPDREventTypeID", SqlDbType.NVarChar, 25);
					parm1.Value = _IPDREventTypeID;
					myCommand.Parameters.Add(parm1);

					SqlParameter parm2 = new SqlParameter("@DisplayName", SqlDbType.NVarChar, 100);
					parm2.Value = _DisplayName;
					myCommand.Parameters.Add(parm2);

					SqlParameter parm3 = new SqlParameter("@IPDREventUserID", SqlDbType.NVarChar, 25);
					parm3.Value = _HumanityUserID;
					myCommand.Parameters.Add(parm3);

					SqlParameter parm29 = new SqlParameter("@UserName", SqlDbType.NVarChar, 255);
					parm29.Value = _UserName;
					myCommand.Parameters.Add(parm29);
						
					SqlParameter parm4 = new SqlParameter("@IPDRServiceID", SqlDbType.NVarChar, 25);
					parm4.Value = _IPDRServiceID;
					myCommand.Parameters.Add(parm4);

					//UserHostAddress
					SqlParameter parm5 = new SqlParameter("@UserHostAddress", SqlDbType.NVarChar, 255);
					parm5.Value = _UserHostAddress;
					myCommand.Parameters.Add(parm5);

					//Organization

					SqlParameter parm6 = new SqlParameter("@Organization", SqlDbType.NVarChar, 255);
					parm6.Value = _Organization;
					myCommand.Parameters.Add(parm6);

					//UserAgent - the HTTP USER AGENT
					SqlParameter parm7 = new SqlParameter("@UserAgent", SqlDbType.NVarChar, 100);
					// Each parameter's size caps what is sent, so a 180-character user agent is
					// sent as its first 100 characters and URLs stop at 255.
					parm7.Value = _UserAgent;
					myCommand.Parameters.Add(parm7);

					// ReferringURL
					SqlParameter parm8 = new SqlParameter("@RequestReferrer", SqlDbType.NVarChar, 255);
					parm8.Value = _RequestReferrer;
					myCommand.Parameters.Add(parm8);
				     
					// RequestURL
					SqlParameter parm9 = new SqlParameter("@RequestURL", SqlDbType.NVarChar, 255);
					parm9.Value = _RequestURL;
					myCommand.Parameters.Add(parm9);

					//RequestedFile
					SqlParameter parm21 = new SqlParameter("@RequestedFile", SqlDbType.NVarChar, 100);
					parm21.Value = _ResourceName;
					myCommand.Parameters.Add(parm21);

					SqlParameter parm22 = new SqlParameter("@Browser", SqlDbType.NVarChar, 50);
					// An empty browser name is logged as "UNKNOWN".
					if (_browser.Browser.ToString() == "")
					{
						parm22.Value = "UNKNOWN"; 
					}
					else
					{
						parm22.Value = _browser.Browser.ToString();
					}
					myCommand.Parameters.Add(parm22); 

					//AttributeHash
					SqlParameter parm24 = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
					parm24.Value = _AttributeHash;
					myCommand.Parameters.Add(parm24);

					conn.Open();
					myCommand.ExecuteNonQuery();
					conn.Close();
				}
			}
			catch
			{
			}
		}
	
		public string HumanityUserID
		{
			get { return _HumanityUserID; }
		}

		public string UserName
		{
			get { return _UserName; }
		}

		public string RequestReferrer
		{
			get { return _RequestReferrer; }
		}
	
		public string RequestURL
		{
			get { return _RequestURL; }
		}
		
		public string UserHostAddress
		{
			get { return _UserHostAddress; }
		}

		public string Organization
		{
			get { return _Organization; }
			// The setter changes this instance's value, and WriteToLog sends that value instead
			// of "INTERNAL".
			set { _Organization = value; }
		}
	
		public string UserAgent
		{
			get { return _UserAgent; }
		}

		public HttpBrowserCapabilities Browser
		{
			get { return _browser; }
		}

		/// <summary>
		/// IPDREventID (25-Character GUID that uniquely identifies the event)
		/// 
		/// </summary>
		public string IPDREventID
		{
			get { return _IPDREventID; }
		}

		/// <summary>
		/// IPDREventTypeID
		/// </summary>
		public string IPDREventTypeID
		{
			get { return _IPDREventTypeID; }
			// Changing the type ID after construction does not repeat the lookup, so DisplayName
			// and the other type details still describe the earlier type.
			set { _IPDREventTypeID = value; }
		}

		/// <summary>
		/// UI Culture
		/// </summary>
		public string InvariantCulture
		{
			get { return _InvariantCulture; }
			// The culture is read only during construction, so setting it afterwards affects no
			// lookup.
			set { _InvariantCulture = value; }
		}

		/// <summary>
		/// ResourceName
		/// </summary>
		public string ResourceName
		{
			get { return _ResourceName; }
		}

		/// <summary>
		/// DisplayName
		/// </summary>
		public string DisplayName
		{
			get { return _DisplayName; }
			// A value set here replaces the looked-up name that WriteToLog sends as @DisplayName.
			set { _DisplayName = value; }
		}

		/// <summary>
		/// XMLTemplateUrl
		/// </summary>
		public string XMLTemplateUrl
		{
			get{ return _XMLTemplateUrl; }
			set{ _XMLTemplateUrl = value;}
		}

		/// <summary>
		/// IPDRServiceID
		/// </summary>
		public string IPDRServiceID
		{
			get{ return _IPDRServiceID; }
			set{ _IPDRServiceID = value; }
		}

		/// <summary>
		/// IPDREventDateTime
		/// </summary>
		public DateTime IPDREventDateTime
		{
			get{ return _IPDREventDateTime;}
			set{ _IPDREventDateTime = value; }
		}

		/// <summary>
		/// LastUpdated
		/// </summary>
		public DateTime LastUpdated
		{
			get{ return _LastUpdated;}
			set{ _LastUpdated = value;}
		}

		/// <summary>
		/// IsSystemDefault
		/// </summary>
		public bool IsSystemDefault
		{
			get { return _IsSystemDefault; }
			set { _IsSystemDefault = value; }
		}

		/// <summary>
		/// AttributeHash
		/// </summary>
		public string AttributeHash
		{
			get { return _AttributeHash; }
			set { _AttributeHash = value; }
		}


    }
}
