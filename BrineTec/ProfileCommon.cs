/*
 * Stores two profile values for signed-in members in the SQLite database named by the
 * MembershipData connection string, reading and writing the provider's Profiles and ProfileData
 * tables directly. A static settings list, built once by the static constructor, describes each
 * value. Each instance lazily copies that list into its own value collection and fills it from
 * ProfileData on first access. Every typed property, including those of the preference group, goes
 * through GetPropertyValue and SetPropertyValue, and Save writes back only the values changed
 * since loading.
 */
using System;
using System.Configuration;
using Mono.Data.Sqlite;
using System.Web;
using System.Web.Profile;

[assembly: PreApplicationStartMethod(typeof(ProfileCommon), "Register")]

/// <summary>
/// The site's typed profile: the preferred theme and the BrineTecPreferences group, kept per
/// signed-in member in the SQLite profile provider's tables. web.config declares no profile
/// properties, since the runtime would then generate a second class of this name, so the class
/// holds its own settings and values, and the runtime, which looks the profile type up by the
/// name ProfileCommon, is pointed here.
/// </summary>
public class ProfileCommon : ProfileBase
{
    /// <summary>
    /// Shared by every instance and filled only by the static constructor; each instance copies
    /// these definitions into its own values collection.
    /// </summary>
    private static readonly SettingsPropertyCollection settings = new SettingsPropertyCollection();
    /// <summary>
    /// Per-instance values, null until the first read or write; Save treats null as nothing to
    /// write.
    /// </summary>
    private SettingsPropertyValueCollection values;

    static ProfileCommon()
    {
        // These names are the keys the accessors use. Group members carry the group prefix, so the
        // group's DataPagingSize is stored under "BrineTecPreferences.DataPagingSize".
        AddSetting("PreferredTheme");
        AddSetting("BrineTecPreferences.DataPagingSize");
    }

    private static void AddSetting(string name)
    {
        // Each value is typed and serialized as string, which matches the GetString read in Load
        // and the string written by Save.
        SettingsProperty property = new SettingsProperty(name, typeof(string), null, false, "",
            SettingsSerializeAs.String, new SettingsAttributeDictionary(), false, false);
        settings.Add(property);
    }

    public static void Register()
    {
        // TypeResolve is raised when a lookup of a type by name fails. Answering with this
        // assembly for the bare name ProfileCommon lets the runtime's lookup of the profile type
        // succeed, and any other name gets null.
        AppDomain.CurrentDomain.TypeResolve += delegate(object sender, ResolveEventArgs e)
        {
            return e.Name == "ProfileCommon" ? typeof(ProfileCommon).Assembly : null;
        };
    }

    public virtual string PreferredTheme
    {
        get { return (string)this.GetPropertyValue("PreferredTheme"); }
        set { this.SetPropertyValue("PreferredTheme", value); }
    }

    public virtual ProfileGroupBrineTecPreferences BrineTecPreferences
    {
        get
        {
            // A new wrapper is made on each read; it holds only the back reference, so all group
            // values live in this profile's collection.
            return new ProfileGroupBrineTecPreferences(this);
        }
    }

    private SettingsPropertyValueCollection Values
    {
        get
        {
            // Built once per instance. Load runs after the field is assigned and writes through
            // the field rather than this property, so it does not re-enter here.
            if (values == null)
            {
                values = new SettingsPropertyValueCollection();
                foreach (SettingsProperty property in settings)
                    values.Add(new SettingsPropertyValue(property));
                // Anonymous or unnamed profiles keep the unloaded values.
                if (!this.IsAnonymous && !String.IsNullOrEmpty(this.UserName))
                    Load();
            }
            return values;
        }
    }

    private SqliteCommand CreateCommand(SqliteConnection connection)
    {
        SqliteCommand command = connection.CreateCommand();
        // Every query in this class finds the Profiles row by user name plus application name, so
        // both parameters are added here once.
        command.Parameters.AddWithValue("@Username", this.UserName);
        command.Parameters.AddWithValue("@ApplicationName", ProfileManager.Provider.ApplicationName);
        return command;
    }

