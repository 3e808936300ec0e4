/*
 * Maps one row of the USERS table onto public fields and writes it back through the insert and
 * update statements built by the base record class. getByLogin picks the account for a login by
 * falling back through less specific queries. The other members load related records: the user's
 * role, its abonent and its certificates. Role data is cached in UserRole between calls that do
 * not force a refresh.
 */
using Courier.NET.engine;
using Courier.NET.GUI;
using System.Collections.Generic;
using System.Data.Common;
using MelveLin.util;

namespace Courier.NET.DB
{
  public class CourierUser : ACourierDBRecord
  {
    public const string TABLE_NAME = "USERS";
    public const string PK = "USER_ID";
    public const string USER_LOGIN = "USER_LOGIN";
    public const string USER_NAME = "USER_NAME";
    public const string USER_POSITION = "USER_POSITION";
    public const string USER_DELETED = "USER_DELETED";
    public const string USER_ABN_ID = "USER_ABN_ID";
    public const string USER_ROLE_ID = "USER_ROLE_ID";
    public string login;
    public string name;
    public string position;
    public bool isDeleted;
    public int abnId;
    public int userRoleId;
    /// <summary>Телефон пользователя (USER_PHONE); "" - не задан.</summary>
    public string phone = "";
    protected static string insertQuery;
    protected static string updateQuery;

    public CourierUser(DbConnection connection)
      : base(connection)
    {
    }

    /// <summary>
    /// Uses the engine's shared connection.
    /// </summary>
    public CourierUser()
    {
      connection = CourierEngine.Instance.getDBConnection();
    }

    public bool getBoolCopyCertCheck()
    {
      // bool.Parse accepts only "true" or "false", in any letter case. Any other setting value
      // throws FormatException.
      return bool.Parse(CourierEngine.Instance.getSetting("Cryptography", "CloneUserCertsFromCard", "false"));
    }

    private CourierUserRole UserRole { get; set; }

    public override string getTableName()
    {
      return "USERS";
    }

    public override string getPKName()
    {
      return "USER_ID";
    }

    public override string getInsertQuery()
    {
      // Without a preset statement, one is generated from this column list on each call. Its
      // column order matches fillInsertParameters.
      if (insertQuery == null)
        return generateInsertStatement("USER_LOGIN,USER_NAME,USER_POSITION,USER_DELETED,USER_ABN_ID,USER_ROLE_ID,USER_PHONE");
      return insertQuery;
    }

    public override string getUpdateQuery()
    {
      if (updateQuery == null)
        return generateUpdateStatement("USER_LOGIN,USER_NAME,USER_POSITION,USER_DELETED,USER_ABN_ID,USER_ROLE_ID,USER_PHONE");
      return updateQuery;
    }

    /// <summary>
    /// Tries up to three queries over non-deleted users and keeps the first row read: first one in
    /// the preferred organization, then one whose abonent is neither deleted nor blocked, then any.
    /// For example, take a login present under blocked abonent 5 and active abonent 7, with
    /// preferredOrganizationId 5. The method first reads the row for 5, finds the abonent blocked
    /// and logs a warning, then returns the row for 7. False means no non-deleted user has this
    /// login.
    /// </summary>
    public bool getByLogin(string login, int preferredOrganizationId)
    {
      bool flag = false;
      if (preferredOrganizationId > 0)
      {
        DbCommand command = DBHelper.createCommand("SELECT * FROM " + getTableName() + " WHERE USER_LOGIN=@login AND USER_ABN_ID=@abnId AND USER_DELETED=0", connection);
        DBHelper.addWithValue(command, "login", login);
        DBHelper.addWithValue(command, "abnId", preferredOrganizationId);
        using (DbDataReader dbDataReader = command.ExecuteReader())
        {
          while (dbDataReader.Read())
          {
            read(dbDataReader);
            flag = true;
            break;
          }
          dbDataReader.Close();
        }
      }
      // The abonent check uses the abnId just loaded by read. A zero or negative
      // preferredOrganizationId skips straight to the wider queries.
      if (flag)
      {
        CourierAbonent courierAbonent = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", new object[1]
        {
          abnId
        });
        if (courierAbonent.isBlocked || courierAbonent.isDeleted)
        {
          MelveLin.util.ComitaLogger.warn("Абонент " + courierAbonent.Name + " неактивен!");
          flag = false;
        }
        else
          return true;
      }
      DbCommand command1 = DBHelper.createCommand("SELECT * FROM " + getTableName() + " WHERE USER_LOGIN=@login AND USER_DELETED=0 AND USER_ABN_ID IN (SELECT ABN_ID FROM ABONENTS WHERE ABN_DELETED=0 AND ABN_BLOCKED=0)", connection);
      DBHelper.addWithValue(command1, "login", login);
      using (var dbDataReader = command1.ExecuteReader())
      {
        if (dbDataReader.Read())
        {
          this.read(dbDataReader);
          flag = true;
        }
        dbDataReader.Close();
        if (flag)
          return true;
        DbCommand command2 = DBHelper.createCommand("SELECT * FROM " + getTableName() + " WHERE USER_LOGIN=@login AND USER_DELETED=0", connection);
        DBHelper.addWithValue(command2, "login", login);
        using (var dbDataReader2 = command2.ExecuteReader())
        {
          if (dbDataReader2.Read())
          {
            read(dbDataReader2);
            flag = true;
          }
          dbDataReader2.Close();
          return flag;
        }
      }
    }

