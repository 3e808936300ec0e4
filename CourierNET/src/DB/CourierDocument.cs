/*
 * Maps one row of the DOCS table onto an object and ties it to its related data: XML content in
 * DOC_CONTENT, header values in DOC_HEADERS, signatures, attachments kept in the engine's file
 * store, history entries and edit locks in DOC_BLOCKINGS. Reading and saving the row goes through
 * the base record class, which calls read, fillInsertParameters and the query builders here, while
 * most state changes write one or two columns with a direct UPDATE and then copy the new value
 * into the matching field. The document type is held two ways, as typeId and as the doctype, code
 * and version triple, and getDocType/getDocTypeInternal convert between them through DOC_TYPES,
 * adding a type row when none matches. Saving XML content always refreshes the headers table from
 * the Документ element first, and the plugin that decides which actions are offered is fetched
 * lazily and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data.Common;
using System.IO;
using MelveLin.util;
using Courier.NET.engine;
using MelveLin.DB;
using MelveLin.engine;

namespace Courier.NET.DB
{
    /// <summary>
    /// Record for one document; the engine field supplies the database adapter settings, the plugin
    /// manager, the current user and the GUI used by the methods below.
    /// </summary>
    public class CourierDocument : ACourierDBRecord, IGenericArmDocument
    {
        /// <summary>
        /// Values stored in DOC_STATE and DOC_EXT_STATE; isDeleted compares state with
        /// DOCSTATE_DELETED, and DOCSTATE_EXT_UNREAD is used as a prefix of extState by setUnread,
        /// setRead and isUnread.
        /// </summary>
        public const string DOCSTATE_DRAFT = "DRAFT";
        public const string DOCSTATE_CHECKED = "CHECKED";
        public const string DOCSTATE_SIGNED = "SIGNED";
        public const string DOCSTATE_CRYPTED = "CRYPTED";
        public const string DOCSTATE_SENT = "SENT";
        public const string DOCSTATE_SIGNING = "SIGNING";
        public const string DOCSTATE_STORED = "STORED";
        public const string DOCSTATE_RECEIVED = "RECEIVED";
        public const string DOCSTATE_PROCESSED = "PROCESSED";
        public const string DOCSTATE_ANSWERED = "ANSWERED";
        public const string DOCSTATE_PROCESSING_ERROR = "PROCESSING_ERROR";
        public const string DOCSTATE_EXT_CONFIRMED = "CONFIRMED";
        public const string DOCSTATE_EXT_DELIVERED = "DELIVERED";
        public const string DOCSTATE_EXT_ACCEPTED = "ACCEPTED";
        public const string DOCSTATE_EXT_FINISHED = "FINISHED";
        public const string DOCSTATE_EXT_CANCELLED = "CANCELLED";
        public const string DOCSTATE_EXT_REJECTED = "REJECTED";
        public const string DOCSTATE_EXT_ANSWER = "ANSWER";
        public const string DOCSTATE_EXT_EOD_OK = "EOD_OK";
        public const string DOCSTATE_EXT_EOD_ERROR = "EOD_ERROR";
        public const string DOCSTATE_EXT_EOD_UU = "EOD_UU";
        public const string DOCSTATE_EXT_ERROR = "ERROR";
        /// <summary>
        /// Kept at the front of extState followed by a space and the previous extended state, e.g.
        /// "UNREAD DELIVERED", so that marking the document read can restore the value behind it.
        /// </summary>
        public const string DOCSTATE_EXT_UNREAD = "UNREAD";
        public const string DOCSTATE_EXT_PROTOCOL_RECEIVED = "PROTOCOL";
        public const string DOCSTATE_EXT_VYPISKA_RECEIVED = "VYPISKA_RCVD";
        public const string DOCSTATE_EXT_WITHDRAWN = "WITHDRAW";
        public const string DOCSTATE_EXT_NOFLK = "NOFLK";
        public const string DOCSTATE_DELETED = "DELETED";
        public const string DOCSTATE_HISTORY = "HISTORY";
        // Те же состояния под именами STATE_*, которыми пользуются плагины.
        public const string STATE_DRAFT = DOCSTATE_DRAFT;
        public const string STATE_CHECKED = DOCSTATE_CHECKED;
        public const string STATE_SIGNED = DOCSTATE_SIGNED;
        public const string STATE_SIGNING = DOCSTATE_SIGNING;
        public const string STATE_CRYPTED = DOCSTATE_CRYPTED;
        public const string STATE_SENT = DOCSTATE_SENT;
        public const string STATE_STORED = DOCSTATE_STORED;
        public const string STATE_RECEIVED = DOCSTATE_RECEIVED;
        public const string STATE_DELETED = DOCSTATE_DELETED;
        public const string STATE_PROCESSING_ERROR = DOCSTATE_PROCESSING_ERROR;
        public const string EXTSTATE_EDITING = "EDITING";
        /// <summary>
        /// Column name under a second name; it can be passed as the dateField argument of
        /// updateDocStateWithDate.
        /// </summary>
        public const string COLUMN_DOC_SIGN_DATE = DOC_SIGN_DATE;

        public const string DOCTYPE_PLAINTEXT = "PLAINTEXT";
        /// <summary>
        /// Each type name here has a matching numeric id constant.
        /// </summary>
        public const int DOCTYPE_ID_PLAINTEXT = 1;
        public const string DOCTYPE_UNKNOWN = "UNKNOWN";
        public const int DOCTYPE_ID_UNKNOWN = 9999999;

        /// <summary>
        /// Column names of DOCS; the same constants serve as SQL column names in getFieldsForQuery,
        /// as parameter names in fillInsertParameters and as keys into dbFields in read, so each
        /// must equal the real column name.
        /// </summary>
        public const string TABLE_NAME = "DOCS";
        public const string PK = "DOC_ID";
        public const string DOC_REL_DOC_ID = "DOC_REL_DOC_ID";
        public const string DOC_ORIG_REL_DOC_ID = "DOC_ORIG_REL_DOC_ID";
        public const string DOC_FILENAME = "DOC_FILENAME";
        public const string DOC_DESCRIPTION = "DOC_DESCRIPTION";
        public const string DOC_CREATE_DATE = "DOC_CREATE_DATE";
        public const string DOC_LAST_EDITED_DATE = "DOC_LAST_EDITED_DATE";
        public const string DOC_SIGN_DATE = "DOC_SIGN_DATE";
        public const string DOC_TRANSFER_DATE = "DOC_TRANSFER_DATE";
        public const string DOC_SENDER_ABN_ID = "DOC_SENDER_ABN_ID";
        public const string DOC_RECIPIENT_ABN_ID = "DOC_RECIPIENT_ABN_ID";
        public const string DOC_CONFIRM_DATE = "DOC_CONFIRM_DATE";
        public const string DOC_STATE = "DOC_STATE";
        public const string DOC_EXT_STATE = "DOC_EXT_STATE";
        public const string DOC_ARCHIVED = "DOC_ARCHIVED";
        public const string DOC_PURGED = "DOC_PURGED";
        public const string DOC_TYPE_ID = "DOC_TYPE_ID";
        public const string DOC_INCOMING = "DOC_INCOMING";
        public const string DOC_HAS_ATTACHMENT = "DOC_HAS_ATTACHMENT";
        public const string DOC_GUID = "DOC_GUID";
        public const string DOC_SERVICE_MSG = "DOC_SERVICE_MSG";

        public const string MAIL_CONTAINER_NAME = "MailAttachmentName"; //имя файла письма в многофайловом сообщении
        public const string UPT_SERVICE_DOC = "UtpDoc";

        /// <summary>
        /// Engine this document works through; the default constructor takes
        /// CourierEngine.Instance, the other constructor takes it as an argument, and the Engine
        /// property can replace it.
        /// </summary>
        private CourierEngine engine;
        /// <summary>
        /// Cache filled by getDocPlugin and cleared by resetDocPlugin; setActionAvailability reads
        /// it directly once it has been filled.
        /// </summary>
        protected IDocumentPlugin plugin;

        /// <summary>
        /// Element whose attributes and header-marked children become rows of DOC_HEADERS in
        /// updateDocHeaders(XmlDocument); getDocumentXmlNode and generateXmlHeaders use the literal
        /// element name instead of this field.
        /// </summary>
        protected string docHeadersNodeTag = "Документ";

        /// <summary>
        /// Length cap applied by insert; the description setter already cuts at 255, so a larger
        /// value here has no effect and a smaller one shortens the description only when the row is
        /// inserted.
        /// </summary>
        public int MAX_DESC_LEN = 255;
        private string _description = "";

        /// <summary>
        /// Together with version these name a DOC_TYPES row whose id is typeId; they are filled
        /// from DT_ columns by read or from DOC_TYPES by getDocTypeInternal.
        /// </summary>
        protected string doctype;
        protected string code = "";
        /// <summary>
        /// Points at a related document; after the first insert updateSelfRelations sets both
        /// relation ids to the document's own id if relatedDocId is still null.
        /// </summary>
        public int? relatedDocId { get; set; }
        public int? relatedOriginalDocId { get; set; }

        /// <summary>Группа пользователей, к которой отнесен документ (DOC_GROUP_ID, групповой режим); null - вне групп.</summary>
        public int? groupId
        {
            // Read from dbFields, so it shows what the last read loaded and is never written by
            // this class; Convert.ToInt32 accepts whatever numeric type the provider returned.
            get { object o = getDBField("DOC_GROUP_ID"); return o == null ? (int?)null : Convert.ToInt32(o); }
        }
        public string filename { get; set; }
        public DateTime? createDate = null;
        public DateTime? lastEditedDate = null;
        public DateTime? signDate = null;
        public DateTime? transferDate = null;
        /// <summary>
        /// Ids in the abonent table; getSender, getRecipient and generateXmlHeaders load the
        /// abonent records through them.
        /// </summary>
        public int senderAbnId;
        public int receiverAbnId;
        public DateTime? confirmDate = null;
        public string state { get; set; }
        public string extState { get; set; }
        public bool isArchived;
        public bool isPurged;
        public int typeId;
        /// <summary>
        /// Set by getDocContentXML when a DOC_CONTENT row for this document is found.
        /// </summary>
        protected int docContentId;
        /// <summary>
        /// Filled with a new dash-free GUID by insert when null; Clone gives the copy a fresh one.
        /// </summary>
        public string GUID;
        public bool isServiceMessage;

        /// <summary>
        /// Shared by all instances; while null, getInsertQuery and getUpdateQuery build the
        /// statement again on every call from getFieldsForQuery.
        /// </summary>
        protected static string insertQuery = null;
        protected static string updateQuery = null;

        /// <summary>
        /// Uses the engine singleton and resets the string fields through init; no connection is
        /// passed to the base record here.
        /// </summary>
        public CourierDocument()
        {
            engine = CourierEngine.Instance;
            init();
        }

        /// <summary>
        /// Starts the string fields as empty strings, so a new object can be used by isDeleted,
        /// setRead and the Code getter before any row has been read; description goes through its
        /// truncating setter.
        /// </summary>
        protected void init()
        {
            this.filename = "";
            this.description = "";
            this.version = "";
            this.state = "";
            this.extState = "";
            this.code = "";
        }

        public CourierDocument Clone()
        {
			// MemberwiseClone is shallow: headers, dbFields, plugin and the cached sender and
			// recipient objects are shared with the original, and id, state and relatedDocId are
			// copied as they are.
			CourierDocument datacopy = (CourierDocument)this.MemberwiseClone ();
			// The copy drops the extended state and delivery dates and gets a new creation time
			// and GUID; because relatedDocId is kept, inserting the copy leaves the relation ids
			// unchanged, since updateSelfRelations returns early when relatedDocId has a value.
			datacopy.extState = "";
			datacopy.confirmDate = null;
			datacopy.transferDate = null;
            datacopy.createDate = DateTime.Now;
			datacopy.GUID = TextUtils.getGUIDNoDashes ();

			return datacopy;
		}

        /// <summary>
        /// Constructor for a record bound to the given connection and engine; string fields are
        /// reset by init.
        /// </summary>
        public CourierDocument(DbConnection connection, CourierEngine engine) : base(connection)
        {
            this.engine = engine;
            init();
        }

        public CourierEngine Engine
        {
            get
            {
                return this.engine;
            }
            set
            {
                this.engine = value;
            }
        }

        /// <summary>
        /// Columns written on insert and update, without the DOC_ID key; every name listed here
        /// needs a parameter of the same name in fillInsertParameters.
        /// </summary>
        protected string getFieldsForQuery()
        {
            return                 DOC_REL_DOC_ID+","
                + DOC_ORIG_REL_DOC_ID+","
                + DOC_FILENAME+","
                + DOC_DESCRIPTION+","
                + DOC_CREATE_DATE+","
                + DOC_LAST_EDITED_DATE+","
                + DOC_SIGN_DATE+","
                + DOC_TRANSFER_DATE+","
                + DOC_SENDER_ABN_ID+","
                + DOC_RECIPIENT_ABN_ID+","
                + DOC_CONFIRM_DATE+","
                + DOC_STATE+","
                + DOC_EXT_STATE+","
                + DOC_ARCHIVED+","
                + DOC_PURGED+","
                + DOC_TYPE_ID+","
                + DOC_INCOMING +","
                + DOC_HAS_ATTACHMENT +","
                + DOC_GUID+","
                + DOC_SERVICE_MSG
                ;
        }

        /// <summary>
        /// Returns the cached statement when one is set, otherwise builds an INSERT over the
        /// getFieldsForQuery columns.
        /// </summary>
        public override string getInsertQuery()
        {
            if (CourierDocument.insertQuery == null)
            {
                return generateInsertStatement(getFieldsForQuery());
            }
            return CourierDocument.insertQuery;
        }

        /// <summary>
        /// Same pattern as getInsertQuery, for the UPDATE statement.
        /// </summary>
        public override string getUpdateQuery()
        {
            if (CourierDocument.updateQuery == null)
            {
                return generateUpdateStatement(getFieldsForQuery());
            }
            return CourierDocument.updateQuery;
        }

        public string description
        {
            get
            {
                return this._description;
            }
            set
            {
                // Keeps at most 255 characters: a 300-character value is stored as its first 255,
                // while null passes through as null.
                if (value != null && value.Length > 255)
                {
                    this._description = value.Substring(0, 255);
                }
                else
                {
                    this._description = value;
                }
            }
        }

        public string Code
        {
            get
            {
                // Looks up the type only when both code and doctype are empty, e.g. after setting
                // typeId alone; if doctype is set and code is empty, the getter returns the empty
                // string without a lookup.
                if (String.IsNullOrEmpty(this.code) && String.IsNullOrEmpty(this.doctype))
                {
                    getDocType();
                }
                return code;
            }
            set
            {
                // Resolves typeId from the current doctype and version plus the new code, which
                // may insert a DOC_TYPES row, so set docType and version before Code.
                this.code = value;
                this.typeId = this.getDocType(this.doctype, this.code, this.version);
            }
        }

        public string docType
        {
            get
            {
                // Returns the cached name, or loads name, code and version from DOC_TYPES by
                // typeId when it is empty.
                return getDocType();
            }
            set
            {
                this.doctype = value;
            }
        }

        public string version { get; set; }
        public bool isIncoming { get; set; }
        public bool hasAttachments { get; set; }
        /// <summary>
        /// Header name-to-value map: updateDocHeaders(XmlDocument) rebuilds it, loadHeadersXml
        /// merges into it, and updateDocHeaders() writes it to DOC_HEADERS.
        /// </summary>
        public Dictionary<string, string> headers = new Dictionary<string, string>();

        public bool isDeleted
        {
            get
            {
                return state.Equals(DOCSTATE_DELETED);
            }
        }

        /// <summary>
        /// Not in the column list, so it lives only in memory and is lost on reload.
        /// </summary>
        public int PriorityGroup { get; set; }

        public override string getTableName()
        {
            return TABLE_NAME;
        }
        public override string getPKName()
        {
            return PK;
        }

        public override void read(DbDataReader reader)
        {
            // Reads every column the reader returns.
            read(reader, null);
        }

        public override void read(DbDataReader reader, string[] columnNames)
        {
            // dbFields is rebuilt on every read, so values such as groupId show only the latest
            // row loaded.
            dbFields = new Dictionary<string, object>();
            if (columnNames != null)
            {
                recordToHashMap(reader, dbFields, columnNames);
            }
            else
            {
                recordToHashMap(reader, dbFields);
            }
            // Direct casts require these columns to be present, non-null and returned as exactly
            // Int32 or Boolean by the provider; otherwise the read throws.
            id = (int)dbFields[PK];
            relatedDocId = getNullableIntValue(dbFields, DOC_REL_DOC_ID);
            relatedOriginalDocId = getNullableIntValue(dbFields, DOC_ORIG_REL_DOC_ID);
            filename = dbFields[DOC_FILENAME] as string;
            // Goes through the setter, so a longer stored description is cut to 255 characters in
            // memory.
            description = dbFields[DOC_DESCRIPTION] as string;
            createDate = getNullableDateTimeValue(dbFields, DOC_CREATE_DATE);
            lastEditedDate = getNullableDateTimeValue(dbFields, DOC_LAST_EDITED_DATE);
            signDate = getNullableDateTimeValue(dbFields, DOC_SIGN_DATE);
            transferDate = getNullableDateTimeValue(dbFields, DOC_TRANSFER_DATE);
            senderAbnId = (int)dbFields[DOC_SENDER_ABN_ID];
            receiverAbnId = (int)dbFields[DOC_RECIPIENT_ABN_ID];
            confirmDate = getNullableDateTimeValue(dbFields, DOC_CONFIRM_DATE);
            state = dbFields[DOC_STATE] as string;
            extState = dbFields[DOC_EXT_STATE] as string;
            isArchived = (bool)dbFields[DOC_ARCHIVED];
            isPurged = (bool)dbFields[DOC_PURGED];
            typeId = (int)dbFields[DOC_TYPE_ID];
            hasAttachments = (bool)dbFields[DOC_HAS_ATTACHMENT];
            GUID = getNullableStrValue(dbFields, DOC_GUID);
            isServiceMessage = (bool)dbFields[DOC_SERVICE_MSG];
            isIncoming = (bool)dbFields[DOC_INCOMING];
            // DT_ columns appear only when the query joined DOC_TYPES; any exception from these
            // lookups is swallowed so the DOCS row still loads, and getById afterwards fills the
            // type fields from DOC_TYPES.
            try
            {
                doctype = getNullableStrValue(dbFields, "DT_TYPE");
				code = getNullableStrValue(dbFields, "DT_CODE");
				version = getNullableStrValue(dbFields, "DT_VERSION");
            }
            catch (Exception)
            {
            }
        }

        protected override void fillInsertParameters(DbCommand cmd)
        {
            // Parameter names equal the column names from getFieldsForQuery; nullable fields are
            // passed as they are, including when empty.
            DBHelper.addWithValue(cmd, DOC_REL_DOC_ID, this.relatedDocId);
            DBHelper.addWithValue(cmd, DOC_ORIG_REL_DOC_ID, relatedOriginalDocId);
            DBHelper.addWithValue(cmd, DOC_FILENAME, this.filename);
            DBHelper.addWithValue(cmd, DOC_DESCRIPTION, this.description);
            DBHelper.addWithValue(cmd, DOC_CREATE_DATE, this.createDate);
            DBHelper.addWithValue(cmd, DOC_LAST_EDITED_DATE, this.lastEditedDate);
            DBHelper.addWithValue(cmd, DOC_SIGN_DATE, this.signDate);
            DBHelper.addWithValue(cmd, DOC_TRANSFER_DATE, this.transferDate);
            DBHelper.addWithValue(cmd, DOC_SENDER_ABN_ID, this.senderAbnId);
            DBHelper.addWithValue(cmd, DOC_RECIPIENT_ABN_ID, this.receiverAbnId);
            DBHelper.addWithValue(cmd, DOC_CONFIRM_DATE, this.confirmDate);
            DBHelper.addWithValue(cmd, DOC_STATE, this.state);
            DBHelper.addWithValue(cmd, DOC_EXT_STATE, this.extState);
            DBHelper.addWithValue(cmd, DOC_ARCHIVED, this.isArchived);
            DBHelper.addWithValue(cmd, DOC_PURGED, this.isPurged);
            DBHelper.addWithValue(cmd, DOC_TYPE_ID, this.typeId);
            DBHelper.addWithValue(cmd, DOC_INCOMING, this.isIncoming);
            DBHelper.addWithValue(cmd, DOC_HAS_ATTACHMENT, hasAttachments);
            DBHelper.addWithValue(cmd, DOC_GUID, GUID);
            DBHelper.addWithValue(cmd, DOC_SERVICE_MSG, isServiceMessage);
        }

        public override bool getById(int id)
        {
            // After a successful load the type triple is always reloaded by typeId, overriding
            // anything read from DT_ columns.
            bool res = base.getById(id);
            if (res)
            {
                getDocTypeInternal();
            }
            return res;
        }

        public string getDocContentXML()
        {
            CourierDocContent docCont = new CourierDocContent(this.connection);
            string xml = null;
            // Only the first DOC_CONTENT row for this document is used.
            using (DbDataReader reader = docCont.getAll("DC_DOC_ID=" + this.id))
            {
                if (reader.Read())
                {
                    docCont.read(reader);
                    xml = docCont.Xml;
                    this.docContentId = docCont.Id;
                }
                reader.Close();
            }
            // With no content row, or an empty one, a skeleton message is built from the record
            // fields with an empty Документ element and returned without being saved.
            if (String.IsNullOrEmpty(xml))
            {
                xml = XmlUtil.getXmlString(this.generateXmlHeaders(), engine.dbAdapter.XMLColumnEncoding);
            }
            return xml;
        }

        private string getDocType()
        {
            // Cached name first; only an empty name triggers the DOC_TYPES lookup.
            if (!String.IsNullOrEmpty(this.doctype))
            {
                return this.doctype;
            }
            getDocTypeInternal();
            return doctype;
        }

        private void getDocTypeInternal()
        {
            // The result of getById is not checked, so for a typeId with no DOC_TYPES row the
            // fields take whatever the fresh type object holds.
            CourierDocumentType docType = new CourierDocumentType(this.connection);
            docType.getById(this.typeId);
            this.doctype = docType.DocType;
            this.code = docType.Code;
            this.version = docType.Version;
        }

        public void setDocType(string docType, string code)
        {
            // An omitted version is stored as the empty string, which is also how getDocType(3)
            // treats a null version.
            setDocType(docType, code, "");
        }

        public void setDocType(string docType, string code, string version)
        {
            this.doctype = docType;
            this.code = code;
            this.version = version;
            // Resolves or creates the DOC_TYPES row at once, so an open connection is needed.
            this.typeId = this.getDocType(docType, code, version);
        }

        public byte[] getDocContent()
        {
            // Main file bytes, found in the file store by document id and filename; same call as
            // getFile.
            ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
            return fileStore.readFile(id, filename, true);
        }

        public bool updateDocContentXML(string xml)
        {
            XmlDocument resadDoc = new XmlDocument();
            // Parsing comes first: malformed XML throws XmlException before anything is written.
            resadDoc.LoadXml(xml);
            // Headers are rewritten before the content row is touched.
            updateDocHeaders(resadDoc);
            // When no content row exists yet, the UPDATE affects 0 rows and the content is
            // inserted instead; insertDocContentXML parses the XML again and rewrites the headers
            // a second time.
            if (DBHelper.execute("UPDATE DOC_CONTENT SET DC_XML=@param1 WHERE DC_DOC_ID=@param2",
                xml, this.Id) > 0)
            {
                return true;
            }
            else
            {
                return insertDocContentXML(xml);
            }
        }

        public bool updateDocContentXML(XmlDocument xml)
        {
            // Serialized with the adapter's XML column encoding, the same one getDocContentXML
            // uses for its skeleton.
            string s = XmlUtil.getXmlString(xml, engine.dbAdapter.XMLColumnEncoding);
            updateDocHeaders(xml);
            if (DBHelper.execute("UPDATE DOC_CONTENT SET DC_XML=@param1 WHERE DC_DOC_ID=@param2",
                s, this.Id) > 0)
            {
                return true;
            }
            else
            {
                CourierDocContent cont = new CourierDocContent(this.connection);
                return insertDocContentXML(s);
            }
        }

        /// <summary>
        /// Writes only DOC_STATE; DOC_LAST_EDITED_DATE stays unchanged, and the field is updated
        /// only after the command succeeds.
        /// </summary>
        public void updateDocState(string state)
        {
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_STATE=@state WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", state);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
            this.state = state;
        }

        public void updateDocStateAndLastEditedDate(string state)
        {
            // The new time is set in memory before the command runs, so isDocStateChanged compares
            // against the same value that is written.
            lastEditedDate = DateTime.Now;
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_STATE=@state, DOC_LAST_EDITED_DATE=@lasteditDate WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", state);
            DBHelper.addWithValue(cmd, "lasteditDate", lastEditedDate);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
            this.state = state;
        }

        public void updateDocExtState(string newExtState)
        {
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_EXT_STATE=@state WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", newExtState);
            DBHelper.addWithValue(cmd, "id", this.id);
            // Logged before the write, with the old extState still in the field.
            ComitaLogger.infoDevMode("Изменяем расширенный статус " + this.filename + " с " + extState + " на " + newExtState);
            cmd.ExecuteNonQuery();
            this.extState = newExtState;
        }


        public bool updateExtStateByPriority(string newExtState, Func<string, int> stateFunc, bool changeIfPriorityEqual = true)
        {
            // stateFunc maps an extended state to a rank and is called with the current extState
            // as it is, which may be empty, null or carry the UNREAD prefix. Example with ranks
            // current 3 and new 2: returns false; with 3 and 3 it updates unless
            // changeIfPriorityEqual is false; with new 4 it updates.
            if (stateFunc(newExtState) < stateFunc(this.extState))
            {
                ComitaLogger.infoDevMode("Не обновляем расширенный статус " + this.extState + " на " + newExtState + " по причине более низкого приоритета");
                return false;
            }
            else if (!changeIfPriorityEqual && stateFunc(newExtState) == stateFunc(this.extState))
            {
                ComitaLogger.infoDevMode("Не обновляем расширенный статус " + this.extState + " на " + newExtState + " по причине равного приоритета");
                return false;
            }
            ComitaLogger.infoDevMode("Обновляем расширенный статус " + this.extState + " на " + newExtState);
            updateDocExtState(newExtState);
            return true;
        }

        public void setRead()
        {
            // Returns at once unless extState starts with the UNREAD marker.
            if (!this.extState.StartsWith(CourierDocument.DOCSTATE_EXT_UNREAD))
            {
                return;
            }
            if (this.extState == CourierDocument.DOCSTATE_EXT_UNREAD)
            {
                this.extState = "";
            }
            else
            {
                // Drops everything up to the first space: "UNREAD DELIVERED" becomes "DELIVERED",
                // while a bare "UNREAD" becomes the empty string in the branch above.
                this.extState = this.extState.Substring(this.extState.IndexOf(" ") + 1);
            }
            // The field is changed before the write, so memory and row differ if the command
            // fails.
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_EXT_STATE=@state WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", this.extState);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
        }

        public void setUnread()
        {
            // Already marked, so a second call leaves extState untouched.
            if (this.extState.StartsWith(CourierDocument.DOCSTATE_EXT_UNREAD))
            {
                return;
            }
            // Trim handles an empty previous state: "" becomes "UNREAD", and "DELIVERED" becomes
            // "UNREAD DELIVERED".
            this.extState = (DOCSTATE_EXT_UNREAD + " " + this.extState).Trim();
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_EXT_STATE=@state WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", this.extState);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
        }

        public bool isUnread()
        {
            // Null extState counts as read instead of throwing.
            if (this.extState == null)
            {
                return false;
            }
            return this.extState.StartsWith(CourierDocument.DOCSTATE_EXT_UNREAD);
        }

        public void updateDocState(string state, string extState)
        {
            // Both columns in one statement; DOC_LAST_EDITED_DATE is not touched.
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_STATE=@state, DOC_EXT_STATE=@extstate WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", state);
            DBHelper.addWithValue(cmd, "extstate", extState);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
            this.state = state;
            this.extState = extState;
        }

        public void deleteAllSignatures()
        {
            // Removes signature rows only; state and signDate are left to the caller, as unsign
            // does.
            DBHelper.execute("DELETE FROM DOC_SIGNATURES WHERE DS_DOC_ID=@param1", this.Id);
        }

        public void deleteAllAttachments()
        {
            // Each attachment is removed through its own delete, and then the flag column alone is
            // cleared with a direct UPDATE, without saving other fields.
            List<CourierAttachment> atts = getAttachments();
            foreach (CourierAttachment att in atts)
            {
                att.delete();
            }
            this.hasAttachments = false;
            DBHelper.execute("UPDATE DOCS SET DOC_HAS_ATTACHMENT=0 WHERE DOC_ID=@param1", this.Id);
        }

        public void unsign()
        {
            // Signatures go first; update() then writes the whole record, so any unsaved changes
            // to other fields are stored as well.
            deleteAllSignatures();
            this.state = DOCSTATE_DRAFT;
            this.signDate = null;
            this.update();
        }

        public bool isDocSignedByCert(string thumb)
        {
            // Counts this document's signature rows with the given thumbprint, attachment
            // signatures included, because there is no DS_ATT_ID filter here.
            return (DBHelper.executeScalar<int>("SELECT COUNT(DS_ID) FROM DOC_SIGNATURES WHERE DS_DOC_ID=@param1 AND DS_CERT_THUMB=@param2",
                this.Id, thumb) > 0);
        }

        public void updateDocStateWithDate(string state, string dateField)
        {
            // dateField is put into the SQL text as a column name, e.g. COLUMN_DOC_SIGN_DATE, and
            // gets the adapter's SQLDATE expression, so the time comes from the database side; the
            // matching in-memory date field is not changed.
            DbCommand cmd = DBHelper.createCommand("UPDATE DOCS SET DOC_STATE=@state, " + dateField +"=" + engine.dbAdapter.SQLDATE +" WHERE DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "state", state);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
            this.state = state;
        }

        public bool insertDocContentXML(string xml)
        {
            // Adds a new content row without first checking for an existing one; the XML is parsed
            // so the headers table can be refreshed.
            CourierDocContent docCont = new CourierDocContent(this.connection);
            docCont.DocId = this.Id;
            docCont.Xml = xml;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            updateDocHeaders(xmlDoc);
            return docCont.insertNoReturns();
        }

        public bool insertDocContentXML(XmlDocument xml)
        {
            // Serialized with the adapter's XML column encoding before storing.
            CourierDocContent docCont = new CourierDocContent(this.connection);
            docCont.DocId = this.Id;
            docCont.Xml = XmlUtil.getXmlString(xml, engine.dbAdapter.XMLColumnEncoding);
            updateDocHeaders(xml);
            return docCont.insertNoReturns();
        }

        /// <summary>
        /// сохраняет аттрибуты тэга Документ из текущей XML в базу (хранить в XML - слишком дорого при отборах(
        /// </summary>
        public bool updateDocHeaders()
        {
            // Every header row of the document is deleted first, so the table ends up holding
            // exactly the non-empty entries of headers; the method returns true whenever no
            // exception occurs.
            DbCommand cmd = DBHelper.createCommand("DELETE FROM DOC_HEADERS WHERE HEADER_DOC_ID=@id", connection);
            DBHelper.addWithValue(cmd, "id", this.id);
            cmd.ExecuteNonQuery();
            string value;
            foreach (string key in headers.Keys)
            {
                value = headers[key];
                if (String.IsNullOrEmpty(value))
                {
                    continue; //Не храним в базе атрибуты с пустыми значениями; считаем, что все, что не описано, имеет пустое значение
                }
                CourierDocHeaders header = new CourierDocHeaders(this.connection);
                header.docId = this.id; header.headerName = key; header.headerValue = value;
                header.insertNoReturns();
            }

            return true;
        }

        public IDocumentPlugin getDocPlugin()
        {
            // Created once by the engine's plugin manager for this document and kept; a change of
            // document type later has no effect until resetDocPlugin is called.
            if (plugin != null)
            {
                return plugin;
            }
            plugin = (IDocumentPlugin)(engine.PluginsManager.getDocPlugin(this));
            plugin.setEngine(engine);
            return plugin;
        }

        public void resetDocPlugin()
        {
            // Dropping the reference makes the next getDocPlugin ask the manager again; GC.Collect
            // forces a full collection right away.
            plugin = null;
            GC.Collect();
        }

        /// <summary>
        /// опрашивает плагин на доступность действия и устанавливает доступность в соответствии с ответом
        /// </summary>
        /// <param name="action"></param>
        public void setActionAvailability(GenericArmAction action)
        {
            // getDocPlugin fills the plugin field, which the rest of the method then reads
            // directly.
            if (plugin == null)
            {
                getDocPlugin();
            }
            // Only flags that are still false are asked for, so a flag already true stays true and
            // the plugin can only switch actions on.
            if (!action.ActionVisible)
            {
                action.ActionVisible = plugin.isActionVisible(action.ActionTagName);
            }
            if (!action.ActionEnabled)
            {
                action.ActionEnabled = plugin.isActionEnabled(action.ActionTagName);
            }
            //доступные действия - главнее
            if (!action.ActionAdvertised)
            {
                action.ActionAdvertised = plugin.isActionAdvertised(action.ActionTagName);
            }
        }

        public XmlDocument generateXmlHeaders()
        {
            // Skeleton with an empty Документ element.
            return generateXmlHeaders(null);
        }

        /// <summary>
        /// Builds a message with Отправитель, Получатель, Инфо and Документ children; sender and
        /// recipient are loaded from the database on every call, and for docnode only its inner XML
        /// is copied, not its own attributes.
        /// </summary>
        public XmlDocument generateXmlHeaders(XmlNode docnode)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode msg;
            XmlNode node;
            msg = doc.CreateElement("Сообщение");
            doc.AppendChild(msg);
            CourierAbonent sender = new CourierAbonent(connection);
            sender.getById(senderAbnId);
            node = doc.CreateElement("Отправитель");
            msg.AppendChild(node);
            XmlUtil.setAttrValue(node, "Email", sender.email);
            XmlUtil.setAttrValue(node, "Код", sender.code);
            XmlUtil.setAttrValue(node, "Наименование", sender.Name);

            CourierAbonent recipient = new CourierAbonent(connection);
            recipient.getById(receiverAbnId);
            node = doc.CreateElement("Получатель");
            XmlUtil.setAttrValue(node, "Email", recipient.email);
            XmlUtil.setAttrValue(node, "Код", recipient.code);
            XmlUtil.setAttrValue(node, "Наименование", recipient.Name);
            msg.AppendChild(node);

            node = doc.CreateElement("Инфо");
            msg.AppendChild(node);
            XmlUtil.setAttrValue(node, "ИмяФайла", filename);
            XmlUtil.setAttrValue(node, "Описание", description);
            XmlUtil.setAttrValue(node, "Тип", doctype);
            XmlUtil.setAttrValue(node, "Код", this.code);
            XmlUtil.setAttrValue(node, "Версия", this.version);
            // Nullable ToString gives an empty string when createDate has no value.
            XmlUtil.setAttrValue(node, "Дата", createDate.ToString());
            node = doc.CreateElement("Документ");
            msg.AppendChild(node);
            if (docnode != null)
            {
                node.InnerXml = docnode.InnerXml;
            }
            return doc;
        }

        public int getDocType(string doctype, string code, string version)
        {
            // Null code and version are treated as empty strings, matching what setDocType stores;
            // doctype is used as it is.
            if (code == null)
            {
                code = "";
            }
            if (version == null)
            {
                version = "";
            }

            // max(dt_id) picks the highest id when the same triple occurs more than once.
            DbCommand cmd = DBHelper.createCommand("SELECT max(dt_id) FROM DOC_TYPES WHERE DT_TYPE=@dt AND DT_CODE=@code AND DT_VERSION=@version", connection);
            DBHelper.addWithValue(cmd, "dt", doctype);
            DBHelper.addWithValue(cmd, "code", code);
            DBHelper.addWithValue(cmd, "version", version);
            Object objid = cmd.ExecuteScalar();
            // No match creates a type whose description is the three parts joined by spaces, e.g.
            // PLAINTEXT with empty code and version gives "PLAINTEXT" plus two trailing spaces,
            // and returns insert()'s result.
            if ((objid == null) || (objid == DBNull.Value))
            {
                CourierDocumentType docType = new CourierDocumentType(this.connection);
                docType.Code = code; docType.DocType = doctype; docType.Version = version;
                docType.Description = doctype + " " + code + " " + version;
                return docType.insert();
            }
            else
            {
                // The direct cast requires the provider to return an Int32.
                return (int)objid;
            }
        }

        /// <summary>
        /// Fills the fields of a new outgoing document in memory only; nothing is saved except a
        /// DOC_TYPES row that getDocType may insert.
        /// </summary>
        public void init(string doctype, string code, string version, string filename, string description, int senderId, int recipientId, string state)
        {
            this.doctype = doctype;
            this.code = code;
            this.version = version;
            this.filename = filename;
            this.description = description;
            this.senderAbnId = senderId;
            this.receiverAbnId = recipientId;
            this.state = state;
            this.typeId = this.getDocType(doctype, code, version);
            createDate = DateTime.Now;
            isIncoming = false;
        }

        public void updateSelfRelations()
        {
            // A document already related elsewhere is left alone, so this acts only on the first
            // insert.
            if (relatedDocId.HasValue)
            {
                return;
            }
            relatedDocId = id;
            relatedOriginalDocId = id;
            DbCommand cmd = DBHelper.createCommand(
                "UPDATE DOCS SET DOC_REL_DOC_ID=@id, DOC_ORIG_REL_DOC_ID=@id WHERE " + getPKName() + "=@id", connection);
            DBHelper.addWithValue(cmd, "id", id);
            // Errors from the UPDATE are swallowed; the in-memory relation ids stay set either
            // way.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }
        }

        public override int insert()
        {
            // The GUID and typeId are filled in before the base insert because both are written as
            // column parameters.
            if (GUID == null)
            {
                GUID = TextUtils.getGUIDNoDashes();
            }
            if (typeId == 0)
            {
                typeId = getDocType(doctype, code, version);
            }
            if (description != null && description.Length > MAX_DESC_LEN)
            {
                description = description.Substring(0, MAX_DESC_LEN);
            }
            // A positive result counts as success, after which updateSelfRelations points both
            // relation columns at id.
            int r = base.insert();
            if (r > 0)
            {
                updateSelfRelations();
            }

            return r;
        }

        /// <summary>
        /// Коллекция всех подписей данного документа, без учета подписей, относящихся к связанным документам
        /// </summary>
        /// <returns></returns>
        public List<CourierSignature> getSignatures()
        {
            return getSignatures(false, false);
        }
        /// <summary>
        /// Коллекция всех подписей данного документа, с учетом или без учета подписей, относящихся к связанным документам
        /// </summary>
        /// <param name="includeRelated"></param>
        /// <returns></returns>
        public List<CourierSignature> getSignatures(bool includeRelated)
        {
            return getSignatures(includeRelated, false);
        }

        /// <summary>
        /// Коллекция всех подписей данного документа, с учетом или без учета подписей, относящихся к связанным документам
        /// </summary>
        /// <param name="includeRelated">учитывать ли подписи связанных документов</param>
        /// <param name="includeAttSignatures">включать ли подписи вложений</param>
        /// <returns></returns>
        public List<CourierSignature> getSignatures(bool includeRelated, bool includeAttSignatures)
        {
            // With includeRelated, rows whose DS_REL_DOC_ID equals this id are added; e.g. for id
            // 15 and (true, false) the condition reads "(DS_DOC_ID = 15 OR DS_REL_DOC_ID=@param1)
            // and DS_ATT_ID is null", ordered by DS_ID.
            String wc = (includeRelated ? "(DS_DOC_ID = " + this.id + " OR DS_REL_DOC_ID=@param1)" : "DS_DOC_ID = @param1");

            if (!includeAttSignatures)
            {
                wc += " and DS_ATT_ID is null";
            }
            return getAll<CourierSignature>(wc, "DS_ID", this.id);
        }

        /// <summary>
        /// Cache for the sender property; it is not cleared when senderAbnId changes, so call
        /// getSender or assign null to reload.
        /// </summary>
        protected CourierAbonent _sender = null;
        public CourierAbonent sender
        {
            get
            {
                if (_sender != null)
                {
                    return _sender;
                }
                // The first access loads the abonent and getSender stores it through the setter,
                // so later accesses reuse it.
                return getSender();
            }
            set
            {
                _sender = value;
            }
        }

        /// <summary>
        /// Always re-reads through the engine's connection, not this record's, and replaces the
        /// cached object.
        /// </summary>
        public CourierAbonent getSender()
        {
            CourierAbonent res = new CourierAbonent(this.Engine.getDBConnection());
            res.getById(this.senderAbnId);
            this.sender = res;
            return res;
        }

        /// <summary>
        /// Cache for the recipient property, filled and refreshed in the same way as the sender.
        /// </summary>
        protected CourierAbonent _recipient = null;
        public CourierAbonent recipient
        {
            get
            {
                if (_recipient != null)
                {
                    return _recipient;
                }
                return getRecipient();
            }
            set
            {
                _recipient = value;
            }
        }

        public CourierAbonent getRecipient()
        {
            // Always re-reads through the engine's connection and replaces the cached recipient.
            CourierAbonent res = new CourierAbonent(this.Engine.getDBConnection());
            res.getById(this.receiverAbnId);
            this.recipient = res;
            return res;
        }

        /// <summary>
        /// Same file store lookup as getDocContent.
        /// </summary>
        public byte[] getFile()
        {
            ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
            return fileStore.readFile(id, filename, true);
        }

        /// <summary>
        /// Streaming form of getFile, for large files.
        /// </summary>
        public Stream getStream()
        {
            ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
            return fileStore.readStream(id, filename, true);
        }

        public List<CourierAttachment> getAttachments()
        {
            // Every attachment row of the document, with no ordering.
            return getAll<CourierAttachment>("ATT_DOC_ID=@param1", "", this.id);
        }

        public List<CourierAttachment> getAttachments(string attType)
        {
            // Narrowed to one attachment type by ATT_DOC_TYPE.
            return getAll<CourierAttachment>("ATT_DOC_ID=@param1 AND ATT_DOC_TYPE=@param2", "", this.id, attType);
        }

        public int attachFile(string filename, string attdoctype)
        {
            // No GUID given, so the attachment keeps whatever GUID its own insert assigns.
            return attachFile(filename, attdoctype, null);
        }

        public int attachFile(string filename, string attDocType, string guid)
        {
            CourierAttachment attachment = new CourierAttachment(CourierEngine.Instance.getDBConnection());
            // Only the file name is stored, e.g. "in/act.pdf" becomes "act.pdf"; this name must be
            // non-empty, differ from the main file name regardless of case, and not already exist
            // for this document.
            attachment.FileName = Path.GetFileName(filename);
            if (attachment.FileName == "")
            {
                throw new Exception("Вы не можете добавить вложение с пустым именем!");
            }
            if (attachment.FileName.Equals(this.filename, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Вы не можете добавлять вложение с именем, как у основного файла!");
            }
            List<CourierAttachment> atts = getAll<CourierAttachment>("ATT_DOC_ID=" + id + " AND ATT_FILENAME=@param1", "ATT_ID", attachment.FileName);
            if (atts.Count > 0)
            {
                throw new Exception("Вы не можете повторно добавить вложение с именем " + attachment.FileName);
            }
            attachment.DocId = this.Id;
            // FileInfo.Length throws for a missing file; a zero-length file is rejected after
            // this.
            attachment.Size = (new FileInfo(filename)).Length;
            if (attachment.Size == 0)
            {
                throw new Exception("Файл " + attachment.FileName + " пуст (имеет нулевую длину)!");
            }
            attachment.attDocType = attDocType;
            if (guid != null)
            {
                attachment.GUID = guid;
            }
            // The row is inserted before the bytes are copied; if copying fails, the row is
            // deleted and the exception is rethrown.
            int res = attachment.insert();

            // The progress form appears only above 1 MiB (1048576 bytes); hideProgressForm runs in
            // finally even when the form was never shown.
            if (attachment.Size > (1024 * 1024)) //показываем окно, только если файл больше мегабайта
                MelveLin.GUI.GenericArmGUI.showProgressForm("Добавление вложения " + attachment.FileName, -1);
            ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
            try
            {
                fileStore.writeFileFromFS(this.Id, attachment.FileName, filename);
            }
            catch //любые ошибки - пробрасываем дальше
            {
                attachment.delete();
                throw;
            }
            finally
            {
                MelveLin.GUI.GenericArmGUI.hideProgressForm();
            }

            // The whole record is saved only the first time an attachment is added.
            if (!hasAttachments)
            {
                hasAttachments = true;
                update();
            }

            return res;
        }

        /// <summary>Вложение из содержимого; по умолчанию - обычное приложение с отметкой "есть вложения" у документа.</summary>
        public int attachFile(string filename, byte[] content, string attdoctype = "приложение", bool setAttFlag = true)
        {
            return attachFile(filename, content, attdoctype, null, setAttFlag);
        }

        /// <summary>
        /// Same name checks as the file-path overload, but the size comes from the array length and
        /// an empty array is accepted.
        /// </summary>
        public int attachFile(string filename, byte[] content, string attDocType, string guid, bool setAttFlag)
        {
            CourierAttachment attachment = new CourierAttachment(CourierEngine.Instance.getDBConnection());
            attachment.FileName = Path.GetFileName(filename);
            if (attachment.FileName == "")
            {
                throw new Exception("Вы не можете добавить вложение с пустым именем!");
            }
            if (attachment.FileName.Equals(this.filename, StringComparison.OrdinalIgnoreCase))
            {
                throw new Exception("Вы не можете добавлять вложение с именем, как у основного файла!");
            }
            List<CourierAttachment> atts = getAll<CourierAttachment>("ATT_DOC_ID=" + id + " AND ATT_FILENAME=@param1", "ATT_ID", attachment.FileName);
            if (atts.Count > 0)
            {
                throw new Exception("Вы не можете повторно добавить вложение с именем " + attachment.FileName);
            }
            attachment.DocId = this.Id;
            attachment.Size = content.Length;
            attachment.attDocType = attDocType;
            if (guid != null)
            {
                attachment.GUID = guid;
            }
            int res = attachment.insert();
            ICourierFilestore fileStore = CourierEngine.Instance.getFileStore();
            // Bytes are written after the row is inserted.
            fileStore.writeFile(this.Id, attachment.FileName, content);

            // The flag and the full record update happen only for the first attachment and only
            // when setAttFlag is true.
            if (!hasAttachments)
            {
                if (setAttFlag)
                {
                    hasAttachments = true;
                    update();
                }
            }

            return res;
        }

        public List<CourierDocHistory> getDocHistory()
        {
            // Inner join with USERS, so entries whose user row is absent are not returned; the
            // order is ascending DH_ID.
            return select<CourierDocHistory>("SELECT * FROM DOC_HISTORY, USERS WHERE DH_DOC_ID=" + this.id + " AND DH_USER_ID=USER_ID ORDER BY DH_ID ASC");
        }

        public bool addDocHistoryItem(string alertLevel, string action, string comment)
        {
            // Entry without a related document.
            return addDocHistoryItem(alertLevel, action, comment, null);
        }

        public bool addDocHistoryItem(string alertLevel, string action, string comment, int? relDocId)
        {
            // The full comment is logged before it is cut, and the log line is written even if the
            // insert then fails.
            ComitaLogger.info(alertLevel + " - " + action + " - " + this.filename + " - " + comment);
            if (comment != null && comment.Length > CourierDocHistory.MAX_COMMENT_LEN)
            {
                comment = comment.Substring(0, CourierDocHistory.MAX_COMMENT_LEN);
            }
            // Failures are shown to the user through the engine GUI and reported as false instead
            // of thrown.
            try
            {
                CourierDocHistory dh = new CourierDocHistory(this.connection);
                dh.alertLevel = alertLevel;
                dh.type = action;
                dh.comment = comment;
                dh.userId = engine.User.Id;
                dh.docId = id;
                dh.relDocId = relDocId;
                return dh.insertNoReturns();
            }
            catch (Exception ex)
            {
                engine.getGUI().showErrorMessage("Ошибка добавления записи в журнал", ex);
                return false;
            }
        }

        protected void updateDocHeaders(XmlDocument xml)
        {
            // A new map replaces the old one, discarding anything merged by loadHeadersXml.
            headers = new Dictionary<string, string>();
            XmlNodeList nodeList = xml.GetElementsByTagName(this.docHeadersNodeTag);
            if (nodeList != null && nodeList.Count > 0)
            {
                // Only the first element with this tag anywhere in the document is used.
                XmlNode node = nodeList[0];
                foreach (XmlAttribute attr in node.Attributes)
                {
                    headers[attr.Name] = attr.Value;
                }
                //пробежимся по дочерним нодам, которые имеют атрибут Header, начнем ими заменять атрибуты в базе
                XmlNodeList list = node.ChildNodes;
                foreach (XmlNode n in list)
                {
                    // Non-element children such as text or comments have null Attributes and end
                    // the scan, so header children must come before them.
                    if (n.Attributes == null)
                    {
                        break;
                    }
                    if (n.Attributes["header"] != null)
                    {
                        // A marked child overrides an attribute of the same name: for an element
                        // with attribute Номер="1" and a child Номер marked header with text 2,
                        // headers["Номер"] ends up "2".
                        headers[n.Name] = n.InnerText;
                    }
                }
            }

            // Runs even when no element was found, so all header rows of the document are then
            // deleted.
            updateDocHeaders();
        }

        public XmlNode addXmlDocHeader(XmlNode docnode, string name, string value, bool isMainHeader)
        {
            // Searches the whole owning document, not just docnode's children, and reuses the
            // first match.
            XmlNodeList nodeList = docnode.OwnerDocument.GetElementsByTagName(name);
            XmlNode node = nodeList.Count > 0 ? nodeList[0] : XmlUtil.AppendNode(docnode, name, null);
            if (isMainHeader)
            {
                // XmlAttributeCollection.Append replaces an attribute of the same name, so
                // repeated calls leave one empty header marker, the one
                // updateDocHeaders(XmlDocument) looks for.
                node.Attributes.Append(docnode.OwnerDocument.CreateAttribute("header"));
            }
            node.InnerText = value;
            return node;
        }

        public string getXmlDocHeader(XmlNode docnode, string name)
        {
            // Missing headers give an empty string.
            return getXmlDocHeader(docnode, name, "");
        }

        public string getXmlDocHeader(XmlNode docnode, string name, string defValue)
        {
            return getXmlDocHeaderStatic(docnode, name, defValue);
        }

        /// <summary>
        /// An element with the given name anywhere in the document takes priority over an attribute
        /// of docnode, the same priority updateDocHeaders(XmlDocument) applies; with neither,
        /// defValue is returned.
        /// </summary>
        public static string getXmlDocHeaderStatic(XmlNode docnode, string name, string defValue = "")
        {
            XmlNodeList nodeList = docnode.OwnerDocument.GetElementsByTagName(name);
            if (nodeList.Count > 0)
            {
                return nodeList[0].InnerText;
            }
            return XmlUtil.getAttrValue(docnode, name, defValue);
        }

        public XmlNode getDocumentXmlNode(XmlDocument xml)
        {
            // GetElementsByTagName on the root element searches descendants only, so a root named
            // Документ is not matched; null when absent.
            XmlNodeList nodeList = xml.DocumentElement.GetElementsByTagName("Документ");
            if (nodeList.Count < 1)
            {
                return null;
            }
            return nodeList[0];
        }

        public XmlNode getDocumentXmlNode()
        {
            // Loads the stored content, or the generated skeleton when none exists; the returned
            // node belongs to a new XmlDocument, so edits persist only if that document is saved
            // through updateDocContentXML.
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(getDocContentXML());
            XmlNodeList nodeList = xml.DocumentElement.GetElementsByTagName("Документ");
            if (nodeList.Count < 1)
            {
                return null;
            }
            return nodeList[0];
        }

        public void loadHeadersXml()
        {
            XmlDocument xmldoc = new XmlDocument();
            // Merges the element's attributes into headers without clearing it, ignores
            // header-marked children and saves nothing.
            xmldoc.LoadXml(getDocContentXML());
            XmlNode dataNode = getDocumentXmlNode(xmldoc);
            foreach (XmlAttribute attr in dataNode.Attributes)
            {
                headers[attr.Name] = attr.Value;
            }
        }

        public void deleteWithDependencies()
        {
            // Dependent rows are removed before the DOCS row itself, with plain SQL only.
            DBHelper.execute("delete from DOC_ATTACHMENTS where ATT_DOC_ID=@param1", this.Id);
            DBHelper.execute("delete from DOC_CONTENT where DC_DOC_ID=@param1", this.Id);
            DBHelper.execute("delete from DOC_HEADERS where HEADER_DOC_ID=@param1", this.Id);
            DBHelper.execute("delete from DOC_HISTORY where DH_DOC_ID=@param1", this.Id);
            DBHelper.execute("delete from DOC_SIGNATURES where DS_DOC_ID=@param1", this.Id);
            DBHelper.execute("delete from DOCS where DOC_ID=@param1", this.Id);
        }

        /// <summary>
        /// Explicit interface members forwarding to the record's id and field map.
        /// </summary>
        int IGenericArmDocument.Id
        {
            get
            {
                return this.Id;
            }
        }

        Dictionary<string, object> IGenericArmDocument.dbFields
        {
            get
            {
                return this.dbFields;
            }
            set
            {
                this.dbFields = value;
            }
        }

        public void setHeader(string name, string value)
        {
            // Inserts or updates one header row directly, and unlike updateDocHeaders() keeps
            // empty values; the headers map is not touched, so the next updateDocHeaders() call,
            // which deletes and rewrites all rows from the map, drops this value unless the map
            // holds it too.
            CourierDocHeaders h = get<CourierDocHeaders>("HEADER_DOC_ID=@param1 and HEADER_NAME=@param2",
                this.id, name);
            bool postUpdate = true;
            if (h == null)
            {
                h = new CourierDocHeaders();
                postUpdate = false;
            }
            h.docId = this.Id;
            h.headerName = name;
            h.headerValue = value;
            if (postUpdate)
            {
                h.update();
            }
            else
            {
                h.insert();
            }
        }

        public string getHeader(string name)
        {
            CourierDocHeaders h = get<CourierDocHeaders>("HEADER_DOC_ID=@param1 and HEADER_NAME=@param2",
                this.id, name);
            // A missing header and an empty one both give "".
            if (h != null)
            {
                return h.headerValue;
            }
            return "";
        }

        public virtual byte[] getContentForExchange()
        {
            // Reads the stored archive named after the main file plus ".zip", e.g. "report.xml"
            // gives "report.xml.zip"; subclasses may override.
            return CourierEngine.Instance.Filestore.readFile(id, filename + ".zip", true);
        }

        #region Document Locking

        public bool tryLockDocument(string actionName, out IGenericDocBlocking existingBlock)
        {
            existingBlock = null;
            // In single-user mode locking is skipped and always succeeds without writing a row.
            if (!engine.dbAdapter.isMultiUser)
            {
                return true;
            }
            try
            {
                // Success only when exactly one lock row was inserted; otherwise the current lock
                // is read back for the caller.
                if (DBHelper.execute("INSERT INTO DOC_BLOCKINGS (BLK_DOC_ID, BLK_USER_ID, BLK_TIME, BLK_OPERATION) VALUES(@param1, @param2, getdate(), @param3)",
                    this.Id, this.engine.User.Id, actionName) == 1)
                {
                    return true;
                }
                existingBlock = queryLockState();
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IGenericDocBlocking queryLockState()
        {
            // Only in multi-user mode; null means nobody holds the lock.
            if (!engine.dbAdapter.isMultiUser)
            {
                return null;
            }
            List<Dictionary<string, object>> blocks = DBHelper.executeQuery("SELECT * FROM DOC_BLOCKINGS WHERE BLK_DOC_ID=@param1",
                this.Id);
            if (blocks.Count == 0)
            {
                return null;
            }
            GenericDocBlocking db = new GenericDocBlocking();
            // The first lock row found is reported, with login and name looked up from USERS.
            Dictionary<string, object> columns = blocks[0];
            db.docId = (int)columns["BLK_DOC_ID"];
            db.userId = (int)columns["BLK_USER_ID"];
            db.time = (DateTime)columns["BLK_TIME"];
            db.operation = (string)columns["BLK_OPERATION"];
            CourierUser user = get<CourierUser>("USER_ID=@param1", db.userId);
            db.userLogin = user.login;
            db.userName = user.name;
            return db;
        }

        /// <summary>
        /// Снятие блокировки
        /// </summary>
        /// <param name="forceUnlock">константа - снять блокировку, даже если была установлена другим пользователем</param>
        /// <returns></returns>
        public bool unlockDocument(bool forceUnlock = false)
        {
            // Single-user mode always reports success; otherwise false means no row matched, e.g.
            // already unlocked, or locked by another user without forceUnlock.
            if (!engine.dbAdapter.isMultiUser)
            {
                return true;
            }
            if (forceUnlock)
            {
                return DBHelper.execute("DELETE FROM DOC_BLOCKINGS WHERE BLK_DOC_ID=@param1",
                    this.Id) > 0;
            }
            return DBHelper.execute("DELETE FROM DOC_BLOCKINGS WHERE BLK_DOC_ID=@param1 AND BLK_USER_ID=@param2",
                this.Id, this.engine.User.Id) > 0;
        }

        #endregion

        /// <summary>
        /// Проверяет в БД, не изменялись ли статусы документа со времени последней синхронизации
        /// </summary>
        /// <returns></returns>
        public bool isDocStateChanged()
        {
            // Single-user mode never reports a change; otherwise true means no DOCS row matches
            // the state, extended state and last edit time held in memory, e.g. after another
            // user's updateDocStateAndLastEditedDate moved the date.
            if (!engine.dbAdapter.isMultiUser)
            {
                return false;
            }
            if (!this.lastEditedDate.HasValue)
            {
                // A null edit time needs IS NULL, because an equality test against NULL never
                // matches in SQL.
                return DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS WHERE DOC_STATE=@param1 AND DOC_EXT_STATE=@param2 AND DOC_LAST_EDITED_DATE IS NULL AND DOC_ID=@param3",
                    state, extState, this.Id) == 0;
            }
            return DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOCS WHERE DOC_STATE=@param1 AND DOC_EXT_STATE=@param2 AND DOC_LAST_EDITED_DATE=@param3 AND DOC_ID=@param4",
                state, extState, lastEditedDate, this.Id) == 0;
        }
    }
}