    private void Load()
    {
        using (SqliteConnection connection = new SqliteConnection(
            ConfigurationManager.ConnectionStrings["MembershipData"].ConnectionString))
        {
            connection.Open();
            SqliteCommand command = CreateCommand(connection);
            // The subquery turns the user and application into the profile's pId, and only that
            // profile's data rows are returned.
            command.CommandText = "SELECT Name, ValueString FROM ProfileData WHERE Profile = (SELECT pId FROM Profiles "
                + "WHERE Username = @Username AND ApplicationName = @ApplicationName)";
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // A stored name with no matching setting yields null and is skipped; a NULL
                    // stored value leaves the entry as it was.
                    SettingsPropertyValue value = values[reader.GetString(0)];
                    if (value != null && !reader.IsDBNull(1))
                    {
                        value.PropertyValue = reader.GetString(1);
                        // Assigning PropertyValue marks the entry dirty; clearing the flag keeps
                        // loaded values from being written back by Save.
                        value.IsDirty = false;
                    }
                }
            }
        }
    }

    public new object GetPropertyValue(string propertyName)
    {
        // An unknown name finds no entry, so this throws instead of returning null.
        return Values[propertyName].PropertyValue;
    }

    public new void SetPropertyValue(string propertyName, object propertyValue)
    {
        // Assigning marks the entry dirty; the value stays in memory until Save is called.
        Values[propertyName].PropertyValue = propertyValue;
    }

    /// <summary>
    /// Writes the changed values into the profile provider's tables. Mono's SQLite profile
    /// provider is not used for this: its SetPropertyValues updates the activity dates on a second
    /// connection while its own transaction holds the database, and SQLite refuses that write.
    /// </summary>
    public override void Save()
    {
        // Nothing was read or set, or the profile is anonymous, so there is nothing to store.
        if (values == null || this.IsAnonymous)
            return;
        using (SqliteConnection connection = new SqliteConnection(
            ConfigurationManager.ConnectionStrings["MembershipData"].ConnectionString))
        {
            connection.Open();
            using (SqliteTransaction transaction = connection.BeginTransaction())
            {
                SqliteCommand command = CreateCommand(connection);
                command.Transaction = transaction;
                command.Parameters.AddWithValue("@pId", Guid.NewGuid().ToString());
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                // INSERT OR IGNORE skips the insert when it would conflict, and the UPDATE then
                // refreshes both dates whether the row is new or existing. The first @pId value
                // serves only this Profiles row.
                command.CommandText = "INSERT OR IGNORE INTO Profiles (pId, Username, ApplicationName, IsAnonymous, "
                    + "LastActivityDate, LastUpdatedDate) VALUES (@pId, @Username, @ApplicationName, 0, @Now, @Now); "
                    + "UPDATE Profiles SET LastActivityDate = @Now, LastUpdatedDate = @Now "
                    + "WHERE Username = @Username AND ApplicationName = @ApplicationName";
                command.ExecuteNonQuery();
                // Deleting then inserting replaces the one value with that name; the subquery
                // links the data row to the Profiles row found or made by the previous statement.
                command.CommandText = "DELETE FROM ProfileData WHERE Name = @Name AND Profile = (SELECT pId FROM Profiles "
                    + "WHERE Username = @Username AND ApplicationName = @ApplicationName); "
                    + "INSERT INTO ProfileData (pId, Profile, Name, ValueString) VALUES (@pId, (SELECT pId FROM Profiles "
                    + "WHERE Username = @Username AND ApplicationName = @ApplicationName), @Name, @ValueString)";
                SqliteParameter name = command.Parameters.Add("@Name", System.Data.DbType.String);
                SqliteParameter valueString = command.Parameters.Add("@ValueString", System.Data.DbType.String);
                foreach (SettingsPropertyValue value in values)
                {
                    if (!value.IsDirty)
                        continue;
                    // Each data row needs its own key, so @pId gets a fresh GUID for every value
                    // written.
                    command.Parameters["@pId"].Value = Guid.NewGuid().ToString();
                    name.Value = value.Name;
                    valueString.Value = value.PropertyValue;
                    command.ExecuteNonQuery();
                    value.IsDirty = false;
                }
                // The profile row and all changed values are committed together, only after the
                // loop finishes.
                transaction.Commit();
            }
        }
    }
}

public class ProfileGroupBrineTecPreferences : ProfileGroupBase
{
    private ProfileCommon profile;

    public ProfileGroupBrineTecPreferences(ProfileCommon profile)
    {
        this.profile = profile;
    }

    public new object GetPropertyValue(string propertyName)
    {
        // Adds the group prefix, so "DataPagingSize" is looked up as
        // "BrineTecPreferences.DataPagingSize" in the profile.
        return profile.GetPropertyValue("BrineTecPreferences." + propertyName);
    }

    public new void SetPropertyValue(string propertyName, object propertyValue)
    {
        profile.SetPropertyValue("BrineTecPreferences." + propertyName, propertyValue);
    }

    public virtual string DataPagingSize
    {
        get { return (string)this.GetPropertyValue("DataPagingSize"); }
        set { this.SetPropertyValue("DataPagingSize", value); }
    }
}
