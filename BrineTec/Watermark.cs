using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

public class Watermark
{
	//Class members private data
	private string _watermarkGUID;
	private string _copyrightMsg;
	private string _watermarkText1;
	private string _watermarkText2;
	private string _watermarkText3;
	private string _watermarkText4;
	private bool _isSystemDefault;

	#region "PROPERTY GET-> SET METHOD"

	//'Simple Get procedure -- No setter as this is an Identity key
	public string WatermarkGUID
	{
		// Read-only from outside; only the constructors and LoadObjectData set it, so Update
		// always targets the key the object was built or loaded with.
		get
		{
			return _watermarkGUID;
		}
	}

	public string CopyRightMsg
	{
		get
		{
			return _copyrightMsg;
		}
		set
		{
			_copyrightMsg = value;
		}
	}

	public string WatermarkText1
	{
		get
		{
			return _watermarkText1;
		}
		set
		{
			_watermarkText1 = value;
		}
	}

	public string WatermarkText2
	{
		get
		{
			return _watermarkText2;
		}
		set
		{
			_watermarkText2 = value;
		}
	}

	public string WatermarkText3
	{
		get
		{
			return _watermarkText3;
		}
		set
		{
			_watermarkText3 = value;
		}
	}

	public string WatermarkText4
	{
		get
		{
			return _watermarkText4;
		}
		set
		{
			_watermarkText4 = value;
		}
	}

	public bool IsSystemDefault
	{
		get
		{
			return _isSystemDefault;
		}
		set
		{
			_isSystemDefault = value;
		}
	}

	#endregion

	
	//Class default constructor
	public Watermark() //Class default constructor
	{
		// Gives a new object complete values and a new identifier without touching the database.
		LoadObjectDefaults();
	}

	//Class overload --- Allows us to get watermark object from db when we know its PK!

	public Watermark(string WatermarkGUID)
	{
		// Defaults come first, so any null column, or a failed load, still leaves every field
		// filled.
		LoadObjectDefaults();
		LoadObjectData(WatermarkGUID);
	}

	//all available property values
	public Watermark(
		string WatermarkGUID,
		string CopyRightMsg,
		string WatermarkText1,
		string WatermarkText2,
		string WatermarkText3,
		string WatermarkText4,
		bool IsSystemDefault
		)
	{
		// Skips LoadObjectDefaults, so the values are kept exactly as passed, nulls included.
		_watermarkGUID = WatermarkGUID;
		_copyrightMsg = CopyRightMsg;
		_watermarkText1 = WatermarkText1;
		_watermarkText2 = WatermarkText2;
		_watermarkText3 = WatermarkText3;
		_watermarkText4 = WatermarkText4;
		_isSystemDefault = IsSystemDefault;
	}

	/// <summary>
	/// Load default watermark from the db
	/// </summary>
	/// <returns></returns>
	public static Watermark DefaultWatermark()
	{
		// Looks up the row with this fixed key; if none is found, the result carries the class
		// defaults and a newly generated key instead of this one.
		Watermark defaultWatermark = new Watermark("A73C92D0301D4EA49AE3D7F1B");
		return defaultWatermark;
	}

	/// <summary>
	/// Load defaults as per the buisness rules
	/// </summary>
	
	void LoadObjectDefaults()
	{
		// Remains the object's key whenever no database row replaces it.
		_watermarkGUID = CommonUtilities.GenerateGUID25();
		_copyrightMsg = "©Brightwell Systems";
		_watermarkText1 = "WATERMARK";
		_watermarkText2 = "Do NOT Copy";
		_watermarkText3 = "WATERMARK";
		_watermarkText4 = "WATERMARK";
		_isSystemDefault = false;
	}

