/*
 * Maps one row of the ABONENTS table to an object and back, and adds the operations the program
 * needs for an abonent: blocking or deleting its subtree, picking its certificates for signing and
 * encryption, creating or cloning its users, and free-form properties kept as XML in ABN_EXT_INFO.
 * read fills the properties from the base class's dbFields, while fillInsertParameters and the
 * generated insert and update statements write the same ten columns back. The parsed extended XML
 * is cached in extInfoXml and dropped whenever extendedInfo is assigned, so getExtInfoXml reparses
 * from the string. Registration data also moves to and from an exchange portal:
 * addOrUpdateAbonentOnServer sends a signed XML package, and the addOrUpdateAbonent overloads
 * fetch REGINFO responses, create or update the row, its default user and its certificates, and
 * mark certificates the portal no longer lists as revoked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MelveLin.util;
using System.Data.Common;
using MelveLin.DB;
using MelveLin.GUI;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534.Documents;
using Courier.NET.GUI;

namespace Courier.NET.DB
{
    public class CourierAbonent : ACourierDBRecord, MelveLin.DB.IGenericArmAbonent
    {
        /// <summary>
        /// Table name and primary-key column, returned by getTableName and getPKName and used by
        /// the generated SQL and by read.
        /// </summary>
        public const string TABLE_NAME = "ABONENTS";
        public const string PK = "ABN_ID";

        /// <summary>
        /// Column names; the same strings are the parameter names in fillInsertParameters and the
        /// keys of dbFields in read.
        /// </summary>
        public const string ABN_NAME = "ABN_NAME";
        public const string ABN_EMAIL = "ABN_EMAIL";
        public const string ABN_IDENTIFIER = "ABN_IDENTIFIER";
        public const string ABN_CODE = "ABN_CODE";
        public const string ABN_CARD_ID = "ABN_CARD_ID";
        public const string ABN_TYPE = "ABN_TYPE";
        public const string ABN_PARENT_ABN_ID = "ABN_PARENT_ABN_ID";
        public const string ABN_BLOCKED = "ABN_BLOCKED";
        public const string ABN_DELETED = "ABN_DELETED";
        public const string ABN_EXT_INFO = "ABN_EXT_INFO";

        /// <summary>
        /// Name of the root element of the ABN_EXT_INFO XML; getExtProperty builds paths
        /// "/extInfo/&lt;prop&gt;" from it and createAbnExInfo creates it.
        /// </summary>
        public const string EXT_INFO_ROOT_NODE = "extInfo";

        /// <summary>
        /// Values stored in ABN_TYPE; isLocal, createSpecialAbonent, getRequiredSignRights and
        /// serverSideAbnTypes branch on them by exact string comparison.
        /// </summary>
        public const string ABN_TYPE_NO = "НО";
        public const string ABN_TYPE_NP = "НП";
        public const string ABN_TYPE_SOED = "СОЭД";
        public const string ABN_TYPE_ADMIN = "Администратор";
        public const string ABN_TYPE_UDC = "УДЦ";
        public const string ABN_TYPE_PREDST_LICO = "ПредстЛицо";
        public const string ABN_TYPE_UDOSTOVERITEL = "Удостоверитель";
        
        public const string ABN_TYPE_SVERKA_CLIENT = "СверкаКлиент";
        public const string ABN_TYPE_SVERKA_CONTRAGENT = "СверкаКонтрагент";
        public const string ABN_TYPE_SVERKA_SERVER = "СверкаСервер";

        public const string ABN_TYPE_PFR = "ПФР";
        public const string ABN_TYPE_FSS = "ФСС";
        public const string ABN_TYPE_ROSSTAT = "Росстат";
        public const string ABN_TYPE_CSCP = "Сервер CSCP";
        public const string ABN_TYPE_PFR_CLIENT = "Страхователь";
        public const string ABN_TYPE_RS_CLIENT = "Респондент";
        public const string ABN_TYPE_SF_CLIENT = "КлиентСФ";
        public const string ABN_TYPE_FSS_CLIENT = "КлиентФСС";
        public const string ABN_TYPE_SF_CONTRAGENT = "КонтрагентСФ";
        public const string ABN_TYPE_SF_SERVER = "СерверСФ";
        public const string ABN_TYPE_NOTARY = "Нотариат";
        public const string ABN_TYPE_EGRN = "ЕГРН";

        /// <summary>
        /// While these are null, getInsertQuery and getUpdateQuery generate the statement again on
        /// every call; a non-null value is returned as it is.
        /// </summary>
        protected static string insertQuery = null;
        protected static string updateQuery = null;


        /// <summary>
        /// Required display name; also the first part of ToString and of the error text in
        /// getMailServer.
        /// </summary>
        string name; //Required
        /// <summary>
        /// Parent abonent id, null for a root abonent; it is written as DBNull when null and links
        /// rows for the subtree query in ABONENT_TREE_CTE.
        /// </summary>
        public int? parentAbnId; //RO
        /// <summary>
        /// Raw XML text of ABN_EXT_INFO; null or empty means no extended properties.
        /// </summary>
        string _extendedInfo = null;

        public CourierAbonent(DbConnection connection)
            : base(connection)
        {

        }

        public CourierAbonent()
        {

        }       
        
        public string Name
        {
            get {return name;}
            set { name = value; }
        }

        public string email { get; set; }
        public string subjectIdentifier { get; set; }
        /// <summary>Номер регистрационной карточки абонента (ABN_CARD_ID).</summary>
        public string CardId { get; set; }
        public string code { get; set; }
        public string type { get; set; }

        /// <summary>
        /// The setter also clears the parsed cache extInfoXml, so the next getExtInfoXml reparses
        /// the new text instead of returning a document that no longer matches it.
        /// </summary>
        public string extendedInfo
        {
            get
            {
                return _extendedInfo;
            }
            set
            {
                _extendedInfo = value;
                extInfoXml = null;
            }
        }

        

        /// <summary>
        /// Loads the parent with a fresh query on the same connection on every call; returns null
        /// for a root abonent.
        /// </summary>
        public CourierAbonent getParentAbonent()
        {
            if (!parentAbnId.HasValue)
                return null;
            CourierAbonent abn = new CourierAbonent(connection);
            abn.getById(parentAbnId.Value);
            return abn;
        }

        /// <summary>
        /// Virtual and empty here; derived abonent types may return their own list.
        /// </summary>
        public virtual List<CourierAbonent> getAvailableContragents()
        {
            return new List<CourierAbonent>();
        }

        public bool isDeleted {get;set;}

        public bool isBlocked { get; set; }

        #region ACourierDBRecord Members

        public override string getTableName()
        {
            return TABLE_NAME;
        }

        public override string getPKName()
        {
            return PK;
        }

        /// <summary>
        /// Column list for the generated INSERT; the names match the parameters that
        /// fillInsertParameters adds under the same column names.
        /// </summary>
        public override string getInsertQuery()
        {
            if (insertQuery == null)
                return generateInsertStatement(
		    ABN_NAME + "," +
		    ABN_EMAIL + "," +
		    ABN_IDENTIFIER + "," +
		    ABN_CODE + "," +
		    ABN_TYPE + "," +
		    ABN_PARENT_ABN_ID + "," +
            ABN_DELETED + "," +
		    ABN_BLOCKED + "," +
		    ABN_EXT_INFO + "," +
		    ABN_CARD_ID
                );
            else
                return insertQuery;
        }

        /// <summary>
        /// Same ten columns as getInsertQuery, so every update writes all fields, including
        /// ABN_DELETED, ABN_BLOCKED and ABN_EXT_INFO.
        /// </summary>
        public override string getUpdateQuery()
        {
            if (updateQuery == null)
                return generateUpdateStatement(
		    ABN_NAME + "," +
		    ABN_EMAIL + "," +
		    ABN_IDENTIFIER + "," +
		    ABN_CODE + "," +
		    ABN_TYPE + "," +
		    ABN_PARENT_ABN_ID + "," +
		    ABN_DELETED + "," +
		    ABN_BLOCKED + "," +
	   	    ABN_EXT_INFO + "," +
		    ABN_CARD_ID
                );
            else
                return updateQuery;
        }

        /// <summary>
        /// Lets the base class copy the row into dbFields first, then converts those raw values
        /// into typed properties through the dictionary overload.
        /// </summary>
        public override void read(DbDataReader reader)
        {
            base.read(reader);
            read((Dictionary<string, object>)dbFields);
           
        }
        #endregion

        /// <summary>
        /// Only ABN_IDENTIFIER, ABN_CARD_ID, ABN_PARENT_ABN_ID and ABN_EXT_INFO tolerate DBNull;
        /// the other columns are cast directly, and a DBNull in any of them throws
        /// InvalidCastException.
        /// </summary>
        public void read(Dictionary<string, object> dbFields) {
            id = (int)dbFields[getPKName()];
            name = (string)dbFields[ABN_NAME];
            email = (string)dbFields[ABN_EMAIL];
            subjectIdentifier = getNullableStrValue(dbFields, ABN_IDENTIFIER);
            code = (string)dbFields[ABN_CODE];
            type = (string)dbFields[ABN_TYPE];
            // DBNull becomes a null parent id, i.e. a root abonent.
            parentAbnId = (dbFields[ABN_PARENT_ABN_ID] != DBNull.Value) ? (int?)dbFields[ABN_PARENT_ABN_ID] : null;
            isDeleted = (bool)dbFields[ABN_DELETED];
            isBlocked = (bool)dbFields[ABN_BLOCKED];
            // DBNull.ToString() returns an empty string, so a NULL column becomes "" and
            // getExtProperty then returns "" for every property; assigning through the property
            // also clears extInfoXml.
            extendedInfo = dbFields[ABN_EXT_INFO].ToString();
            CardId = getNullableStrValue(dbFields, ABN_CARD_ID);
        }

        /// <summary>
        /// Adds one parameter per column named in getInsertQuery, each under the column name.
        /// </summary>
        protected override void fillInsertParameters(DbCommand cmd)
        {
            DBHelper.addWithValue(cmd, ABN_NAME, name);
            DBHelper.addWithValue(cmd, ABN_EMAIL, email);
            DBHelper.addWithValue(cmd, ABN_IDENTIFIER, subjectIdentifier);
            DBHelper.addWithValue(cmd, ABN_CODE, code);
            DBHelper.addWithValue(cmd, ABN_TYPE, type);
            // A null parent id is passed as DBNull.Value explicitly so the column receives SQL
            // NULL.
            if (!parentAbnId.HasValue)
                DBHelper.addWithValue(cmd, ABN_PARENT_ABN_ID, DBNull.Value);
            else
                DBHelper.addWithValue(cmd, ABN_PARENT_ABN_ID, parentAbnId);
            DBHelper.addWithValue(cmd, ABN_DELETED, isDeleted);
            DBHelper.addWithValue(cmd, ABN_BLOCKED, isBlocked);
            DBHelper.addWithValue(cmd, ABN_EXT_INFO, extendedInfo);
            DBHelper.addWithValue(cmd, ABN_CARD_ID, CardId);
        }
        
        const string ABONENT_TREE_CTE = "with AbonentTree (id, parentId) as\r\n                      (\r\n\t                    select ABN_ID, ABN_PARENT_ABN_ID \r\n                        from ABONENTS where ABN_ID = @startId\r\n\t                    union all\r\n\t                    select ABN_ID, ABN_PARENT_ABN_ID \r\n                        from ABONENTS a \r\n                        join AbonentTree t on a.ABN_PARENT_ABN_ID = t.id\r\n                      )";
        
        /// <summary>
        /// On SQL Server the flag is set for this abonent and all its descendants in one statement;
        /// with any other provider only this record's isDeleted is changed and saved through
        /// update(). The SQL Server branch changes the database only, and this object's isDeleted
        /// keeps its old value until the record is reloaded.
        /// </summary>
        public void setDeletedRecursive(bool delete)
        {   
            if (!(DBHelper.dbFactory is System.Data.SqlClient.SqlClientFactory))
            {
                this.isDeleted = delete;
                this.update();
            }
            else
            {
                // The flag is formatted into the SQL as the literal 1 or 0, while the start id
                // goes in as the @startId parameter.
                string cte = ABONENT_TREE_CTE + string.Format("update ABONENTS set ABN_DELETED = {0} \r\n                                where ABN_ID in (select id from AbonentTree)", delete ? "1" : "0");
                DbCommand cmd = connection.CreateCommand();
                cmd.CommandText = cte;
                DBHelper.addWithValue(cmd, "startId", this.Id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Case-insensitive match of type against ABN_TYPE_PFR_CLIENT only.
        /// </summary>
        public bool isPFRAbonent()
        {

            return type.Equals(ABN_TYPE_PFR_CLIENT, StringComparison.OrdinalIgnoreCase);
        }

        

        /// <summary>
        /// Same two paths as setDeletedRecursive, except that the SQL literal for the flag is the
        /// engine dbAdapter's SQLTRUE or SQLFALSE text.
        /// </summary>
        public void setBlockedRecursive(bool block)
        {
            if (!(DBHelper.dbFactory is System.Data.SqlClient.SqlClientFactory))
            {
                this.isBlocked = block;
                this.update();
            }
            else
            {
                string cte = ABONENT_TREE_CTE + string.Format("update ABONENTS set ABN_BLOCKED = {0} \r\n                                where ABN_ID in (select id from AbonentTree)", block ? engine.CourierEngine.Instance.dbAdapter.SQLTRUE : engine.CourierEngine.Instance.dbAdapter.SQLFALSE);
                DbCommand cmd = connection.CreateCommand();
                cmd.CommandText = cte;
                DBHelper.addWithValue(cmd, "startId", this.Id);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Selects certificates of every user of this abonent that carry the encryption flag, lie
        /// inside their validity window at the database's current time and have no revoke date,
        /// newest start date first. Each is then passed to CourierEngine.checkCertificate; one that
        /// throws is logged as a warning and left out, so the result can be empty even when rows
        /// exist.
        /// </summary>
        public List<CourierCert> getCertificatesForCrypting()
        {
            string filter = string.Format(@"CERT_USER_ID in (select USER_ID from USERS where USER_ABN_ID={0})
                and CERT_CRYPT_FLAG = 1 and getdate() between CERT_START_DATE and CERT_END_DATE and CERT_REVOKE_DATE IS NULL " +
                "ORDER BY CERT_START_DATE DESC", id);
            List<CourierCert> allCrypted =  AGenericDBRecord.getAll<CourierCert>(filter, "");
            List<CourierCert> correctCrypted = new List<CourierCert>();
            foreach(CourierCert cert in allCrypted) {
                try {
                    engine.CourierEngine.Instance.checkCertificate(cert, false);
                    correctCrypted.Add(cert);
                } catch (Exception e) {
                    RennefenLogger.warn("Сертификат контрагента " + cert.OwnerFIO + " " + cert.Thumbprint +" нельзя использовать для шифрования, т.е. он не прошел проверку: " + e.Message);
                }
            }
            return correctCrypted;
        }

        /// <summary>
        /// Same user, date and revocation filter as the crypting query, but without the encryption
        /// flag and without checkCertificate; newest start date first. getXmlRegInfo exports these.
        /// </summary>
        public List<CourierCert> getActiveCertificates()
        {
            string filter = string.Format(@"CERT_USER_ID in (select USER_ID from USERS where USER_ABN_ID={0})
                and getdate() between CERT_START_DATE and CERT_END_DATE and CERT_REVOKE_DATE IS NULL " +
                "ORDER BY CERT_START_DATE DESC", id);
            return AGenericDBRecord.getAll<CourierCert>(filter, "");
        }

        /// <summary>
        /// No rights mask and full validation.
        /// </summary>
        public List<CourierCert> getCertificatesForSigning()
        {
            return getCertificatesForSigning(0, true);
        }

        /// <summary>
        /// Fetches every current, unrevoked certificate of this abonent's users with
        /// CERT_SIGN_RIGHTS &gt; 0, then filters by the mask and optionally validates. With
        /// validateCerts false, checkCertificate is skipped; addOrUpdateAbonent uses that to
        /// compare the database with the portal's list.
        /// </summary>
        public List<CourierCert> getCertificatesForSigning(int requredSignRights, bool validateCerts)
        {
            string filter = string.Format(@"CERT_USER_ID in (select USER_ID from USERS where USER_ABN_ID={0})
                and CERT_SIGN_RIGHTS > 0 and getdate() between CERT_START_DATE and CERT_END_DATE and CERT_REVOKE_DATE IS NULL", id);
            List<CourierCert> allCrypted = AGenericDBRecord.getAll<CourierCert>(filter, "");
            List<CourierCert> correctCrypted = new List<CourierCert>();
            foreach (CourierCert cert in allCrypted)
            {
                try
                {
                    // A mask of 0 accepts any certificate; otherwise at least one bit must be
                    // shared. Example: required 3 and SignRights 2 give 3 & 2 = 2, so the
                    // certificate is kept; SignRights 4 gives 3 & 4 = 0, so it is skipped.
                    if (requredSignRights != 0 && (requredSignRights & cert.SignRights) == 0)
                        continue;
                    if (validateCerts) {
                        engine.CourierEngine.Instance.checkCertificate(cert, false);
                    }
                    correctCrypted.Add(cert);
                }
                catch (Exception e)
                {
                    RennefenLogger.warn("Сертификат контрагента " + cert.OwnerFIO + " " + cert.Thumbprint + " нельзя использовать для шифрования, т.е. он не прошел проверку: " + e.Message);
                }
            }
            return correctCrypted;
        }

        /// <summary>
        /// Same query and checks as getCertificatesForCrypting, but each passing certificate is
        /// converted from its stored CertFile bytes to an X509Certificate2; a conversion failure is
        /// caught and logged like a failed check.
        /// </summary>
        public X509Certificate2Collection getX509CertificatesForCrypting()
        {
            string filter = string.Format(@"CERT_USER_ID in (select USER_ID from USERS where USER_ABN_ID={0})
                and CERT_CRYPT_FLAG = 1 and getdate() between CERT_START_DATE and CERT_END_DATE and CERT_REVOKE_DATE IS NULL " +
                "ORDER BY CERT_START_DATE DESC", id);
            List<CourierCert> certs = AGenericDBRecord.getAll<CourierCert>(filter, "");
            X509Certificate2Collection certsCol = new X509Certificate2Collection();
            foreach (CourierCert cert in certs)
            {
                try
                {
                    engine.CourierEngine.Instance.checkCertificate(cert, false);
                    certsCol.Add(CryptUtils.getCertFromBytes(cert.CertFile));
                }
                catch (Exception e)
                {
                    RennefenLogger.warn("Сертификат контрагента " + cert.OwnerFIO + " " + cert.Thumbprint + " нельзя использовать для шифрования, т.к. он не прошел проверку: " + e.Message);
                }
            }

            return certsCol;
        }

        
        
        public CourierCert getCertificateByThumbprint(string thumb)
        {
            string filter = string.Format(@"CERT_USER_ID in (select USER_ID from USERS where USER_ABN_ID={0})
                and CERT_SIGN_STAMP=@param1", id);
            List<CourierCert> certs = AGenericDBRecord.getAll<CourierCert>(filter, "", thumb);
            if (certs.Count == 0)
                return null;
            return certs[0];
        }

        /// <summary>
        /// Reloads the row; getById already clears extendedInfo and the cache, and extInfoXml is
        /// cleared again after the reload.
        /// </summary>
        public override void refresh()
        {
            getById(id);
            extInfoXml = null;
        }

        /// <summary>
        /// Returns "" both when there is no extended info and when the element is missing, so
        /// callers cannot tell an empty value from an absent one. propName may be a path such as
        /// "A/B", read as /extInfo/A/B.
        /// </summary>
        public string getExtProperty(string propName)
        {
            if (string.IsNullOrEmpty(extendedInfo))
                return "";
            // Called for its side effect of filling extInfoXml; the return value is not used.
            getExtInfoXml();
            XmlNode valNode = extInfoXml.SelectSingleNode("/" + EXT_INFO_ROOT_NODE + "/" + propName);
            if (valNode != null)
                return valNode.InnerText;
            return "";
        }

        /// <summary>
        /// Static variant for a raw row dictionary: parses ABN_EXT_INFO on every call, without a
        /// cache and without building an abonent. A NULL column gives "" through DBNull.ToString().
        /// </summary>
        public static string getExtProperty(Dictionary<string, object> dbFields, string propName)
        {
            string extInfo = dbFields[ABN_EXT_INFO].ToString();
            if (string.IsNullOrEmpty(extInfo))
                return "";
            XmlDocument extInfoXml = new XmlDocument();
            extInfoXml.LoadXml(extInfo);
            XmlNode valNode = extInfoXml.SelectSingleNode("/" + EXT_INFO_ROOT_NODE + "/" + propName);
            if (valNode != null)
                return valNode.InnerText;
            return "";
        }

        /// <summary>
        /// Lazily parses extendedInfo into extInfoXml. When there is no text yet, an empty extInfo
        /// document is created and its markup stored in extendedInfo, which gives the record a root
        /// element for later setExtInfoProperty calls.
        /// </summary>
        public XmlDocument getExtInfoXml()
        {
            if (extInfoXml == null)
            {
                if (string.IsNullOrWhiteSpace(extendedInfo))
                {
                    extInfoXml = this.createAbnExInfo();
                    // Assigning extendedInfo clears extInfoXml through the setter, so the document
                    // is parsed again from the stored text just below.
                    extendedInfo = extInfoXml.InnerXml;
                }
                extInfoXml = new XmlDocument();
                extInfoXml.LoadXml(extendedInfo);
            }
            return extInfoXml;
        }

        

        /// <summary>
        /// Convenience overload that saves the record to the database with update() after the
        /// change.
        /// </summary>
        public bool setExtInfoProperty(string propName, string value)
        {
            return setExtInfoProperty(propName, value, false);
        }

        /// <summary>
        /// Sets an extended property; with withoutDBUpdate only the record in memory changes and the
        /// caller stores it (update()).
        /// </summary>
        public bool setExtInfoProperty(string propName, string value, bool withoutDBUpdate)
        {
            // Returns true also when no extInfo element exists and nothing changes; any exception
            // during the edit, including one from update(), gives false.
            XmlDocument extInfo = getExtInfoXml();
            try
            {
                // The first extInfo element anywhere in the document is taken as the root.
                XmlNode rootElem = extInfo.GetElementsByTagName(EXT_INFO_ROOT_NODE)[0];
                if (rootElem != null)
                {
                    // GetElementsByTagName searches the whole document, so an existing element
                    // with this name is updated even when it sits under a nested path rather than
                    // directly under the root; a name containing "/" never matches here and goes
                    // to the else branch.
                    XmlNode propNode = extInfo.GetElementsByTagName(propName)[0];
                    if (propNode != null)
                    {
                        // Rewrites the text only when it differs; the document is still serialised
                        // and, unless withoutDBUpdate is set, saved below.
                        if (propNode.InnerText != value)
                            propNode.InnerText = value;
                    }
                    else
                    {

                        // A name containing "/" is treated as a path relative to the root; the
                        // parent elements that do not exist yet (e.g. ExtInfo/Address) are created.
                        if (propName.Contains("/"))
                        {
                            // Example: propName "A/B" splits into ["A","B"] with childName "B".
                            // The loop starts at "extInfo", creates A under it if "extInfo/A" is
                            // absent and leaves fullPath as "extInfo/A"; rootElem then becomes
                            // that A element and propName becomes "B".
                            string[] xpathPath = propName.Split('/');
                            string childName = xpathPath[xpathPath.Length-1];
                            string fullPath = EXT_INFO_ROOT_NODE;
                            for(int i=0; i<xpathPath.Length-1; i++)
                            {
                                // The parent is looked up before fullPath is extended, so each
                                // missing segment is appended to the element found or created in
                                // the previous step.
                                XmlNode parent = extInfo.SelectSingleNode(fullPath);
                                fullPath += '/' + xpathPath[i];
                                if (extInfo.SelectSingleNode(fullPath) == null)
                                    parent.AppendChild(extInfo.CreateElement(xpathPath[i]));
                            }
                            XmlNode parentNode = extInfo.SelectSingleNode(fullPath);
                            if (parentNode != null)
                            {
                                rootElem = parentNode;
                                propName = childName;
                            }

                        }

                        // The name is looked up as a child of rootElem only and created if absent;
                        // for a plain name this is a direct child of extInfo.
                        XmlNode node = rootElem.SelectSingleNode(propName);
                        if (node == null)
                        {
                            node = extInfo.CreateElement(propName);
                            rootElem.AppendChild(node);
                        }

                        node.InnerText = value;
                        
                    }

                    // Serialises the edited document back into the column text; the setter clears
                    // the cache, so later reads reparse the saved text.
                    extendedInfo = extInfo.InnerXml;

                    // update() writes every column, not only ABN_EXT_INFO, so other unsaved
                    // property changes are stored too.
                    if (!withoutDBUpdate)
                        this.update();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a document holding only an empty extInfo root element.
        /// </summary>
        public XmlDocument createAbnExInfo()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement extInfoElem = xmlDoc.CreateElement(EXT_INFO_ROOT_NODE);
            xmlDoc.AppendChild(extInfoElem);
            return xmlDoc;
        }

        /// <summary>
        /// Clears the extended text and its cache before loading, so no extended info of the
        /// previously held record can survive into the new one.
        /// </summary>
        public override bool getById(int id)
        {
            this.extendedInfo = null;
            extInfoXml = null;
            return base.getById(id);
        }

        public static CourierAbonent getMailServer(CourierAbonent abn)
        {
            CourierAbonent abonent = abn;
            // abn.email and abn.subjectIdentifier are dereferenced without null checks, so both
            // must be set.
            int ind = abonent.email.IndexOf('@');
            if (ind < 0)
                throw new Exception("У абонента " + abonent.name + " не задан email, либо он некорректен (отсутствует домен), из-за чего невозможно получить данные Сервера Обмена!");
            string emailDomain = abonent.email.Substring(ind);
            CourierAbonent mailServAbon = null;
            if (abonent.subjectIdentifier.Length > 4)
            {
                mailServAbon = CourierAbonent.get<CourierAbonent>
                    ("ABN_EMAIL like @param1 and ABN_TYPE='СОЭД' AND ABN_CODE=@param2 AND ABN_DELETED=0 AND ABN_BLOCKED=0 ", "%" + emailDomain, abonent.subjectIdentifier.Substring(0, 3));
            }
            if (mailServAbon == null)
                mailServAbon = CourierAbonent.get<CourierAbonent>("ABN_EMAIL = @param1 and ABN_TYPE='СОЭД' AND ABN_DELETED=0 AND ABN_BLOCKED=0 ", "postserver" + emailDomain);
            if (mailServAbon == null)
                throw new Exception("Для абонента c email \"" + abonent.email + "\" отсутствует почтовый сервер, поэтому его невозможно открыть на редактирование."
                   + "  Создайте абонента типа СОЭД с доменным именем \"" + emailDomain + "\", соответствующим данному абоненту.");
            return mailServAbon;
        }

        /// <summary>
        /// For local abonents, asks for a login in a dialog until a non-empty login that no USERS
        /// row has yet is entered, or the dialog is cancelled. Cancelling, and every non-local
        /// abonent, gives "user" followed by the id, e.g. "user42" for id 42.
        /// </summary>
        public string getDefaultUserLogin()
        {
            if (isLocal())
            {
                using (SimpleEnterTextForm form = new SimpleEnterTextForm())
                {
                    form.Text = "Введите логин нового пользователя";
                    while (true) {
                        if (form.ShowDialog() != DialogResult.OK)
                            return "user" + id;
                        string login = form.textBox1.Text.Trim();
                        if (string.IsNullOrEmpty(login))
                        {
                            GenericArmGUI.getInstance().showWarningMessage("Логин не должен быть пустой строкой!");
                            continue;
                        }
                        // Only exact USER_LOGIN equality is checked, through a parameterised
                        // count.
                        int num = DBHelper.executeScalar<int>("SELECT COUNT(*) FROM USERS WHERE USER_LOGIN=@param1", login);
                        if (num == 0)
                            return login;
                        GenericArmGUI.getInstance().showWarningMessage("Такой логин уже существует!");
                    }
                }
            }
            else
                return "user" + id;
        }

        /// <summary>
        /// Inserts a user for this abonent with a fixed name and position, a login from
        /// getDefaultUserLogin (which may show a dialog) and the default role, which is created if
        /// needed. Id must already be set, so the abonent has to be inserted first.
        /// </summary>
        public CourierUser createDefaultUser(bool withNoRights)
        {
            CourierUser user = new CourierUser();
            user.abnId = this.Id;
            user.name = "Первичный пользователь";
            user.login = getDefaultUserLogin();
            user.position = "пользователь";
            user.userRoleId = getDefaultUserRole(withNoRights).Id;
            user.insert();
            return user;
        }

        /// <summary>
        /// Exact, case-sensitive comparison against eight type constants; a null type throws
        /// NullReferenceException.
        /// </summary>
        public bool isLocal()
        {
            return type.Equals(ABN_TYPE_NP)
                || type.Equals(ABN_TYPE_PFR_CLIENT)
                || type.Equals(ABN_TYPE_ADMIN)
                || type.Equals(ABN_TYPE_SVERKA_CLIENT)
                || type.Equals(ABN_TYPE_RS_CLIENT)
                || type.Equals(ABN_TYPE_SF_CLIENT)
                || type.Equals(ABN_TYPE_NOTARY)
                || type.Equals(ABN_TYPE_FSS_CLIENT);
        }

        /// <summary>
        /// Quoted, comma-separated list meant for an SQL IN clause; it is written out by hand and
        /// not built from isLocal.
        /// </summary>
        public static String getLocalTypes()
        {
            return "\'НП\',\'Страхователь\', \'Администратор\',\'Респондент\',\'Нотариат\', \'КлиентФСС\', \'СверкаКлиент\'";
        }

        /// <summary>
        /// Тип абонента - учетная запись (своя организация): типы isLocal() и типы, перечисленные
        /// в config/LocalAbnTypes.xml (AbnType name="...", как его читает AbonentsForm).
        /// </summary>
        public static bool isAbnTypeLocal(string abnType)
        {
            // Reuses isLocal through a throwaway object; a null abnType becomes "" so isLocal does
            // not throw. Otherwise the type names are read from config/LocalAbnTypes.xml in the
            // startup folder.
            if (new CourierAbonent { type = abnType ?? "" }.isLocal())
                return true;
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With a null XmlResolver the loader does not resolve external references in the
                // file.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(System.Windows.Forms.Application.StartupPath + "/config/LocalAbnTypes.xml");
                // Compares each AbnType element's name attribute exactly with abnType; a missing
                // or unreadable file is swallowed by the empty catch and the method returns false.
                foreach (XmlNode typeElem in xmlDoc.GetElementsByTagName("AbnType"))
                    if (XmlUtil.getAttrValue(typeElem, "name") == abnType)
                        return true;
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Учетная запись активна при обмене по всем ящикам и автопроверке почты (доп. свойство AutoCheckMail,
        /// флажок карточки; пока не выключено - активна).
        /// </summary>
        public bool isAutoMailCheck()
        {
            // Only the text "false", in any letter case and with surrounding blanks trimmed,
            // switches the check off; a missing property yields "" and so true.
            return !"false".Equals(getExtProperty("AutoCheckMail").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Абонент в виде расширения своего типа (CourierAbonentNP, ...Strahovatel и т.д.) с теми же данными;
        /// для прочих типов - сам abn.
        /// </summary>
        public static CourierAbonent createSpecialAbonent(CourierAbonent abn)
        {
            CourierAbonent res;
            // Picks the subtype by the exact type string; for other types the same instance is
            // returned, not a copy.
            switch (abn.type)
            {
                case ABN_TYPE_NP: res = new CourierAbonentNP(abn.connection); break;
                case ABN_TYPE_PFR_CLIENT: res = new CourierAbonentStrahovatel(abn.connection); break;
                case ABN_TYPE_RS_CLIENT: res = new CourierAbonentRespondent(abn.connection); break;
                case ABN_TYPE_FSS_CLIENT: res = new CourierAbonentFSSClient(abn.connection); break;
                case ABN_TYPE_SVERKA_CLIENT: res = new CourierAbonentSverka(abn.connection); break;
                case ABN_TYPE_SF_CLIENT: res = new CourierAbonentSF(abn.connection); break;
                case ABN_TYPE_EGRN: res = new CourierAbonentEGRN(abn.connection); break;
                case "АлкоКлиент": res = new CourierAbonentEGAIS(abn.connection); break;
                default: return abn;
            }
            // Copies the row dictionary and every property so that the new object stands for the
            // same loaded record.
            res.dbFields = abn.dbFields;
            res.id = abn.id;
            res.name = abn.name;
            res.email = abn.email;
            res.subjectIdentifier = abn.subjectIdentifier;
            res.CardId = abn.CardId;
            res.code = abn.code;
            res.type = abn.type;
            res.parentAbnId = abn.parentAbnId;
            res.isDeleted = abn.isDeleted;
            res.isBlocked = abn.isBlocked;
            // Assigned through the property, which also leaves the subtype's extInfoXml empty so
            // it is parsed on first use.
            res.extendedInfo = abn.extendedInfo;
            return res;
        }

        

        /// <summary>
        /// Дает роль пользователя по умолчанию, создает, если ее нет
        /// </summary>
        /// <param name="withNoRights">Если true, то роль должна быть с нулевыми правами. В противном случае - роль со стандартными правами Пользователь</param>
        /// <returns></returns>
        public CourierUserRole getDefaultUserRole(bool withNoRights)
        {
            // Roles are looked up by name only; when none exists, a role with that name and an
            // empty description is inserted and returned.
            string roleName = withNoRights ? "Без прав" : "Пользователь";
            CourierUserRole withLessRights = CourierUserRole.get<CourierUserRole>("ROLE_NAME=@param1", roleName);
            if (withLessRights == null)
            {   //Создадим роль
                CourierUserRole newRole = new CourierUserRole();
                newRole.Name = roleName;
                newRole.description = "";
                newRole.insert();
                return newRole;
            }
            return withLessRights;
        }

        /// <summary>
        /// Non-local abonents get the "Без прав" role when a first user has to be created; local
        /// ones get "Пользователь".
        /// </summary>
        public CourierUser getDefaultUser()
        {
            return getDefaultUser(!isLocal());
        }


        /// <summary>
        /// For local abonents with no users yet, offers to clone an existing user picked in
        /// ChooseOrgLoginForm. Declining, cancelling the login choice, or a login that getByLogin
        /// cannot load falls back to a plain default user; a successful pick is cloned without
        /// certificates, since createUserClone defaults withCerts to false.
        /// </summary>
        public CourierUser getDefaultUserWithCreateCloneOption()
        {
            if (!isLocal())
                return getDefaultUser();
            // The earliest user by USER_ID is treated as the default user.
            CourierUser firstAbnUser = CourierUser.get<CourierUser>("USER_ABN_ID=@param1 ORDER BY USER_ID ASC", this.Id);
            if (firstAbnUser != null)
                return firstAbnUser;
            if (!GenericArmGUI.getInstance().showConfirmDlg("Создать пользователя по умолчанию на основе данных уже имеющегося в БД (клон)?"))
                return getDefaultUser(false);
            using (ChooseOrgLoginForm chooseLoginForm = new ChooseOrgLoginForm())
            {
                string login = chooseLoginForm.chooseLogin();
                if (string.IsNullOrEmpty(login)) {
                    return getDefaultUser(false); //Если отменил - создаем дефолтного пользователя (без копирования)
                }
                CourierUser userClone = new CourierUser();

                if (!userClone.getByLogin(login, chooseLoginForm.choosenAbnId)) {
                    return getDefaultUser(false); //Если текущий логин некорректен - создаем дефолтного пользователя (без копирования)
                }

                return createUserClone(userClone);
            }
        }

        //Xml
        XmlDocument extInfoXml;

        /// <summary>
        /// ORs the flags of every configured sign right that fits this abonent's type. Example:
        /// suitable rights with flags 1 and 2 give 3.
        /// </summary>
        public int getAllowedCertFlags()
        {
            int flags = 0;
            foreach (engine.CourierSignRight right in engine.CourierEngine.Instance.SignRights.SignRights)
            {
                if (right.isSuitableForAbnType(this.type))
                    flags |= right.Flag;
            }
            return flags;
        }

        /// <summary>
        /// The third value is the extended property "КПП", "" when absent.
        /// </summary>
        public AbonentInfo getAbonentInfo()
        {
            return new AbonentInfo(this.Name, this.code, this.getExtProperty("КПП"));
        }

        /// <summary>
        /// Inserts a copy of the user under this abonent. With withCerts, each certificate of the
        /// source user whose EndDate has not yet passed is inserted for the new user with its sign
        /// rights masked to what this abonent's type allows; e.g. rights 5 with allowed flags 3
        /// become 1.
        /// </summary>
        public CourierUser createUserClone(CourierUser userToClone, bool withCerts = false)
        {
            CourierUser user = createUserCloneWithoutCerts(userToClone);
            if (!withCerts)
                return user;
            List<CourierCert> certs = AGenericDBRecord.getAll<CourierCert>("CERT_USER_ID=@param1", "CERT_ID", userToClone.Id);
            foreach (CourierCert cert in certs)
            {
                if (cert.EndDate >= DateTime.Now)
                {
                    cert.UserId = user.Id;
                    cert.SignRights &= this.getAllowedCertFlags(); //Обрубаем доступные права
                    cert.insert();
                }
            }

            return user;
        }


        /// <summary>
        /// Builds an Абонент element whose attributes are the non-null columns of dbFields, then a
        /// Сертификаты element with one Сертификат per active certificate. Columns ending in "_ID"
        /// are left out, which drops ABN_ID, ABN_PARENT_ABN_ID and ABN_CARD_ID; for certificates
        /// CERT_FILE is also left out, and the certificate bytes go into the element text as
        /// Base64.
        /// </summary>
        public XmlDocument getXmlRegInfo()
        {
            XmlDocument doc = new XmlDocument();
            //Создадим головной тэг
            XmlElement reginfo = XmlUtil.AppendNode(doc, "Абонент");
            //теперь - свойства
            foreach (KeyValuePair<string, object> dbField in (Dictionary<string, object>)dbFields)
            {
                // Values come from dbFields, not from the properties of this object.
                if (dbField.Value != null && dbField.Value != DBNull.Value && !dbField.Key.EndsWith("_ID"))
                    XmlUtil.setAttrValue(reginfo, dbField.Key, dbField.Value.ToString());
            }

            //Теперь сертификаты
            List<CourierCert> certs = getActiveCertificates();
            XmlElement certsNode = XmlUtil.AppendNode(reginfo, "Сертификаты");
            foreach (CourierCert cert in certs)
            {
                XmlElement crtNode = XmlUtil.AppendNode(certsNode, "Сертификат");
                //Стандартные атрибуты
                foreach (KeyValuePair<string, object> dbField in (Dictionary<string, object>)cert.dbFields)
                {
                    if (dbField.Value != null && dbField.Value != DBNull.Value && !dbField.Key.EndsWith("_ID") && dbField.Key != "CERT_FILE")
                        XmlUtil.setAttrValue(crtNode, dbField.Key, dbField.Value.ToString());
                }
                //Тело сертификата - BASE64
                crtNode.InnerText = Convert.ToBase64String(cert.CertFile);
            }
            return doc;
        }

        /// <summary>
        /// Отдает регистрационную информацию в пакуированном(pkcs7) и подписанном виде 
        /// </summary>
        /// <param name="certToSign">Сертификат для подписи. Если не задан - берется первый сертификат шифрования</param>
        /// <returns></returns>
        public byte[] getXmlRegInfoPackage(CourierCert certToSign = null)
        {
            // Serialises getXmlRegInfo to bytes and signs them as PKCS#7. The signing certificate
            // is looked up in the CurrentUser My store by thumbprint. Without certToSign the first
            // crypting certificate is used, i.e. the one with the latest start date that passed
            // checkCertificate; when there is none, an exception is thrown.
            byte[] regXml = XmlUtil.getXmlByteArray(getXmlRegInfo(), null);
            if (certToSign == null)
            {
                List<CourierCert> certs = getCertificatesForCrypting();
                if (certs.Count == 0)
                    throw new Exception("Не обнаружено ни одного сертификата шифрования");
                certToSign = certs[0];
            }
            SignedCms dummy;
            // The SignedCms out value is discarded; only the returned bytes are used.
            return CryptUtils.sign(regXml, CryptUtils.getCertFromStore(certToSign.Thumbprint, StoreName.My, StoreLocation.CurrentUser), out dummy, false);
        }

        /// <summary>
        /// Copies name, login, position and role into a new user of this abonent and inserts it;
        /// certificates are not touched.
        /// </summary>
        protected CourierUser createUserCloneWithoutCerts(CourierUser userToClone)
        {
            CourierUser user = new CourierUser();
            user.abnId = this.Id;
            user.name = userToClone.name;
            user.login = userToClone.login;
            user.position = userToClone.position;
            user.userRoleId = userToClone.userRoleId;
            user.insert();
            return user;
        }

        /// <summary>
        /// Returns the earliest user of this abonent by USER_ID and inserts a default one only when
        /// none exists; withNoRights matters only in that case.
        /// </summary>
        public CourierUser getDefaultUser(bool withNoRights)
        {
            CourierUser firstAbnUser = CourierUser.get<CourierUser>("USER_ABN_ID=@param1 ORDER BY USER_ID ASC", this.Id);
            if (firstAbnUser == null)
            {
                return createDefaultUser(withNoRights);
            }
            return firstAbnUser;
        }

        /// <summary>
        /// Display form "name (code)".
        /// </summary>
        public override string ToString()
        {
            return name + " (" + code + ")";
        }

        



        #region IGenericArmAbonent Members

        /// <summary>
        /// Explicit implementation so that IGenericArmAbonent sees the base record id.
        /// </summary>
        int IGenericArmAbonent.Id
        {
            get { return base.Id; }
        }

        #endregion

        /// <summary>
        /// Soft delete: sets ABN_DELETED and saves; the row stays and the subtree is not touched.
        /// </summary>
        public override bool delete()
        {
            isDeleted = true;
            return update();
        }

        /// <summary>
        /// Maps the type to the sign-right mask used when selecting signing certificates:
        /// ABN_TYPE_NP gives 3, ABN_TYPE_RS_CLIENT 128, ABN_TYPE_SF_CLIENT 0x400, any other type 1.
        /// </summary>
        public static int getRequiredSignRights(CourierAbonent abn)
        {
            int requredRights = 1;
            if (abn.type == ABN_TYPE_NP)
                requredRights = 3;
            if (abn.type == ABN_TYPE_RS_CLIENT)
                requredRights = 128;
            if (abn.type == ABN_TYPE_SF_CLIENT)
                requredRights = 0x400; //1024
            return requredRights;
        }

        /// <summary>
        /// Signs the registration package, saves a copy under tmp in the startup folder with the
        /// abonent id in its name, and sends it while a progress form is shown. An ERROR root
        /// element shows an error and gives false; otherwise the result is true, with a warning
        /// shown and returned in warning when success is not "true" or the response carries text.
        /// Exceptions are shown and give false, and finally always hides the progress form.
        /// </summary>
        public bool addOrUpdateAbonentOnServer(MelveLin.network.SOEDHttpPortalClient client, out string warning)
        {
            warning = "";
            try
            {
                byte[] regInfoSigned = this.getXmlRegInfoPackage();
                RennefenLogger.info("Отправляем регистрацию на портал...");
                System.IO.File.WriteAllBytes(System.Windows.Forms.Application.StartupPath + "/tmp/reginfoSigned_" + this.Id + ".pkcs7", regInfoSigned);
                GenericArmGUI.showProgressForm("Отправка регистрационной информации на портал...");
                XmlDocument result = client.sendRegInfo(regInfoSigned);
                GenericArmGUI.hideProgressForm();
                if (result.DocumentElement.Name == "ERROR")
                {
                    CourierGUI.Instance.showErrorMessage("Не удалось создать или обновить учетную запись абонента на сервере: " + result.DocumentElement.InnerText);
                    return false;
                }
                else
                {
                    string success = XmlUtil.getAttrValue(result.DocumentElement, "success");
                    warning = result.DocumentElement.InnerText;
                    if (success.ToLower() != "true" || !string.IsNullOrEmpty(warning))
                    {
                        CourierGUI.Instance.showWarningMessage("Регистрация абонента на портале прошла со следующими замечаниями:\r\n" + warning);
                    }
                    else
                    {
                        CourierGUI.Instance.showMessage("Создание/обновление учетной записи на портале прошло успешно!");
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                CourierGUI.Instance.showErrorMessage("Ошибка регистрации абонента на портале", e);
            }
            finally
            {
                GenericArmGUI.hideProgressForm();
            }
            return false;
        }

        /// <summary>
        /// Получает с портала регистрационную информацию абонента (не до конца полную - сертификатов нет) по абонентскому идентификатору и типу, 
        /// вносит ее в БД 
        /// </summary>
        /// <param name="subjectIdentifier"></param>
        /// <param name="abnTypePortal"></param>
        /// <returns></returns>
        public static CourierAbonent addOrUpdateAbonent(MelveLin.network.SOEDHttpPortalClient client, string subjectIdentifier, string abnTypePortal, string abnTypeKO)
        {
            string errorMsg = "";
            string errorType = "";
            return addOrUpdateAbonent(client, subjectIdentifier, abnTypePortal, abnTypeKO, out errorMsg, out errorType);
        }


        /// <summary>
        /// First requests registration data without certificate bodies and applies it; if a
        /// certificate unknown locally had no body, requests again with bodies. An ERROR response
        /// to either request sets errorMsg and errorType, shows a warning and returns null.
        /// </summary>
        public static CourierAbonent addOrUpdateAbonent(MelveLin.network.SOEDHttpPortalClient client, string subjectIdentifier, string abnTypePortal, string abnTypeKO, out string errorMsg, out string errorType)
        {
            errorMsg = "";
            errorType = "";
            XmlDocument regInfoXml = client.getRegInfo(subjectIdentifier, abnTypePortal, false);
            if (regInfoXml.DocumentElement.Name == "ERROR")
            {
                errorMsg = regInfoXml.DocumentElement.InnerText;
                errorType = XmlUtil.getAttrValue(regInfoXml.DocumentElement, "ErrorType");
                CourierGUI.Instance.showWarningMessage("Не удалось получить информацию о контрагенте с сервера: " + errorMsg);
                return null;
            }
            bool isCertInfoNeeded = false;
            CourierAbonent res = CourierAbonent.addOrUpdateAbonent(regInfoXml, abnTypeKO, out isCertInfoNeeded);

            if (isCertInfoNeeded)
            {
                RennefenLogger.info("Запрашиваем и сертификаты...");
                regInfoXml = client.getRegInfo(subjectIdentifier, abnTypePortal, true);
                if (regInfoXml.DocumentElement.Name == "ERROR")
                {
                    errorMsg = regInfoXml.DocumentElement.InnerText;
                    errorType = XmlUtil.getAttrValue(regInfoXml.DocumentElement, "ErrorType");
                    CourierGUI.Instance.showWarningMessage("Не удалось получить информацию о сертификатаз контрагента с сервера: " + errorMsg);
                    return null;
                }
            }
            // Runs in both cases: after the second request it applies the response with
            // certificates; otherwise it applies the first response a second time.
            res = CourierAbonent.addOrUpdateAbonent(regInfoXml, abnTypeKO, out isCertInfoNeeded);
            return res;
        }

        /// <summary>
        /// Looks up a contragent on the portal by INN and KPP. An ERROR of type ABN_NOT_FOUND is
        /// non-fatal and its warning can be suppressed with supressNotFoundWarning; every other
        /// error type sets isErrorFatal and always shows the warning. Any error returns null.
        /// </summary>
        public static CourierAbonent addOrUpdateContragent(MelveLin.network.SOEDHttpPortalClient client, string inn, string kpp, string abnTypePortal, string abnTypeKO, out bool isErrorFatal, bool supressNotFoundWarning = false)
        {
            isErrorFatal = false;
            XmlDocument regInfoXml = client.getContragentInfo(abnTypePortal, inn, kpp);
            if (regInfoXml.DocumentElement.Name == "ERROR")
            {
                string errorType = XmlUtil.getAttrValue(regInfoXml.DocumentElement, "ErrorType");
                isErrorFatal = (errorType != "ABN_NOT_FOUND");
                if (!supressNotFoundWarning || isErrorFatal)
                {
                    CourierGUI.Instance.showWarningMessage("Не удалось получить информацию о контрагенте с сервера: " + regInfoXml.DocumentElement.InnerText);
                }
                return null;
            }
            bool isCertInfoNeeded = false;
            CourierAbonent res = CourierAbonent.addOrUpdateAbonent(regInfoXml, abnTypeKO, out isCertInfoNeeded);


            // The response with certificates is fetched, checked for ERROR and parsed again, so
            // res comes from the second pass.
            if (isCertInfoNeeded)
            {
                RennefenLogger.info("Запрашиваем и сертификаты...");
                // Uses the subject identifier of the abonent found or created by the first pass,
                // since the contragent was requested by INN and KPP.
                regInfoXml = client.getRegInfo(res.subjectIdentifier, abnTypePortal, true);
                if (regInfoXml.DocumentElement.Name == "ERROR")
                {
                    CourierGUI.Instance.showWarningMessage("Не удалось получить информацию о контрагенте с сервера: " + regInfoXml.DocumentElement.InnerText);
                    return null;
                }
                res = CourierAbonent.addOrUpdateAbonent(regInfoXml, abnTypeKO, out isCertInfoNeeded);
            }
            return res;
        }

        /// <summary>
        /// Разбирает xml файл регистрационной информации, при нахождении тела сертификата устанавливает в хранилище. 
        /// Если тела сертификата нет - возвращает true
        /// через isCertInfoNeeded
        /// </summary>
        /// <param name="regXml"></param>
        /// <returns>null если корневой тэг не REGINFO</returns>
        public static CourierAbonent addOrUpdateAbonent(XmlDocument regXml, String abnType, out bool isCertInfoNeeded)
        {
            // Finds the local row by code, type and subject identifier, or for the НО and СОЭД
            // types by code, type and email, ignoring deleted rows, and creates a new object when
            // none matches. Name, code, the КПП, ИННУП and РежимУП extended properties and the
            // blocked flag always come from the response; email, identifier and type are set only
            // for a new record.
            isCertInfoNeeded = false;
            if (regXml.DocumentElement == null || regXml.DocumentElement.Name != "REGINFO")
            {
                CourierGUI.Instance.showWarningMessage("В xml-файле регистрационных данных не обнаружен корневой тэг REGINFO! Скорее всего, документ не является файлом регистрационных данных.");
                return null;
            }
            XmlNode reginfo = regXml.DocumentElement; //<REGINFO>

            String abnCode = XmlUtil.getAttrValue(reginfo, ABN_CODE);
            String abnSubjectIdentifier = XmlUtil.getAttrValue(reginfo, "ABN_SUBJECT_IDENTIFIER");
            String abnMail = XmlUtil.getAttrValue(reginfo, "ABN_MAIL");

            CourierAbonent abn;
            bool isNew = false;
            if (abnType != CourierAbonent.ABN_TYPE_NO && abnType != CourierAbonent.ABN_TYPE_SOED) {
                RennefenLogger.info("Пытаемся найти по коду, типу и идентификатору...");
                abn = CourierAbonent.get<CourierAbonent>("ABN_CODE = @param1 AND ABN_TYPE=@param2 AND ABN_IDENTIFIER = @param3 AND ABN_DELETED=0", abnCode, abnType, abnSubjectIdentifier);
            }
            else {
                RennefenLogger.info("Пытаемся найти по коду, типу и емейлу...");
                abn = CourierAbonent.get<CourierAbonent>("ABN_CODE = @param1 AND ABN_TYPE=@param2 AND ABN_EMAIL = @param3 AND ABN_DELETED=0", abnCode, abnType, abnMail);
            }

            if (abn == null)
            {
                RennefenLogger.info("Не обнаружили абонента, создаем...");
                abn = new CourierAbonent();
                isNew = true;
            }
            abn.Name = XmlUtil.getAttrValue(reginfo, ABN_NAME);
            abn.code = XmlUtil.getAttrValue(reginfo, ABN_CODE);

            String kpp = XmlUtil.getAttrValue(reginfo, "ABN_KPP");
            // This overload of setExtInfoProperty calls update() after each property.
            abn.setExtInfoProperty("КПП", kpp);

            string innup = XmlUtil.getAttrValue(reginfo, "ABN_INNUP");
            abn.setExtInfoProperty("ИННУП", innup);

            // Only "1" means true; the property is stored as the text of bool.ToString(), True or
            // False.
            bool isAccrep = XmlUtil.getAttrValue(reginfo, "ABN_ISACCREP") == "1";
            abn.setExtInfoProperty("РежимУП", isAccrep.ToString());

            abn.isBlocked = XmlUtil.getAttrValue(reginfo, "ABN_SUSPENDED") == "1";

            if (isNew)
            {
                abn.email = abnMail; 
                abn.subjectIdentifier = abnSubjectIdentifier;
                abn.type = abnType;
            }

            

            // A record not yet in the database has Id 0; it is inserted and gets a default user
            // with the "Без прав" role, since createDefaultUser is passed true.
            if (abn.Id == 0)
            {
                RennefenLogger.info("Вносим абонента в БД...");
                abn.insert();
                //на всякий случай - установим дефолтного юзера
                RennefenLogger.info("Создаем дефолтного юзера...");
                abn.createDefaultUser(true);
            }
            //Сертификаты
            XmlNode certNode = regXml.GetElementsByTagName("CERTIFICATES")[0];

            HashSet<string> recievedSertsHashes = new HashSet<string>(); //here we will store certs thumbprints, that has recieved, to compare then with database

            // Snapshot, taken before the loop, of this abonent's current, unrevoked certificates
            // with sign rights, without validation; whatever is missing from the response is
            // marked revoked afterwards.
            List<CourierCert> activeCertsAtDbase = abn.getCertificatesForSigning(0, false); //Get all payable certs from db. This will be compare with "recieved" to define, which cert has revoked at server
            foreach (XmlNode mCert in certNode.ChildNodes)
            {
                string thumb = XmlUtil.getAttrValue(mCert, "ASG_SIGN_STAMP");
                RennefenLogger.info("Сертификат " + thumb);
                // The lookup ignores revocation, so a certificate revoked earlier and listed again
                // is reused and gets its revoke date cleared below.
                CourierCert cert = abn.getCertificateByThumbprint(thumb);
                if (cert == null) //Не нашли - установим!
                {
                    // A certificate unknown locally without a body ends the pass early, before
                    // revocation marking and the final update; the caller then requests the data
                    // again with bodies and calls this method anew.
                    if (string.IsNullOrWhiteSpace(mCert.InnerText))
                    {
                        isCertInfoNeeded = true;
                        RennefenLogger.info("Не обнаружили тела сертификата - выходим для перезапроса данных!");
                        return abn;
                    }

                    // Makes sure a first user exists before appendNewCert attaches the certificate
                    // to a user.
                    abn.getDefaultUser();
                    X509Certificate2 x509Cert = new X509Certificate2(Convert.FromBase64String(mCert.InnerText));
                    RennefenLogger.info("Устанавливаем сертификат...");
                    // No default flags are added here because the flags from the response are set
                    // right after.
                    CourierCert newCert = abn.appendNewCert(x509Cert, false, 0, false);
                    cert = newCert;
                }
                //Проставим адекватные флаги
                cert.SignRights = int.Parse(XmlUtil.getAttrValue(mCert, "ASG_SIGN_TYPE"));
                cert.IsForEncryption = XmlUtil.getAttrValue(mCert, "ASG_CRYPT_FLAG") == "1";
                cert.RevokeDate = null;
                cert.update();
                try
                {
                    // Lowercased so that the comparison with database thumbprints ignores letter
                    // case.
                    recievedSertsHashes.Add(thumb.ToLower()); //To compare with Db if cert not revoked on server - set revoke to db too
                }
                catch { }
            }

            //fill Db with revoked flags: 
            foreach(CourierCert dbCert in activeCertsAtDbase)
                if (!recievedSertsHashes.Contains(dbCert.Thumbprint.ToLower()))
                {
                    // Example: the database holds certificates X and Y and the response lists only
                    // X; Y gets the current time as revoke date and drops out of later active and
                    // signing queries.
                    dbCert.RevokeDate = DateTime.Now;
                    dbCert.update();
                }
            abn.update();
            // Reached only after a complete pass, not on the early return for a missing
            // certificate body.
            engine.CourierEngine.setContragentInfoUpdateTime(abn);

            return abn;

        }


        /// <summary>
        /// Creates and inserts a CourierCert from an X509 certificate: owner name, organisation
        /// (O), position (T, or OU when T is empty) and email (E) are parsed from the subject. The
        /// owner is the default user or, for a local abonent, a non-deleted user with the same name
        /// as the engine's current user. When no rights and no encryption flag are given and
        /// addDefaultFlagsIfNone is true, EditUserForm.addDefaultCertFlags sets them.
        /// </summary>
        public CourierCert appendNewCert(X509Certificate2 cert, bool cryptFlag, int signRights, bool addDefaultFlagsIfNone = true)
        {
            //Создадим новую запись в БД
            Dictionary<string, string> certParser = ASN1Parser.parse(cert.Subject);

            CourierCert newCert = new CourierCert(engine.CourierEngine.Instance.getDBConnection());
            newCert.OwnerFIO = ASN1Parser.getName(certParser);
            newCert.OwnerCompany = CollectionUtils.getMapValue(certParser, "O");

            string title = CollectionUtils.getMapValue(certParser, "T");
            if (string.IsNullOrEmpty(title))
                title = CollectionUtils.getMapValue(certParser, "OU");
            newCert.OwnerPosition = title;

            newCert.OwnerEmail = CollectionUtils.getMapValue(certParser, "E");
            newCert.UserId = getDefaultUser().Id;
            if (this.isLocal())
            {
                CourierUser theSameLocalUserAsCur = AGenericDBRecord.get<CourierUser>("USER_ABN_ID=@param1 AND USER_NAME=@param2 AND USER_DELETED=0", this.Id, engine.CourierEngine.Instance.User.name);
                if (theSameLocalUserAsCur != null)
                {   //Если разрешено устанавливать новый сертификат на редактируемого пользователя - установим его на него
                    newCert.UserId = theSameLocalUserAsCur.Id;
                }
            }
            newCert.IsForEncryption = cryptFlag;
            newCert.SignRights = signRights;
            // Validity dates are parsed from the certificate's date strings with DateTime.Parse in
            // the current culture.
            newCert.StartDate = DateTime.Parse(cert.GetEffectiveDateString());
            newCert.EndDate = DateTime.Parse(cert.GetExpirationDateString());
            newCert.CertFile = cert.RawData;
            // This is the thumbprint that addOrUpdateAbonent compares, lowercased, with the
            // portal's list.
            newCert.Thumbprint = cert.Thumbprint;
            if (signRights == 0 && cryptFlag == false)
            {
                if (addDefaultFlagsIfNone)
                    EditUserForm.addDefaultCertFlags(newCert, this);
            }
            newCert.insert();
            return newCert;
        }

        /// <summary>
        /// Типы абонентов, сведения о которых ведет портал обмена: тип в АРМ - тип абонента на портале.
        /// </summary>
        public static readonly Dictionary<string, string> serverSideAbnTypes = new Dictionary<string, string>
        {
            { ABN_TYPE_NP, ABN_TYPE_NP },
            { ABN_TYPE_PFR_CLIENT, ABN_TYPE_PFR_CLIENT },
            { ABN_TYPE_RS_CLIENT, ABN_TYPE_RS_CLIENT },
            { ABN_TYPE_SF_CLIENT, ABN_TYPE_SF_CLIENT },
            { "АлкоКлиент", "АлкоКлиент" },
            { "ФТСКлиент", "ФТСКлиент" },
            { ABN_TYPE_SVERKA_CLIENT, "УчастникСверки" },
            { ABN_TYPE_SVERKA_CONTRAGENT, "УчастникСверки" },
            { "КлиентЦЗН", "КлиентЦЗН" },
            { "ЦЗН", "ЦЗН" }
        };

        /// <summary>Пароль учетной записи на портале обмена (доп. свойство "Пароль").</summary>
        public string getPassword()
        {
            // Read from the extended property; "" when not set.
            return getExtProperty("Пароль");
        }

        /// <summary>Бот оповещений оператора: доп. свойство TelegramBot, иначе настройка OnlineService/TelegramBot.</summary>
        public string getTelegramBot()
        {
            string bot = getExtProperty("TelegramBot");
            // An empty property falls back to the OnlineService/TelegramBot setting, whose default
            // is "".
            return bot != "" ? bot : engine.CourierEngine.Instance.getSetting("OnlineService", "TelegramBot", "");
        }

        /// <summary>
        /// Адрес веб-портала оператора для учетной записи: настройка MailServer/SOEDHTTPPortalURL, иначе
        /// http://домен_почтового_сервера/SOEDHttpPortal (как у обмена); "" - почтового сервера нет.
        /// </summary>
        public string getWebPortalUrl()
        {
            string url = engine.CourierEngine.Instance.getSetting("MailServer", "SOEDHTTPPortalURL", "").Trim();
            if (url != "")
                return url;
            try
            {
                string serverEmail = getMailServer(this).email ?? "";
                // When the server email has no '@', IndexOf gives -1 and the whole email is used
                // as the host.
                return "http://" + serverEmail.Substring(serverEmail.IndexOf('@') + 1) + "/SOEDHttpPortal";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Обновляет сведения учетной записи с портала (регистрационные данные под ее типом на портале);
        /// true - сведения получены. Без silent - сообщение об обновлении.
        /// </summary>
        public bool updateLocalAbonentInfo(bool silent)
        {
            // Builds a portal client from this abonent's own email and password and requests its
            // data under the mapped portal type; type must be a key of serverSideAbnTypes,
            // otherwise the indexer throws KeyNotFoundException.
            MelveLin.network.SOEDHttpPortalClient client = new MelveLin.network.SOEDHttpPortalClient { Url = getWebPortalUrl(), Email = email, Password = getPassword() };
            string errorMsg, errorType;
            CourierAbonent res = addOrUpdateAbonent(client, subjectIdentifier, serverSideAbnTypes[type], type, out errorMsg, out errorType);
            // a refusal of the portal is already shown by addOrUpdateAbonent
            if (!silent && res != null)
                CourierGUI.Instance.showMessage("Учетные данные обновлены");
            // True only when a record came back; portal errors were already shown as warnings.
            return res != null;
        }

        /// <summary>
        /// Обновляет с портала (через клиент этой учетной записи) сведения о контрагенте, если они устарели;
        /// тип на портале - по serverSideAbnTypes, иначе тип контрагента.
        /// </summary>
        public CourierAbonent updateContragentInfo(MelveLin.network.SOEDHttpPortalClient client, CourierAbonent contragent)
        {
            // Types missing from serverSideAbnTypes are sent to the portal unchanged.
            string portalType;
            if (!serverSideAbnTypes.TryGetValue(contragent.type, out portalType))
                portalType = contragent.type;
            bool isUpdated;
            return updateContragentInfoIfNecessary(client, contragent, portalType, out isUpdated);
        }

        public static CourierAbonent updateContragentInfoIfNecessary(MelveLin.network.SOEDHttpPortalClient client, CourierAbonent abn, string abnTypePortal, out bool isUpdated)
        {
            string errMsg = "";
            string errType = "";
            return updateContragentInfoIfNecessary(client, abn, abnTypePortal, out isUpdated, out errMsg, out errType);
        }

        /// <summary>
        /// Returns abn unchanged when CourierEngine.isContragentInfoUpToDate returns true;
        /// otherwise refreshes from the portal and sets isUpdated to true even when the refresh
        /// fails.
        /// </summary>
        public static CourierAbonent updateContragentInfoIfNecessary(MelveLin.network.SOEDHttpPortalClient client, CourierAbonent abn, string abnTypePortal, out bool isUpdated, out string errorMsg, out string errorType)
        {
            errorMsg = "";
            errorType = "";
            isUpdated = false;
            if (!engine.CourierEngine.isContragentInfoUpToDate(abn))
            {
                // Replaces abn with the result, which is null on a portal error.
                abn = CourierAbonent.addOrUpdateAbonent(client, abn.subjectIdentifier, abnTypePortal, abn.type, out errorMsg, out errorType);
                isUpdated = true;
            }
            return abn;
        }
    }
}