    public override void read(DbDataReader reader)
    {
      this.id = (int)reader["USER_ID"];
      this.login = (string)reader["USER_LOGIN"];
      this.name = (string)reader["USER_NAME"];
      this.position = (string)reader["USER_POSITION"];
      this.isDeleted = (bool)reader["USER_DELETED"];
      this.abnId = (int)reader["USER_ABN_ID"];
      this.userRoleId = (int)reader["USER_ROLE_ID"];
      // A NULL phone becomes "". The other columns are cast directly, so a NULL in any of them
      // throws InvalidCastException.
      this.phone = reader["USER_PHONE"] as string ?? "";
    }

    protected override void fillInsertParameters(DbCommand cmd)
    {
      DBHelper.addWithValue(cmd, CourierUser.USER_LOGIN, this.login);
      DBHelper.addWithValue(cmd, CourierUser.USER_NAME, this.name);
      DBHelper.addWithValue(cmd, CourierUser.USER_POSITION, this.position);
      DBHelper.addWithValue(cmd, CourierUser.USER_DELETED, this.isDeleted);
      DBHelper.addWithValue(cmd, CourierUser.USER_ABN_ID, this.abnId);
      DBHelper.addWithValue(cmd, CourierUser.USER_ROLE_ID, this.userRoleId);
      // A null phone is stored as "".
      DBHelper.addWithValue(cmd, "USER_PHONE", this.phone ?? "");
    }

    public CourierUserRole getUserRole()
    {
      // The parameterless overload always reloads the role from the database.
      return getUserRole(true);
    }

    public CourierUserRole getUserRole(bool forceRefresh)
    {
      // With forceRefresh false, the role loaded earlier is reused; the first call loads it either
      // way.
      if (this.UserRole != null && !forceRefresh)
        return this.UserRole;
      this.UserRole = new CourierUserRole(connection);
      this.UserRole.getById(this.userRoleId);
      return this.UserRole;
    }

    public bool isAdmin()
    {
      // Uses the cached role, so a role changed in the database since it was last loaded is not
      // seen here.
      return getUserRole(false).grantedActionsMap.ContainsKey("ADMIN");
    }

    public CourierAbonent getAbonent()
    {
      CourierAbonent courierAbonent = new CourierAbonent(connection);
      courierAbonent.getById(this.abnId);
      return courierAbonent;
    }

    public CourierCert getCryptCert()
    {
      // Valid encryption certificates have the crypt flag, an end date later than the server's
      // current time and no revocation date. No sort order is given, so whichever of them comes
      // first is returned, or null when there are none.
      List<CourierCert> all = AGenericDBRecord.getAll<CourierCert>("CERT_USER_ID=@param1 AND CERT_CRYPT_FLAG=1 AND CERT_END_DATE>getDate() and CERT_REVOKE_DATE IS NULL", "", id);
      if (all.Count == 0)
        return null;
      return all[0];
    }

    public List<CourierCert> getCertificatesForCrypting()
    {
      return AGenericDBRecord.getAll<CourierCert>("CERT_USER_ID=@param1 AND CERT_CRYPT_FLAG=1 AND CERT_END_DATE>getDate() and CERT_REVOKE_DATE IS NULL", "", id);
    }

    /// <summary>
    /// All certificates of this user, newest first.
    /// </summary>
    public List<CourierCert> getAllCertificates()
    {
      return AGenericDBRecord.getAll<CourierCert>("CERT_USER_ID=@param1", "CERT_START_DATE DESC", id);
    }
  }
}