	/// <summary>
	/// Load object fields data with data from database
	/// </summary>
	/// <param name="WatermarkGUID"></param>
	void LoadObjectData(string WatermarkGUID)
	{

		try
		{
			// The using disposes the reader, and the CloseConnection behaviour set in GetWatermark
			// closes the connection with it. Only the first row is read.
			using (SqlDataReader wmReader = GetWatermark(WatermarkGUID))
			if (wmReader != null && wmReader.Read())
			{
				// Each column is copied only when it is not DBNull, so null columns keep their
				// default values.
				if (wmReader["WatermarkGUID"] != DBNull.Value)
					this._watermarkGUID  = (string)wmReader["WatermarkGUID"];
				if (wmReader["Copyright"] != DBNull.Value)
					this.CopyRightMsg = (string)wmReader["Copyright"];
				if (wmReader["watermarkText1"] != DBNull.Value)
					this.WatermarkText1 = (string)wmReader["watermarkText1"];
				if (wmReader["watermarkText2"] != DBNull.Value)
					this.WatermarkText2 = (string)wmReader["watermarkText2"];
				if (wmReader["watermarkText3"] != DBNull.Value)
					this.WatermarkText3 = (string)wmReader["watermarkText3"];
				if (wmReader["watermarkText4"] != DBNull.Value)
					this.WatermarkText4 = (string)wmReader["watermarkText4"];
				// bool.Parse accepts the text True or False in any letter case; other text throws
				// and is swallowed below, and fields copied before that point stay changed.
				if (wmReader["IsSystemDefault"] != DBNull.Value)
					this.IsSystemDefault = bool.Parse(wmReader ["IsSystemDefault"].ToString());
			}
		}
		catch (Exception)
		{
			//errors while loading leave the defaults in place
		}

	}

	/// <summary>
	/// Gets the watermark details
	/// </summary>
	/// <param name="WatermarkGUID"></param>
	/// <returns></returns>
	public static SqlDataReader GetWatermark(string WatermarkGUID)
	{
		// Not disposed here: the caller owns the returned reader, and closing it also closes this
		// connection through CommandBehavior.CloseConnection.
		SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString);
		SqlCommand cmd = new SqlCommand("GetWatermark", conn);
		cmd.CommandType = CommandType.StoredProcedure;

		// Declared as NVarChar with size 25, so a longer string is cut to 25 characters when sent.
		SqlParameter parameter = new SqlParameter("@WatermarkGUID", SqlDbType.NVarChar, 25);
		parameter.Value = WatermarkGUID;
		cmd.Parameters.Add(parameter);

		conn.Open();
		SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

		return reader;
	}
	
	/// <summary>
	/// Deletes a watermark from the database given a valid watermark guid
	/// </summary>
	/// <param name="WatermarkGUID"></param>
	public static void Delete(string WatermarkGUID)
	{
		// The using blocks dispose connection and command even when ExecuteNonQuery throws, and
		// because nothing is caught, database errors reach the caller.
		using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand cmd = new SqlCommand("DeleteWatermark", conn))
			{
				cmd.CommandType = CommandType.StoredProcedure;

				// This constructor infers the parameter's database type from the value's .NET
				// type.
				cmd.Parameters.Add(new SqlParameter("@WatermarkGUID", WatermarkGUID));

				conn.Open();
				cmd.ExecuteNonQuery();
			}
		}
	}

	/// <summary>
	/// Updated watermark with currently set object props
	/// </summary>
	/// <param name="ImageWatermark"></param>
	
	public static void Update(Watermark ImageWatermark)
	{
		using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["ApplicationData"].ConnectionString))
		{
			using (SqlCommand cmd = new SqlCommand("UpdateWatermark", conn))
			{
				cmd.CommandType = CommandType.StoredProcedure;

				// The GUID selects the row the procedure changes; every other property is sent as
				// it is currently set on the object.
				cmd.Parameters.Add(new SqlParameter("@WatermarkGUID", ImageWatermark.WatermarkGUID));
				cmd.Parameters.Add(new SqlParameter("@Copyright", ImageWatermark.CopyRightMsg));
				cmd.Parameters.Add(new SqlParameter("@WatermarkText1", ImageWatermark.WatermarkText1));
				cmd.Parameters.Add(new SqlParameter("@WatermarkText2", ImageWatermark.WatermarkText2));
				cmd.Parameters.Add(new SqlParameter("@WatermarkText3", ImageWatermark.WatermarkText3));
				cmd.Parameters.Add(new SqlParameter("@WatermarkText4", ImageWatermark.WatermarkText4));
				// A bool value is inferred as a bit parameter.
				cmd.Parameters.Add(new SqlParameter("@IsSystemDefault", ImageWatermark.IsSystemDefault));

				conn.Open();
				cmd.ExecuteNonQuery();
			}
		}
	}
}
