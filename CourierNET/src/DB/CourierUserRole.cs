/*
 * Maps one row of the USER_ROLES table to a role object. read fills the name, the description and
 * the granted action names from ROLE_ACTIONS. fillInsertParameters writes the same three columns
 * back, with the actions joined into one string. isActionAllowed answers permission checks from
 * grantedActionsMap, which read fills, so actions added to grantedActions alone are saved but not
 * checked until the role is read again.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;
using Courier.NET.engine;
using MelveLin.util;

namespace Courier.NET.DB
{
  public class CourierUserRole : ACourierDBRecord
  {
    public const string TABLE_NAME = "USER_ROLES";
    public const string PK = "ROLE_ID";
    public const string ROLE_NAME = "ROLE_NAME";
    public const string ROLE_DESCRIPTION = "ROLE_DESCRIPTION";
    public const string ROLE_ACTIONS = "ROLE_ACTIONS";
    public string description;
    protected static string insertQuery;
    protected static string updateQuery;
    public List<string> grantedActions = new List<string>();
    public Dictionary<string, string> grantedActionsMap = new Dictionary<string, string>();
    public List<string> availableDocTypes = new List<string>();

    public CourierUserRole(DbConnection connection)
      : base(connection)
    {
    }

    public CourierUserRole()
    {
      connection = CourierEngine.Instance.getDBConnection();
    }

    public string Name { get; set; }

    public override string getTableName()
    {
      return TABLE_NAME;
    }

    public override string getPKName()
    {
      return PK;
    }

    public override string getInsertQuery()
    {
      if (insertQuery == null)
        return generateInsertStatement("ROLE_NAME,ROLE_DESCRIPTION,ROLE_ACTIONS");
      return insertQuery;
    }

    public override string getUpdateQuery()
    {
      if (updateQuery == null)
        return generateUpdateStatement("ROLE_NAME,ROLE_DESCRIPTION,ROLE_ACTIONS");
      return updateQuery;
    }

    /// <summary>
    /// ROLE_ACTIONS holds a comma-separated list; names are trimmed and upper-cased. The list keeps
    /// duplicates, while the map holds each name once.
    /// </summary>
    public override void read(DbDataReader reader)
    {
      this.id = (int)reader["ROLE_ID"];
      Name = (string)reader[ROLE_NAME];
      // ROLE_NAME and ROLE_DESCRIPTION are cast directly, so a NULL value throws
      // InvalidCastException; only ROLE_ACTIONS is checked for DBNull.
      this.description = (string)reader["ROLE_DESCRIPTION"];
      // Both collections are cleared first, so reading another row into the same object keeps no
      // actions from the earlier one.
      this.grantedActionsMap.Clear();
      this.grantedActions.Clear();
      char[] chArray = new char[1];
      // A NULL ROLE_ACTIONS leaves both collections empty, so isActionAllowed then returns false
      // for every action.
      if (reader["ROLE_ACTIONS"] != DBNull.Value)
      {
        chArray[0] = ',';
        string[] strArray = ((string)reader["ROLE_ACTIONS"]).Split(chArray);
        foreach (string str1 in strArray)
        {
          // Empty entries are kept; e.g. "read, Admin," gives READ, ADMIN and an empty string.
          string str2 = str1.Trim().ToUpper();
          this.grantedActions.Add(str2);
          if (!this.grantedActionsMap.ContainsKey(str2))
            this.grantedActionsMap.Add(str2, str2);
        }
      }
    }

    protected override void fillInsertParameters(DbCommand cmd)
    {
      DBHelper.addWithValue(cmd, "ROLE_NAME", Name);
      DBHelper.addWithValue(cmd, "ROLE_DESCRIPTION", this.description);
      string str1 = "";
      foreach (string str2 in this.grantedActions)
        str1 = str1 + str2 + ",";
      // Drops the comma that the loop adds after the last action.
      if (str1.Length > 0)
        str1 = str1.Substring(0, str1.Length - 1);
      // Joins the actions list with commas, e.g. ["read","ADMIN"] gives "READ,ADMIN". An empty
      // list is stored as an empty string, not NULL.
      DBHelper.addWithValue(cmd, "ROLE_ACTIONS", str1.ToUpper());
    }

    /// <summary>
    /// A null action throws NullReferenceException from ToUpper.
    /// </summary>
    public bool isActionAllowed(string action)
    {
      // The lookup is case-insensitive because both the stored and the requested names are
      // upper-cased.
      return this.grantedActionsMap.ContainsKey(action.ToUpper());
    }
  }
}
