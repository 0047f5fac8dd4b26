/*
 * Reads and writes helpdesk tickets, their history entries, status and priority lookups,
 * categories and linked assets by building SQL text and running it through the inherited conn
 * object. A ticket sits either in hd_ticket_title or in hd_ticket_title_history, and CaseMove
 * copies it between the two. Several methods pick the table from a mode string, where
 * "HELPDESK_NAVBI_CLOSECASE" selects the history table. Most write methods that take a Trans run
 * inside the caller's transaction and call its RollBack when they catch an error, so a caller can
 * chain ticket, asset, detail and status writes in one transaction. Read methods return a
 * DataTable (mostly null on error), an open DbDataReader the caller must close, or a list filled
 * by reflection from a window of reader rows.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Reflection;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.ExtensionMethods;
using System.ComponentModel;

namespace BelbeTra.BLL.Business
{
    /// <summary>
    /// Groups the helpdesk queries as instance methods over the inherited conn. Localized status
    /// and priority labels are fetched in C# and pasted into the SQL text rather than resolved in
    /// the database.
    /// </summary>
    public class Helpdesk : BaseService
    {
        /// <summary>
        /// Label source for the lng-based lookups in the five-argument QueryCaseTitle,
        /// QueryCaseDetail and Trants_name. QueryCasePriority and QueryCaseStatus read the static
        /// Languages.mLng instead.
        /// </summary>
        public Languages lng;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The field has no initializer, so the null check passes on construction and each new
        /// Helpdesk builds its own Languages(true).
        /// </summary>
        public Helpdesk()
        {
            if (lng == null)
            {
                lng = new Languages(true);
            }
        }

        /// <summary>
        /// Static factory that returns a fresh instance, the same as calling the constructor.
        /// </summary>
        public static Helpdesk create()
        {
            return new Helpdesk();
        }

        /// <summary>
        /// 加密工作單捷徑參數
        /// </summary>
        public string EncodeHelpdeskParameter(string source, string pwd)
        {
            // Encrypts source through VCtomEncrypt with the fixed key string and the flag false,
            // and returns the cipher text exactly as produced.
            return BelbeTraSystem.Security.Cryptography.VCtomEncrypt(source, "<ENCRYPTION_KEY>", false);
        }

        #region 查詢工作單編號
        /// <summary>
        /// 查詢工作單編號
        /// <para>(工號1：無工號，指派工號1)</para>
        /// <para>(工號2：有工號)</para>
        /// </summary>
        public string QueryCaseNo()
        {
            // Ticket numbers are twelve-digit strings: the day's yyyyMMdd prefix followed by a
            // four-digit counter.
            string casetitleno = string.Empty;
            // Invariant formatting keeps the prefix in Gregorian digits whatever the thread
            // culture is, so the string range in the query below lines up with stored numbers.
            string _new_ticket_no_prefix = DateTime.Today.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo);
            // Both the live and the history table are searched, because a ticket keeps its number
            // when CaseMove transfers it. The string range covers only today's prefix, and the
            // descending order places the day's highest number first, which is the value the
            // increment below builds on.
            SqlCommand sqlcmd = new SqlCommand(string.Empty
           + string.Format(@"
SELECT tt_no FROM hd_ticket_title
 WHERE tt_no BETWEEN '{0}0000' AND '{0}9999'
 UNION
 SELECT tt_no FROM hd_ticket_title_history
 WHERE tt_no BETWEEN '{0}0000' AND '{0}9999'
 ORDER BY tt_no DESC
", _new_ticket_no_prefix)
            );

            object mScalar = conn.GetScalar(sqlcmd);
            if (mScalar != null)
            {
                // Adds one numerically: a highest number ending in 0041 gives the same prefix
                // ending in 0042. At 9999 the carry runs into the date digits, so the counter
                // never wraps back to 0000 within the same prefix.
                casetitleno = (System.Convert.ToInt64(mScalar) + 1).ToString();
            }
            else
            {
                // A null scalar means no ticket carries today's prefix yet, so numbering starts at
                // 0001.
                casetitleno = string.Format("{0}{1}", _new_ticket_no_prefix, "0001");
            }

            return casetitleno;
        }
        #endregion

        #region 查詢工作單優先度
        /// <summary>
        /// 查詢工作單優先度
        /// </summary>
        public DataTable QueryCasePriority()
        {
            // Stays null when building or running the query throws, so callers must treat null as
            // failure rather than as an empty result.
            DataTable result = null;

            try
            {
                SqlCommand sqlcmd;
                string Sql = string.Empty;
                Sql += @"SELECT ";
                Sql += HelpDeskTicketPriorityField.TicketPriorityKey + ", ";
                Sql += HelpDeskTicketPriorityField.TicketPriorityName + ", ";
                Sql += string.Format(@" CASE");
                // Each known priority code is replaced by the user's localized label inside an N''
                // literal, producing the casepriority column. Any other code passes through
                // unchanged through the ELSE branch.
                Sql += string.Format(@" WHEN {0} = 'HIGH' THEN N'{1}'", HelpDeskTicketPriorityField.TicketPriorityName, Languages.mLng.getUserString("HELPDESK_PRIORITY_HIGH"));
                Sql += string.Format(@" WHEN {0} = 'NORMAL' THEN N'{1}'", HelpDeskTicketPriorityField.TicketPriorityName, Languages.mLng.getUserString("HELPDESK_PRIORITY_NORMAL"));
                Sql += string.Format(@" WHEN {0} = 'LOW' THEN N'{1}'", HelpDeskTicketPriorityField.TicketPriorityName, Languages.mLng.getUserString("HELPDESK_PRIORITY_LOW"));
                Sql += string.Format(@" ELSE {0}", HelpDeskTicketPriorityField.TicketPriorityName);
                Sql += string.Format(@" END AS casepriority,");
                Sql += HelpDeskTicketPriorityField.TicketPriorityDesc + ", ";
                Sql += HelpDeskTicketPriorityField.Order + ", ";
                Sql += HelpDeskTicketPriorityField.IsDelete;
                Sql += " FROM " + HelpDeskTicketPriorityField.TableName;
                Sql += " WHERE 1=1";
                // Only rows whose delete flag equals HelpDeskTicketPriorityStatus.ON are returned,
                // sorted by the configured order column.
                Sql += " AND " + HelpDeskTicketPriorityField.IsDelete + "=@isdelete";
                Sql += " ORDER BY " + HelpDeskTicketPriorityField.Order;
                sqlcmd = new SqlCommand(Sql);
                sqlcmd.Parameters.Add(new SqlParameter("@isdelete", HelpDeskTicketPriorityStatus.ON));
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
                // The exception text is read into a local and dropped; execution falls through and
                // the method returns null.
                string str = ex.Message;
            }

            return result;
        }
        #endregion

        #region 查詢個案
        /// <summary>
        /// 查詢個案
        /// </summary>
        /// <param name="casetitlekey">案件單號</param>
        /// <param name="userkey">申請人</param>
        /// <param name="categorykey">類別</param>
        public DataTable QueryCaseTitle(string casetitlekey, string userkey, string categorykey, string asset_key, string unionmode)
        {
            // Returns null if any step throws. That includes a unionmode other than "0", "1" or
            // "2", which leaves the FROM subquery empty so the statement cannot run.
            DataTable result = null;

            try
            {
                SqlCommand sqlcmd;
                string Sql = string.Empty;
                // The select resolves display values in SQL. Status and priority codes become
                // localized labels through placeholders {0} to {6}. Priority also yields a
                // traffic-light image path and a PriorityIndex of '6', '5' or '4' for HIGH, NORMAL
                // and LOW. Requester and creator names fall back to the raw user key when no
                // active user row exists. The engineer name has no such fallback and is NULL when
                // the user is missing.
                Sql += @"
SELECT 
	hct.hd_category_type_key, 
    dbo.GetFullCategoryName(hct.hd_category_type_key) AS fullCategoryName,
	hct.ct_parentname, 
	hct.ct_name, 
	htt.hd_ticket_title_key, 
	htt.tt_no, 
	htt.tt_title, 
	htt.tt_content, 
	htt.tt_remark, 
	htt.tt_private, 
	hts.hd_ticket_status_key, 
	hts.ts_name, 
	CASE 
		WHEN hts.ts_name='CLOSE' THEN N'{0}' 
		WHEN hts.ts_name='OPEN' THEN N'{1}' 
		WHEN hts.ts_name='PENDING' THEN N'{2}' 
		WHEN hts.ts_name='POSTPONED' THEN N'{3}' 
		ELSE hts.ts_name 
	END AS casestatus, 
	hpt.hd_priority_type_key, 
	hpt.pt_name, 
	CASE 
		WHEN hpt.pt_name = 'HIGH' THEN N'{4}' 
		WHEN hpt.pt_name = 'NORMAL' THEN N'{5}' 
		WHEN hpt.pt_name = 'LOW' THEN N'{6}' 
		ELSE hpt.pt_name 
	END AS casepriority, 
	CASE 
		WHEN hpt.pt_name = 'HIGH' THEN '~/Images/HelpDesk/RedLight.png' 
		WHEN hpt.pt_name = 'NORMAL' THEN '~/Images/HelpDesk/YellowLight.png' 
		WHEN hpt.pt_name = 'LOW' THEN '~/Images/HelpDesk/GreenLight.png' 
		ELSE hpt.pt_name 
	END AS PriorityIMG, 
	CASE 
		WHEN hpt.pt_name = 'HIGH' THEN '6' 
		WHEN hpt.pt_name = 'NORMAL' THEN '5' 
		WHEN hpt.pt_name = 'LOW' THEN '4' 
		ELSE hpt.pt_name 
	END AS PriorityIndex, 
	htt.tt_duedatetime, 
	htt.tt_duedate, 
	htt.hd_related_assets_key, 
	ats.asset_key, 
	ats.equipment_name, 
	htt.tt_req_users_key, 
case when not exists(SELECT TOP 1 us.disaplay_name FROM users AS us WHERE us.isdelete = '0' AND us.users_key=htt.tt_req_users_key) then
 htt.tt_req_users_key
else
	(SELECT TOP 1 us.disaplay_name FROM users AS us WHERE us.isdelete = '0' AND us.users_key=htt.tt_req_users_key) end AS requsername, 
	htt.hd_attch_list_key, 
	htt.tt_handletime, 
	htt.tt_handlecost, 
	htt.tt_relate_hd_ticket_title_key, 
	htt.tt_solution_list_key, 
	htt.tt_createdatetime, 
	htt.tt_createdate, 
	htt.tt_create_users_key, 
case when not exists(SELECT TOP 1 us.disaplay_name FROM users AS us WHERE us.isdelete = '0' AND us.users_key=htt.tt_create_users_key) then
 htt.tt_create_users_key
else
	(SELECT TOP 1 us.disaplay_name FROM users AS us WHERE us.isdelete = '0' AND us.users_key=htt.tt_create_users_key) end AS createusername, 
	htt.tt_eng_users_key, 
	(SELECT TOP 1 us.disaplay_name FROM users AS us WHERE us.isdelete = '0' AND us.users_key=htt.tt_eng_users_key) AS caseengname, 
    htt.telephone,
    htt.email,
    htt.tt_isdelete
 FROM (";

                // unionmode picks the ticket source: "0" reads only hd_ticket_title, "1" only
                // hd_ticket_title_history, and "2" both.
                if ("2".Equals(unionmode) || "0".Equals(unionmode))
                {
                    Sql += @" SELECT
    hd_ticket_title_key, hd_category_type_key, tt_no, tt_title, tt_content, tt_remark, tt_private, hd_ticket_status_key, hd_priority_type_key, 
    tt_duedatetime, tt_duedate, hd_related_assets_key, tt_req_users_key, hd_attch_list_key, tt_handletime, tt_handlecost, tt_relate_hd_ticket_title_key, 
    tt_ticket_field01, tt_ticket_field02, tt_ticket_field03, tt_ticket_field04, tt_ticket_field05, tt_ticket_field06, tt_ticket_field07, tt_ticket_field08, tt_ticket_field09, tt_ticket_field10, 
    tt_solution_list_key, tt_createdatetime, tt_createdate, tt_create_users_key, tt_isdelete, tt_eng_users_key, telephone, belbetra_serial, email
 FROM hd_ticket_title";
                }

                // The UNION keyword goes between the two selects only when both are present. Plain
                // UNION also merges rows that are identical in every listed column.
                if ("2".Equals(unionmode))
                {
                    Sql += @" UNION";
                }

                if ("2".Equals(unionmode) || "1".Equals(unionmode))
                {
                    // History rows are renamed to hd_ticket_title_key so both sources can be
                    // filtered and joined through the same htt alias. With unionmode "2" this
                    // explicit list has to line up by position with the explicit column list of
                    // the live table above.
                    Sql += @" SELECT
    hd_ticket_title_history_key AS hd_ticket_title_key, hd_category_type_key, tt_no, tt_title, tt_content, tt_remark, tt_private, hd_ticket_status_key, hd_priority_type_key, 
    tt_duedatetime, tt_duedate, hd_related_assets_key, tt_req_users_key, hd_attch_list_key, tt_handletime, tt_handlecost, tt_relate_hd_ticket_title_key, 
    tt_ticket_field01, tt_ticket_field02, tt_ticket_field03, tt_ticket_field04, tt_ticket_field05, tt_ticket_field06, tt_ticket_field07, tt_ticket_field08, tt_ticket_field09, tt_ticket_field10, 
    tt_solution_list_key, tt_createdatetime, tt_createdate, tt_create_users_key, tt_isdelete, tt_eng_users_key, telephone, belbetra_serial, email
 FROM hd_ticket_title_history";
                }

                // Status and priority are INNER joins, so a ticket whose status or priority row is
                // missing or carries a different flag value is dropped. Category and asset are
                // LEFT joins, so their columns may be NULL.
                Sql += @"
) AS htt
INNER JOIN hd_ticket_status AS hts ON hts.hd_ticket_status_key=htt.hd_ticket_status_key AND hts.ts_isdelete=@ts_isdelete 
INNER JOIN hd_priority_type AS hpt ON hpt.hd_priority_type_key=htt.hd_priority_type_key AND hpt.pt_isdelete=@pt_isdelete 
LEFT JOIN hd_category_type AS hct ON hct.hd_category_type_key=htt.hd_category_type_key AND hct.ct_isdelete=@ct_isdelete 
LEFT JOIN hd_related_assets AS hra ON hra.hd_related_assets_key=htt.hd_related_assets_key 
LEFT JOIN assets AS ats ON ats.asset_key=hra.asset_key 
WHERE 1=1";
                // Formatting runs before the optional filters are appended, so only the text built
                // above may hold {n} placeholders. Any literal brace added to that part would have
                // to be doubled.
                Sql = string.Format(Sql
, lng.getString("HELPDESK_STATUS_CLOSE"), lng.getString("HELPDESK_STATUS_OPEN"), lng.getString("HELPDESK_STATUS_PENDING"), lng.getString("HELPDESK_STATUS_POSTPONED")
, lng.getString("HELPDESK_PRIORITY_HIGH"), lng.getString("HELPDESK_PRIORITY_NORMAL"), lng.getString("HELPDESK_PRIORITY_LOW"));

                // Each filter is appended only when its argument is non-empty, and the matching
                // parameter is added further down under the same test. The two blocks must stay in
                // step, or the command will name a parameter it never declares.
                if (!string.IsNullOrEmpty(userkey))//申請人
                {
                    Sql += string.Format(@" AND htt.{0}=@tt_create_users_key", HelpDeskTitleField.CreateUserKey);
                }

                if (!string.IsNullOrEmpty(casetitlekey))//案件單號
                {
                    // Tests the aliased key, which for history rows is hd_ticket_title_history_key
                    // renamed inside the subquery. One key argument therefore finds the ticket in
                    // whichever table holds it.
                    Sql += string.Format(@" AND htt.{0}=@casetitlekey", "hd_ticket_title_key");
                }

                if (!string.IsNullOrEmpty(categorykey))//類別
                {
                    // Tests the LEFT-joined category alias, so a ticket whose category row is
                    // absent or inactive fails this test whenever categorykey is given.
                    Sql += string.Format(@" AND hct.{0}=@hd_category_type_key", HelpDeskTitleField.CategoryKey);
                }

                if (!string.IsNullOrEmpty(asset_key))//資產
                {
                    // Tests the LEFT-joined asset alias, so tickets without a linked asset drop
                    // out whenever asset_key is given.
                    Sql += string.Format(@" AND ats.{0}=@asset_key", "asset_key");
                }

                // The ticket delete-flag test and the newest-creation-first order apply to every
                // call.
                Sql += " AND htt.tt_isdelete=@tt_isdelete";//狀態
                Sql += " ORDER BY htt.tt_createdatetime DESC";
                sqlcmd = new SqlCommand(Sql);

                if (!string.IsNullOrEmpty(userkey))//申請人
                {
                    sqlcmd.Parameters.AddWithValue("@tt_create_users_key", userkey);
                }

                if (!string.IsNullOrEmpty(categorykey))//類別
                {
                    sqlcmd.Parameters.AddWithValue("@hd_category_type_key", categorykey);
                }

                if (!string.IsNullOrEmpty(asset_key))//資產
                {
                    sqlcmd.Parameters.AddWithValue("@asset_key", asset_key);
                }

                if (!string.IsNullOrEmpty(casetitlekey))//案件單號
                {
                    sqlcmd.Parameters.AddWithValue("@casetitlekey", casetitlekey);
                }
                
                // The four flag parameters are always bound, because the join conditions above
                // refer to them unconditionally.
                sqlcmd.Parameters.AddWithValue("@tt_isdelete", HelpDeskTitleStatus.ON);//狀態
                sqlcmd.Parameters.AddWithValue("@ts_isdelete", HelpDeskTicketPriorityStatus.ON);//狀態
                sqlcmd.Parameters.AddWithValue("@pt_isdelete", HelpDeskCategoryStatus.ON);//狀態
                sqlcmd.Parameters.AddWithValue("@ct_isdelete", HelpDeskCategoryStatus.ON);//狀態
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        #endregion

        #region 新增個案
        /// <summary>
        /// 新增個案
        /// </summary>
        public int AddCaseTitle(string casetitlekey, string categorykey, string caseno, string casetitle, string casecontent
            , string caseremark, string caseremarkprivate, string casestatuskey, string prioritykey, DateTime duedatetime
            , List<string> assets_key, string requserkey, string requsertel, string requseremail, string enguserkey, string attlistkey
            , string createuserkey, string computer_guid, Trans trans)
        {
            // Returns what conn.ExecuteNonQuery reports for the insert, or 0 when any step throws.
            int result = 0;

            try
            {
                // Runs before the insert and inside the same transaction. An empty old key deletes
                // nothing, the listed assets are stored under a new group key, and that key (or
                // SqlGuid.Null for an empty list) is written to the ticket. assets_key must not be
                // null.
                SqlGuid newrelatedassetskey = EditRelatedAssets(string.Empty, assets_key, trans);
                // Columns and VALUES placeholders are paired by position. A new column needs its
                // placeholder at the same spot in the second list and a parameter below.
                SqlCommand sqlcmd = new SqlCommand(""
                   + "INSERT INTO " + HelpDeskTitleField.TableName
                   + " (" + HelpDeskTitleField.CaseTitleKey + ", "
                   + HelpDeskTitleField.CategoryKey + ", "
                   + HelpDeskTitleField.CaseNo + ", "
                   + HelpDeskTitleField.CaseTitle + ", "
                   + HelpDeskTitleField.CaseContent + ", "
                   + HelpDeskTitleField.ReMark + ", "
                   + HelpDeskTitleField.Private + ", "
                   + HelpDeskTitleField.CaseStatusKey + ", "
                   + HelpDeskTitleField.PriorityKey + ", "
                   + HelpDeskTitleField.DueDateTime + ", "
                   + HelpDeskTitleField.DueDate + ", "
                   + HelpDeskTitleField.RelatedAssestsKey + ", "
                   + HelpDeskTitleField.ReqUserKey + ", "
                   + HelpDeskTitleField.ReqUserTel + ", "
                   + HelpDeskTitleField.ReqUserEMail + ", "
                   + HelpDeskTitleField.EngUserKey + ", "
                   + HelpDeskTitleField.AttListKey + ", "
                   + HelpDeskTitleField.CreateDateTime + ", "
                   + HelpDeskTitleField.CreateDate + ", "
                   + HelpDeskTitleField.CreateUserKey + ", "
                   + HelpDeskTitleField.IsDelete
                   + ") VALUES ("
                   + " @casetitlekey,"
                   + " @categorykey,"
                   + " @caseno,"
                   + " @casetitle,"
                   + " @casecontent,"
                   + " @caseremark,"
                   + " @caseremarkprivate,"
                   + " @casestatuskey,"
                   + " @prioritykey,"
                   + " @duedatetime,"
                   + " @duedate,"
                   + " @relatedassetskey,"
                   + " @requserkey,"
                   + " @requsertel,"
                   + " @requseremail,"
                   + " @enguserkey,"
                   + " @attlistkey,"
                   + " @createdatetime,"
                   + " @createdate,"
                   + " @createuserkey,"
                   + " @isdelete"
                   + ")"
                   );
                // SqlGuid.Parse throws on null, empty or malformed text. casetitlekey,
                // categorykey, casestatuskey and prioritykey must therefore be valid GUID strings;
                // a bad one ends in the catch and a rollback.
                sqlcmd.Parameters.AddWithValue("@casetitlekey", SqlGuid.Parse(casetitlekey));
                sqlcmd.Parameters.AddWithValue("@categorykey", SqlGuid.Parse(categorykey));
                sqlcmd.Parameters.AddWithValue("@caseno", caseno);
                sqlcmd.Parameters.AddWithValue("@casetitle", casetitle);
                sqlcmd.Parameters.AddWithValue("@casecontent", casecontent);
                sqlcmd.Parameters.AddWithValue("@caseremark", caseremark);
                sqlcmd.Parameters.AddWithValue("@caseremarkprivate", caseremarkprivate);
                sqlcmd.Parameters.AddWithValue("@casestatuskey", SqlGuid.Parse(casestatuskey));
                sqlcmd.Parameters.AddWithValue("@prioritykey", SqlGuid.Parse(prioritykey));
                sqlcmd.Parameters.AddWithValue("@duedatetime", duedatetime);
                // The due date is stored twice: as the DateTime and as an eight-digit yyyyMMdd
                // string built with invariant digits.
                sqlcmd.Parameters.AddWithValue("@duedate", duedatetime.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo));
                sqlcmd.Parameters.AddWithValue("@relatedassetskey", newrelatedassetskey);
                sqlcmd.Parameters.AddWithValue("@requserkey", requserkey);

                sqlcmd.Parameters.AddWithValue("@requsertel", requsertel);//需求人電話
                sqlcmd.Parameters.AddWithValue("@requseremail", requseremail);//需求人Email

                sqlcmd.Parameters.AddWithValue("@enguserkey", enguserkey);
                // An empty attachment list key is stored as NULL; any other value must parse as a
                // GUID.
                sqlcmd.Parameters.AddWithValue("@attlistkey", string.IsNullOrEmpty(attlistkey) ? SqlGuid.Null : SqlGuid.Parse(attlistkey));
                // Creation time comes from the application's local clock here, not from the
                // caller, and is stored in both forms like the due date.
                DateTime dt = DateTime.Now;
                sqlcmd.Parameters.AddWithValue("@createdatetime", dt);
                sqlcmd.Parameters.AddWithValue("@createdate", dt.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo));
                sqlcmd.Parameters.AddWithValue("@createuserkey", createuserkey);
                sqlcmd.Parameters.AddWithValue("@isdelete", HelpDeskTitleStatus.ON);
                result = conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                // The shared transaction is rolled back and 0 is returned; the exception itself is
                // not passed on.
                trans.RollBack();
            }

            return result;
        }

        public int EditCaseTitle(string casetitlekey, string categorykey, string caseno, string casetitle, string casecontent
            , string caseremark, string caseremarkprivate, string casestatuskey, string prioritykey, DateTime duedatetime
            , string relatedassetskey, List<string> assets_key, string requserkey, string requsertel, string requseremail, string enguserkey, string attlistkey
            , string createuserkey, DateTime createdatetime, Trans trans)
        {
            // Returns the update count reported by conn.ExecuteNonQuery, or 0 after a caught
            // error. This overload writes only to hd_ticket_title.
            int result = 0;

            try
            {
                // Replaces the asset group named by relatedassetskey. Its rows are deleted, the
                // new list is stored under a new key, and that key replaces the old one in the
                // update below.
                SqlGuid newrelatedassetskey = EditRelatedAssets(relatedassetskey, assets_key, trans);
                // Every column is rewritten, including the key and the creation fields. Parameter
                // names are the column names with an @ prefix, and the WHERE clause reuses the key
                // parameter from the SET list.
                SqlCommand sqlcmd = new SqlCommand(""
                   + "UPDATE " + HelpDeskTitleField.TableName
                   + " SET"
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CaseTitleKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CategoryKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CaseNo)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CaseTitle)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CaseContent)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.ReMark)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.Private)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CaseStatusKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.PriorityKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.DueDateTime)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.DueDate)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.RelatedAssestsKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.ReqUserKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.ReqUserTel)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.ReqUserEMail)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.EngUserKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.AttListKey)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CreateDateTime)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CreateDate)
                   + string.Format(" {0}=@{0},", HelpDeskTitleField.CreateUserKey)
                   + string.Format(" {0}=@{0}", HelpDeskTitleField.IsDelete)
                   + string.Format(" WHERE {0}=@{0}", HelpDeskTitleField.CaseTitleKey)
                   );
                // The same GUID rules as AddCaseTitle hold: these four keys must parse, and an
                // empty attachment key becomes NULL.
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CaseTitleKey), SqlGuid.Parse(casetitlekey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CategoryKey), SqlGuid.Parse(categorykey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CaseNo), caseno);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CaseTitle), casetitle);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CaseContent), casecontent);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.ReMark), caseremark);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.Private), caseremarkprivate);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CaseStatusKey), SqlGuid.Parse(casestatuskey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.PriorityKey), SqlGuid.Parse(prioritykey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.DueDateTime), duedatetime);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.DueDate), duedatetime.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.RelatedAssestsKey), newrelatedassetskey);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.ReqUserKey), requserkey);

                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.ReqUserTel), requsertel);//需求人電話
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.ReqUserEMail), requseremail);//需求人Email

                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.EngUserKey), enguserkey);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.AttListKey), string.IsNullOrEmpty(attlistkey) ? SqlGuid.Null : SqlGuid.Parse(attlistkey));
                // Creation time comes from the caller so that an edit keeps the original
                // timestamp. Its yyyyMMdd string is recomputed from that value.
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CreateDateTime), createdatetime);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CreateDate), createdatetime.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.CreateUserKey), createuserkey);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskTitleField.IsDelete), HelpDeskTitleStatus.ON);
                // A key that matches no row in hd_ticket_title updates nothing, but the asset
                // group has already been replaced above.
                result = conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }

        /// <summary>
        /// 刪除案件
        /// </summary>
        /// <param name="casetitlekey">案件單號</param>
        public int DelCaseTitle(string mode, string casetitlekey, Trans trans)
        {
            // Soft-deletes tickets: the rows stay in place and only tt_isdelete changes.
            int result = 0;

            try
            {
                SqlCommand sqlcmd = new SqlCommand();
                // The table follows the mode: the closed-case view targets hd_ticket_title_history
                // and any other mode hd_ticket_title. Its key column is the table name plus _key.
                // casetitlekey may hold several keys separated by commas or quotes, each bound as
                // its own parameter. With no usable key the list becomes IN (NULL) and no row
                // matches.
                sqlcmd.CommandText = string.Format(""
                   + @"
UPDATE {0}
 SET tt_isdelete=@isdelete
 WHERE {0}_key IN ({1})
", ("HELPDESK_NAVBI_CLOSECASE".Equals(mode)) ? "hd_ticket_title_history" : "hd_ticket_title", AddKeyParameters(sqlcmd, "casetitlekey", casetitlekey));
                // '0' is written as the flag value. The read methods keep only rows whose flag
                // equals their ON constant, and EditCaseTitle(mode, ...) writes "1".
                sqlcmd.Parameters.AddWithValue("@isdelete", "0");
                result = conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }

        /// <summary>
        /// 將以逗號分隔的Key值加入為參數，並回傳參數名稱清單
        /// </summary>
        private static string AddKeyParameters(SqlCommand sqlcmd, string prefix, string keys)
        {
            // Parameter names are numbered from 0 in the order the keys appear.
            List<string> names = new List<string>();
            // Splitting on both commas and single quotes lets quoted lists work. "'a', 'b'" yields
            // "a", " " and "b"; the blank middle piece is skipped below, leaving @prefix0 = a and
            // @prefix1 = b. A null keys string is treated as empty.
            foreach (string key in (keys ?? string.Empty).Split(new char[] { ',', '\'' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrWhiteSpace(key)) { continue; }
                // Numbering uses the count of names already added, so skipped blanks leave no gaps
                // in the sequence.
                string name = string.Format("@{0}{1}", prefix, names.Count);
                // Each value is bound as a trimmed string. A key given twice is bound twice and
                // matches the same row both times.
                sqlcmd.Parameters.AddWithValue(name, key.Trim());
                names.Add(name);
            }
            // With no usable key the caller's IN list becomes IN (NULL), which no row satisfies,
            // instead of an empty IN () that would not parse.
            return names.Count > 0 ? string.Join(", ", names) : "NULL";
        }
        #endregion

        #region 根據目前工作單明細狀態更新工作單的狀態
        /// <summary>
        /// 根據目前工作單明細狀態更新工作單的狀態
        /// </summary>
        /// <param name="mTitle">傳址</param>
        public int UpdateCaseTitleStatus(string mode, hd_ticket_title mTitle, Trans trans)
        {
            // Stays -1 when the ticket has no detail rows, so callers can tell "nothing to copy"
            // apart from an update count.
            int result = -1;

            try
            {
                string SQLString = string.Empty;
                // Takes the status of the detail row with the latest end time. Rows are not
                // filtered by their delete flag, so soft-deleted entries also count.
                SQLString += @"
SELECT{0}
 hd_ticket_status_key
 FROM hd_ticket_detail 
 WHERE tt_key = @hd_ticket_title_key
 ORDER BY td_edatetime DESC
 {1}
";
                // {0} follows SELECT and {1} follows ORDER BY, the two places where SQL Server and
                // MySQL put a one-row limit. The ConnectionManager constants fill those spots.
                SQLString = string.Format(SQLString, ConnectionManager.MSSQLTOP1, ConnectionManager.MYSQLTOP1);
                DbCommand _pCommand = conn.GetSqlStringCommond(SQLString);
                // The ticket key is bound as DbType.Guid, straight from the entity.
                conn.AddInParameter(_pCommand, "@hd_ticket_title_key", DbType.Guid, mTitle.hd_ticket_title_key);
                object mScalar = conn.ExecuteScalar(_pCommand);

                // A null scalar means no detail row exists; the ticket is then left untouched.
                if (mScalar != null)
                {
                    // The scalar is turned into text and parsed. A value that is not a GUID throws
                    // and leads to the rollback below.
                    Guid hd_ticket_status_key = Guid.Parse(BelbeTraLibrary.Commons.Convert.ConvertObjToString(mScalar));
                    // The caller's object is updated first, so it carries the new status even if
                    // the UPDATE that follows fails.
                    mTitle.hd_ticket_status_key = hd_ticket_status_key;

                    //更新案件狀態
                    SQLString = string.Empty;
                    // ts_name is copied from hd_ticket_status in the same statement, keeping the
                    // stored name in step with the key.
                    SQLString += @"
UPDATE {0}
 SET hd_ticket_status_key=@hd_ticket_status_key, 
     ts_name = (SELECT ts_name FROM hd_ticket_status hts WHERE hts.hd_ticket_status_key = @hd_ticket_status_key) 
 WHERE {0}_key = @hd_ticket_title_key
";
                    // As elsewhere, the closed-case mode targets the history table, whose key
                    // column is hd_ticket_title_history_key.
                    SQLString = string.Format(SQLString, ("HELPDESK_NAVBI_CLOSECASE".Equals(mode)) ? "hd_ticket_title_history" : "hd_ticket_title");
                    DbCommand _pCommand2 = conn.GetSqlStringCommond(SQLString);
                    conn.AddInParameter(_pCommand2, "@hd_ticket_status_key", DbType.Guid, mTitle.hd_ticket_status_key);
                    conn.AddInParameter(_pCommand2, "@hd_ticket_title_key", DbType.Guid, mTitle.hd_ticket_title_key);
                    result = conn.ExecuteNonQuery(_pCommand2, trans);
                }
            }
            catch (Exception ex)
            {
                // The shared transaction is rolled back. The method then returns -1, unless the
                // update had already stored its count.
                trans.RollBack();
            }

            return result;
        }
        #endregion

        #region 查詢工作單相關資產
        /// <summary>
        /// 查詢工作單相關資產
        /// </summary>
        /// <param name="asset_key">產品</param>
        public DataTable QueryAssets(string asset_key)
        {
            // Lists assets with their product type data, optionally narrowed to one asset; returns
            // null on any error.
            DataTable result = null;

            try
            {
                SqlCommand sqlcmd;
                string Sql = "";
                // Only product_type rows with isdelete '0' appear; the assets themselves carry no
                // delete filter.
                Sql += "SELECT ats.asset_key, pt.product_type_name, pt.risk_assessment, pt.private_impact_assessment, ats.equipment_name, ats.asset_id";
                Sql += " FROM product_type AS pt";
                Sql += " INNER JOIN assets AS ats ON ats.equipment_type_key = pt.product_type_key";
                // Appended before WHERE, this test becomes part of the INNER JOIN's ON clause. For
                // an inner join it filters the same rows a WHERE test would, but it must stay
                // ahead of the WHERE line for the SQL to parse.
                if (!string.IsNullOrEmpty(asset_key))//資產
                {
                    Sql += " AND ats.asset_key = @asset_key";
                }
                Sql += " WHERE pt.isdelete = @isdelete";
                Sql += " ORDER BY pt.product_type_name";
                sqlcmd = new SqlCommand(Sql);
                sqlcmd.Parameters.AddWithValue("@isdelete", "0");
                if (!string.IsNullOrEmpty(asset_key))//資產
                {
                    sqlcmd.Parameters.AddWithValue("@asset_key", asset_key);
                }
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        #endregion

        #region 查詢類別
        /// <summary>
        /// 查詢類別
        /// </summary>
        /// <param name="categorykey">類別</param>
        /// <param name="parentkey">上層類別</param>
        public DataTable QueryCategory(string categorykey, string parentkey)
        {
            // Returns null on any error, including a key that is not a GUID.
            DataTable result = null;

            try
            {
                string fullCategoryName = string.Empty;
                // The full name joins parent and child with a single backslash: SQL Server uses +
                // and MySQL uses CONCAT. For parent Hardware and child Printer the column reads
                // Hardware\Printer. A category with an empty or NULL parent shows just its own
                // name through the CASE below.
                if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
                {
                    fullCategoryName = string.Format("{0} + '\\' + {1}", "ct_parentname", "ct_name");
                }
                else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
                {
                    fullCategoryName = string.Format("CONCAT({0}, '\\', {1})", "ct_parentname", "ct_name");
                }
                string Sql = string.Format(""
+ @"
SELECT 
    hd_category_type_key, 
    ct_name, 
    ct_desc, 
    ct_order, 
    ct_parentkey, 
    ct_parentname,  
    CASE
        WHEN (ct_parentname IS NULL OR ct_parentname = '') THEN ct_name
        ELSE {0}
    END AS fullCategoryName,
    ct_isdelete 
FROM hd_category_type 
WHERE 1=1
", fullCategoryName);
                // Both filters are optional; the delete-flag test is always added after them.
                if (!string.IsNullOrEmpty(categorykey))
                {
                    Sql += string.Format(@" AND {0}=@categorykey", HelpDeskCategoryField.CategoryKey);
                }
                if (!string.IsNullOrEmpty(parentkey))
                {
                    Sql += string.Format(@" AND {0}=@parentkey", HelpDeskCategoryField.ParentKey);
                }
                Sql += string.Format(@" AND {0}=@isdelete", HelpDeskCategoryField.IsDelete);
                // Sorting by the computed alias first places children under their parent's path,
                // then the stored order column breaks ties.
                Sql += " ORDER BY fullCategoryName, " + HelpDeskCategoryField.Order;
                SqlCommand sqlcmd = new SqlCommand(Sql);
                if (!string.IsNullOrEmpty(categorykey))
                {
                    // Keys must parse as GUIDs; a bad one throws and the method returns null.
                    sqlcmd.Parameters.AddWithValue("@categorykey", SqlGuid.Parse(categorykey));
                }

                if (!string.IsNullOrEmpty(parentkey))
                {
                    sqlcmd.Parameters.AddWithValue("@parentkey", SqlGuid.Parse(parentkey));
                }

                // The flag parameter is bound on every call, matching the clause added
                // unconditionally above.
                sqlcmd.Parameters.AddWithValue("@isdelete", HelpDeskCategoryStatus.ON);
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        #endregion

        #region 新增類別
        /// <summary>
        /// 新增類別
        /// </summary>
        public int AddCategory(string categorykey, string categoryname, string parentkey)
        {
            // Returns what conn.ExcuteSQL returns, or 0 on any error. No caller transaction is
            // involved.
            int result = 0;

            try
            {
                SqlCommand sqlcmd;
                string Sql = "";
                Sql += "INSERT INTO " + HelpDeskCategoryField.TableName;
                Sql += " (";
                Sql += HelpDeskCategoryField.CategoryKey + ", ";
                Sql += HelpDeskCategoryField.CategoryName + ", ";
                Sql += HelpDeskCategoryField.CategoryDesc + ", ";
                Sql += HelpDeskCategoryField.Order + ", ";
                // The parent column and its placeholder are both included only when parentkey is
                // given, so the column and value lists keep the same length. Otherwise the column
                // is left to its database default.
                if (!string.IsNullOrEmpty(parentkey))
                {
                    Sql += HelpDeskCategoryField.ParentKey + ", ";
                }
                Sql += HelpDeskCategoryField.ParentName + ", ";
                Sql += HelpDeskCategoryField.IsDelete;
                Sql += ") VALUES (";
                Sql += " @categorykey,";
                Sql += " @categoryname,";
                // Description and order are written as empty string literals and the parent name
                // as an empty parameter. A new category therefore starts with no description,
                // order or parent path.
                Sql += " '',";
                Sql += " '',";
                if (!string.IsNullOrEmpty(parentkey))
                {
                    Sql += " @parentkey,";
                }
                Sql += " @parentname,";
                Sql += " @isdelete";
                Sql += ")";
                sqlcmd = new SqlCommand(Sql);
                sqlcmd.Parameters.AddWithValue("@categorykey", SqlGuid.Parse(categorykey));
                sqlcmd.Parameters.AddWithValue("@categoryname", categoryname);
                if (!string.IsNullOrEmpty(parentkey))
                {
                    sqlcmd.Parameters.AddWithValue("@parentkey", SqlGuid.Parse(parentkey));
                }
                sqlcmd.Parameters.AddWithValue("@parentname", "");
                sqlcmd.Parameters.AddWithValue("@isdelete", HelpDeskCategoryStatus.ON);
                result = conn.ExcuteSQL(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        public int EditCategory(string categoryname, string categorydesc, string order, string parentkey, string categorykey)
        {
            // Returns the update count from conn.ExcuteSQL, or 0 on error.
            int result = 0;

            try
            {
                SqlCommand sqlcmd;
                string Sql = "";
                Sql += "UPDATE " + HelpDeskCategoryField.TableName;
                Sql += " SET";
                // Name and description change only when non-empty. Each optional clause ends in a
                // comma and the fixed clauses after them close the list, so the SET list stays
                // valid in every combination.
                if (!string.IsNullOrEmpty(categoryname))
                {
                    Sql += string.Format(" {0}=@categoryname,", HelpDeskCategoryField.CategoryName);
                }
                if (!string.IsNullOrEmpty(categorydesc))
                {
                    Sql += string.Format(" {0}=@categorydesc,", HelpDeskCategoryField.CategoryDesc);
                }
                // Order, parent name and delete flag are written on every call: the parent name is
                // reset to empty and the flag to ON.
                Sql += string.Format(" {0}=@order,", HelpDeskCategoryField.Order);
                if (!string.IsNullOrEmpty(parentkey))
                {
                    Sql += string.Format(" {0}=@parentkey,", HelpDeskCategoryField.ParentKey);
                }
                Sql += string.Format(" {0}=@parentname,", HelpDeskCategoryField.ParentName);
                Sql += string.Format(" {0}=@isdelete", HelpDeskCategoryField.IsDelete);
                // 1=0 OR (...) is true exactly when the key matches, so it adds no other rows.
                Sql += " WHERE 1=0 OR (";
                Sql += string.Format(" {0}=@categorykey", HelpDeskCategoryField.CategoryKey);
                Sql += ")";
                sqlcmd = new SqlCommand(Sql);
                if (!string.IsNullOrEmpty(categoryname))
                {
                    sqlcmd.Parameters.AddWithValue("@categoryname", categoryname);
                }

                if (!string.IsNullOrEmpty(categorydesc))
                {
                    sqlcmd.Parameters.AddWithValue("@categorydesc", categorydesc);
                }
                sqlcmd.Parameters.AddWithValue("@order", order);
                if (!string.IsNullOrEmpty(parentkey))
                {
                    sqlcmd.Parameters.AddWithValue("@parentkey", SqlGuid.Parse(parentkey));
                }
                sqlcmd.Parameters.AddWithValue("@parentname", "");
                sqlcmd.Parameters.AddWithValue("@isdelete", HelpDeskCategoryStatus.ON);
                sqlcmd.Parameters.AddWithValue("@categorykey", SqlGuid.Parse(categorykey));
                result = conn.ExcuteSQL(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        public Result DelCategory(string categorykey, Trans mTrans)
        {
            // Reports the outcome through Result: Error false with the count in iValue, or Error
            // true with the exception message in Value.
            Result returnvalue = new Result();
            returnvalue.Error = false;
            returnvalue.Value = string.Empty;

            try
            {
                // Soft delete: the row stays and only its flag changes.
                string sql = "";
                sql += "UPDATE " + HelpDeskCategoryField.TableName;
                sql += " SET";
                sql += " " + HelpDeskCategoryField.IsDelete + "=@isdelete";
                sql += " WHERE 1=0 OR (";
                sql += " " + HelpDeskCategoryField.CategoryKey + "=@categorykey";
                sql += ")";
                DbCommand _pCommand = conn.GetSqlStringCommond(sql);
                // Writes HelpDeskCategoryStatus.OFF as the new flag value.
                conn.AddInParameter(_pCommand, "@isdelete", DbType.Object, HelpDeskCategoryStatus.OFF);
                // Guid.Parse throws on a malformed key, which is reported through Result rather
                // than thrown. The catch records the message only and leaves the transaction to
                // the caller.
                conn.AddInParameter(_pCommand, "@categorykey", DbType.Object, Guid.Parse(categorykey));
                returnvalue.iValue = conn.ExecuteNonQuery(_pCommand, mTrans);
            }
            catch (Exception ex)
            {
                returnvalue.Error = true;
                returnvalue.Value = ex.Message;
            }

            return returnvalue;
        }

        /// <summary>
        ///案件與設備關聯
        /// </summary>
        public Result EditRelatedBelbeTra(string mhd_ticket_title_key, string computer_guid, Trans mTrans)
        {
            Result returnvalue = new Result();
            returnvalue.Error = false;
            returnvalue.Value = string.Empty;

            try 
            {
                // One batch does two things. First it removes link rows whose ticket key exists in
                // neither the live nor the history table. Then it copies serial and computer name
                // from every belbetra row with the given computer_guid into new link rows for this
                // ticket.
                string Sql = @"
DELETE FROM hd_ticket_relinfo
WHERE hd_ticket_title_key NOT IN (
	SELECT hd_ticket_title_key FROM hd_ticket_title
	UNION
	SELECT hd_ticket_title_history_key FROM hd_ticket_title_history
);

INSERT INTO hd_ticket_relinfo (
    hd_ticket_relinfo_key,
    hd_ticket_title_key,
    belbetra_serial,
    computer_name
)
SELECT
    @hd_ticket_relinfo_key,
    @hd_ticket_title_key,
    st.serial,
    st.computername
FROM belbetra AS st
WHERE st.computer_guid = @computer_guid
";
                
                DbCommand _pCommand = conn.GetSqlStringCommond(Sql);
                // One generated key is bound for the whole INSERT ... SELECT, so if several
                // belbetra rows share the computer_guid they all get the same relinfo key. If none
                // match, nothing is inserted.
                conn.AddInParameter(_pCommand, "@hd_ticket_relinfo_key", DbType.Object, Guid.NewGuid());
                // The ticket key and computer_guid are passed on as given, typed as Object.
                conn.AddInParameter(_pCommand, "@hd_ticket_title_key", DbType.Object, mhd_ticket_title_key);
                conn.AddInParameter(_pCommand, "@computer_guid", DbType.Object, computer_guid);
                returnvalue.iValue = conn.ExecuteNonQuery(_pCommand, mTrans);
            }
            catch (Exception ex)
            {
                // On failure the message is stored in Value and the shared transaction is rolled
                // back.
                returnvalue.Error = true;
                returnvalue.Value = ex.Message;
                mTrans.RollBack();
            }

            return returnvalue;
        }

        /// <summary>
        /// 更新關聯設備
        /// </summary>
        /// <param name="oldrelatedassetskey">原來的關聯設備Key值</param>
        /// <param name="asset_keys">關聯設備</param>
        private SqlGuid EditRelatedAssets(string oldrelatedassetskey, List<string> asset_keys, Trans trans)
        {
            // A new group key is made only when there are assets; an empty list yields
            // SqlGuid.Null, so the ticket ends up with no asset group. The count is read outside
            // the try, so a null list throws to the caller.
            SqlGuid newrelatedassetskey = asset_keys.Count > 0 ? SqlGuid.Parse(Guid.NewGuid().ToString()) : SqlGuid.Null;

            try
            {
                SqlCommand sqlcmd;
                string Sql = "";
                // The batch first deletes the old group. With an empty old key the parameter is
                // SqlGuid.Null, and "= NULL" matches no row, so nothing is deleted.
                Sql += " DELETE FROM hd_related_assets";
                Sql += string.Format(" WHERE hd_related_assets_key = @oldrelatedassetskey", oldrelatedassetskey);
                // hd_related_assets_key, asset_key
                for (int index = 0; index < asset_keys.Count; index++)
                {
                    Sql += " INSERT INTO hd_related_assets";
                    Sql += " (hd_related_assets_key, asset_key)";
                    Sql += " VALUES";
                    // One INSERT per asset, each with its own numbered parameter but all sharing
                    // @hd_related_assets_key. For two assets the batch reads: DELETE ... INSERT
                    // ... (@hd_related_assets_key, @asset_key0) INSERT ...
                    // (@hd_related_assets_key, @asset_key1).
                    Sql += string.Format(" (@hd_related_assets_key, @asset_key{0})", index);
                }
                sqlcmd = new SqlCommand(Sql);
                // The old key goes through the same empty-to-NULL rule before binding.
                SqlGuid oldrelatedassetskey_guid = string.IsNullOrEmpty(oldrelatedassetskey) ? SqlGuid.Null : SqlGuid.Parse(oldrelatedassetskey);
                sqlcmd.Parameters.AddWithValue("@oldrelatedassetskey", oldrelatedassetskey_guid);
                if (asset_keys.Count > 0)
                {
                    // Bound only when at least one INSERT refers to it.
                    sqlcmd.Parameters.AddWithValue("@hd_related_assets_key", newrelatedassetskey);
                }
                for (int index = 0; index < asset_keys.Count; index++)
                {
                    // Each asset key must parse as a GUID. A bad one throws before the batch runs
                    // and ends in the rollback.
                    sqlcmd.Parameters.AddWithValue(string.Format("@asset_key{0}", index), SqlGuid.Parse(asset_keys[index]));
                }
                // The delete and all inserts run as one command inside the caller's transaction.
                conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            // The caller stores this key on the ticket row; SqlGuid.Null there means the ticket
            // has no asset group.
            return newrelatedassetskey;
        }
        #endregion

        #region 案件轉移
        /// <summary>
        /// 案件轉移
        /// </summary>
        /// <param name="mode">"call:新建工作單;HELPDESK_NAVBI_MYCASE:受理中的工作單;HELPDESK_NAVBI_CLOSECASE:已關閉的工作單"</param>
        /// <param name="mTitle">傳址</param>
        public int CaseMove(string mode, Guid hd_ticket_status_key_CLOSE, hd_ticket_title mTitle, Trans trans)
        {
            // Returns -1 when no move is needed (after committing) or on error; otherwise it
            // returns the inserted plus deleted row counts.
            int result = -1;

            try
            {
                //當原本是「完成排解」，完工後將案件轉回「complete」模式
                bool bClose = "HELPDESK_NAVBI_CLOSECASE".Equals(mode);

                // bClose means the ticket is handled from the history view; bComplete means its
                // current status equals the CLOSE status key passed in.
                bool bComplete = hd_ticket_status_key_CLOSE.Equals(mTitle.hd_ticket_status_key);

                // A move is needed only when the two disagree. A closed status on a live ticket
                // sends it to history, and a non-closed status on a history ticket brings it back.
                if (!bClose.Equals(bComplete))
                {
                    // The source key column is old_tablename plus _key and the target key column
                    // is new_tablename plus _key. The copy therefore maps hd_ticket_title_key to
                    // hd_ticket_title_history_key or back.
                    string old_tablename = bClose ? "hd_ticket_title_history" : "hd_ticket_title";
                    string new_tablename = bClose ? "hd_ticket_title" : "hd_ticket_title_history";
                    string timestring = string.Empty;
                    string datestring = string.Empty;
                    // Provider-specific expressions for the current time and today's yyyyMMdd
                    // text.
                    if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
                    {
                        timestring = @"GETDATE()";
                        // Style 111 formats the date as yyyy/mm/dd. Characters 1-4, 6-7 and 9-10
                        // hold year, month and day, which are concatenated into yyyymmdd.
                        datestring = @"SUBSTRING( CONVERT(nvarchar,GETDATE(),111),1,4)+SUBSTRING( CONVERT(nvarchar,GETDATE(),111),6,2)+SUBSTRING( CONVERT(nvarchar,GETDATE(),111),9,2)";
                    }
                    else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
                    {
                        timestring = @"NOW()";
                        // MySQL's text form of NOW() starts with yyyy-mm-dd, so the same character
                        // positions give year, month and day.
                        datestring = @"CONCAT(SUBSTRING( CONVERT(NOW(),char),1,4), SUBSTRING( CONVERT(NOW(),char),6,2), SUBSTRING( CONVERT(NOW(),char),9,2))";
                    }
                    string SqlString = string.Empty;
                    // The copy is an INSERT ... SELECT with matching column lists. The due time
                    // and due date columns are filled with the current time and date ({2} and {3})
                    // instead of the stored values. Because of the INNER JOIN to hd_ticket_status,
                    // a ticket whose status key is missing from that table copies no row.
                    SqlString += @"
INSERT INTO {1} (
 {1}_key, hd_category_type_key, tt_no, tt_title, tt_content, tt_remark, tt_private, hd_ticket_status_key, hd_priority_type_key,
 tt_duedatetime, tt_duedate, hd_related_assets_key, tt_req_users_key, hd_attch_list_key, tt_handletime, tt_handlecost, tt_relate_hd_ticket_title_key,
 tt_ticket_field01, tt_ticket_field02, tt_ticket_field03, tt_ticket_field04, tt_ticket_field05, tt_ticket_field06, tt_ticket_field07, tt_ticket_field08, tt_ticket_field09, tt_ticket_field10,
 tt_solution_list_key, tt_createdatetime, tt_createdate, tt_create_users_key, tt_isdelete, tt_eng_users_key, telephone, email,
 ct_desc, ct_name, pt_name, belbetra_serial, ts_name, tt_create_users_disaplay_name, tt_eng_users_disaplay_name, tt_req_users_disaplay_name, tt_req_users_org_name, tt_reqfrom
)
 SELECT 
 tt.{0}_key, tt.hd_category_type_key, tt.tt_no, tt_title, tt.tt_content, tt.tt_remark, tt.tt_private, tt.hd_ticket_status_key, tt.hd_priority_type_key,
 {2}, {3}, tt.hd_related_assets_key, tt.tt_req_users_key, tt.hd_attch_list_key, tt.tt_handletime, tt.tt_handlecost, tt.tt_relate_hd_ticket_title_key,
 tt.tt_ticket_field01, tt.tt_ticket_field02, tt.tt_ticket_field03, tt.tt_ticket_field04, tt.tt_ticket_field05, tt.tt_ticket_field06, tt.tt_ticket_field07, tt.tt_ticket_field08, tt.tt_ticket_field09, tt.tt_ticket_field10,
 tt.tt_solution_list_key, tt.tt_createdatetime, tt.tt_createdate, tt.tt_create_users_key, tt.tt_isdelete, tt.tt_eng_users_key, tt.telephone, tt.email,
 tt.ct_desc, tt.ct_name, tt.pt_name, tt.belbetra_serial, tt.ts_name, tt.tt_create_users_disaplay_name, tt.tt_eng_users_disaplay_name, tt.tt_req_users_disaplay_name, tt.tt_req_users_org_name, tt.tt_reqfrom
 FROM {0} AS tt
 INNER JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key=tt.hd_ticket_status_key
 WHERE 1=0 OR (
 tt.{0}_key=@hd_ticket_title_key
 )
";
                    SqlString = string.Format(SqlString, old_tablename, new_tablename, timestring, datestring);

                    //案件搬移
                    DbCommand _pCommand = conn.GetSqlStringCommond(SqlString);
                    conn.AddInParameter(_pCommand, "@hd_ticket_title_key", DbType.Guid, mTitle.hd_ticket_title_key);
                    // The key is bound as DbType.Guid and used both for the copy and for the
                    // delete below.
                    result = conn.ExecuteNonQuery(_pCommand, trans);

                    // The source row is removed only after the copy inserted something. A copy of
                    // 0 rows leaves the ticket where it is, and the method returns 0.
                    if (result > 0)
                    {
                        //刪除以前的Table
                        SqlString = string.Empty;
                        SqlString += @"
DELETE FROM {0}
 WHERE 1=0 OR (
 {0}_key=@hd_ticket_title_key
)";
                        SqlString = string.Format(SqlString, old_tablename);

                        //刪除以前的Table
                        DbCommand _pCommand2 = conn.GetSqlStringCommond(SqlString);
                        conn.AddInParameter(_pCommand2, "@hd_ticket_title_key", DbType.Guid, mTitle.hd_ticket_title_key);
                        // Adds the delete count, so a normal move of one ticket returns 1 + 1 = 2.
                        result += conn.ExecuteNonQuery(_pCommand2, trans);
                    }
                }
                else
                {
                    // When no move is needed this method commits the caller's transaction itself.
                    // After a move, committing is left to the caller.
                    trans.Commit();
                }
            }
            catch (Exception ex)
            {
                // Rolls back the shared transaction; result keeps whatever value it held when the
                // exception occurred.
                trans.RollBack();
            }

            return result;
        }
        #endregion

        #region 查詢案件歷程
		/// <summary>
        /// 查詢案件歷程
        /// </summary>
        /// <param name="casetitlekey">案件單號</param>
        public DataTable QueryCaseDetail(string casetitlekey)
        {
            // Returns null on any error.
            DataTable result = null;

            try
            {
                SqlCommand sqlcmd;
                // Lists history entries together with the engineer's active user name (NULL when
                // there is none) and localized status labels filled into {0} to {3}.
                string Sql = @"
SELECT 
    hd_ticket_detail_key,
    tt_key,
    td_eng_users_key,
    us.disaplay_name, 
    td_bdatetime,
    td_bdate,
    td_edatetime,
    td_edate, 
    cd.hd_ticket_status_key,  
    cs.ts_name,  
    CASE 
        WHEN cs.ts_name='CLOSE' THEN N'{0}' 
        WHEN cs.ts_name='OPEN' THEN N'{1}' 
        WHEN cs.ts_name='PENDING' THEN N'{2}' 
        WHEN cs.ts_name='POSTPONED' THEN N'{3}' 
        ELSE ts_name 
    END AS casestatus,
    td_handlecost,
    td_handle_record,
    td_emailall,
    td_emaileng,
    td_emailext,
    td_isdelete 
FROM hd_ticket_detail AS cd 
INNER JOIN hd_ticket_status AS cs ON cs.hd_ticket_status_key=cd.hd_ticket_status_key AND cs.ts_isdelete=@csisdelete 
LEFT JOIN users AS us ON us.users_key=cd.td_eng_users_key AND us.isdelete=@usisdelete 
WHERE 1=1";
                // Format runs before the filters are appended, so the template above must not
                // contain stray braces while later text may.
                Sql = string.Format(Sql, lng.getString("HELPDESK_STATUS_CLOSE"), lng.getString("HELPDESK_STATUS_OPEN"), lng.getString("HELPDESK_STATUS_PENDING"), lng.getString("HELPDESK_STATUS_POSTPONED"));
                if (!string.IsNullOrEmpty(casetitlekey))//案件單號
                {
                    // Without casetitlekey, entries from all tickets are returned.
                    Sql += " AND tt_key=@casetitlekey";
                }
                // The delete-flag test and newest-begin-first order apply on every call.
                Sql += " AND td_isdelete=@isdelete";//狀態
                Sql += " ORDER BY td_bdatetime DESC";
                sqlcmd = new SqlCommand(Sql);
                // The status flag and user flag are bound on every call because the join
                // conditions use them unconditionally.
                sqlcmd.Parameters.AddWithValue("@csisdelete", HelpDeskTicketStatusStatus.ON);//狀態
                sqlcmd.Parameters.AddWithValue("@usisdelete", "0");//狀態
                if (!string.IsNullOrEmpty(casetitlekey))//案件單號
                {
                    sqlcmd.Parameters.AddWithValue("@casetitlekey", casetitlekey);
                }
                sqlcmd.Parameters.AddWithValue("@isdelete", HelpDeskTitleStatus.ON);//狀態
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
                string str = ex.Message;
            }

            return result;
        }
        #endregion

        #region 新增案件歷程
        /// <summary>
        /// 新增案件歷程
        /// </summary>
        public int AddCaseDetail(string casedetailkey, string casetitlekey, string enguserkey, DateTime bdatetime
            , DateTime edatetime, string statuskey, int cost, string record, string isemailall, string isemaileng, string mailext, Trans trans)
        {
            // Returns the insert count, or 0 after rolling back on error.
            int result = 0;

            try
            {
                DbCommand _pCommand;
                string Sql = "";
                // Column names come from HelpDeskDetailField constants and are paired by position
                // with the placeholders below.
                Sql += "INSERT INTO " + HelpDeskDetailField.TableName;
                Sql += " (";
                Sql += HelpDeskDetailField.CaseDetailKey + ", ";
                Sql += HelpDeskDetailField.CaseTitleKey + ", ";
                Sql += HelpDeskDetailField.EngUserKey + ", ";
                Sql += HelpDeskDetailField.BDateTime + ", ";
                Sql += HelpDeskDetailField.BDate + ", ";
                Sql += HelpDeskDetailField.EDateTime + ", ";
                Sql += HelpDeskDetailField.EDate + ", ";
                Sql += HelpDeskDetailField.StatusKey + ", ";
                Sql += HelpDeskDetailField.Cost + ", ";
                Sql += HelpDeskDetailField.Record + ", ";
                Sql += HelpDeskDetailField.IsEMailAll + ", ";
                Sql += HelpDeskDetailField.IsEMailEng + ", ";
                Sql += HelpDeskDetailField.MailExt + ", ";
                Sql += HelpDeskDetailField.IsDelete;
                Sql += ") VALUES (";
                Sql += "@casedetailkey, ";
                Sql += "@casetitlekey, ";
                Sql += "@enguserkey, ";
                Sql += "@bdatetime, ";
                Sql += "@bdate, ";
                Sql += "@edatetime, ";
                Sql += "@edate, ";
                Sql += "@statuskey, ";
                Sql += "@cost, ";
                Sql += "@record, ";
                Sql += "@isemailall, ";
                Sql += "@isemaileng, ";
                Sql += "@mailext, ";
                Sql += "@isdelete";
                Sql += ")";
                _pCommand = conn.GetSqlStringCommond(Sql);
                // Empty keys become NULL; any other value must parse as a GUID.
                conn.AddInParameter(_pCommand, "@casedetailkey", DbType.Guid, string.IsNullOrEmpty(casedetailkey) ? SqlGuid.Null : SqlGuid.Parse(casedetailkey));
                conn.AddInParameter(_pCommand, "@casetitlekey", DbType.Guid, string.IsNullOrEmpty(casetitlekey) ? SqlGuid.Null : SqlGuid.Parse(casetitlekey));
                conn.AddInParameter(_pCommand, "@enguserkey", DbType.String, enguserkey);
                // When the detail key equals the ticket key, both times and their text forms are
                // stored as NULL; otherwise they are stored as given. casetitlekey must not be
                // null, because Equals is called on it.
                conn.AddInParameter(_pCommand, "@bdatetime", DbType.DateTime, casetitlekey.Equals(casedetailkey) ? SqlDateTime.Null : (SqlDateTime)bdatetime);
                // The text form is yyyyMMddHHmmss with invariant digits, the layout
                // QueryCaseRecords parses back into a datetime for sorting.
                conn.AddInParameter(_pCommand, "@bdate", DbType.String, casetitlekey.Equals(casedetailkey) ? SqlString.Null : (SqlString)bdatetime.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
                conn.AddInParameter(_pCommand, "@edatetime", DbType.DateTime, casetitlekey.Equals(casedetailkey) ? SqlDateTime.Null : (SqlDateTime)edatetime);
                conn.AddInParameter(_pCommand, "@edate", DbType.String, casetitlekey.Equals(casedetailkey) ? SqlString.Null : (SqlString)edatetime.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
                conn.AddInParameter(_pCommand, "@statuskey", DbType.Guid, string.IsNullOrEmpty(statuskey) ? SqlGuid.Null : SqlGuid.Parse(statuskey));
                // cost is an int but is bound with DbType.String.
                conn.AddInParameter(_pCommand, "@cost", DbType.String, cost);
                conn.AddInParameter(_pCommand, "@record", DbType.String, record);
                conn.AddInParameter(_pCommand, "@isemailall", DbType.String, isemailall);
                conn.AddInParameter(_pCommand, "@isemaileng", DbType.String, isemaileng);
                conn.AddInParameter(_pCommand, "@mailext", DbType.String, mailext);
                conn.AddInParameter(_pCommand, "@isdelete", DbType.String, HelpDeskDetailStatus.ON);
                result = conn.ExecuteNonQuery(_pCommand, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }
        #endregion

        #region 修改案件歷程
        /// <summary>
        /// 修改案件歷程
        /// </summary>
        public int EditCaseDetail(string casedetailkey, string casetitlekey, string enguserkey, DateTime bdatetime
            , DateTime edatetime, string statuskey, int cost, string record, string isemailall, string isemaileng, string mailext, Trans trans)
        {
            // Returns the update count, or 0 after rolling back on error.
            int result = 0;

            try
            {
                SqlCommand sqlcmd;
                string Sql = "";
                // Parameter names equal the HelpDeskDetailField column names with an @ prefix, so
                // the SET list and the bindings below must use the same constants.
                Sql += string.Format("UPDATE {0}", HelpDeskDetailField.TableName);
                Sql += " SET ";
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.CaseTitleKey);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.EngUserKey);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.BDateTime);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.BDate);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.EDateTime);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.EDate);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.StatusKey);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.Cost);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.Record);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.IsEMailAll);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.IsEMailEng);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.MailExt);
                Sql += string.Format("{0}=@{0}, ", HelpDeskDetailField.IsDelete);
                // The key column appears in SET with its own value because the WHERE clause reuses
                // that parameter.
                Sql += string.Format("{0}=@{0} ", HelpDeskDetailField.CaseDetailKey);
                // 1=0 OR (...) matches exactly the rows with the given detail key.
                Sql += " WHERE 1=0 OR (";
                Sql += string.Format(" {0}=@{0}", HelpDeskDetailField.CaseDetailKey);
                Sql += ")";
                sqlcmd = new SqlCommand(Sql);
                // An empty detail key becomes NULL, and "= NULL" then matches no row.
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.CaseDetailKey), string.IsNullOrEmpty(casedetailkey) ? SqlGuid.Null : SqlGuid.Parse(casedetailkey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.CaseTitleKey), string.IsNullOrEmpty(casetitlekey) ? SqlGuid.Null : SqlGuid.Parse(casetitlekey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.EngUserKey), enguserkey);
                // The same rule as AddCaseDetail holds: equal detail and ticket keys clear both
                // times and their text forms.
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.BDateTime), casetitlekey.Equals(casedetailkey) ? SqlDateTime.Null : (SqlDateTime)bdatetime);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.BDate), casetitlekey.Equals(casedetailkey) ? SqlString.Null : (SqlString)bdatetime.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.EDateTime), casetitlekey.Equals(casedetailkey) ? SqlDateTime.Null : (SqlDateTime)edatetime);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.EDate), casetitlekey.Equals(casedetailkey) ? SqlString.Null : (SqlString)edatetime.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.StatusKey), string.IsNullOrEmpty(statuskey) ? SqlGuid.Null : SqlGuid.Parse(statuskey));
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.Cost), cost);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.Record), record);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.IsEMailAll), isemailall);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.IsEMailEng), isemaileng);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.MailExt), mailext);
                sqlcmd.Parameters.AddWithValue(string.Format("@{0}", HelpDeskDetailField.IsDelete), HelpDeskDetailStatus.ON);
                result = conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }
        #endregion

        #region 刪除案件歷程
        /// <summary>
        /// 刪除案件歷程
        /// </summary>
        /// <param name="casetitlekey">案件單號</param>
        public int DelCaseDetail(string casetitlekey, string casedetailkey, Trans trans)
        {
            // Soft-deletes detail rows by writing '0' to td_isdelete.
            int result = 0;

            try
            {
                SqlCommand sqlcmd = new SqlCommand();
                string Sql = string.Empty;
                Sql += @"
UPDATE hd_ticket_detail
 SET td_isdelete=@isdelete";
                // Ticket keys take precedence: when casetitlekey is given, every detail of those
                // tickets is marked and casedetailkey is ignored. Either argument may list several
                // keys in the form AddKeyParameters accepts.
                if (!string.IsNullOrEmpty(casetitlekey))
                {
                    Sql += string.Format(" WHERE tt_key IN ({0})", AddKeyParameters(sqlcmd, "casetitlekey", casetitlekey));
                }
                else if (!string.IsNullOrEmpty(casedetailkey))
                {
                    Sql += string.Format(" WHERE hd_ticket_detail_key IN ({0})", AddKeyParameters(sqlcmd, "casedetailkey", casedetailkey));
                }
                else
                {
                    // With neither key given, WHERE 1=0 makes the statement update no row.
                    Sql += string.Format(" WHERE 1=0", casedetailkey);
                }

                // The text is assigned after AddKeyParameters has already put its parameters on
                // this command, so the names in the text and in the collection line up.
                sqlcmd.CommandText = Sql;
                sqlcmd.Parameters.AddWithValue("@isdelete", "0");
                result = conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }
        #endregion

        /// <summary>
        /// 狀態名稱轉換為顯示名稱
        /// </summary>
        /// <param name="ts_name">狀態名稱</param>
        private string Trants_name(string ts_name)
        {
            // A name not covered by the switch is returned as given.
            string result = ts_name;

            switch (ts_name)
            {
                case "CLOSE":
                    // Each known status code maps to its label key; ts_name is passed to
                    // getUserString together with that key.
                    result = lng.getUserString("HELPDESK_STATUS_CLOSE", ts_name);
                    break;
                case "OPEN":
                    result = lng.getUserString("HELPDESK_STATUS_OPEN", ts_name);
                    break;
                case "PENDING":
                    result = lng.getUserString("HELPDESK_STATUS_PENDING", ts_name);
                    break;
                case "POSTPONED":
                    result = lng.getUserString("HELPDESK_STATUS_POSTPONED", ts_name);
                    break;
            }

            return result;
        }

        #region
		/// <summary>
        /// 查詢Users
        /// </summary>
        public DataTable QueryUsers()
        {
            // Returns active users with organization text and a search column; null on error.
            DataTable result = null;

            try
            {
                string fullName = string.Empty;
                string usName = string.Empty;
                string ognName = string.Empty;
                // Shown as org_name when a user's organization has neither a serial nor a name,
                // which includes users with no organization row at all.
                string notgncombineStr = "未歸屬組織";
                // SQL Server and MySQL build the same values with + or CONCAT.
                if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
                {
                    // With serial S and organization O, org_name is S\O; with no serial it is just
                    // O. The search column is org_name\name, or org_name\name [employee id] when
                    // an id exists. The MySQL fullName joins org and name without a backslash.
                    fullName = string.Format("{0} + '\\' + {1}", "dt1.org_name", "dt1.disaplay_name");
                    usName = string.Format("{0} + '\\'+ {1} + ' [' + {2}  + ']'", "dt1.org_name", "dt1.disaplay_name", "dt1.employee_id");
                    // The serial is cast to NVARCHAR so it can be joined to the name with +.
                    ognName = string.Format("CAST({0} AS NVARCHAR) + '\\' + {1}", "og.serial_name", "og.org_name");
                }
                else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
                {
                    fullName = string.Format("CONCAT({0}, {1})", "dt1.org_name", "dt1.disaplay_name");
                    usName = string.Format("CONCAT({0}, '\\', {1}, ' [', {2}, ']')", "dt1.org_name", "dt1.disaplay_name", "dt1.employee_id");
                    ognName = string.Format("CONCAT({0}, '\\', {1})", "og.serial_name", "og.org_name");
                }
                // {0} is the unassigned label, {1} and {2} are the search-column forms, and {3} is
                // the serial-plus-name organization text. DATALENGTH being NULL or under 1 treats
                // a NULL or zero-length serial as missing.
                SqlCommand sqlcmd = new SqlCommand(string.Format(""
                   + @"
SELECT 
	dt1.users_key,
	dt1.org_key,
	dt1.org_name,
	dt1.disaplay_name,
	dt1.employee_id,
	dt1.email,
	dt1.telephone,
	dt1.belbetra_technician_checked,
	CASE
		WHEN dt1.employee_id IS NULL OR dt1.employee_id = '' THEN {1}
		ELSE {2}
	END AS searchcolumn		
FROM (
	SELECT 
		us.users_key, 
		us.org_key,
		CASE
			WHEN ( DATALENGTH(og.serial_name) IS NULL OR DATALENGTH(og.serial_name) < 1) AND (og.org_name IS NULL OR og.org_name = '') THEN N'{0}'
			WHEN ( DATALENGTH(og.serial_name) IS NULL OR DATALENGTH(og.serial_name) < 1) THEN og.org_name
			ELSE {3}
		END AS org_name,	
		us.disaplay_name, 
		us.employee_id,
		us.email, 
		us.telephone,
		us.belbetra_technician_checked
	FROM users AS us
	LEFT JOIN organization_group AS og ON og.org_key = us.org_key AND ISNULL(og.isdelete, '0') = '0'
	WHERE ISNULL(us.isdelete, '0') = '0'
) AS dt1
ORDER BY dt1.org_name
", notgncombineStr, fullName, usName, ognName));
                sqlcmd.Parameters.AddWithValue("@usisdelete", "0");
                sqlcmd.Parameters.AddWithValue("@ogisdelete", "0");
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        /// <summary>
        /// 查詢案件狀態
        /// </summary>
        public DataTable QueryCaseStatus()
        {
            // Lists active statuses in configured order with localized casestatus labels taken
            // from the static Languages.mLng; returns null on error.
            DataTable result = null;

            try
            {
                SqlCommand sqlcmd = new SqlCommand(string.Format(""
                   + @"
SELECT 
    hd_ticket_status_key, 
    ts_name,  
    CASE 
        WHEN ts_name='CLOSE' THEN N'{0}' 
        WHEN ts_name='OPEN' THEN N'{1}' 
        WHEN ts_name='PENDING' THEN N'{2}' 
        WHEN ts_name='POSTPONED' THEN N'{3}' 
        ELSE ts_name 
    END AS casestatus,
    ts_desc, 
    ts_order, 
    ts_isdelete 
FROM hd_ticket_status 
WHERE 1=1 
AND ts_isdelete=@isdelete 
ORDER BY ts_order
"
, BelbeTraLibrary.Languages.mLng.getUserString("HELPDESK_STATUS_CLOSE"), BelbeTraLibrary.Languages.mLng.getUserString("HELPDESK_STATUS_OPEN"), BelbeTraLibrary.Languages.mLng.getUserString("HELPDESK_STATUS_PENDING"), BelbeTraLibrary.Languages.mLng.getUserString("HELPDESK_STATUS_POSTPONED")));
                sqlcmd.Parameters.AddWithValue("@isdelete", HelpDeskTicketStatusStatus.ON);
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }
        #endregion

        #region Category
        /// <summary>
        /// 新增類別
        /// </summary>
        /// <param name="mCategory_Type">傳址</param>
        public BelbeTraLibrary.Commons.Result AddCategory(hd_category_type mCategory_Type)
        {
            // Inserts the category through reflection and reports the count or the exception
            // message in the returned Result. No transaction is passed.
            BelbeTraLibrary.Commons.Result returnvalue = new BelbeTraLibrary.Commons.Result();
            returnvalue.Error = false;
            returnvalue.Value = string.Empty;

            try
            {
                string AddCategorySQL = "";
                AddCategorySQL += "INSERT INTO hd_category_type (";
                // Column names to write. A name is used only if hd_category_type also has a public
                // property with that name.
                string[] mFields = new string[] {
                    hd_category_typeField.hd_category_type_key,
                    hd_category_typeField.ct_name,
                    hd_category_typeField.ct_desc,
                    hd_category_typeField.ct_order,
                    hd_category_typeField.ct_parentkey,
                    hd_category_typeField.ct_parentname,
                    hd_category_typeField.ct_isdelete
                };
                List<PropertyInfo> prlist = new List<PropertyInfo>();
                // Properties are kept in the order GetProperties returns them. The same list
                // builds both the column names and the @ placeholders, so the two stay aligned.
                Array.ForEach(typeof(hd_category_type).GetProperties(), delegate(PropertyInfo p) { if (mFields.Contains(p.Name)) { prlist.Add(p); } });
                prlist.ForEach(delegate(PropertyInfo p) { AddCategorySQL += string.Format(" {0},", p.Name); });
                // Strips the trailing comma the loop leaves behind.
                if (mFields.Length > 0) { AddCategorySQL = AddCategorySQL.TrimEnd(','); }
                AddCategorySQL += ") VALUES (";
                prlist.ForEach(delegate(PropertyInfo p) { AddCategorySQL += string.Format(" @{0},", p.Name); });
                if (mFields.Length > 0) { AddCategorySQL = AddCategorySQL.TrimEnd(','); }
                AddCategorySQL += ")";
                DbCommand mCMD = conn.GetSqlStringCommond(AddCategorySQL);
                // Each property value is bound as DbType.Object under @ plus its name, matching
                // the placeholders above.
                prlist.ForEach(delegate(PropertyInfo p) { conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mCategory_Type, null)); });
                returnvalue.iValue = conn.ExecuteNonQuery(mCMD);
            }
            catch (Exception ex)
            {
                returnvalue.Error = true;
                returnvalue.Value = ex.Message;
            }

            return returnvalue;
        }

        /// <summary>
        /// 編輯類別
        /// </summary>
        /// <param name="mCategory_Type">傳址</param>
        /// <param name="ct_name">舊類別名稱</param>
        public BelbeTraLibrary.Commons.Result EditCategory(hd_category_type mCategory_Type, string ct_name)
        {
            // Updates the category and then rewrites the parent paths of its active descendants,
            // both in one command.
            BelbeTraLibrary.Commons.Result returnvalue = new BelbeTraLibrary.Commons.Result();
            returnvalue.Error = false;
            returnvalue.Value = string.Empty;

            try
            {
                string EditCategorySQL = "";
                EditCategorySQL += "UPDATE " + HelpDeskCategoryField.TableName;
                EditCategorySQL += " SET";
                string[] mFields = new string[] {
                    hd_category_typeField.hd_category_type_key,
                    hd_category_typeField.ct_name,
                    hd_category_typeField.ct_desc,
                    hd_category_typeField.ct_order,
                    hd_category_typeField.ct_parentkey,
                    hd_category_typeField.ct_parentname,
                    hd_category_typeField.ct_isdelete
                };
                List<PropertyInfo> prlist = new List<PropertyInfo>();
                Array.ForEach(typeof(hd_category_type).GetProperties(), delegate(PropertyInfo p) { if (mFields.Contains(p.Name)) { prlist.Add(p); } });
                // Every listed field is set from the entity, including the key, and the WHERE
                // clause reuses the same @hd_category_type_key parameter.
                prlist.ForEach(delegate(PropertyInfo p) { EditCategorySQL += string.Format(" {0}=@{0},", p.Name); });
                if (mFields.Length > 0) { EditCategorySQL = EditCategorySQL.TrimEnd(','); }
                EditCategorySQL += " WHERE hd_category_type_key=@hd_category_type_key; ";
                List<string> subkey = new List<string>();
                // Collects all descendant keys before the command runs, using a separate query
                // outside this command.
                subkey = getCategorySubKey(mCategory_Type.hd_category_type_key.ToString());
                // REPLACE swaps the old name for the new one inside each descendant's
                // ct_parentname: renaming Printer to Laser turns Hardware\Printer into
                // Hardware\Laser. Every occurrence is replaced, including the name inside a longer
                // one. Keys are inlined as quoted text; with no descendants the list is IN ('')
                // and no row changes. Only rows with ct_isdelete '1' are touched.
                EditCategorySQL += string.Format(@"
UPDATE hd_category_type 
SET ct_parentname = REPLACE(ct_parentname, @old_ct_name, @ct_name)
WHERE ct_isdelete = '1' and hd_category_type_key IN ('{0}' ); ", string.Join("', '", subkey));
                DbCommand mCMD = conn.GetSqlStringCommond(EditCategorySQL);
                prlist.ForEach(delegate(PropertyInfo p) { conn.AddInParameter(mCMD, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mCategory_Type, null)); });
                // @ct_name is the entity's new name, bound by the loop above. The old name comes
                // from the ct_name argument, with null sent as empty.
                conn.AddInParameter(mCMD, "@old_ct_name", DbType.String, ct_name ?? string.Empty);
                returnvalue.iValue = conn.ExecuteNonQuery(mCMD);
            }
            catch (Exception ex)
            {
                returnvalue.Error = true;
                returnvalue.Value = ex.Message;
            }


            return returnvalue;
        }

        /// <summary>
        /// 確認子層是否有底下的子層 (key值)
        /// </summary>
        /// <param name="hd_category_type_key">hd_category_type_key</param>
        public List<string> getCategorySubKey(string hd_category_type_key)
        {
            // Gathers keys depth-first: each child is added, then its whole subtree. For A with
            // children B and C, where B has child D, asking for A returns B, D, C.
            List<string> GetCategory_Type = new List<string>();

            try
            {
                string SQLString = string.Empty;
                // Only children with ct_isdelete '1' are followed, so an inactive child hides its
                // entire subtree.
                SQLString = @"
SELECT hd_category_type_key 
FROM hd_category_type 
WHERE ct_isdelete = '1' AND ct_parentkey = @ct_parentkey; ";
                SqlCommand sqlcmd = new SqlCommand(SQLString);
                // A null parent key is sent as an empty string.
                sqlcmd.Parameters.AddWithValue("@ct_parentkey", hd_category_type_key ?? string.Empty);

                DataTable Categorydt = conn.GetDataTable(sqlcmd);
                if (Categorydt.Rows.Count > 0)
                {
                    foreach (DataRow dr in Categorydt.Rows)
                    {
                        GetCategory_Type.Add(dr[0].ToString());
                        // One query runs per visited category. The recursion assumes the parent
                        // links form a tree; a loop in them would never end.
                        GetCategory_Type.AddRange(getCategorySubKey(dr[0].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
            }

            // On error, the keys gathered up to that point are returned.
            return GetCategory_Type;
        }
        #endregion

        #region
        /// <summary>
        /// 更新關聯設備
        /// </summary>
        /// <param name="hd_ticket_title_key">工作單Key值</param>
        /// <param name="asset_keys">關聯設備</param>
        private void EditRelatedAssets(Guid hd_ticket_title_key, List<hd_related_assets> asset_keys, Trans trans)
        {
            // Replaces the ticket's asset links in one batch inside the caller's transaction.
            // Unlike the string overload, it links rows by ticket key and stores a snapshot of
            // each asset's names and assessments.
            try
            {
                SqlCommand sqlcmd;
                string Sql = string.Empty;
                // The DELETE always runs, so an empty list just removes the ticket's links.
                Sql += " DELETE FROM hd_related_assets";
                Sql += " WHERE hd_ticket_title_key = @hd_ticket_title_key;";
                // hd_related_assets_key, hd_ticket_title_key, asset_key, asset_type_name, asset_name, asset_id, risk_assessment, private_impact_assessment
                for (int index = 0; index < asset_keys.Count; index++)
                {
                    Sql += " INSERT INTO hd_related_assets";
                    Sql += " (hd_related_assets_key, hd_ticket_title_key, asset_key, asset_type_name, asset_name, asset_id, risk_assessment, private_impact_assessment)";
                    Sql += " VALUES";
                    // Each asset gets its own numbered parameters, while all rows share
                    // @hd_related_assets_key and @hd_ticket_title_key.
                    Sql += string.Format(" (@hd_related_assets_key, @hd_ticket_title_key, @asset_key{0}, @asset_type_name{0}, @asset_name{0}, @asset_id{0}, @risk_assessment{0}, @private_impact_assessment{0})", index);
                }
                sqlcmd = new SqlCommand(Sql);
                sqlcmd.Parameters.AddWithValue("@hd_ticket_title_key", hd_ticket_title_key);
                if (asset_keys.Count > 0)
                {
                    // The group key is bound as the string form of a new GUID, shared by every
                    // inserted row.
                    sqlcmd.Parameters.AddWithValue("@hd_related_assets_key", Guid.NewGuid().ToString());
                    for (int index = 0; index < asset_keys.Count; index++)
                    {
                        // Snapshot values are copied from the entity as they are, so later
                        // QueryRelAssets reads show them in place of the current asset data unless
                        // they are blank.
                        sqlcmd.Parameters.AddWithValue(string.Format("@asset_key{0}", index), asset_keys[index].asset_key);
                        sqlcmd.Parameters.AddWithValue(string.Format("@asset_type_name{0}", index), asset_keys[index].asset_type_name);
                        sqlcmd.Parameters.AddWithValue(string.Format("@asset_name{0}", index), asset_keys[index].asset_name);
                        sqlcmd.Parameters.AddWithValue(string.Format("@asset_id{0}", index), asset_keys[index].asset_id);
                        sqlcmd.Parameters.AddWithValue(string.Format("@risk_assessment{0}", index), asset_keys[index].risk_assessment);
                        sqlcmd.Parameters.AddWithValue(string.Format("@private_impact_assessment{0}", index), asset_keys[index].private_impact_assessment);
                    }
                }
                conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                // A null list or any database error ends here and rolls back the shared
                // transaction; nothing is reported to the caller.
                trans.RollBack();
            }
        }
        #endregion

        #region CAseTitle
        /// <summary>
        /// 新增工作單
        /// </summary>
        /// <param name="mTitle">傳址</param>
        public int AddCaseTitle(hd_ticket_title mTitle, List<hd_related_assets> assets_key, Trans trans)
        {
            // Returns only the count from AddCaseTitleWithResult and drops its error flag and
            // message.
            return AddCaseTitleWithResult(mTitle, assets_key, trans).iValue;
        }

        public Result AddCaseTitleWithResult(hd_ticket_title mTitle, List<hd_related_assets> assets_key, Trans trans)
        {
            // Reports success, count and error message through Result. The caller's mTitle also
            // gains its new number and delete flag.
            Result result = new Result();
            result.Error = false;
            result.Value = string.Empty;

            try
            {
                // Overwrites any tt_no already on the entity with the next number from
                // QueryCaseNo. That lookup runs through conn without the transaction.
                mTitle.tt_no = QueryCaseNo();
                // Every new ticket starts with the active flag.
                mTitle.tt_isdelete = HelpDeskTitleStatus.ON;
                string Sql = string.Empty;
                Sql += "INSERT INTO hd_ticket_title";
                Sql += " (";
                Sql += " hd_ticket_title_key, tt_no, tt_req_users_key, tt_req_users_org_name, tt_req_users_disaplay_name, telephone, email,";
                Sql += " tt_eng_users_key, tt_eng_users_disaplay_name, tt_createdatetime, tt_createdate, tt_create_users_key, tt_create_users_disaplay_name,";
                Sql += " hd_category_type_key, ct_name, ct_desc, tt_title, tt_content, tt_remark, tt_private,";
                Sql += " hd_ticket_status_key, ts_name, hd_priority_type_key, pt_name,";
                Sql += " hd_related_assets_key, tt_handletime, tt_handlecost,";
                Sql += " tt_duedatetime, tt_duedate, hd_attch_list_key, tt_relate_hd_ticket_title_key,";
                Sql += " tt_ticket_field01, tt_ticket_field02, tt_ticket_field03, tt_ticket_field04, tt_ticket_field05,";
                Sql += " tt_ticket_field06, tt_ticket_field07, tt_ticket_field08, tt_ticket_field09, tt_ticket_field10,";
                Sql += " tt_solution_list_key, belbetra_serial, tt_reqfrom, tt_isdelete";
                Sql += " ) VALUES (";
                Sql += " @hd_ticket_title_key, @tt_no, @tt_req_users_key, @tt_req_users_org_name, @tt_req_users_disaplay_name, @telephone, @email,";
                Sql += " @tt_eng_users_key, @tt_eng_users_disaplay_name, @tt_createdatetime, @tt_createdate, @tt_create_users_key, @tt_create_users_disaplay_name,";
                Sql += " @hd_category_type_key, @ct_name, @ct_desc, @tt_title, @tt_content, @tt_remark, @tt_private,";
                Sql += " @hd_ticket_status_key, @ts_name, @hd_priority_type_key, @pt_name,";
                Sql += " @hd_related_assets_key, @tt_handletime, @tt_handlecost,";
                Sql += " @tt_duedatetime, @tt_duedate, @hd_attch_list_key, @tt_relate_hd_ticket_title_key,";
                Sql += " @tt_ticket_field01, @tt_ticket_field02, @tt_ticket_field03, @tt_ticket_field04, @tt_ticket_field05,";
                Sql += " @tt_ticket_field06, @tt_ticket_field07, @tt_ticket_field08, @tt_ticket_field09, @tt_ticket_field10,";
                Sql += " @tt_solution_list_key, @belbetra_serial, @tt_reqfrom, @tt_isdelete";
                Sql += " )";
                // Column list and placeholders are paired by position, and every value comes from
                // mTitle. The caller must therefore fill in the key, creation time, status and the
                // other fields beforehand.
                DbCommand mCMD = conn.GetSqlStringCommond(Sql);
                conn.AddInParameter(mCMD, "@hd_ticket_title_key", DbType.Guid, mTitle.hd_ticket_title_key);
                conn.AddInParameter(mCMD, "@tt_no", DbType.String, mTitle.tt_no);
                conn.AddInParameter(mCMD, "@tt_req_users_key", DbType.String, mTitle.tt_req_users_key);
                conn.AddInParameter(mCMD, "@tt_req_users_org_name", DbType.String, mTitle.tt_req_users_org_name);
                conn.AddInParameter(mCMD, "@tt_req_users_disaplay_name", DbType.String, mTitle.tt_req_users_disaplay_name);
                conn.AddInParameter(mCMD, "@telephone", DbType.String, mTitle.telephone);
                conn.AddInParameter(mCMD, "@email", DbType.String, mTitle.email);
                conn.AddInParameter(mCMD, "@tt_eng_users_key", DbType.String, mTitle.tt_eng_users_key);
                conn.AddInParameter(mCMD, "@tt_eng_users_disaplay_name", DbType.String, mTitle.tt_eng_users_disaplay_name);
                conn.AddInParameter(mCMD, "@tt_createdatetime", DbType.DateTime, mTitle.tt_createdatetime);
                conn.AddInParameter(mCMD, "@tt_createdate", DbType.String, mTitle.tt_createdate);
                conn.AddInParameter(mCMD, "@tt_create_users_key", DbType.String, mTitle.tt_create_users_key);
                conn.AddInParameter(mCMD, "@tt_create_users_disaplay_name", DbType.String, mTitle.tt_create_users_disaplay_name);
                conn.AddInParameter(mCMD, "@hd_category_type_key", DbType.Guid, mTitle.hd_category_type_key);
                conn.AddInParameter(mCMD, "@ct_name", DbType.String, mTitle.ct_name);
                conn.AddInParameter(mCMD, "@ct_desc", DbType.String, mTitle.ct_desc);
                conn.AddInParameter(mCMD, "@tt_title", DbType.String, mTitle.tt_title);
                conn.AddInParameter(mCMD, "@tt_content", DbType.String, mTitle.tt_content);
                conn.AddInParameter(mCMD, "@tt_remark", DbType.String, mTitle.tt_remark);
                conn.AddInParameter(mCMD, "@tt_private", DbType.String, mTitle.tt_private);
                conn.AddInParameter(mCMD, "@hd_ticket_status_key", DbType.Guid, mTitle.hd_ticket_status_key);
                conn.AddInParameter(mCMD, "@ts_name", DbType.String, mTitle.ts_name);
                conn.AddInParameter(mCMD, "@hd_priority_type_key", DbType.Guid, mTitle.hd_priority_type_key);
                conn.AddInParameter(mCMD, "@pt_name", DbType.String, mTitle.pt_name);
                conn.AddInParameter(mCMD, "@hd_related_assets_key", DbType.Guid, mTitle.hd_related_assets_key);
                conn.AddInParameter(mCMD, "@tt_handletime", DbType.String, mTitle.tt_handletime);
                conn.AddInParameter(mCMD, "@tt_handlecost", DbType.String, mTitle.tt_handlecost);
                conn.AddInParameter(mCMD, "@tt_duedatetime", DbType.DateTime, mTitle.tt_duedatetime);
                conn.AddInParameter(mCMD, "@tt_duedate", DbType.String, mTitle.tt_duedate);
                conn.AddInParameter(mCMD, "@hd_attch_list_key", DbType.String, mTitle.hd_attch_list_key);
                conn.AddInParameter(mCMD, "@tt_relate_hd_ticket_title_key", DbType.String, mTitle.tt_relate_hd_ticket_title_key);
                conn.AddInParameter(mCMD, "@tt_ticket_field01", DbType.String, mTitle.tt_ticket_field01);
                conn.AddInParameter(mCMD, "@tt_ticket_field02", DbType.String, mTitle.tt_ticket_field02);
                conn.AddInParameter(mCMD, "@tt_ticket_field03", DbType.String, mTitle.tt_ticket_field03);
                conn.AddInParameter(mCMD, "@tt_ticket_field04", DbType.String, mTitle.tt_ticket_field04);
                conn.AddInParameter(mCMD, "@tt_ticket_field05", DbType.String, mTitle.tt_ticket_field05);
                conn.AddInParameter(mCMD, "@tt_ticket_field06", DbType.String, mTitle.tt_ticket_field06);
                conn.AddInParameter(mCMD, "@tt_ticket_field07", DbType.String, mTitle.tt_ticket_field07);
                conn.AddInParameter(mCMD, "@tt_ticket_field08", DbType.String, mTitle.tt_ticket_field08);
                conn.AddInParameter(mCMD, "@tt_ticket_field09", DbType.String, mTitle.tt_ticket_field09);
                conn.AddInParameter(mCMD, "@tt_ticket_field10", DbType.String, mTitle.tt_ticket_field10);
                conn.AddInParameter(mCMD, "@tt_solution_list_key", DbType.String, mTitle.tt_solution_list_key);
                conn.AddInParameter(mCMD, "@belbetra_serial", DbType.Guid, mTitle.belbetra_serial);
                conn.AddInParameter(mCMD, "@tt_reqfrom", DbType.String, mTitle.tt_reqfrom);
                conn.AddInParameter(mCMD, "@tt_isdelete", DbType.String, mTitle.tt_isdelete);
                // ExcuteSQLWithResult reports errors in the Result, and asset links are written
                // only when it reports none.
                result = conn.ExcuteSQLWithResult(mCMD, trans);

                if (!result.Error)
                {
                    // Links are written by ticket key in the same transaction. A failure there
                    // rolls back inside EditRelatedAssets but does not set result.Error.
                    EditRelatedAssets(mTitle.hd_ticket_title_key, assets_key, trans);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown here become Error and Value, and the transaction is rolled
                // back.
                result.Error = true;
                result.Value = ex.Message;
                trans.RollBack();
            }

            return result;
        }
        /// <summary>
        /// 修改工作單
        /// </summary>
        /// <param name="mTitle">傳址</param>
        public int EditCaseTitle(string mode, hd_ticket_title mTitle, List<hd_related_assets> assets_key, Trans trans)
        {
            // Returns the update count, or 0 after a caught error.
            int result = 0;

            try
            {
                // The edited ticket is written back with tt_isdelete "1" on every call.
                mTitle.tt_isdelete = "1";
                // Fields copied from the entity. The ticket key is not among them, so it never
                // changes and serves only in the WHERE clause.
                string[] mFields = new string[] {
                    hd_ticket_titleField.tt_no,
                    hd_ticket_titleField.tt_req_users_key,
                    hd_ticket_titleField.tt_req_users_org_name,
                    hd_ticket_titleField.tt_req_users_disaplay_name,
                    hd_ticket_titleField.telephone,
                    hd_ticket_titleField.email,
                    hd_ticket_titleField.tt_eng_users_key,
                    hd_ticket_titleField.tt_eng_users_disaplay_name,
                    hd_ticket_titleField.tt_createdatetime,
                    hd_ticket_titleField.tt_createdate,
                    hd_ticket_titleField.tt_create_users_key,
                    hd_ticket_titleField.tt_create_users_disaplay_name,
                    hd_ticket_titleField.hd_category_type_key,
                    hd_ticket_titleField.ct_name,
                    hd_ticket_titleField.ct_desc,
                    hd_ticket_titleField.tt_title,
                    hd_ticket_titleField.tt_content,
                    hd_ticket_titleField.tt_remark,
                    hd_ticket_titleField.tt_private,
                    hd_ticket_titleField.hd_ticket_status_key,
                    hd_ticket_titleField.ts_name,
                    hd_ticket_titleField.hd_priority_type_key,
                    hd_ticket_titleField.pt_name,
                    hd_ticket_titleField.hd_related_assets_key,
                    hd_ticket_titleField.tt_handletime,
                    hd_ticket_titleField.tt_handlecost,
                    hd_ticket_titleField.tt_duedatetime,
                    hd_ticket_titleField.tt_duedate,
                    hd_ticket_titleField.hd_attch_list_key,
                    hd_ticket_titleField.tt_relate_hd_ticket_title_key,
                    hd_ticket_titleField.tt_ticket_field01,
                    hd_ticket_titleField.tt_ticket_field02,
                    hd_ticket_titleField.tt_ticket_field03,
                    hd_ticket_titleField.tt_ticket_field04,
                    hd_ticket_titleField.tt_ticket_field05,
                    hd_ticket_titleField.tt_ticket_field06,
                    hd_ticket_titleField.tt_ticket_field07,
                    hd_ticket_titleField.tt_ticket_field08,
                    hd_ticket_titleField.tt_ticket_field09,
                    hd_ticket_titleField.tt_ticket_field10,
                    hd_ticket_titleField.tt_solution_list_key,
                    hd_ticket_titleField.belbetra_serial,
                    hd_ticket_titleField.tt_reqfrom,
                    hd_ticket_titleField.tt_isdelete
                };
                List<PropertyInfo> prlist = new List<PropertyInfo>();
                // Only names that are also public properties of hd_ticket_title become SET
                // clauses, in GetProperties order.
                Array.ForEach(typeof(hd_ticket_title).GetProperties(), delegate(PropertyInfo p) { if (mFields.Contains(p.Name)) { prlist.Add(p); } });
                string EditCaseTitleSQL = string.Empty;
                EditCaseTitleSQL += @"
UPDATE {0}
 SET";
                prlist.ForEach(delegate(PropertyInfo p) { EditCaseTitleSQL += string.Format(" {0}=@{0},", p.Name); });
                // Strips the trailing comma after the last SET clause.
                if (mFields.Length > 0) { EditCaseTitleSQL = EditCaseTitleSQL.TrimEnd(','); }
                EditCaseTitleSQL += @" 
 WHERE {0}_key=@{0}_key";
                // {0} is filled after the SET list is built, and the key column is the table name
                // plus _key, so the same entity key finds the row in either table.
                EditCaseTitleSQL = string.Format(EditCaseTitleSQL, ("HELPDESK_NAVBI_CLOSECASE".Equals(mode)) ? "hd_ticket_title_history" : "hd_ticket_title");
                SqlCommand sqlcmd = new SqlCommand(EditCaseTitleSQL);
                // The key parameter name follows the table as well, for example
                // @hd_ticket_title_history_key in the closed-case view.
                sqlcmd.Parameters.AddWithNotNullValue(string.Format("@{0}_key", ("HELPDESK_NAVBI_CLOSECASE".Equals(mode)) ? "hd_ticket_title_history" : "hd_ticket_title"), mTitle.hd_ticket_title_key);
                prlist.ForEach(delegate(PropertyInfo p) { sqlcmd.Parameters.AddWithNotNullValue(string.Format("@{0}", p.Name), p.GetValue(mTitle, null)); });
                result = conn.ExecuteNonQuery(sqlcmd, trans);
                // Asset links are replaced even when the UPDATE matched no row.
                EditRelatedAssets(mTitle.hd_ticket_title_key, assets_key, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }
        #endregion

        #region 
        /// <summary>
        /// 新增案件歷程(hd_ticket_detail)
        /// </summary>
        /// <param name="mDetail">傳址</param>
        public int AddCaseDetail(hd_ticket_detail mDetail, Trans mTrans)
        {
            // Returns the insert count, or 0 after rolling back on error.
            int result = 0;

            try
            {
                // The entity is marked active before its values are read, so the inserted row and
                // the caller's object agree.
                mDetail.td_isdelete = HelpDeskDetailStatus.ON;
                // Columns to write; names missing from hd_ticket_detail's properties are skipped
                // by the filter below.
                string[] mFields = new string[] {
                    hd_ticket_detailField.hd_ticket_detail_key,
                    hd_ticket_detailField.tt_key,
                    hd_ticket_detailField.td_eng_users_key,
                    hd_ticket_detailField.td_eng_users_disaplay_name,
                    hd_ticket_detailField.td_bdatetime,
                    hd_ticket_detailField.td_bdate,
                    hd_ticket_detailField.td_edatetime,
                    hd_ticket_detailField.td_edate,
                    hd_ticket_detailField.td_handletime,
                    hd_ticket_detailField.hd_ticket_status_key,
                    hd_ticket_detailField.td_handlecost,
                    hd_ticket_detailField.td_handle_record,
                    hd_ticket_detailField.td_emailall,
                    hd_ticket_detailField.td_emaileng,
                    hd_ticket_detailField.td_emailexts,
                    hd_ticket_detailField.td_isdelete,
                    hd_ticket_detailField.td_emailreq,
                    hd_ticket_detailField.td_emailext
                };
                List<PropertyInfo> prlist = new List<PropertyInfo>();
                Array.ForEach(typeof(hd_ticket_detail).GetProperties(), delegate(PropertyInfo p) { if (mFields.Contains(p.Name)) { prlist.Add(p); } });
                string AddCaseDetailSQL = "";
                AddCaseDetailSQL += "INSERT INTO " + HelpDeskDetailField.TableName;
                AddCaseDetailSQL += " (";
                // Column names and placeholders are both built from prlist, so they stay aligned.
                prlist.ForEach(delegate(PropertyInfo p) { AddCaseDetailSQL += string.Format(" {0},", p.Name); });
                if (mFields.Length > 0) { AddCaseDetailSQL = AddCaseDetailSQL.TrimEnd(','); }
                AddCaseDetailSQL += ") VALUES (";
                prlist.ForEach(delegate(PropertyInfo p) { AddCaseDetailSQL += string.Format(" @{0},", p.Name); });
                if (mFields.Length > 0) { AddCaseDetailSQL = AddCaseDetailSQL.TrimEnd(','); }
                AddCaseDetailSQL += ")";
                DbCommand sqlcmd = conn.GetSqlStringCommond(AddCaseDetailSQL);
                // Values are bound as DbType.Object from the entity, in the same order as the
                // column list.
                prlist.ForEach(delegate(PropertyInfo p) { conn.AddInParameter(sqlcmd, string.Format("@{0}", p.Name), DbType.Object, p.GetValue(mDetail, null)); });
                result = conn.ExecuteNonQuery(sqlcmd, mTrans);
            }
            catch (Exception ex)
            {
                mTrans.RollBack();
            }

            return result;
        }

        /// <summary>
        /// 修改案件歷程(hd_ticket_detail)
        /// </summary>
        /// <param name="mDetail">傳址</param>
        public int EditCaseDetail(hd_ticket_detail mDetail, Trans trans)
        {
            // Returns the update count, or 0 after rolling back on error.
            int result = 0;

            try
            {
                // Forces the active flag so an edit also revives a soft-deleted entry.
                mDetail.td_isdelete = HelpDeskDetailStatus.ON;
                string[] mFields = new string[] {
                    hd_ticket_detailField.hd_ticket_detail_key,
                    hd_ticket_detailField.tt_key,
                    hd_ticket_detailField.td_eng_users_key,
                    hd_ticket_detailField.td_eng_users_disaplay_name,
                    hd_ticket_detailField.td_bdatetime,
                    hd_ticket_detailField.td_bdate,
                    hd_ticket_detailField.td_edatetime,
                    hd_ticket_detailField.td_edate,
                    hd_ticket_detailField.td_handletime,
                    hd_ticket_detailField.hd_ticket_status_key,
                    hd_ticket_detailField.td_handlecost,
                    hd_ticket_detailField.td_handle_record,
                    hd_ticket_detailField.td_emailall,
                    hd_ticket_detailField.td_emaileng,
                    hd_ticket_detailField.td_emailexts,
                    hd_ticket_detailField.td_isdelete,
                    hd_ticket_detailField.td_emailreq,
                    hd_ticket_detailField.td_emailext
                };
                List<PropertyInfo> prlist = new List<PropertyInfo>();
                Array.ForEach(typeof(hd_ticket_detail).GetProperties(), delegate(PropertyInfo p) { if (mFields.Contains(p.Name)) { prlist.Add(p); } });
                string EditCaseDetailSQL = "";
                EditCaseDetailSQL += string.Format("UPDATE {0}", HelpDeskDetailField.TableName);
                EditCaseDetailSQL += " SET ";
                // Every listed field is rewritten from the entity, including the detail key
                // itself.
                prlist.ForEach(delegate(PropertyInfo p) { EditCaseDetailSQL += string.Format("{0}=@{0},", p.Name); });
                if (mFields.Length > 0) { EditCaseDetailSQL = EditCaseDetailSQL.TrimEnd(','); }
                // The WHERE reuses @hd_ticket_detail_key, which the binding loop supplies because
                // that key is in the field list.
                EditCaseDetailSQL += " WHERE 1=0 OR (";
                EditCaseDetailSQL += " hd_ticket_detail_key=@hd_ticket_detail_key";
                EditCaseDetailSQL += ")";
                SqlCommand sqlcmd = new SqlCommand(EditCaseDetailSQL);
                prlist.ForEach(delegate(PropertyInfo p) { sqlcmd.Parameters.AddWithNotNullValue(string.Format("@{0}", p.Name), p.GetValue(mDetail, null)); });
                result = conn.ExecuteNonQuery(sqlcmd, trans);
            }
            catch (Exception ex)
            {
                trans.RollBack();
            }

            return result;
        }
        #endregion

        #region DataReader
        public DbDataReader QueryCaseTitle(string mUserKey, DateTime BDateTime, DateTime EDateTime)
        {
            // starttime feeds the timing trace written after the reader opens.
            DateTime starttime = DateTime.Now;

            string ognName = string.Empty;
            string ognName2 = string.Empty;
            // The category path is parent\child and the requester's organization text is
            // serial\name, built with + on SQL Server and CONCAT on MySQL.
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("{0} + '\\' + {1}", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CAST({0} AS NVARCHAR) + '\\' + {1}", "requsog.serial_name", "requsog.org_name");
            }
            else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("CONCAT({0}, '\\', {1})", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CONCAT({0}, '\\', {1})", "requsog.serial_name", "requsog.org_name");
            }
            string Sql = string.Empty;
            // Stored snapshot columns win: category, status, priority and requester names come
            // from the ticket row and fall back to the joined lookup only when blank. Requester
            // organization falls back in three steps: 'UNASSIGNORG' when the organization has
            // neither serial nor name, its name when it has no serial, else serial\name. The date
            // window is inlined as yyyy-MM-dd HH:mm:ss:fff text, and BETWEEN includes both bounds.
            Sql = string.Format(""
                   + @"
   SELECT tt.hd_ticket_title_key, tt.hd_category_type_key, 
          tt.tt_no, tt.tt_title, tt.tt_content, tt.tt_remark, tt.tt_private, tt.hd_ticket_status_key, 
          tt.hd_priority_type_key, tt.tt_duedatetime, tt.hd_related_assets_key, tt.tt_req_users_key, 
          CASE WHEN (tt.ct_name IS NULL OR tt.ct_name = '') AND (ct.ct_parentname IS NULL OR ct.ct_parentname = '') 
                    THEN ct.ct_name 
               WHEN (tt.ct_name IS NULL OR tt.ct_name = '') 
                    THEN {0} 
               ELSE tt.ct_name END AS ct_name, 
          CASE WHEN tt.ts_name IS NULL OR tt.ts_name = '' 
                    THEN ts.ts_name 
               ELSE tt.ts_name END AS ts_name, 
          CASE WHEN tt.pt_name IS NULL OR tt.pt_name = '' 
                    THEN pt.pt_name 
               ELSE tt.pt_name END AS pt_name, 
          CASE WHEN tt.tt_req_users_disaplay_name IS NULL OR tt.tt_req_users_disaplay_name = '' 
                    THEN requs.disaplay_name 
               ELSE tt.tt_req_users_disaplay_name END AS tt_req_users_disaplay_name, 
          CASE WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) AND (requsog.org_name IS NULL OR requsog.org_name = '') 
                    THEN 'UNASSIGNORG' 
               WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) 
                    THEN requsog.org_name 
               WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') 
                    THEN {1}
               ELSE tt.tt_req_users_org_name END AS tt_req_users_org_name, 
          tt.hd_attch_list_key, tt.tt_handletime, tt.tt_handlecost, tt.tt_relate_hd_ticket_title_key, 
          tt.tt_ticket_field01, tt.tt_ticket_field02, tt.tt_ticket_field03, tt.tt_ticket_field04, tt.tt_ticket_field05, 
          tt.tt_ticket_field06, tt.tt_ticket_field07, tt.tt_ticket_field08, tt.tt_ticket_field09, tt.tt_ticket_field10, 
          tt.tt_solution_list_key, tt.tt_createdatetime, tt.tt_create_users_key, 
          tt.tt_isdelete, tt.tt_eng_users_key, tt.telephone, tt.belbetra_serial, tt.email, 
          tt.tt_create_users_disaplay_name, tt.tt_eng_users_disaplay_name
     FROM hd_ticket_title AS tt 
LEFT JOIN hd_category_type AS ct ON ct.hd_category_type_key = tt.hd_category_type_key 
LEFT JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = tt.hd_ticket_status_key 
LEFT JOIN hd_priority_type AS pt ON pt.hd_priority_type_key = tt.hd_priority_type_key 
LEFT JOIN hd_related_assets AS ra ON ra.hd_related_assets_key = tt.hd_related_assets_key 
LEFT JOIN users AS requs ON requs.users_key = tt.tt_req_users_key 
LEFT JOIN organization_group AS requsog ON requsog.org_key = requs.org_key 
LEFT JOIN users AS creus ON creus.users_key = tt.tt_create_users_key 
LEFT JOIN users AS engus ON engus.users_key = tt.tt_eng_users_key 
    WHERE tt.tt_isdelete = @tt_isdelete AND tt.tt_createdatetime BETWEEN '{2}' AND '{3}' "
                   , ognName, ognName2, BDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture), EDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture));
            // The delete flag is the only bound parameter; the dates are already in the text.
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@tt_isdelete", HelpDeskTitleStatus.ON);
            DbCommand mCMD = conn.GetSqlStringCommond(Sql);
            foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.String, p.Value); }
            // The reader is returned open, and the caller must close it.
            DbDataReader mDR = conn.ExecuteReader(mCMD);
            // Logs the time elapsed since starttime under a fixed category, together with this
            // method's full name.
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), starttime, false);

            return mDR;
        }

        public DbDataReader QueryCaseTitle_MYCASE(string mUserKey, DateTime BDateTime, DateTime EDateTime)
        {
            // Same query as the reader overload above, narrowed to tickets whose engineer key
            // equals mUserKey.
            DateTime starttime = DateTime.Now;

            string ognName = string.Empty;
            string ognName2 = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("{0} + '\\' + {1}", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CAST({0} AS NVARCHAR) + '\\' + {1}", "requsog.serial_name", "requsog.org_name");
            }
            else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("CONCAT({0}, '\\', {1})", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CONCAT({0}, '\\', {1})", "requsog.serial_name", "requsog.org_name");
            }
            string Sql = string.Empty;
            Sql = string.Format(""
                   + @"
   SELECT tt.hd_ticket_title_key, tt.hd_category_type_key, 
          tt.tt_no, tt.tt_title, tt.tt_content, tt.tt_remark, tt.tt_private, tt.hd_ticket_status_key, 
          tt.hd_priority_type_key, tt.tt_duedatetime, tt.hd_related_assets_key, tt.tt_req_users_key, 
          CASE WHEN (tt.ct_name IS NULL OR tt.ct_name = '') AND (ct.ct_parentname IS NULL OR ct.ct_parentname = '') 
                    THEN ct.ct_name 
               WHEN (tt.ct_name IS NULL OR tt.ct_name = '') 
                    THEN {0} 
               ELSE tt.ct_name END AS ct_name, 
          CASE WHEN tt.ts_name IS NULL OR tt.ts_name = '' 
                    THEN ts.ts_name 
               ELSE tt.ts_name END AS ts_name, 
          CASE WHEN tt.pt_name IS NULL OR tt.pt_name = '' 
                    THEN pt.pt_name 
               ELSE tt.pt_name END AS pt_name, 
          CASE WHEN tt.tt_req_users_disaplay_name IS NULL OR tt.tt_req_users_disaplay_name = '' 
                    THEN requs.disaplay_name 
               ELSE tt.tt_req_users_disaplay_name END AS tt_req_users_disaplay_name, 
          CASE WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) AND (requsog.org_name IS NULL OR requsog.org_name = '') 
                    THEN 'UNASSIGNORG' 
               WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) 
                    THEN requsog.org_name 
               WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') 
                    THEN {1}
               ELSE tt.tt_req_users_org_name END AS tt_req_users_org_name, 
          tt.hd_attch_list_key, tt.tt_handletime, tt.tt_handlecost, tt.tt_relate_hd_ticket_title_key, 
          tt.tt_ticket_field01, tt.tt_ticket_field02, tt.tt_ticket_field03, tt.tt_ticket_field04, tt.tt_ticket_field05, 
          tt.tt_ticket_field06, tt.tt_ticket_field07, tt.tt_ticket_field08, tt.tt_ticket_field09, tt.tt_ticket_field10, 
          tt.tt_solution_list_key, tt.tt_createdatetime, tt.tt_create_users_key, 
          tt.tt_isdelete, tt.tt_eng_users_key, tt.telephone, tt.belbetra_serial, tt.email, 
          tt.tt_create_users_disaplay_name, tt.tt_eng_users_disaplay_name
     FROM hd_ticket_title AS tt 
LEFT JOIN hd_category_type AS ct ON ct.hd_category_type_key = tt.hd_category_type_key 
LEFT JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = tt.hd_ticket_status_key 
LEFT JOIN hd_priority_type AS pt ON pt.hd_priority_type_key = tt.hd_priority_type_key 
LEFT JOIN hd_related_assets AS ra ON ra.hd_related_assets_key = tt.hd_related_assets_key 
LEFT JOIN users AS requs ON requs.users_key = tt.tt_req_users_key 
LEFT JOIN organization_group AS requsog ON requsog.org_key = requs.org_key 
LEFT JOIN users AS creus ON creus.users_key = tt.tt_create_users_key 
LEFT JOIN users AS engus ON engus.users_key = tt.tt_eng_users_key 
    WHERE tt.tt_isdelete = @tt_isdelete AND tt.tt_eng_users_key = @tt_eng_users_key AND tt.tt_createdatetime BETWEEN '{2}' AND '{3}'"
                   , ognName, ognName2, BDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture), EDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture));
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@tt_isdelete", HelpDeskTitleStatus.ON);
            // A null user key is bound as an empty string, which matches only tickets whose
            // engineer key is empty.
            mDict.Add("@tt_eng_users_key", mUserKey ?? string.Empty);
            DbCommand mCMD = conn.GetSqlStringCommond(Sql);
            foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.String, p.Value); }
            // Returned open, as in the overload above.
            DbDataReader mDR = conn.ExecuteReader(mCMD);
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), starttime, false);

            return mDR;
        }

        public List<hd_ticket_title> QueryCaseTitle(long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            DateTime starttime = DateTime.Now;
            string ognName = string.Empty;
            string ognName2 = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("{0} + '\\' + {1}", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CAST({0} AS NVARCHAR) + '\\' + {1}", "requsog.serial_name", "requsog.org_name");
            }
            else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("CONCAT({0}, '\\', {1})", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CONCAT({0}, '\\', {1})", "requsog.serial_name", "requsog.org_name");
            }
            // Mirrors the reader query, adds creator and engineer name fallbacks, and has no date
            // window and no ORDER BY, so rows arrive in whatever order the database returns them.
            string Sql = string.Empty;
            Sql += @"SELECT";
            Sql += @" tt.hd_ticket_title_key,";
            Sql += @" tt.hd_category_type_key,";
            Sql += @" CASE";
            Sql += @" WHEN (tt.ct_name IS NULL OR tt.ct_name = '') AND (ct.ct_parentname IS NULL OR ct.ct_parentname = '') THEN ct.ct_name";
            Sql += @" WHEN (tt.ct_name IS NULL OR tt.ct_name = '') THEN {0}";
            Sql += @" ELSE tt.ct_name";
            Sql += @" END AS ct_name,";
            Sql += @" tt.tt_no, tt.tt_title, tt.tt_content, tt.tt_remark, tt.tt_private,";
            Sql += @" tt.hd_ticket_status_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.ts_name IS NULL OR tt.ts_name = '' THEN ts.ts_name";
            Sql += @" ELSE tt.ts_name";
            Sql += @" END AS ts_name,";
            Sql += @" tt.hd_priority_type_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.pt_name IS NULL OR tt.pt_name = '' THEN pt.pt_name";
            Sql += @" ELSE tt.pt_name";
            Sql += @" END AS pt_name,";
            Sql += @" tt.tt_duedatetime,";
            Sql += @" tt.hd_related_assets_key,";
            Sql += @" tt.tt_req_users_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.tt_req_users_disaplay_name IS NULL OR tt.tt_req_users_disaplay_name = '' THEN requs.disaplay_name";
            Sql += @" ELSE tt.tt_req_users_disaplay_name";
            Sql += @" END AS tt_req_users_disaplay_name,";
            Sql += @" CASE";
            Sql += @" WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) AND (requsog.org_name IS NULL OR requsog.org_name = '') THEN 'UNASSIGNORG'";
            Sql += @" WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) THEN requsog.org_name";
            Sql += @" WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') THEN {1}";
            Sql += @" ELSE tt.tt_req_users_org_name";
            Sql += @" END AS tt_req_users_org_name,";
            Sql += @" tt.hd_attch_list_key,";
            Sql += @" tt.tt_handletime, tt.tt_handlecost,";
            Sql += @" tt.tt_relate_hd_ticket_title_key,";
            Sql += @" tt.tt_ticket_field01, tt.tt_ticket_field02, tt.tt_ticket_field03, tt.tt_ticket_field04, tt.tt_ticket_field05,";
            Sql += @" tt.tt_ticket_field06, tt.tt_ticket_field07, tt.tt_ticket_field08, tt.tt_ticket_field09, tt.tt_ticket_field10,";
            Sql += @" tt.tt_solution_list_key,";
            Sql += @" tt.tt_createdatetime,";
            Sql += @" tt.tt_create_users_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.tt_create_users_disaplay_name IS NULL OR tt.tt_create_users_disaplay_name = '' THEN creus.disaplay_name";
            Sql += @" ELSE tt.tt_create_users_disaplay_name";
            Sql += @" END AS tt_create_users_disaplay_name,";
            Sql += @" tt.tt_isdelete,";
            Sql += @" tt.tt_eng_users_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.tt_eng_users_disaplay_name IS NULL OR tt.tt_eng_users_disaplay_name = '' THEN engus.disaplay_name";
            Sql += @" ELSE tt.tt_eng_users_disaplay_name";
            Sql += @" END AS tt_eng_users_disaplay_name,";
            Sql += @" tt.telephone,";
            Sql += @" tt.belbetra_serial,";
            Sql += @" tt.email";
            Sql += @" FROM hd_ticket_title AS tt";
            Sql += " LEFT JOIN hd_category_type AS ct ON ct.hd_category_type_key = tt.hd_category_type_key";
            Sql += " LEFT JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = tt.hd_ticket_status_key";
            Sql += " LEFT JOIN hd_priority_type AS pt ON pt.hd_priority_type_key = tt.hd_priority_type_key";
            Sql += " LEFT JOIN hd_related_assets AS ra ON ra.hd_related_assets_key = tt.hd_related_assets_key";
            Sql += " LEFT JOIN users AS requs ON requs.users_key = tt.tt_req_users_key";
            Sql += " LEFT JOIN organization_group AS requsog ON requsog.org_key = requs.org_key";
            Sql += " LEFT JOIN users AS creus ON creus.users_key = tt.tt_create_users_key";
            Sql += " LEFT JOIN users AS engus ON engus.users_key = tt.tt_eng_users_key";
            Sql += string.Format(@" WHERE tt.tt_isdelete=@tt_isdelete");
            // {0} and {1} are the only placeholders, filled with the provider-specific path
            // expressions.
            Sql = string.Format(Sql, ognName, ognName2);
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@tt_isdelete", HelpDeskTitleStatus.ON);
            List<hd_ticket_title> mList = new List<hd_ticket_title>();
            // The using block disposes the command, while the reader is closed in the finally.
            using (DbCommand mCMD = conn.GetSqlStringCommond(Sql))
            {
                foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.String, p.Value); }
                DbDataReader mDR = conn.ExecuteReader(mCMD);
                // rowIndex is 1-based and counts every row read, whether kept or skipped.
                int rowIndex = 1;
                try
                {
                    Dictionary<string, int> mDict2 = new Dictionary<string, int>();
                    PropertyInfo[] mPropInfoArr = typeof(hd_ticket_title).GetProperties();
                    // Builds a map from property name to column ordinal once. GetOrdinal throws
                    // for properties with no matching column, and those are left out.
                    Array.ForEach(mPropInfoArr, delegate(PropertyInfo p) { try { int ord = mDR.GetOrdinal(p.Name); mDict2.Add(p.Name, ord); } catch (Exception ex) { } });
                    while (mDR.Read())
                    {
                        // Post-increment compares the current row number and then advances it.
                        // With starRowNum 11 and endRowNum 20, rows 1-10 are skipped and rows
                        // 11-20 kept; after row 20 rowIndex is 21 and the loop stops.
                        if (starRowNum <= rowIndex++)
                        {
                            hd_ticket_title mData = new hd_ticket_title();
                            // Copies each mapped column into the new object through
                            // Utility.SetPropertyInfoValue, which receives the raw reader value.
                            Array.ForEach(mPropInfoArr, delegate(PropertyInfo p) { if (mDict2.ContainsKey(p.Name)) { object v = mDR.GetValue(mDict2[p.Name]); Utility.SetPropertyInfoValue(p, mData, v); } });
                            mList.Add(mData);
                            // Breaking early leaves rows unread; the finally cancels the command
                            // before closing the reader.
                            if (rowIndex > endRowNum) { break; }
                        }
                    }
                }
                finally { mCMD.Cancel(); mDR.Close(); }
            }
            // Sorts only the kept page, newest creation first; it does not reorder across pages.
            mList.Sort(delegate(hd_ticket_title t1, hd_ticket_title t2) { return Comparer<DateTime>.Default.Compare(t2.tt_createdatetime, t1.tt_createdatetime); });
            return mList;
        }

        public DbDataReader QueryCaseTitleHis(string mUserKey, DateTime BDateTime, DateTime EDateTime)
        {
            // Returns history tickets whose resolved end time falls inside the window, as an open
            // reader.
            DateTime starttime = DateTime.Now;

            string ognName = string.Empty;
            string ognName2 = string.Empty;
            string SQLString = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("{0} + '\\' + {1}", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CAST({0} AS NVARCHAR) + '\\' + {1}", "requsog.serial_name", "requsog.org_name");
                // Subquery for the latest end time among this ticket's detail rows that carry the
                // fixed status key. TOP(1) or LIMIT 1 is placed where each dialect expects it.
                SQLString = string.Format("SELECT {0} td_edatetime FROM hd_ticket_detail WHERE tt_key = tt.hd_ticket_title_history_key AND hd_ticket_status_key = '080DD53B-9F0A-4D19-BBBA-28A8426D1AED' ORDER BY td_edatetime desc {1}", "TOP(1)", "");
            }
            else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("CONCAT({0}, '\\', {1})", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CONCAT({0}, '\\', {1})", "requsog.serial_name", "requsog.org_name");
                SQLString = string.Format("SELECT {0} td_edatetime FROM hd_ticket_detail WHERE tt_key = tt.hd_ticket_title_history_key AND hd_ticket_status_key = '080DD53B-9F0A-4D19-BBBA-28A8426D1AED' ORDER BY td_edatetime desc {1}", "", "LIMIT 1");
            }
            string Sql = string.Empty;
            // The inner query left-joins detail rows with that status key, so a ticket can appear
            // once per such row. td_edatetime is the subquery's latest value, or the due time when
            // no such row exists. The duplicates are then identical, and DISTINCT folds them. The
            // outer query filters that derived time by the inclusive text window.
            Sql = string.Format(""
                   + @"
SELECT * FROM (
   SELECT DISTINCT tt.hd_ticket_title_history_key AS hd_ticket_title_key, tt.hd_category_type_key,
          tt.tt_no, tt.tt_title, tt.tt_content, tt.tt_remark, tt.tt_private, tt.hd_ticket_status_key,
          tt.hd_related_assets_key, tt.tt_req_users_key,
          CASE WHEN (tt.ct_name IS NULL OR tt.ct_name = '') AND (ct.ct_parentname IS NULL OR ct.ct_parentname = '')
                    THEN ct.ct_name
               WHEN (tt.ct_name IS NULL OR tt.ct_name = '')
                    THEN {0}
               ELSE tt.ct_name END AS ct_name,
          CASE WHEN tt.ts_name IS NULL OR tt.ts_name = ''
                    THEN ts.ts_name
               ELSE tt.ts_name END AS ts_name, tt.hd_priority_type_key, 
          CASE WHEN tt.pt_name IS NULL OR tt.pt_name = ''
                    THEN pt.pt_name
               ELSE tt.pt_name END AS pt_name, tt.tt_duedatetime, 
          CASE WHEN td.td_edatetime IS NULL 
                    THEN tt.tt_duedatetime
               ELSE ( {2} ) END AS td_edatetime, 
          CASE WHEN tt.tt_req_users_disaplay_name IS NULL OR tt.tt_req_users_disaplay_name = ''
                    THEN requs.disaplay_name
               ELSE tt.tt_req_users_disaplay_name END AS tt_req_users_disaplay_name,
          CASE WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) AND (requsog.org_name IS NULL OR requsog.org_name = '')
                    THEN 'UNASSIGNORG'
               WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1)
                    THEN requsog.org_name
               WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '')
                    THEN {1}
               ELSE tt.tt_req_users_org_name END AS tt_req_users_org_name,
          tt.hd_attch_list_key, tt.tt_handletime, tt.tt_handlecost, tt.tt_relate_hd_ticket_title_key, 
          tt.tt_ticket_field01, tt.tt_ticket_field02, tt.tt_ticket_field03, tt.tt_ticket_field04, tt.tt_ticket_field05, 
          tt.tt_ticket_field06, tt.tt_ticket_field07, tt.tt_ticket_field08, tt.tt_ticket_field09, tt.tt_ticket_field10, 
          tt.tt_solution_list_key, tt.tt_createdatetime, tt.tt_create_users_key, 
          tt.tt_isdelete, tt.tt_eng_users_key, tt.telephone, tt.belbetra_serial, tt.email,
          tt.tt_create_users_disaplay_name, tt.tt_eng_users_disaplay_name
     FROM hd_ticket_title_history AS tt
LEFT JOIN hd_ticket_detail AS td ON td.tt_key = tt.hd_ticket_title_history_key and td.hd_ticket_status_key = '080DD53B-9F0A-4D19-BBBA-28A8426D1AED'
LEFT JOIN hd_category_type AS ct ON ct.hd_category_type_key = tt.hd_category_type_key
LEFT JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = tt.hd_ticket_status_key
LEFT JOIN hd_priority_type AS pt ON pt.hd_priority_type_key = tt.hd_priority_type_key
LEFT JOIN hd_related_assets AS ra ON ra.hd_related_assets_key = tt.hd_related_assets_key
LEFT JOIN users AS requs ON requs.users_key = tt.tt_req_users_key
LEFT JOIN organization_group AS requsog ON requsog.org_key = requs.org_key
LEFT JOIN users AS creus ON creus.users_key = tt.tt_create_users_key
LEFT JOIN users AS engus ON engus.users_key = tt.tt_create_users_key
    WHERE tt.tt_isdelete = @tt_isdelete )tb
WHERE tb.td_edatetime BETWEEN '{3}' AND '{4}'"
                   , ognName, ognName2, SQLString, BDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture), EDateTime.ToString("yyyy-MM-dd HH:mm:ss:fff", CultureInfo.InvariantCulture));
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@tt_isdelete", HelpDeskTitleStatus.ON);
            DbCommand mCMD = conn.GetSqlStringCommond(Sql);
            foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.String, p.Value); }
            // Returned open and without a timing trace; the caller closes it.
            DbDataReader mDR = conn.ExecuteReader(mCMD);
            return mDR;
        }

        public List<hd_ticket_title> QueryCaseTitleHis(long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            DateTime starttime = DateTime.Now;

            string ognName = string.Empty;
            string ognName2 = string.Empty;
            if (DBProvider.MSSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("{0} + '\\' + {1}", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CAST({0} AS NVARCHAR) + '\\' + {1}", "requsog.serial_name", "requsog.org_name");
            }
            else if (DBProvider.MYSQL.Equals(ConnectionManager.ProviderName))
            {
                ognName = string.Format("CONCAT({0}, '\\', {1})", "ct.ct_parentname", "ct.ct_name");
                ognName2 = string.Format("CONCAT({0}, '\\', {1})", "requsog.serial_name", "requsog.org_name");
            }
            string Sql = string.Empty;
            Sql += @"SELECT";
            // The history key is renamed so it fills hd_ticket_title_key in the mapped objects.
            Sql += @" tt.hd_ticket_title_history_key AS hd_ticket_title_key,";
            Sql += @" tt.hd_category_type_key,";
            Sql += @" CASE";
            Sql += @" WHEN (tt.ct_name IS NULL OR tt.ct_name = '') AND (ct.ct_parentname IS NULL OR ct.ct_parentname = '') THEN ct.ct_name";
            Sql += @" WHEN (tt.ct_name IS NULL OR tt.ct_name = '') THEN {0}";
            Sql += @" ELSE tt.ct_name";
            Sql += @" END AS ct_name,";
            Sql += @" tt.tt_no, tt.tt_title, tt.tt_content, tt.tt_remark, tt.tt_private,";
            Sql += @" tt.hd_ticket_status_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.ts_name IS NULL OR tt.ts_name = '' THEN ts.ts_name";
            Sql += @" ELSE tt.ts_name";
            Sql += @" END AS ts_name,";
            Sql += @" tt.hd_priority_type_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.pt_name IS NULL OR tt.pt_name = '' THEN pt.pt_name";
            Sql += @" ELSE tt.pt_name";
            Sql += @" END AS pt_name,";
            Sql += @" tt.tt_duedatetime,";
            Sql += @" tt.hd_related_assets_key,";
            Sql += @" tt.tt_req_users_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.tt_req_users_disaplay_name IS NULL OR tt.tt_req_users_disaplay_name = '' THEN requs.disaplay_name";
            Sql += @" ELSE tt.tt_req_users_disaplay_name";
            Sql += @" END AS tt_req_users_disaplay_name,";
            Sql += @" CASE";
            Sql += @" WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) AND (requsog.org_name IS NULL OR requsog.org_name = '') THEN 'UNASSIGNORG'";
            Sql += @" WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') AND ( DATALENGTH(requsog.serial_name) IS NULL OR DATALENGTH(requsog.serial_name) < 1) THEN requsog.org_name";
            Sql += @" WHEN (tt.tt_req_users_org_name IS NULL OR tt.tt_req_users_org_name = '') THEN {1}";
            Sql += @" ELSE tt.tt_req_users_org_name";
            Sql += @" END AS tt_req_users_org_name,";
            Sql += @" tt.hd_attch_list_key,";
            Sql += @" tt.tt_handletime, tt.tt_handlecost,";
            Sql += @" tt.tt_relate_hd_ticket_title_key,";
            Sql += @" tt.tt_ticket_field01, tt.tt_ticket_field02, tt.tt_ticket_field03, tt.tt_ticket_field04, tt.tt_ticket_field05,";
            Sql += @" tt.tt_ticket_field06, tt.tt_ticket_field07, tt.tt_ticket_field08, tt.tt_ticket_field09, tt.tt_ticket_field10,";
            Sql += @" tt.tt_solution_list_key,";
            Sql += @" tt.tt_createdatetime,";
            Sql += @" tt.tt_create_users_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.tt_create_users_disaplay_name IS NULL OR tt.tt_create_users_disaplay_name = '' THEN creus.disaplay_name";
            Sql += @" ELSE tt.tt_create_users_disaplay_name";
            Sql += @" END AS tt_create_users_disaplay_name,";
            Sql += @" tt.tt_isdelete,";
            Sql += @" tt.tt_eng_users_key,";
            Sql += @" CASE";
            Sql += @" WHEN tt.tt_eng_users_disaplay_name IS NULL OR tt.tt_eng_users_disaplay_name = '' THEN engus.disaplay_name";
            Sql += @" ELSE tt.tt_eng_users_disaplay_name";
            Sql += @" END AS tt_eng_users_disaplay_name,";
            Sql += @" tt.telephone,";
            Sql += @" tt.belbetra_serial,";
            Sql += @" tt.email";
            Sql += @" FROM hd_ticket_title_history AS tt";
            Sql += " LEFT JOIN hd_category_type AS ct ON ct.hd_category_type_key = tt.hd_category_type_key";
            Sql += " LEFT JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = tt.hd_ticket_status_key";
            Sql += " LEFT JOIN hd_priority_type AS pt ON pt.hd_priority_type_key = tt.hd_priority_type_key";
            Sql += " LEFT JOIN hd_related_assets AS ra ON ra.hd_related_assets_key = tt.hd_related_assets_key";
            Sql += " LEFT JOIN users AS requs ON requs.users_key = tt.tt_req_users_key";
            Sql += " LEFT JOIN organization_group AS requsog ON requsog.org_key = requs.org_key";
            Sql += " LEFT JOIN users AS creus ON creus.users_key = tt.tt_create_users_key";
            Sql += " LEFT JOIN users AS engus ON engus.users_key = tt.tt_eng_users_key";
            Sql += string.Format(@" WHERE tt.tt_isdelete=@tt_isdelete");
            // Fills the same two path placeholders as the live-table overload.
            Sql = string.Format(Sql, ognName, ognName2);
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@tt_isdelete", HelpDeskTitleStatus.ON);
            List<hd_ticket_title> mList = new List<hd_ticket_title>();
            using (DbCommand mCMD = conn.GetSqlStringCommond(Sql))
            {
                foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.String, p.Value); }
                DbDataReader mDR = conn.ExecuteReader(mCMD);
                int rowIndex = 1;
                try
                {
                    Dictionary<string, int> mDict2 = new Dictionary<string, int>();
                    PropertyInfo[] mPropInfoArr = typeof(hd_ticket_title).GetProperties();
                    Array.ForEach(mPropInfoArr, delegate(PropertyInfo p) { try { int ord = mDR.GetOrdinal(p.Name); mDict2.Add(p.Name, ord); } catch (Exception ex) { } });
                    while (mDR.Read())
                    {
                        if (starRowNum <= rowIndex++)
                        {
                            hd_ticket_title mData = new hd_ticket_title();
                            Array.ForEach(mPropInfoArr, delegate(PropertyInfo p) { if (mDict2.ContainsKey(p.Name)) { object v = mDR.GetValue(mDict2[p.Name]); Utility.SetPropertyInfoValue(p, mData, v); } });
                            mList.Add(mData);
                            if (rowIndex > endRowNum) { break; }
                        }
                    }
                }
                finally { mCMD.Cancel(); mDR.Close(); }
            }
            // Paging and per-page sorting work exactly as in the live-table overload.
            mList.Sort(delegate(hd_ticket_title t1, hd_ticket_title t2) { return Comparer<DateTime>.Default.Compare(t2.tt_createdatetime, t1.tt_createdatetime); });
            return mList;
        }
        #endregion

        #region Search
        public void FilterData(string mKeyWord, List<hd_ticket_title> source, ref List<hd_ticket_title> destination, bool IsNew)
        {
            DateTime starttime = DateTime.Now;
            // Locks source before destination; callers that lock the same pair must take them in
            // this order so they do not wait on each other.
            lock (source)
            {
                lock (destination)
                {
                    // IsNew empties destination first; otherwise new entries are appended to what
                    // is already there.
                    if (IsNew) { destination.Clear(); }
                    // An empty keyword copies every source ticket; the objects themselves are
                    // shared, not cloned.
                    if (string.IsNullOrEmpty(mKeyWord)) { destination.AddRange(source); return; }
                    // Otherwise keeps tickets whose engineer key contains the keyword, ignoring
                    // case.
                    destination.AddRange((from pv in source
                                          where
                                          pv.tt_eng_users_key.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                                          select pv).ToList<hd_ticket_title>());
                }
            }
        }

        public void FilterDataHis(string mKeyWord, List<hd_ticket_title_history> source, ref List<hd_ticket_title> destination, bool IsNew)
        {
            DateTime starttime = DateTime.Now;
            lock (source)
            {
                lock (destination)
                {
                    // IsNew empties destination first; otherwise converted entries are appended.
                    if (IsNew)
                    {
                        destination.Clear();
                    }

                    // With an empty keyword each history row is converted field by field into a
                    // new hd_ticket_title.
                    if (string.IsNullOrEmpty(mKeyWord))
                    {
                        foreach (hd_ticket_title_history vo in source)
                        {
                            hd_ticket_title dto = new hd_ticket_title();
                            // The history key becomes hd_ticket_title_key, so converted rows look
                            // like live tickets to their consumers.
                            dto.hd_ticket_title_key = vo.hd_ticket_title_history_key;
                            dto.hd_category_type_key = vo.hd_category_type_key;
                            dto.ct_name = vo.ct_name;
                            dto.tt_no = vo.tt_no;
                            dto.tt_title = vo.tt_title;
                            dto.tt_content = vo.tt_content;
                            dto.tt_remark = vo.tt_remark;
                            dto.tt_private = vo.tt_private;
                            dto.hd_ticket_status_key = vo.hd_ticket_status_key;
                            dto.ts_name = vo.ts_name;
                            dto.hd_priority_type_key = vo.hd_priority_type_key;
                            dto.pt_name = vo.pt_name;
                            dto.tt_duedatetime = vo.tt_duedatetime;
                            dto.tt_duedate = vo.tt_duedate;
                            dto.hd_related_assets_key = vo.hd_related_assets_key;
                            dto.tt_req_users_key = vo.tt_req_users_key;
                            dto.tt_req_users_disaplay_name = vo.tt_req_users_disaplay_name;
                            dto.tt_req_users_org_name = vo.tt_req_users_org_name;
                            dto.hd_attch_list_key = vo.hd_attch_list_key;
                            dto.tt_handletime = vo.tt_handletime;
                            dto.tt_handlecost = vo.tt_handlecost;
                            dto.tt_relate_hd_ticket_title_key = vo.tt_relate_hd_ticket_title_key;
                            dto.tt_ticket_field01 = vo.tt_ticket_field01;
                            dto.tt_ticket_field02 = vo.tt_ticket_field02;
                            dto.tt_ticket_field03 = vo.tt_ticket_field03;
                            dto.tt_ticket_field04 = vo.tt_ticket_field04;
                            dto.tt_ticket_field05 = vo.tt_ticket_field05;
                            dto.tt_ticket_field06 = vo.tt_ticket_field06;
                            dto.tt_ticket_field07 = vo.tt_ticket_field07;
                            dto.tt_ticket_field08 = vo.tt_ticket_field08;
                            dto.tt_ticket_field09 = vo.tt_ticket_field09;
                            dto.tt_ticket_field10 = vo.tt_ticket_field10;
                            dto.tt_solution_list_key = vo.tt_solution_list_key;
                            dto.tt_createdatetime = vo.tt_createdatetime;
                            dto.tt_createdate = vo.tt_createdate;
                            dto.tt_create_users_key = vo.tt_create_users_key;
                            dto.tt_create_users_disaplay_name = vo.tt_create_users_disaplay_name;
                            dto.tt_isdelete = vo.tt_isdelete;
                            dto.tt_eng_users_key = vo.tt_eng_users_key;
                            dto.tt_eng_users_disaplay_name = vo.tt_eng_users_disaplay_name;
                            dto.telephone = vo.telephone;
                            dto.belbetra_serial = vo.belbetra_serial;
                            dto.email = vo.email;
                            destination.Add(dto);
                        }
                        return;
                    }
                }
            }
        }
        #endregion

        public DataTable QueryRelAssets(Guid hd_related_assets_key, Guid hd_ticket_title_key)
        {
            // Returns null on error.
            DataTable result = null;
            try
            {
                // Matches rows by either key, which covers both link styles written by the two
                // EditRelatedAssets overloads: by group key or by ticket key. Each snapshot column
                // stored on the link row wins; when it is blank, the current asset or product type
                // value is shown instead.
                SqlCommand sqlcmd = new SqlCommand(@"
SELECT     
	ra.hd_related_assets_key, ra.asset_key, 
	CASE
		WHEN ra.asset_type_name IS NULL OR ra.asset_type_name = '' THEN pt.product_type_name
		ELSE ra.asset_type_name
	END AS asset_type_name,
	CASE
		WHEN ra.risk_assessment IS NULL OR ra.risk_assessment = '' THEN pt.risk_assessment
		ELSE ra.risk_assessment
	END AS risk_assessment,
	CASE
		WHEN ra.private_impact_assessment IS NULL OR ra.private_impact_assessment = '' THEN pt.private_impact_assessment
		ELSE ra.private_impact_assessment
	END AS private_impact_assessment,
	CASE
		WHEN ra.asset_name IS NULL OR ra.asset_name = '' THEN ats.equipment_name
		ELSE ra.asset_name
	END AS asset_name,
	CASE
		WHEN ra.asset_id IS NULL OR ra.asset_id = '' THEN ats.asset_id
		ELSE ra.asset_id
	END AS asset_id
FROM hd_related_assets AS ra
LEFT JOIN assets AS ats ON ats.asset_key = ra.asset_key
LEFT JOIN product_type AS pt ON pt.product_type_key = ats.equipment_type_key
WHERE ra.hd_related_assets_key = @hd_related_assets_key OR hd_ticket_title_key = @hd_ticket_title_key
");
                sqlcmd.Parameters.AddWithValue("@hd_related_assets_key", hd_related_assets_key);
                sqlcmd.Parameters.AddWithValue("@hd_ticket_title_key", hd_ticket_title_key);
                result = conn.GetDataTable(sqlcmd);
            }
            catch (Exception ex)
            {
            }

            return result;
        }

        #region 案件歷程
        /// <summary>
        /// 案件歷程
        /// </summary>
        /// <param name="mTitle">傳址</param>
        /// <param name="mUserKey">使用者Key值</param>
        /// <param name="mLng">語系函式庫</param>
        public DbDataReader QueryCaseRecords(hd_ticket_title mTitle, string mUserKey, Languages mLng)
        {
            // Lists a ticket's history entries oldest first by handlesort, as an open reader.
            DateTime starttime = DateTime.Now;

            string Sql = string.Empty;
            Sql += "SELECT";
            Sql += " td.hd_ticket_detail_key, td.tt_key,";
            Sql += " td.td_eng_users_key,";
            Sql += " CASE";
            Sql += " WHEN td.td_eng_users_disaplay_name IS NULL OR td.td_eng_users_disaplay_name = '' THEN us.disaplay_name";
            Sql += " ELSE td.td_eng_users_disaplay_name";
            Sql += " END AS td_eng_users_disaplay_name,";
            Sql += " td.td_bdatetime, td.td_edatetime, td.td_handletime, td.td_handlecost,";
            Sql += " td.hd_ticket_status_key, ts.ts_name,";
            Sql += " td.td_handle_record,";
            Sql += " td.td_emailreq, td.td_emaileng, td.td_emailext, td.td_emailexts,";
            // handlesort uses td_bdatetime when the text begin date is NULL; otherwise it rebuilds
            // a datetime from the yyyyMMddHHmmss text.
            Sql += " CASE WHEN td_bdate is null THEN td_bdatetime ELSE ";
            // On SQL Server the text is cut into year (1-4), month (5-6), day (7-8), hour (9-10),
            // minute (11-12) and second (13-14), then joined as yyyy-MM-dd HH:mm:ss before the
            // cast. Other providers cast the text directly.
            Sql += DBProvider.MSSQL.Equals(ConnectionManager.ProviderName) ? @"cast( (SUBSTRING(td_bdate,1,4)+'-'+SUBSTRING(td_bdate,5,2)+'-'+SUBSTRING(td_bdate,7,2)+' '+SUBSTRING(td_bdate,9,2)+':'+SUBSTRING(td_bdate,11,2)+':'+SUBSTRING(td_bdate,13,2)) as datetime)" : @" cast(td_bdate as datetime)";
            Sql += " END AS handlesort";
            Sql += " FROM hd_ticket_detail AS td";
            Sql += " INNER JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = td.hd_ticket_status_key";
            Sql += " LEFT JOIN users AS us ON us.users_key = td.td_eng_users_key";
            // A NULL or empty delete flag counts as active, just like the ON value.
            Sql += " WHERE (td.td_isdelete IS NULL OR td.td_isdelete = '' OR td.td_isdelete = @td_isdelete)";
            Sql += " AND td.tt_key = @tt_key";
            Sql += " ORDER BY handlesort ASC";
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@td_isdelete", HelpDeskDetailStatus.ON);
            mDict.Add("@tt_key", mTitle.hd_ticket_title_key);
            DbCommand mCMD = conn.GetSqlStringCommond(Sql);
            // Both parameters are bound as DbType.Object.
            foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.Object, p.Value); }
            // Returned open; the caller must close it.
            DbDataReader mDR = conn.ExecuteReader(mCMD);
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), starttime, false);

            return mDR;
        }

        public List<hd_ticket_detail> QueryCaseRecords(long starRowNum, long endRowNum, string mUserKey, security_group_organizationService sgo, Languages mLng, string tt_key)
        {
            // Selects the same entries as the reader overload but without handlesort and without
            // ORDER BY, so the page is taken in database order and sorted afterwards.
            DateTime starttime = DateTime.Now;

            string Sql = string.Empty;
            Sql += "SELECT";
            Sql += " td.hd_ticket_detail_key, td.tt_key,";
            Sql += " td.td_eng_users_key,";
            Sql += " CASE";
            Sql += " WHEN td.td_eng_users_disaplay_name IS NULL OR td.td_eng_users_disaplay_name = '' THEN us.disaplay_name";
            Sql += " ELSE td.td_eng_users_disaplay_name";
            Sql += " END AS td_eng_users_disaplay_name,";
            Sql += " td.td_bdatetime, td.td_edatetime, td.td_handletime, td.td_handlecost,";
            Sql += " td.hd_ticket_status_key, ts.ts_name,";
            Sql += " td.td_handle_record,";
            Sql += " td.td_emailreq, td.td_emaileng, td.td_emailext, td.td_emailexts";
            Sql += " FROM hd_ticket_detail AS td";
            Sql += " INNER JOIN hd_ticket_status AS ts ON ts.hd_ticket_status_key = td.hd_ticket_status_key";
            Sql += " LEFT JOIN users AS us ON us.users_key = td.td_eng_users_key";
            Sql += " WHERE (td.td_isdelete IS NULL OR td.td_isdelete = '' OR td.td_isdelete = @td_isdelete)";
            Sql += " AND td.tt_key = @tt_key";
            Dictionary<string, object> mDict = new Dictionary<string, object>();
            mDict.Add("@td_isdelete", HelpDeskDetailStatus.ON);
            mDict.Add("@tt_key", tt_key);
            List<hd_ticket_detail> mList = new List<hd_ticket_detail>();
            using (DbCommand mCMD = conn.GetSqlStringCommond(Sql))
            {
                // Both parameters are bound as DbType.String here, the ticket key included.
                foreach (KeyValuePair<string, object> p in mDict) { conn.AddInParameter(mCMD, p.Key, DbType.String, p.Value); }
                DbDataReader mDR = conn.ExecuteReader(mCMD);
                int rowIndex = 1;
                try
                {
                    Dictionary<string, int> mDict2 = new Dictionary<string, int>();
                    PropertyInfo[] mPropInfoArr = typeof(hd_ticket_detail).GetProperties();
                    Array.ForEach(mPropInfoArr, delegate(PropertyInfo p) { try { int ord = mDR.GetOrdinal(p.Name); mDict2.Add(p.Name, ord); } catch (Exception ex) { } });
                    while (mDR.Read())
                    {
                        // Paging works as in QueryCaseTitle: rows starRowNum through endRowNum,
                        // 1-based and inclusive.
                        if (starRowNum <= rowIndex++)
                        {
                            hd_ticket_detail mData = new hd_ticket_detail();
                            Array.ForEach(mPropInfoArr, delegate(PropertyInfo p) { if (mDict2.ContainsKey(p.Name)) { object v = mDR.GetValue(mDict2[p.Name]); Utility.SetPropertyInfoValue(p, mData, v); } });
                            mList.Add(mData);
                            if (rowIndex > endRowNum) { break; }
                        }
                    }
                }
                finally { mCMD.Cancel(); mDR.Close(); }
            }
            // Sorts the page by begin time, newest first, which is the reverse of the reader
            // overload's oldest-first order.
            mList.Sort(delegate(hd_ticket_detail t1, hd_ticket_detail t2) { return Comparer<DateTime>.Default.Compare(t2.td_bdatetime, t1.td_bdatetime); });
            // Returns a new list holding the same objects.
            return (from pv in mList select pv).ToList<hd_ticket_detail>();
        }
        #endregion

        #region 狀態的顯示名稱
        /// <summary>
        /// 狀態的顯示名稱
        /// </summary>
        /// <param name="ts_name">狀態名稱</param>
        public DataTable QueryStatus(string ts_name)
        {
            // There is no try block, so database errors reach the caller instead of becoming null.
            SqlCommand sqlcmd = new SqlCommand(@"SELECT ts_desc FROM hd_ticket_status WHERE ts_name=@ts_name");
            // A null name is sent as an empty string.
            sqlcmd.Parameters.AddWithValue("@ts_name", ts_name ?? string.Empty);
            return conn.GetDataTable(sqlcmd);
        }
        #endregion

        #region 查詢類別
        /// <summary>
        /// 查詢類別
        /// </summary>
        /// <param name="mUserKey">使用者Key值</param>
        public DbDataReader QueryCategory(string mUserKey)
        {
            DateTime starttime = DateTime.Now;

            string[] mFields = new string[] {
                hd_category_typeField.hd_category_type_key,
                hd_category_typeField.ct_name,
                hd_category_typeField.ct_desc,
                hd_category_typeField.ct_order,
                hd_category_typeField.ct_parentkey,
                hd_category_typeField.ct_parentname,
                hd_category_typeField.ct_isdelete
            };
            List<PropertyInfo> prlist = new List<PropertyInfo>();
            // Selects the listed category columns that also exist as properties of
            // hd_category_type.
            Array.ForEach(typeof(hd_category_type).GetProperties(), delegate(PropertyInfo p) { if (mFields.Contains(p.Name)) { prlist.Add(p); } });
            string tmpsql = string.Empty;
            tmpsql += "SELECT";
            prlist.ForEach(delegate(PropertyInfo p) { tmpsql += string.Format(" {0},", p.Name); });
            if (mFields.Length > 0) { tmpsql = tmpsql.TrimEnd(','); }
            tmpsql += " FROM hd_category_type AS ct";
            // NULL, empty or ON flags all count as active. The three ORs form the whole WHERE, so
            // any further condition would need parentheses around them.
            tmpsql += " WHERE ct.ct_isdelete IS NULL OR ct.ct_isdelete = '' OR ct.ct_isdelete = @ct_isdelete";
            DbCommand mCMD = conn.GetSqlStringCommond(tmpsql);
            conn.AddInParameter(mCMD, "@ct_isdelete", DbType.Object, HelpDeskCategoryStatus.ON);
            // Returned open; the caller closes it.
            DbDataReader mDR = conn.ExecuteReader(mCMD);
            Diagnostics.TraceTime("ITConsole", string.Format("{0}.{1}", MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name), starttime, false);

            return mDR;
        }
        #endregion

        #region Report
        /// <summary>
        /// Row shape for the DataTable from the five-argument QueryCaseTitle. Besides the ticket
        /// columns it carries the computed casestatus, casepriority, PriorityIMG, requsername,
        /// createusername and caseengname, plus tt_createdatetimetmp.
        /// </summary>
        public class HelpdeskData
        {
            /// <summary>
            /// 案件類別Key值
            /// </summary>
            public Guid hd_category_type_key { get; set; }

            /// <summary>
            /// 父類別名稱
            /// </summary>
            public string ct_parentname { get; set; }

            /// <summary>
            /// 類別名稱
            /// </summary>
            public string ct_name { get; set; }

            /// <summary>
            /// 案件單號Key值
            /// </summary>
            public Guid hd_ticket_title_key { get; set; }

            /// <summary>
            /// 案件單號
            /// </summary>
            public string tt_no { get; set; }

            /// <summary>
            /// 主旨
            /// </summary>
            public string tt_title { get; set; }

            /// <summary>
            /// 描述
            /// </summary>
            public string tt_content { get; set; }

            /// <summary>
            /// 備註
            /// </summary>
            public string tt_remark { get; set; }

            /// <summary>
            /// 備註(私有)
            /// </summary>
            public string tt_private { get; set; }

            /// <summary>
            /// 狀態KEY
            /// </summary>
            public Guid hd_ticket_status_key { get; set; }

            /// <summary>
            /// 狀態名稱
            /// </summary>
            public string ts_name { get; set; }

            /// <summary>
            /// 狀態
            /// </summary>
            public string casestatus { get; set; }

            /// <summary>
            /// 優先度KEY
            /// </summary>
            public Guid hd_priority_type_key { get; set; }

            /// <summary>
            /// 優先度
            /// </summary>
            public string pt_name { get; set; }

            /// <summary>
            /// 優先度
            /// </summary>
            public string casepriority { get; set; }

            /// <summary>
            /// 優先度圖片
            /// </summary>
            public string PriorityIMG { get; set; }

            /// <summary>
            /// 到期日期
            /// </summary>
            public DateTime? tt_duedatetime { get; set; }
            /// <summary>
            /// 到期日期
            /// </summary>
            public string tt_duedate { get; set; }

            /// <summary>
            /// 關聯設備Key值
            /// </summary>
            public Guid? hd_related_assets_key { get; set; }

            /// <summary>
            /// 資產Key值
            /// </summary>
            public Guid asset_key { get; set; }

            /// <summary>
            /// 名稱
            /// </summary>
            public string equipment_name { get; set; }

            /// <summary>
            /// 申請人Key值
            /// </summary>
            public string tt_req_users_key { get; set; }

            /// <summary>
            /// 申請人
            /// </summary>
            public string requsername { get; set; }

            /// <summary>
            /// 附件Key值
            /// </summary>
            public Guid? hd_attch_list_key { get; set; }

            /// <summary>
            /// 耗時(以日為單位)
            /// </summary>
            public string tt_handletime { get; set; }

            /// <summary>
            /// 耗時(以小時為單位)
            /// </summary>
            public decimal? tt_handlecost { get; set; }

            /// <summary>
            /// 關聯工單Key值
            /// </summary>
            public Guid? tt_relate_hd_ticket_title_key { get; set; }

            /// <summary>
            /// 知識化Key值
            /// </summary>
            public Guid? tt_solution_list_key { get; set; }

            /// <summary>
            /// 建立時間
            /// </summary>
            public DateTime tt_createdatetime { get; set; }
            /// <summary>
            /// 建立時間
            /// </summary>
            public string tt_createdate { get; set; }

            /// <summary>
            /// 建立人Key值
            /// </summary>
            public string tt_create_users_key { get; set; }

            /// <summary>
            /// 建立人
            /// </summary>
            public string createusername { get; set; }

            /// <summary>
            /// 服務人員Key值
            /// </summary>
            public string tt_eng_users_key { get; set; }

            /// <summary>
            /// 服務人員名稱
            /// </summary>
            public string caseengname { get; set; }

            /// <summary>
            /// 刪除否
            /// </summary>
            public string tt_isdelete { get; set; }

            /// <summary>
            /// 建立時間,DateTime轉換成String
            /// </summary>
            public string tt_createdatetimetmp { get; set; }
        }

        /// <summary>
        /// Row shape for QueryCaseDetail's DataTable, with the joined disaplay_name and the
        /// localized casestatus, plus the td_bdatetimeOut and td_edatetimeOut strings beside the
        /// DateTime fields.
        /// </summary>
        public class HelpdeskDetailData
        {
            /// <summary>
            /// 案件歷程單號
            /// </summary>
            public Guid hd_ticket_detail_key { get; set; }

            /// <summary>
            /// 案件單號KEY
            /// </summary>
            public Guid tt_key { get; set; }

            /// <summary>
            /// 服務人員KEY
            /// </summary>
            public string td_eng_users_key { get; set; }

            /// <summary>
            /// 名稱
            /// </summary>
            public string disaplay_name { get; set; }

            /// <summary>
            /// 起始時間
            /// </summary>
            public DateTime? td_bdatetime { get; set; }
            /// <summary>
            /// 起始時間
            /// </summary>
            public string td_bdatetimeOut { get; set; }
            /// <summary>
            /// 起始日期
            /// </summary>
            public string td_bdate { get; set; }

            /// <summary>
            /// 終止時間
            /// </summary>
            public DateTime? td_edatetime { get; set; }
            /// <summary>
            /// 終止時間
            /// </summary>
            public string td_edatetimeOut { get; set; }
            /// <summary>
            /// 終止日期
            /// </summary>
            public string td_edate { get; set; }

            /// <summary>
            /// 狀態
            /// </summary>
            public Guid hd_ticket_status_key { get; set; }

            /// <summary>
            /// 狀態
            /// </summary>
            public string casestatus { get; set; }

            /// <summary>
            /// 狀態
            /// </summary>
            public string ts_name { get; set; }

            /// <summary>
            /// 耗時(以小時為單位)
            /// </summary>
            public decimal? td_handlecost { get; set; }

            /// <summary>
            /// 紀錄
            /// </summary>
            public string td_handle_record { get; set; }

            /// <summary>
            /// 相關人
            /// </summary>
            public string td_emailall { get; set; }

            /// <summary>
            /// 服務人員
            /// </summary>
            public string td_emaileng { get; set; }

            /// <summary>
            /// 外部人員
            /// </summary>
            public string td_emailext { get; set; }

            /// <summary>
            /// 刪除否
            /// </summary>
            public string td_isdelete { get; set; }
        }
        #endregion
    }
}
