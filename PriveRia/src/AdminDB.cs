/*
 * Wraps the database's stored procedures for portal administration data: object-to-role pairings,
 * security roles and their per-culture names, user role membership, portal settings, tabs, module
 * instances, module settings and module templates. Every method builds its own SqlConnection from
 * the connectionString app setting, names a stored procedure, binds each argument as a typed,
 * sized parameter and runs it, so the methods share no state and can be called in any order. Read
 * methods hand back an open SqlDataReader created with CommandBehavior.CloseConnection, so the
 * caller owns the connection until it closes the reader. Error handling differs by method: some
 * publish the exception and return null, false or 0, some discard it silently, and the rest let it
 * reach the caller. AddModule and UpdateModule chain calls: each pairs the module instance with a
 * fixed role through AddObjectRole before the module write, and removes that pairing when the
 * write fails.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using BRIRERA.ExceptionManagement;
using PriveRia;

namespace PriveRia	
{
	/// <summary>
	/// Has no fields, so one instance can serve any number of calls; each method opens its own
	/// connection and either closes it or hands it off inside the returned reader.
	/// </summary>
	public class  AdminDB 
	{
		/// <summary>
		/// Records a pairing of an object ID with a security role through the AddObjectRole
		/// procedure. AttributeHash is not taken from the caller but filled with a fresh value from
		/// GUIDSupport.GenerateGUID on each call. There is no try block, so a failure in Open or
		/// ExecuteNonQuery reaches the caller, which is how AddModule and UpdateModule reach their
		/// catch blocks.
		/// </summary>
		public void AddObjectRole(
			string ObjectID, 
			string SecurityRoleID)
		{
			// Each method reads the connectionString setting itself, and no connection object is
			// shared between calls or between methods.
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("AddObjectRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			// IDs are bound as NVarChar(25) here and in most methods below, so the procedure
			// receives at most 25 characters per ID.
			SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
			parameterObjectID.Value = ObjectID;
			myCommand.Parameters.Add(parameterObjectID);
			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = SecurityRoleID;
			myCommand.Parameters.Add(parameterSecurityRoleID);
			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			// A new GUID string is generated per call, so two pairings added for the same object
			// and role carry different AttributeHash values.
			parameterAttributeHash.Value = Humanity.Utilities.GUIDSupport.GenerateGUID();
			myCommand.Parameters.Add(parameterAttributeHash);
			// Open comes only after every parameter is bound. ExecuteNonQuery's affected-row count
			// is discarded, so the caller cannot tell whether a row was actually inserted.
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Returns the rows the GetObjectRole procedure yields for one object/role pair. On any
		/// exception, the error goes to ExceptionManager.Publish and null is returned, so callers
		/// must test for null before reading.
		/// </summary>
		public SqlDataReader GetObjectRole(
			string ObjectID, 
			string SecurityRoleID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetObjectRole", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
				parameterObjectID.Value = ObjectID;
				myCommand.Parameters.Add(parameterObjectID);
				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);
				
				myConnection.Open();
				// CloseConnection ties the connection's lifetime to the reader: the connection
				// stays open after this method returns, and it is closed only when the caller
				// closes or disposes the reader.
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				// A null return, not an empty reader, is how callers learn that the lookup itself
				// failed.
				return null;
			}
		}
		/// <summary>
		/// Same pattern as GetObjectRole but keyed on the object ID alone, so the reader can hold
		/// one row per role paired with that object. Returns null after publishing a failure.
		/// </summary>
		public SqlDataReader GetObjectRoles(
			string ObjectID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetObjectRoles", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
				parameterObjectID.Value = ObjectID;
				myCommand.Parameters.Add(parameterObjectID);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}				
		/// <summary>
		/// Reuses the GetObjectRole procedure but reduces its result to a bool instead of handing
		/// out the reader. Returns true only when the first Read finds a row and that row's
		/// ObjectID value is not a null reference. Any exception is published and turns into false.
		/// </summary>
		public bool IsCurrentObjectRole(
			string ObjectID, 
			string SecurityRoleID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetObjectRole", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
				parameterObjectID.Value = ObjectID;
				myCommand.Parameters.Add(parameterObjectID);
				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);				 
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				if (result != null)
				{
					// The short-circuit matters: the ObjectID indexer is reached only after Read
					// returned true, since reading a column with no current row throws. A row
					// whose ObjectID is database NULL still yields true here, because the indexer
					// returns DBNull.Value rather than null.
					bool isCurrent = result.Read() && result["ObjectID"] != null;
					// Closing the reader here also closes the connection, through CloseConnection,
					// before the bool is returned.
					result.Close();
					return isCurrent;
				} 
				return false;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return false;
			}
		}
		/// <summary>
		/// Removes one object/role pairing through DeleteObjectRole; UpdateModule calls it to undo
		/// the pairing it just added. Exceptions propagate to the caller.
		/// </summary>
		public void DeleteObjectRole(
			string ObjectID, 
			string SecurityRoleID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("DeleteObjectRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
			parameterObjectID.Value = ObjectID;
			myCommand.Parameters.Add(parameterObjectID);
			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = SecurityRoleID;
			myCommand.Parameters.Add(parameterSecurityRoleID);
			
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Keyed on the object ID alone, unlike DeleteObjectRole, which also names the role.
		/// AddModule uses this method to undo its AddObjectRole call. Exceptions propagate.
		/// </summary>
		public void DeleteObjectRoles(
			string ObjectID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("DeleteObjectRoles", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
			parameterObjectID.Value = ObjectID;
			myCommand.Parameters.Add(parameterObjectID);
			
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}						
		/// <summary>
		/// Reads a single ObjectRoleCount value from the first row returned by CountObjectRoles.
		/// Every failure ends in the bare catch and yields 0 without being published, including an
		/// empty result set, a failed connection or a column that is not an int. A 0 therefore
		/// means either no roles or an error.
		/// </summary>
		public int CountObjectRoles(
			string ObjectID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("CountObjectRoles", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterObjectID = new SqlParameter("@ObjectID", SqlDbType.NVarChar, 25);
				parameterObjectID.Value = ObjectID;
				myCommand.Parameters.Add(parameterObjectID);				 
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				if (result != null)
				{
					// Read's return value is not checked: with no row, the indexer below throws
					// InvalidOperationException, which the catch turns into 0.
					result.Read();
					if (result["ObjectRoleCount"] != System.DBNull.Value)
					{
						// The unboxing cast needs the column to arrive as a SQL int; a bigint or
						// decimal value throws InvalidCastException and the method returns 0. For
						// example, a stored int 3 is returned as 3, and a database NULL takes the
						// branch that returns 0.
						return (int)result["ObjectRoleCount"]; 						
					}
					return 0;
				} 
				return 0;
			}
			catch
			{
				return 0;
			}		
		}
		/// <summary>
		/// Fetches one tab by portal and tab ID through GetTab. The reader carries the connection
		/// and must be closed by the caller; null marks a failure that has been published.
		/// </summary>
		public SqlDataReader GetTab(string portalId, string TabID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetTab", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				parameterPortalID.Value = portalId;
				myCommand.Parameters.Add(parameterPortalID);
				SqlParameter parameterTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
				parameterTabID.Value = TabID;
				myCommand.Parameters.Add(parameterTabID);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}
		/// <summary>
		/// Calls GetLocalizedPortalRoles with the portal ID and the current UI culture, exactly as
		/// the GetLocalizedPortalRoles method below does, so the two methods send identical
		/// requests for the same input.
		/// </summary>
		public SqlDataReader GetPortalRoles(
			string portalId)
		{ 
			try 
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetLocalizedPortalRoles", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				parameterPortalID.Value = portalId;
				myCommand.Parameters.Add(parameterPortalID);
				// The culture parameter is sized to two characters, and SqlClient truncates a
				// longer string input to the declared size. A value such as "en-US" would
				// therefore reach the procedure as "en".
				SqlParameter parameterInvariantCulture  = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 2);
				parameterInvariantCulture.Value = ContentLocalization.UICultureState();
				myCommand.Parameters.Add(parameterInvariantCulture);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);					
				
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}
		/// <summary>
		/// Same procedure and parameters as GetPortalRoles. The culture comes from
		/// ContentLocalization.UICultureState at call time, not from the caller.
		/// </summary>
		public SqlDataReader GetLocalizedPortalRoles(
			string portalId)
		{
			try 
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetLocalizedPortalRoles", myConnection);
				
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				parameterPortalID.Value = portalId;
				myCommand.Parameters.Add(parameterPortalID);
				SqlParameter parameterInvariantCulture  = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 2);
				parameterInvariantCulture.Value = ContentLocalization.UICultureState();
				myCommand.Parameters.Add(parameterInvariantCulture);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);					
				
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}
		/// <summary>
		/// Reads RecordCount from the first row of CountLocalizedPortalRoles, sending the same
		/// portal and culture parameters as GetLocalizedPortalRoles. Failures are published and
		/// reported as 0, so 0 can mean either no rows or an error.
		/// </summary>
		public int CountLocalizedPortalRoles(string PortalID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("CountLocalizedPortalRoles", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				parameterPortalID.Value = PortalID;
				myCommand.Parameters.Add(parameterPortalID);	
				SqlParameter parameterInvariantCulture  = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 2);
				parameterInvariantCulture.Value = ContentLocalization.UICultureState();
				myCommand.Parameters.Add(parameterInvariantCulture);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				if (result != null)
				{
					result.Read();
					// recordCount starts at 0, so a database NULL in RecordCount reports 0. The
					// value is held in a local so the reader, and with it the connection, can be
					// closed before returning.
					int recordCount = 0;
					if (result["RecordCount"] != System.DBNull.Value)
					{
						recordCount = (int)result["RecordCount"]; 						
					}
					result.Close();
					return recordCount;
				} 
				return 0;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return 0;
			}
		}
		/// <summary>
		/// Returns the reader from GetSingleSecurityRole for one role ID, or null after publishing
		/// a failure.
		/// </summary>
		public SqlDataReader GetSingleSecurityRole(string SecurityRoleID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetSingleSecurityRole", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}	
		/// <summary>
		/// Same shape as GetSingleSecurityRole but calls GetLocalizedSecurityRole. No culture is
		/// sent from here, although the portal-role lookups above send one.
		/// </summary>
		public SqlDataReader GetLocalizedSecurityRole(string SecurityRoleID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetLocalizedSecurityRole", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}	
		/// <summary>
		/// Looks up role names for a portal and a role through GetLocalizedRoleNames. No culture
		/// parameter is sent, and null is returned after a published failure.
		/// </summary>
		public SqlDataReader GetLocalizedRoleNames(string PortalID, string SecurityRoleID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetLocalizedRoleNames", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				parameterPortalID.Value = PortalID;
				myCommand.Parameters.Add(parameterPortalID);
				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}	
		/// <summary>
		/// Takes the culture from the caller instead of UICultureState. Its parameter is declared
		/// with size 22, so strings up to 22 characters pass whole, whereas the other
		/// InvariantCulture parameters in this class keep only 2.
		/// </summary>
		public SqlDataReader GetLocalizedRoleName(string SecurityRoleID, string InvariantCulture)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetLocalizedRoleName", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);
				SqlParameter parameterInvariantCulture  = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 22);
				parameterInvariantCulture.Value = InvariantCulture;
				myCommand.Parameters.Add(parameterInvariantCulture);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}	
		/// <summary>
		/// Lists roles for a portal and an IPDRServiceID through GetServiceRoles. Returns the open
		/// reader, or null after publishing a failure.
		/// </summary>
		public SqlDataReader GetServiceRoles(
			string portalId, 
			string IPDRServiceID)
		{
			try 
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetServiceRoles", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				parameterPortalID.Value = portalId;
				myCommand.Parameters.Add(parameterPortalID);
				SqlParameter parameterIPDRServiceID = new SqlParameter("@IPDRServiceID", SqlDbType.NVarChar, 25);
				parameterIPDRServiceID.Value = IPDRServiceID;
				myCommand.Parameters.Add(parameterIPDRServiceID);
				
				myConnection.Open();
				SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
				
				return result;
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
				return null;
			}
		}
		/// <summary>
		/// Writes a role through UpdateSecurityRole, the same procedure UpdateRole calls with the
		/// same seven parameters, so whether a call inserts or updates rests with the procedure and
		/// the SecurityRoleID given. The caller supplies the ID, while AttributeHash is a fresh
		/// GUID each time. Exceptions propagate to the caller.
		/// </summary>
		public void AddRole(
			string SecurityRoleID,
			string roleName, 
			string RoleTypeID, 
			string portalId, 
			string OwnerID, 
			bool IsSystemDefault)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateSecurityRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = SecurityRoleID;
			myCommand.Parameters.Add(parameterSecurityRoleID);

			SqlParameter parameterRoleName = new SqlParameter("@RoleName", SqlDbType.NVarChar, 50);
			parameterRoleName.Value = roleName;
			myCommand.Parameters.Add(parameterRoleName);

			SqlParameter parameterRoleTypeID = new SqlParameter("@RoleTypeID", SqlDbType.NVarChar, 25);
			parameterRoleTypeID.Value = RoleTypeID;
			myCommand.Parameters.Add(parameterRoleTypeID);

			SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			parameterPortalID.Value = portalId;
			myCommand.Parameters.Add(parameterPortalID);

			SqlParameter parameterOwnerID = new SqlParameter("@OwnerID", SqlDbType.NVarChar, 25);
			parameterOwnerID.Value = OwnerID;
			myCommand.Parameters.Add(parameterOwnerID);

			// A Bit parameter with no size; the bool is sent as 0 or 1.
			SqlParameter parameterIsSystemDefault = new SqlParameter("@IsSystemDefault", SqlDbType.Bit);
			parameterIsSystemDefault.Value = IsSystemDefault;
			myCommand.Parameters.Add(parameterIsSystemDefault);

			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			parameterAttributeHash.Value = Humanity.Utilities.GUIDSupport.GenerateGUID();
			myCommand.Parameters.Add(parameterAttributeHash);
			
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		public void DeleteRole(string roleId)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);;
			SqlCommand myCommand = new SqlCommand("DeleteSecurityRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = roleId;
			myCommand.Parameters.Add(parameterSecurityRoleID);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Removes the name stored for one role in one culture. Errors are published and not
		/// rethrown, so the caller gets no signal that the delete failed.
		/// </summary>
		public void DeleteSecurityRoleName(
			string SecurityRoleID,
			string InvariantCulture
			)
		{
			try 
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("DeleteSecurityRoleName", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);
                
				// The two-character size truncates a longer culture string before it reaches the
				// procedure; for example, "fr-CA" becomes "fr".
				SqlParameter parameterInvariantCulture = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 2);
				parameterInvariantCulture.Value = InvariantCulture;
				myCommand.Parameters.Add(parameterInvariantCulture);

				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
			}
		}					
		/// <summary>
		/// Stores a role's name for one culture through UpdateSecurityRoleName. The parameter sizes
		/// cap RoleName at 50 characters and the culture at 2. As in DeleteSecurityRoleName, a
		/// failure is published and then swallowed.
		/// </summary>
		public void UpdateSecurityRoleName(
			string SecurityRoleID,
			string RoleName,
			string InvariantCulture)
		{	
			try 
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("UpdateSecurityRoleName", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
				parameterSecurityRoleID.Value = SecurityRoleID;
				myCommand.Parameters.Add(parameterSecurityRoleID);

				SqlParameter parameterRoleName = new SqlParameter("@RoleName", SqlDbType.NVarChar, 50);
				parameterRoleName.Value = RoleName;
				myCommand.Parameters.Add(parameterRoleName);

				SqlParameter parameterInvariantCulture  = new SqlParameter("@InvariantCulture", SqlDbType.NVarChar, 2);
				parameterInvariantCulture.Value = InvariantCulture;
				myCommand.Parameters.Add(parameterInvariantCulture);

				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception e)
			{
				ExceptionManager.Publish(e);
			}
		}
		/// <summary>
		/// Uses the same procedure, parameters and GUID-generated AttributeHash as AddRole, so an
		/// edit to one method's parameter list leaves the two out of step unless both are changed.
		/// </summary>
		public void UpdateRole(
			string SecurityRoleID,
			string RoleName,
			string RoleTypeID, 
			string portalId, 
			string OwnerID, 
			bool IsSystemDefault)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateSecurityRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = SecurityRoleID;
			myCommand.Parameters.Add(parameterSecurityRoleID);

			SqlParameter parameterRoleName = new SqlParameter("@RoleName", SqlDbType.NVarChar, 50);
			parameterRoleName.Value = RoleName;
			myCommand.Parameters.Add(parameterRoleName);

			SqlParameter parameterRoleTypeID = new SqlParameter("@RoleTypeID", SqlDbType.NVarChar, 25);
			parameterRoleTypeID.Value = RoleTypeID;
			myCommand.Parameters.Add(parameterRoleTypeID);

			SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			parameterPortalID.Value = portalId;
			myCommand.Parameters.Add(parameterPortalID);

			SqlParameter parameterOwnerID = new SqlParameter("@OwnerID", SqlDbType.NVarChar, 25);
			parameterOwnerID.Value = OwnerID;
			myCommand.Parameters.Add(parameterOwnerID);

			SqlParameter parameterIsSystemDefault = new SqlParameter("@IsSystemDefault", SqlDbType.Bit);
			parameterIsSystemDefault.Value = IsSystemDefault;
			myCommand.Parameters.Add(parameterIsSystemDefault);


			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			parameterAttributeHash.Value = Humanity.Utilities.GUIDSupport.GenerateGUID();
			myCommand.Parameters.Add(parameterAttributeHash);			
			
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Returns the membership rows from GetSecurityRoleMembership for one role. There is no try
		/// block, so unlike the lookups above, a failure throws to the caller instead of returning
		/// null.
		/// </summary>
		public SqlDataReader GetRoleMembers(string roleId)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("GetSecurityRoleMembership", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;
			SqlParameter parameterRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterRoleID.Value = roleId;
			myCommand.Parameters.Add(parameterRoleID);

			myConnection.Open();
			SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return result;
		}

		/// <summary>
		/// Adds a user to a role through AddUserSecurityRole, sending a fresh GUID as
		/// AttributeHash. Exceptions propagate to the caller.
		/// </summary>
		public void AddUserRole(string roleId, string userId)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("AddUserSecurityRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = roleId;
			myCommand.Parameters.Add(parameterSecurityRoleID);

			SqlParameter parameterUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 25);
			parameterUserID.Value = userId;
			myCommand.Parameters.Add(parameterUserID);

			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 25);
			parameterAttributeHash.Value = Humanity.Utilities.GUIDSupport.GenerateGUID();
			myCommand.Parameters.Add(parameterAttributeHash);			
			
			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Removes one user from one role; both IDs are required, matching the pair that
		/// AddUserRole sends.
		/// </summary>
		public void DeleteUserRole(string roleId, string userId)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("DeleteUserSecurityRole", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterSecurityRoleID = new SqlParameter("@SecurityRoleID", SqlDbType.NVarChar, 25);
			parameterSecurityRoleID.Value = roleId;
			myCommand.Parameters.Add(parameterSecurityRoleID);

			SqlParameter parameterUserID = new SqlParameter("@UserID", SqlDbType.NVarChar, 25);
			parameterUserID.Value = userId;
			myCommand.Parameters.Add(parameterUserID);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Takes no parameters and returns whatever GetUsers yields. The caller must close the
		/// reader to release the connection, and failures throw.
		/// </summary>
		public SqlDataReader GetUsers()
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("GetUsers", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			myConnection.Open();
			SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return result;
		}

		/// <summary>
		/// Writes a portal's name, banner URL, title markup and menu flag through UpdatePortalInfo.
		/// The title goes as SqlDbType.Text with no declared size, while the name and URL are
		/// limited to 128 and 255 characters by their parameter sizes.
		/// </summary>
		public void UpdatePortalInfo(string portalId, string portalName, string PortalBannerURL, string TitleHTML, bool MenuInModule)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdatePortalInfo", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterPortalID = new SqlParameter("@PortalId", SqlDbType.NVarChar, 25);
			parameterPortalID.Value = portalId;
			myCommand.Parameters.Add(parameterPortalID);

			SqlParameter parameterPortalName = new SqlParameter("@PortalName", SqlDbType.NVarChar, 128);
			parameterPortalName.Value = portalName;
			myCommand.Parameters.Add(parameterPortalName);

			SqlParameter parameterPortalBannerURL = new SqlParameter("@PortalBannerURL", SqlDbType.NVarChar, 255);
			parameterPortalBannerURL.Value = PortalBannerURL;
			myCommand.Parameters.Add(parameterPortalBannerURL);

			SqlParameter parameterTitleHTML = new SqlParameter("@TitleHTML", SqlDbType.Text);
			parameterTitleHTML.Value = TitleHTML;
			myCommand.Parameters.Add(parameterTitleHTML);

			SqlParameter parameterMenuInModule = new SqlParameter("@MenuInModule", SqlDbType.Bit, 1);
			parameterMenuInModule.Value = MenuInModule;
			myCommand.Parameters.Add(parameterMenuInModule);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Writes a full tab definition through UpdateTabDefinition. AttributeHash comes from the
		/// caller rather than from GenerateGUID. BreadCrumbText is capped at 20 characters, while
		/// BranchID and ParentTabID are sized 50, wider than the tab and portal IDs.
		/// </summary>
		public void UpdateTab(string portalId, string tabId, string BranchID, string tabName, int tabOrder, string BreadCrumbText, bool DisplayOnTabBar, bool IsSystemDefault, string ParentTabID, bool Enabled, string AttributeHash)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateTabDefinition", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterPortalID = new SqlParameter("@PortalId", SqlDbType.NVarChar, 25);
			parameterPortalID.Value = portalId;
			myCommand.Parameters.Add(parameterPortalID);

			SqlParameter parameterTabID = new SqlParameter("@TabId", SqlDbType.NVarChar, 25);
			parameterTabID.Value = tabId;
			myCommand.Parameters.Add(parameterTabID);

			SqlParameter parameterBranchID = new SqlParameter("@BranchID", SqlDbType.NVarChar, 50);
			parameterBranchID.Value = BranchID;
			myCommand.Parameters.Add(parameterBranchID);

			SqlParameter parameterTabName = new SqlParameter("@TabName", SqlDbType.NVarChar, 50);
			parameterTabName.Value = tabName;
			myCommand.Parameters.Add(parameterTabName);

			// For a fixed-width Int, the size value 4 is just the int's byte width; the order
			// number passes unchanged.
			SqlParameter parameterTabOrder = new SqlParameter("@TabOrder", SqlDbType.Int, 4);
			parameterTabOrder.Value = tabOrder;
			myCommand.Parameters.Add(parameterTabOrder);

			SqlParameter parameterBreadCrumbText = new SqlParameter("@BreadCrumbText", SqlDbType.NVarChar, 20);
			parameterBreadCrumbText.Value = BreadCrumbText;
			myCommand.Parameters.Add(parameterBreadCrumbText);

			SqlParameter parameterDisplayOnTabBar = new SqlParameter("@DisplayOnTabBar", SqlDbType.Bit, 1);
			parameterDisplayOnTabBar.Value = DisplayOnTabBar;
			myCommand.Parameters.Add(parameterDisplayOnTabBar);

			SqlParameter parameterIsSystemDefault = new SqlParameter("@IsSystemDefault", SqlDbType.Bit, 1);
			parameterIsSystemDefault.Value = IsSystemDefault;
			myCommand.Parameters.Add(parameterIsSystemDefault);

			SqlParameter parameterParentTabID = new SqlParameter("@ParentTabID", SqlDbType.NVarChar, 50);
			parameterParentTabID.Value = ParentTabID;
			myCommand.Parameters.Add(parameterParentTabID);

			SqlParameter parameterEnabled = new SqlParameter("@Enabled", SqlDbType.Bit, 1);
			parameterEnabled.Value = Enabled;
			myCommand.Parameters.Add(parameterEnabled);

			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			parameterAttributeHash.Value =AttributeHash;
			myCommand.Parameters.Add(parameterAttributeHash);			

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Passes only the tab ID and a direction bit to UpdateParentTabOrder, so the new position
		/// is computed by the procedure, not here. MoveTabUp true sends bit 1.
		/// </summary>
		public void UpdateParentTabOrder(string TabID, bool MoveTabUp)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateParentTabOrder", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
			parameterTabID.Value = TabID;
			myCommand.Parameters.Add(parameterTabID);

			SqlParameter parameterMoveUp = new SqlParameter("@MoveUp", SqlDbType.Bit);
			parameterMoveUp.Value = MoveTabUp;
			myCommand.Parameters.Add(parameterMoveUp);


			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Makes the same direction-only call as UpdateParentTabOrder, but against the
		/// UpdateChildTabOrder procedure.
		/// </summary>
		public void UpdateChildTabOrder(string TabID, bool MoveTabUp)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateChildTabOrder", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
			parameterTabID.Value = TabID;
			myCommand.Parameters.Add(parameterTabID);

			SqlParameter parameterMoveUp = new SqlParameter("@MoveUp", SqlDbType.Bit);
			parameterMoveUp.Value = MoveTabUp;
			myCommand.Parameters.Add(parameterMoveUp);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Sets an explicit order value for a tab, in contrast to the two direction-based moves
		/// above.
		/// </summary>
		public void UpdateTabOrder(string tabId, int tabOrder)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateTabOrder", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterTabID = new SqlParameter("@TabId", SqlDbType.NVarChar, 25);
			parameterTabID.Value = tabId;
			myCommand.Parameters.Add(parameterTabID);

			SqlParameter parameterTabOrder = new SqlParameter("@TabOrder", SqlDbType.Int, 4);
			parameterTabOrder.Value = tabOrder;			
			myCommand.Parameters.Add(parameterTabOrder);			

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Re-parents a tab by sending only the tab ID and the new parent ID to UpdateTabParent; no
		/// order value is passed.
		/// </summary>
		public void UpdateTabParent(string TabID, string ParentTabID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateTabParent", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
			parameterTabID.Value = TabID;
			myCommand.Parameters.Add(parameterTabID);

			SqlParameter parameterParentID = new SqlParameter("@ParentTabID", SqlDbType.NVarChar, 25);
			parameterParentID.Value = ParentTabID;			
			myCommand.Parameters.Add(parameterParentID);			

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}
		/// <summary>
		/// Computes the next order slot for a child of ParentTabID by asking GetTopParentTabOrder
		/// under a fixed portal ID and adding one. Any failure returns 0 without publishing, for
		/// example a null scalar (ToString throws), a DBNull scalar (its empty string fails
		/// int.Parse) or a connection error.
		/// </summary>
		public int GetNewTabOrder(string ParentTabID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("GetTopParentTabOrder", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;
				SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
				// this is the ID for the root portal.
				parameterPortalID.Value = "A225DEB07BCC4A7D8C6B15A07";
				myCommand.Parameters.Add(parameterPortalID);
				SqlParameter parameterParentTabID = new SqlParameter("@ParentTabID", SqlDbType.NVarChar, 25);
				// Trim runs inside the try, so a null ParentTabID raises NullReferenceException,
				// which the catch turns into 0.
				parameterParentTabID.Value = ParentTabID.Trim();
				myCommand.Parameters.Add(parameterParentTabID);
				
				myConnection.Open();
				int MaxTabOrder  = int.Parse(myCommand.ExecuteScalar().ToString());
				myConnection.Close();
				// Example: ExecuteScalar returns 7, "7" parses to 7, and 8 is returned as the new
				// order.
				MaxTabOrder++;
				return MaxTabOrder;
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Deletes a tab definition by ID. The empty catch discards every exception, so a failed
		/// delete looks the same to the caller as a successful one.
		/// </summary>
		public void DeleteTab(string tabId)
		{
			try 
			{
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("DeleteTabDefinition", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter parameterTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
				parameterTabID.Value = tabId;
				myCommand.Parameters.Add(parameterTabID);

				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch{}
		}

		/// <summary>
		/// Moves a module instance to a new order position and pane in one UpdateModuleOrder call,
		/// using the caller-supplied AttributeHash.
		/// </summary>
		public void UpdateModuleOrder(string ModuleInstanceID, int ModuleOrder, string pane, string AttributeHash)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateModuleOrder", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleInstanceID = new SqlParameter("@ModuleInstanceID", SqlDbType.NVarChar, 25);
			parameterModuleInstanceID.Value = ModuleInstanceID;
			myCommand.Parameters.Add(parameterModuleInstanceID);

			SqlParameter parameterModuleOrder = new SqlParameter("@ModuleOrder", SqlDbType.Int, 4);
			parameterModuleOrder.Value = ModuleOrder;
			myCommand.Parameters.Add(parameterModuleOrder);

			SqlParameter parameterPaneName = new SqlParameter("@PaneName", SqlDbType.NVarChar, 256);
			parameterPaneName.Value = pane;
			myCommand.Parameters.Add(parameterPaneName);

			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			parameterAttributeHash.Value = AttributeHash;
			myCommand.Parameters.Add(parameterAttributeHash);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Creates a module instance in two steps that do not share a transaction: it first pairs
		/// the instance ID with a fixed role through AddObjectRole, then inserts the module through
		/// AddModuleInstance. An exception in either step reaches the catch, which removes the
		/// pairings for that ID and rethrows, so the caller still sees the original error.
		/// </summary>
		public void AddModule(string ModuleInstanceID, string TabID, int moduleOrder, string paneName, string title, string ModuleTemplateID, int cacheTime, bool showMobile, bool ContentHidden, bool Borderless, bool DisplayTitle, string AttributeHash)
		{
			try
			{
				// Runs first; if this call itself throws, the catch below still calls
				// DeleteObjectRoles for the ID before rethrowing.
				AddObjectRole(ModuleInstanceID, "AF5BD1CD511B4107B9F28EA5B");
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("AddModuleInstance", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter parameterModuleInstanceID = new SqlParameter("@ModuleInstanceID", SqlDbType.NVarChar, 25);
				parameterModuleInstanceID.Value = ModuleInstanceID;
				myCommand.Parameters.Add(parameterModuleInstanceID);

				SqlParameter parameterModuleTemplateID = new SqlParameter("@ModuleTemplateID", SqlDbType.NVarChar, 25);
				parameterModuleTemplateID.Value = ModuleTemplateID;
				myCommand.Parameters.Add(parameterModuleTemplateID);

				SqlParameter parameterTabID = new SqlParameter("@TabID", SqlDbType.NVarChar, 25);
				parameterTabID.Value = TabID;
				myCommand.Parameters.Add(parameterTabID);

				SqlParameter parameterModuleOrder = new SqlParameter("@ModuleOrder", SqlDbType.Int, 4);
				parameterModuleOrder.Value = moduleOrder;
				myCommand.Parameters.Add(parameterModuleOrder);

				SqlParameter parameterTitle = new SqlParameter("@ModuleTitle", SqlDbType.NVarChar, 256);
				parameterTitle.Value = title;
				myCommand.Parameters.Add(parameterTitle);

				SqlParameter parameterPaneName = new SqlParameter("@PaneName", SqlDbType.NVarChar, 256);
				parameterPaneName.Value = paneName;
				myCommand.Parameters.Add(parameterPaneName);

				SqlParameter parameterCacheTime = new SqlParameter("@CacheTime", SqlDbType.Int, 4);
				parameterCacheTime.Value = cacheTime;
				myCommand.Parameters.Add(parameterCacheTime);

				SqlParameter parameterShowMobile = new SqlParameter("@ShowMobile", SqlDbType.Bit, 1);
				parameterShowMobile.Value = showMobile;
				myCommand.Parameters.Add(parameterShowMobile);
                
				SqlParameter parameterContentHidden = new SqlParameter("@ContentHidden", SqlDbType.Bit, 1);
				parameterContentHidden.Value = ContentHidden;
				myCommand.Parameters.Add(parameterContentHidden);                    
                
				SqlParameter parameterBorderless = new SqlParameter("@Borderless", SqlDbType.Bit, 1);
				parameterBorderless.Value = Borderless;
				myCommand.Parameters.Add(parameterBorderless);

				SqlParameter parameterDisplayTitle = new SqlParameter("@DisplayTitle", SqlDbType.Bit, 1);
				parameterDisplayTitle.Value = DisplayTitle;
				myCommand.Parameters.Add(parameterDisplayTitle);

				SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
				parameterAttributeHash.Value = AttributeHash;
				myCommand.Parameters.Add(parameterAttributeHash);

				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch
			{
				// Rollback the Object Role add if the module add fails, then report the failure.
				DeleteObjectRoles(ModuleInstanceID);
				// A bare throw keeps the original exception object and its stack trace.
				throw;
			} 
		}

		/// <summary>
		/// Rewrites a module instance through UpdateModuleInstance after adding the same fixed role
		/// pairing that AddModule uses. Unlike AddModule, the catch does not rethrow: any failure
		/// removes that one pairing with DeleteObjectRole, and the method returns normally. The
		/// template and tab IDs are not parameters here.
		/// </summary>
		public void UpdateModule(string ModuleInstanceID, int moduleOrder, string paneName, string title, int cacheTime, bool showMobile, bool ContentHidden, bool Borderless, bool DisplayTitle, string AttributeHash)
		{
			try
			{
				// Because we are overwriting an existing record, we will simply try to insert 
				// a new element id/programmatic role.
				AddObjectRole(ModuleInstanceID, "AF5BD1CD511B4107B9F28EA5B");
				// If the AddObjectRole call above throws, control goes straight to the catch,
				// which still deletes the pairing for this ID and role.
				SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
				SqlCommand myCommand = new SqlCommand("UpdateModuleInstance", myConnection);
				myCommand.CommandType = CommandType.StoredProcedure;

				SqlParameter parameterModuleInstanceID = new SqlParameter("@ModuleInstanceID", SqlDbType.NVarChar, 25);
				parameterModuleInstanceID.Value = ModuleInstanceID;
				myCommand.Parameters.Add(parameterModuleInstanceID);

				SqlParameter parameterModuleOrder = new SqlParameter("@ModuleOrder", SqlDbType.Int, 4);
				parameterModuleOrder.Value = moduleOrder;
				myCommand.Parameters.Add(parameterModuleOrder);

				SqlParameter parameterTitle = new SqlParameter("@ModuleTitle", SqlDbType.NVarChar, 256);
				parameterTitle.Value = title;
				myCommand.Parameters.Add(parameterTitle);

				SqlParameter parameterPaneName = new SqlParameter("@PaneName", SqlDbType.NVarChar, 256);
				parameterPaneName.Value = paneName;
				myCommand.Parameters.Add(parameterPaneName);

				SqlParameter parameterCacheTime = new SqlParameter("@CacheTime", SqlDbType.Int, 4);
				parameterCacheTime.Value = cacheTime;
				myCommand.Parameters.Add(parameterCacheTime);

				SqlParameter parameterShowMobile = new SqlParameter("@ShowMobile", SqlDbType.Bit, 1);
				parameterShowMobile.Value = showMobile;
				myCommand.Parameters.Add(parameterShowMobile);
                    
				SqlParameter parameterContentHidden = new SqlParameter("@ContentHidden", SqlDbType.Bit, 1);
				parameterContentHidden.Value = ContentHidden;
				myCommand.Parameters.Add(parameterContentHidden);                    
                    
				SqlParameter parameterBorderless = new SqlParameter("@Borderless", SqlDbType.Bit, 1);
				parameterBorderless.Value = Borderless;
				myCommand.Parameters.Add(parameterBorderless);

				SqlParameter parameterDisplayTitle = new SqlParameter("@DisplayTitle", SqlDbType.Bit, 1);
				parameterDisplayTitle.Value = DisplayTitle;
				myCommand.Parameters.Add(parameterDisplayTitle);

				SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
				parameterAttributeHash.Value = AttributeHash;
				myCommand.Parameters.Add(parameterAttributeHash);

				myConnection.Open();
				myCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch
			{
				// Rollback the Object Role add if the module update fails.
				DeleteObjectRole(ModuleInstanceID, "AF5BD1CD511B4107B9F28EA5B");
			}
        
		}

		/// <summary>
		/// Deletes a module instance by ID. This method does not call DeleteObjectRole or
		/// DeleteObjectRoles, and exceptions propagate to the caller.
		/// </summary>
		public void DeleteModule(string ModuleInstanceID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("DeleteModuleInstance", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleInstanceID = new SqlParameter("@ModuleInstanceID", SqlDbType.NVarChar, 25);
			parameterModuleInstanceID.Value = ModuleInstanceID;
			myCommand.Parameters.Add(parameterModuleInstanceID);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();                          
		}

		/// <summary>
		/// Stores one key/value setting for a module instance through UpdateModuleSetting. The
		/// parameter sizes cap keys at 50 characters and values at 256.
		/// </summary>
		public void UpdateModuleSetting(string ModuleInstanceID, string key, string value)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateModuleSetting", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleInstanceID = new SqlParameter("@ModuleInstanceID", SqlDbType.NVarChar, 25);
			parameterModuleInstanceID.Value = ModuleInstanceID;
			myCommand.Parameters.Add(parameterModuleInstanceID);

			SqlParameter parameterKey = new SqlParameter("@SettingName", SqlDbType.NVarChar, 50);
			parameterKey.Value = key;
			myCommand.Parameters.Add(parameterKey);

			SqlParameter parameterValue = new SqlParameter("@SettingValue", SqlDbType.NVarChar, 256);
			parameterValue.Value = value;
			myCommand.Parameters.Add(parameterValue);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Returns the GetModuleTemplates rows for a portal. There is no try block, so failures
		/// throw rather than return null, and the caller must close the reader.
		/// </summary>
		public SqlDataReader GetModuleDefinitions(string portalId)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("GetModuleTemplates", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterPortalID = new SqlParameter("@PortalId", SqlDbType.NVarChar, 25);
			parameterPortalID.Value = portalId;
			myCommand.Parameters.Add(parameterPortalID);

			myConnection.Open();
			SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

			return result;
		}
		
		/// <summary>
		/// Inserts a module template with a caller-chosen ID and AttributeHash. Description goes as
		/// NText with no declared size, while the name, desktop source, mobile source, edit text
		/// and edit URL are capped at 128, 256, 256, 25 and 250 characters.
		/// </summary>
		public void AddModuleDefinition(string ModuleTemplateID, string portalId, string name, string Description, string desktopSrc, string mobileSrc, string EditText, string EditURL, bool IsSystemDefault, string AttributeHash)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("AddModuleTemplate", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleTemplateID = new SqlParameter("@ModuleTemplateID", SqlDbType.NVarChar, 25);
			parameterModuleTemplateID.Value = ModuleTemplateID;
			myCommand.Parameters.Add(parameterModuleTemplateID);

			SqlParameter parameterPortalID = new SqlParameter("@PortalID", SqlDbType.NVarChar, 25);
			parameterPortalID.Value = portalId;
			myCommand.Parameters.Add(parameterPortalID);

			SqlParameter parameterName = new SqlParameter("@FriendlyName", SqlDbType.NVarChar, 128);
			parameterName.Value = name;
			myCommand.Parameters.Add(parameterName);

			SqlParameter parameterDescription = new SqlParameter("@Description", SqlDbType.NText);
			parameterDescription.Value = Description;
			myCommand.Parameters.Add(parameterDescription);

			SqlParameter parameterDesktopSrc = new SqlParameter("@DesktopSrc", SqlDbType.NVarChar, 256);
			parameterDesktopSrc.Value = desktopSrc;
			myCommand.Parameters.Add(parameterDesktopSrc);

			SqlParameter parameterMobileSrc = new SqlParameter("@MobileSrc", SqlDbType.NVarChar, 256);
			parameterMobileSrc.Value = mobileSrc;
			myCommand.Parameters.Add(parameterMobileSrc);

			SqlParameter parameterEditText = new SqlParameter("@EditText", SqlDbType.NVarChar, 25);
			parameterEditText.Value = EditText;
			myCommand.Parameters.Add(parameterEditText);

			SqlParameter parameterEditURL = new SqlParameter("@EditURL", SqlDbType.NVarChar, 250);
			parameterEditURL.Value = EditURL;
			myCommand.Parameters.Add(parameterEditURL);

			SqlParameter parameterIsSystemDefault = new SqlParameter("@IsSystemDefault", SqlDbType.Bit);
			parameterIsSystemDefault.Value = IsSystemDefault;
			myCommand.Parameters.Add(parameterIsSystemDefault);

			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			parameterAttributeHash.Value = AttributeHash;
			myCommand.Parameters.Add(parameterAttributeHash);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Deletes a template by ID through DeleteModuleTemplate; exceptions propagate to the
		/// caller.
		/// </summary>
		public void DeleteModuleDefinition(string ModuleTemplateID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("DeleteModuleTemplate", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleTemplateID = new SqlParameter("@ModuleTemplateID", SqlDbType.NVarChar, 25);
			parameterModuleTemplateID.Value = ModuleTemplateID;
			myCommand.Parameters.Add(parameterModuleTemplateID);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Takes the same fields as AddModuleDefinition except the portal ID, which is not sent,
		/// and writes them through UpdateModuleTemplate under the given template ID.
		/// </summary>
		public void UpdateModuleDefinition(string ModuleTemplateID, string name, string Description, string desktopSrc, string mobileSrc, string EditText, string EditURL, bool IsSystemDefault, string AttributeHash)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("UpdateModuleTemplate", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleTemplateID = new SqlParameter("@ModuleTemplateID", SqlDbType.NVarChar, 25);
			parameterModuleTemplateID.Value = ModuleTemplateID;
			myCommand.Parameters.Add(parameterModuleTemplateID);

			SqlParameter parameterName = new SqlParameter("@FriendlyName", SqlDbType.NVarChar, 128);
			parameterName.Value = name;
			myCommand.Parameters.Add(parameterName);

			SqlParameter parameterDescription = new SqlParameter("@Description", SqlDbType.NText);
			parameterDescription.Value = Description;
			myCommand.Parameters.Add(parameterDescription);

			SqlParameter parameterDesktopSrc = new SqlParameter("@DesktopSrc", SqlDbType.NVarChar, 256);
			parameterDesktopSrc.Value = desktopSrc;
			myCommand.Parameters.Add(parameterDesktopSrc);

			SqlParameter parameterMobileSrc = new SqlParameter("@MobileSrc", SqlDbType.NVarChar, 256);
			parameterMobileSrc.Value = mobileSrc;
			myCommand.Parameters.Add(parameterMobileSrc);

			SqlParameter parameterEditText = new SqlParameter("@EditText", SqlDbType.NVarChar, 25);
			parameterEditText.Value = EditText;
			myCommand.Parameters.Add(parameterEditText);

			SqlParameter parameterEditURL = new SqlParameter("@EditURL", SqlDbType.NVarChar, 250);
			parameterEditURL.Value = EditURL;
			myCommand.Parameters.Add(parameterEditURL);

			SqlParameter parameterIsSystemDefault = new SqlParameter("@IsSystemDefault", SqlDbType.Bit);
			parameterIsSystemDefault.Value = IsSystemDefault;
			myCommand.Parameters.Add(parameterIsSystemDefault);

			SqlParameter parameterAttributeHash = new SqlParameter("@AttributeHash", SqlDbType.NVarChar, 50);
			parameterAttributeHash.Value = AttributeHash;
			myCommand.Parameters.Add(parameterAttributeHash);

			myConnection.Open();
			myCommand.ExecuteNonQuery();
			myConnection.Close();
		}

		/// <summary>
		/// Returns the reader for one template from GetSingleModuleTemplate. The connection stays
		/// open until the caller closes the reader, and failures throw.
		/// </summary>
		public SqlDataReader GetSingleModuleDefinition(string ModuleTemplateID)
		{
			SqlConnection myConnection = new SqlConnection(ConfigurationManager.AppSettings["connectionString"]);
			SqlCommand myCommand = new SqlCommand("GetSingleModuleTemplate", myConnection);
			myCommand.CommandType = CommandType.StoredProcedure;

			SqlParameter parameterModuleTemplateID = new SqlParameter("@ModuleTemplateID", SqlDbType.NVarChar, 25);
			parameterModuleTemplateID.Value = ModuleTemplateID;
			myCommand.Parameters.Add(parameterModuleTemplateID);

			myConnection.Open();
			SqlDataReader result = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
			return result;
		}
	}
}
