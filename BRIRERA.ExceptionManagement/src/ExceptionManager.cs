/*
 * Records exceptions in a SQL Server audit table and reads or deletes them again, using stored
 * procedures on the connection string in the appSettings key "connectionString". Publish joins an
 * HTML report of the exception chain from GetExceptionInfo with an environment report from
 * GetCurrentEnvironment, asks OKToPublish whether the exception type should be stored, and then
 * writes one audit row under a new identifier. ClearSingleException and ClearLog delete rows, and
 * GetException and GetExceptions return open readers over them. Every method catches its own
 * failures, so callers get no exceptions back: writers do nothing, readers return null and the
 * report builder returns an empty string.
 */
namespace BRIRERA.ExceptionManagement
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Configuration;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Security.Principal;
    using Humanity.Utilities;
    using System.Web;

    public class ExceptionManager
    {
        /// <summary>
        /// Walks the exception and each InnerException after it, appending one HTML block per
        /// exception numbered from 1. An exception with one inner exception gives blocks "Exception
        /// Count: 1" and "Exception Count: 2". A null argument gives a single line saying no
        /// exception was provided, and any failure, such as a property getter throwing during
        /// reflection, discards the partial text and returns an empty string.
        /// </summary>
        static string GetExceptionInfo(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (ex == null)
                {
                    sb.Append("<b>No Exception object has been provided.</b><br>");
                }
                else
                {
                    Exception e = ex;
                    int i = 1;
                    do
                    {
                        sb.Append("<b>Exception Information: </b><br>");
                        sb.Append("<b>Exception Count: </b>");
                        sb.Append(i.ToString());
                        sb.Append("<br>");
                        sb.Append("<b>Exception Type: </b>");
                        sb.Append("<font color=Red>");
                        sb.Append(e.GetType().FullName);
                        sb.Append("</font>");
                        sb.Append("<font color=Black>");
                        sb.Append("</font>");
                        sb.Append("<br>");
                        // Every public property of the runtime type is listed through reflection,
                        // so derived exception types also show their extra properties.
                        PropertyInfo[] p = e.GetType().GetProperties();
                        foreach (PropertyInfo pinfo in p)
                        {
                            // InnerException and StackTrace are left out here because the inner
                            // exception becomes the next pass of the loop and the stack trace is
                            // appended after the properties.
                            if ((pinfo.Name != "InnerException") && (pinfo.Name != "StackTrace"))
                            {
                                if (pinfo.GetValue(e, null) == null)
                                {
                                    sb.Append("NULL: <br>");
                                    sb.Append(pinfo.Name);
                                }
                                else
                                {
                                    sb.Append("<b>" + pinfo.Name + "</b>: " + pinfo.GetValue(e, null));
                                    sb.Append("<br>");
                                }
                            }
                        }
                        if (e.StackTrace != null)
                        {
                            sb.Append("<p></p>");
                            sb.Append("<b>StackTrace Information: </b>");
                            sb.Append("<br>&nbsp;&nbsp;" + e.StackTrace);
                        }
                        // Moving to the inner exception ends the loop once the innermost exception
                        // has been reported.
                        e = e.InnerException;
                        i++;
                    } while (e != null);
                }
                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds an HTML block describing the host and caller at the moment of logging. Each value
        /// is read inside its own try block, so if one value cannot be read, it is left out and the
        /// others still appear.
        /// </summary>
        static string GetCurrentEnvironment()
        {
            StringBuilder s = new StringBuilder();
            s.Append("<p></p>");
            s.Append("<b>Current Environment Information:</b><br>");
            // The application line is written only when the appSettings key "applicationName" is
            // present.
            if (ConfigurationManager.AppSettings["applicationName"] != null)
            {
                s.Append("<b>Application: </b>" + ConfigurationManager.AppSettings["applicationName"]);
                s.Append("<br>");
            }
            try
            {
                s.Append("<b>MachineName: </b>" + Environment.MachineName);
                s.Append("<br>");
            }
            catch
            {
            }
            try
            {
                // DateTime.Now gives the local time of the machine, not UTC.
                s.Append("<b>TimeStamp: </b>" + DateTime.Now.ToString());
                s.Append("<br>");
            }
            catch
            {
            }
            try
            {
                s.Append("<b>Assembly: </b>" + Assembly.GetExecutingAssembly().FullName);
                s.Append("<br>");
            }
            catch
            {
            }
            try
            {
                s.Append("<b>App Domain: </b>" + AppDomain.CurrentDomain.FriendlyName);
                s.Append("<br>");
            }
            catch
            {
            }
            try
            {
                // The thread principal and the Windows identity are both recorded because they can
                // differ, for example under impersonation or with a custom principal.
                s.Append("<b>Thread Identity (User GUID25): </b>" + Thread.CurrentPrincipal.Identity.Name);
                s.Append("<br>");
            }
            catch
            {
            }
            try
            {
                s.Append("<b>Windows Identity: </b>" + WindowsIdentity.GetCurrent().Name);
                s.Append("<br>");
            }
            catch
            {
            }
            return s.ToString();
        }

        /// <summary>
        /// Decides whether an exception should be written to the audit table; null and the exact
        /// types listed below return false, and everything else returns true. Matching compares the
        /// full type name as a string, so only exactly those types are rejected, and a subclass of
        /// one of them returns true unless it is listed itself, which is why ArgumentNullException
        /// and ArgumentOutOfRangeException appear beside ArgumentException.
        /// </summary>
        public static bool OKToPublish(Exception ex)
        {
            if (ex == null)
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.Data.SqlClient.SqlException")
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.ArgumentException")
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.ArgumentOutOfRangeException")
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.ArgumentNullException")
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.InvalidOperationException")
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.NullReferenceException")
            {
                return false;
            }
            if (ex.GetType().ToString() == "System.Threading.ThreadAbortException")
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes one audit row whose description is the exception report, then the environment
        /// report, then the caller's Message. The report is built before the OKToPublish check, so
        /// it is built even when nothing is stored. Connection, procedure and any other failures
        /// are swallowed, so logging never throws into the caller.
        /// </summary>
        public static void Publish(Exception ex, string Message)
        {
            string newGUID = "";
            StringBuilder s = new StringBuilder();
            s.Append(GetExceptionInfo(ex));
            s.Append("<p></p>");
            s.Append(GetCurrentEnvironment());
            s.Append(Message);
            try
            {
                // Because OKToPublish returns false for null, ex.Message below is read only for a
                // non-null exception.
                if (OKToPublish(ex))
                {
                    // The identifier from GUIDSupport.GenerateGUID25 becomes the row key sent as
                    // the 25-character @ExceptionAuditID, the same key ClearSingleException and
                    // GetException take.
                    newGUID = GUIDSupport.GenerateGUID25();
                    using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]))
                    {
                        SqlCommand myCommand = new SqlCommand("UpdateExceptionAudit", myConnection);
                        myCommand.CommandType = CommandType.StoredProcedure;
                        SqlParameter parameterExceptionAuditID = new SqlParameter("@ExceptionAuditID", SqlDbType.NVarChar, 25);
                        parameterExceptionAuditID.Value = newGUID;
                        myCommand.Parameters.Add(parameterExceptionAuditID);
                        // Only the exception's own Message goes into @Message, declared as 255
                        // characters; the full report goes into the NText @Description.
                        SqlParameter parameterMessage = new SqlParameter("@Message", SqlDbType.NVarChar, 255);
                        parameterMessage.Value = ex.Message;
                        myCommand.Parameters.Add(parameterMessage);
                        SqlParameter parameterDescription = new SqlParameter("@Description", SqlDbType.NText);
                        // HtmlDecode turns entities such as &nbsp; into plain characters but
                        // leaves the HTML tags in the stored text.
                        parameterDescription.Value = HttpUtility.HtmlDecode(s.ToString());
                        myCommand.Parameters.Add(parameterDescription);
                        myConnection.Open();
                        myCommand.ExecuteNonQuery();
                        myConnection.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the overload above without a caller message, and with a &lt;br&gt; instead of
        /// &lt;p&gt;&lt;/p&gt; between the two reports; the OKToPublish filter, stored procedure
        /// and parameters are identical.
        /// </summary>
        public static void Publish(Exception ex)
        {
            string newGUID = "";
            StringBuilder s = new StringBuilder();
            s.Append(GetExceptionInfo(ex));
            s.Append("<br>");
            s.Append(GetCurrentEnvironment());
            try
            {
                if (OKToPublish(ex))
                {
                    newGUID = GUIDSupport.GenerateGUID25();
                    using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]))
                    {
                        SqlCommand myCommand = new SqlCommand("UpdateExceptionAudit", myConnection);
                        myCommand.CommandType = CommandType.StoredProcedure;
                        SqlParameter parameterExceptionAuditID = new SqlParameter("@ExceptionAuditID", SqlDbType.NVarChar, 25);
                        parameterExceptionAuditID.Value = newGUID;
                        myCommand.Parameters.Add(parameterExceptionAuditID);
                        SqlParameter parameterMessage = new SqlParameter("@Message", SqlDbType.NVarChar, 255);
                        parameterMessage.Value = ex.Message;
                        myCommand.Parameters.Add(parameterMessage);
                        SqlParameter parameterDescription = new SqlParameter("@Description", SqlDbType.NText);
                        parameterDescription.Value = HttpUtility.HtmlDecode(s.ToString());
                        myCommand.Parameters.Add(parameterDescription);
                        myConnection.Open();
                        myCommand.ExecuteNonQuery();
                        myConnection.Close();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the audit row with the given 25-character identifier through the DeleteException
        /// procedure; failures are swallowed and nothing reports whether a row was found.
        /// </summary>
        public static void ClearSingleException(string ExceptionAuditID)
        {
            try
            {
                using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]))
                {
                    SqlCommand myCommand = new SqlCommand("DeleteException", myConnection);
                    myCommand.CommandType = CommandType.StoredProcedure;
                    SqlParameter parameterExceptionAuditID = new SqlParameter("@ExceptionAuditID", SqlDbType.NVarChar, 25);
                    parameterExceptionAuditID.Value = ExceptionAuditID;
                    myCommand.Parameters.Add(parameterExceptionAuditID);
                    myConnection.Open();
                    myCommand.ExecuteNonQuery();
                    myConnection.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes audit rows through the DeleteExceptions procedure, which takes no parameters;
        /// failures are swallowed.
        /// </summary>
        public static void ClearLog()
        {
            try
            {
                using (SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]))
                {
                    SqlCommand myCommand = new SqlCommand("DeleteExceptions", myConnection);
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myConnection.Open();
                    myCommand.ExecuteNonQuery();
                    myConnection.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns an open reader over one audit row, or null on any failure, after closing the
        /// connection if one was created. Unlike the methods above this is an instance method, so
        /// it needs an ExceptionManager object.
        /// </summary>
        public SqlDataReader GetException(string ExceptionAuditID)
        {
            SqlConnection myConnection = null;
            try
            {
                myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
                SqlCommand myCommand = new SqlCommand("GetException", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter parameterExceptionAuditID = new SqlParameter("@ExceptionAuditID", SqlDbType.NVarChar, 25);
                parameterExceptionAuditID.Value = ExceptionAuditID;
                myCommand.Parameters.Add(parameterExceptionAuditID);
                myConnection.Open();
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close or dispose the returned reader to release the connection.
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                return dr;
            }
            catch
            {
                if (myConnection != null)
                {
                    myConnection.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Returns an open reader over audit rows from the GetExceptions procedure, with a sort
        /// direction and row count; the caller must close the reader, which also closes the
        /// connection. A null SortOrder throws at ToUpper, before any connection exists, and the
        /// catch returns null.
        /// </summary>
        public SqlDataReader GetExceptions(string SortOrder, int RowsToReturn)
        {
            SqlConnection myConnection = null;
            try
            {
                // Any direction other than ASC or DESC in any letter case becomes "ASC", so only
                // those two values reach the 4-character @Direction parameter; "desc" passes
                // unchanged as lower case.
                if (SortOrder.ToUpper() != "ASC" && SortOrder.ToUpper() != "DESC")
                {
                    SortOrder = "ASC";
                }
                myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
                SqlCommand myCommand = new SqlCommand("GetExceptions", myConnection);
                myCommand.CommandType = CommandType.StoredProcedure;
                SqlParameter parameterDirection = new SqlParameter("@Direction", SqlDbType.NVarChar, 4);
                parameterDirection.Value = SortOrder;
                myCommand.Parameters.Add(parameterDirection);
                SqlParameter parameterRowsToReturn = new SqlParameter("@RowsToReturn", SqlDbType.Int);
                // RowsToReturn is sent as given without a range check, so zero or negative values
                // are left to the stored procedure.
                parameterRowsToReturn.Value = RowsToReturn;
                myCommand.Parameters.Add(parameterRowsToReturn);
                myConnection.Open();
                SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                return dr;
            }
            catch
            {
                if (myConnection != null)
                {
                    myConnection.Close();
                }
                return null;
            }
        }
    }
}
