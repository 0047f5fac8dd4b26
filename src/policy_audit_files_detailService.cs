/*
 * Reads and writes policy_audit_files_detail rows, where each row holds one folder-audit setting
 * and is tied to a policy through policy_key. Insert copies all of one policy's rows under a new
 * policy key. Delete, DeleteAuditDetail and InsertAuditDetail remove or add rows, optionally
 * inside a Trans. SetPolicy_audit_files_detail_PPS runs no SQL; it appends a prepared insert and
 * its value rows to a list the caller supplies. Both read methods replace seven path tokens stored
 * in scan_path with localized labels taken from lng, and report a NULL audit_action_read as 'N'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using BelbeTra;
using BelbeTra.DAL;
using BelbeTra.Common;
using BelbeTraLibrary;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTra.Entity.Model;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Most methods run their SQL through the inherited conn; SetPolicy_audit_files_detail_PPS and
    /// GetPloicyItemsBySerialForEntity work through a DataAccessLayer instead.
    /// </summary>
    public class policy_audit_files_detailService : BaseService
    {
        /// <summary>
        /// Must be set before GetPolicyAuditFilesDetailByKey is called, because that method calls
        /// lng.getString with no null check; GetPloicyItemsBySerialForEntity falls back to empty
        /// labels when it is null.
        /// </summary>
        public Languages lng { get; set; }

        public policy_audit_files_detailService()
        {
        }

        /// <summary>
        /// Copies every detail row of policy serial into policy newSerial and returns the sum of
        /// the affected-row counts. For example, three source rows give three inserts and normally
        /// a result of 3; a policy with no rows returns 0.
        /// </summary>
        public int Insert(string serial, string newSerial, Trans tran)
        {
            int flag = 0;

            // ISNULL turns a missing audit_action_read into 'N', so the copy always writes a value
            // for that column. Single quotes are doubled before serial goes into the literal.
            string sqlCmd = string.Format(@"SELECT serial, policy_key, scan_path, include_sub_folder, scan_conditions, 
                                        audit_action_add, audit_action_delete, audit_action_modify, audit_action_rename, 
                                        enable_data_backup, save_file_path, account, password, domain_name, ISNULL(audit_action_read,'N') AS audit_action_read 
                                        FROM policy_audit_files_detail WHERE policy_key=N'{0}'", (serial ?? string.Empty).Replace("'", "''"));
            DataTable dt = conn.GetDataTable(sqlCmd);

            foreach (DataRow dr in dt.Rows)
            {
                // Each copy gets a fresh GUID as its serial, so the source serial read above is
                // not reused. Every copied value has its quotes doubled because the values are
                // placed inside N'...' literals.
                sqlCmd = string.Format("INSERT INTO policy_audit_files_detail " +
                        "(serial, policy_key, scan_path, include_sub_folder, scan_conditions, " +
                        "audit_action_add, audit_action_delete, audit_action_modify, audit_action_rename, " +
                        "enable_data_backup, save_file_path, account, password, domain_name, audit_action_read) " +
                        "VALUES(N'{0}',N'{1}',N'{2}',N'{3}',N'{4}',N'{5}',N'{6}',N'{7}',N'{8}',N'{9}',N'{10}',N'{11}',N'{12}',N'{13}',N'{14}')",
                                                    Guid.NewGuid().ToString(),
                                                    (newSerial ?? string.Empty).Replace("'", "''"),
                                                    dr["scan_path"].ToString().Replace("'", "''"),
                                                    dr["include_sub_folder"].ToString().Replace("'", "''"),
                                                    dr["scan_conditions"].ToString().Replace("'", "''"),
                                                    dr["audit_action_add"].ToString().Replace("'", "''"),
                                                    dr["audit_action_delete"].ToString().Replace("'", "''"),
                                                    dr["audit_action_modify"].ToString().Replace("'", "''"),
                                                    dr["audit_action_rename"].ToString().Replace("'", "''"),
                                                    dr["enable_data_backup"].ToString().Replace("'", "''"),
                                                    dr["save_file_path"].ToString().Replace("'", "''"),
                                                    dr["account"].ToString().Replace("'", "''"),
                                                    dr["password"].ToString().Replace("'", "''"),
                                                    dr["domain_name"].ToString().Replace("'", "''"),
                                                    dr["audit_action_read"].ToString().Replace("'", "''"));
                // All inserts share the caller's tran, so a rollback undoes the whole copy.
                flag += conn.ExecuteNonQuery(sqlCmd, tran);
            }

            return flag;
        }

        public int Delete(string serial, Trans tran)
        {
            // serial may hold several keys joined by ',', as produced by a quoted IN-list. For
            // example, "a','b" splits into "a" and "b", and null or empty input gives one empty
            // key.
            string[] keys = (serial ?? string.Empty).Split(new[] { "','" }, StringSplitOptions.None);
            List<string> keyParams = new List<string>();
            for (int i = 0; i < keys.Length; i++)
            {
                keyParams.Add("@key" + i);
            }
            // Builds one named parameter per key, so "a','b" becomes "in(@key0,@key1)".
            SqlCommand cmd = new SqlCommand(string.Format("delete from policy_audit_files_detail where policy_key in({0})", string.Join(",", keyParams)));
            for (int i = 0; i < keys.Length; i++)
            {
                cmd.AddParameter(keyParams[i], keys[i]);
            }
            return conn.ExecuteNonQuery(cmd, tran);
        }

        /// <summary>
        /// 查詢檔案稽核目錄與檔案記錄的稽核設定
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        public DataTable GetPolicyAuditFilesDetailByKey(string serial)
        {
            //路徑
            string path = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM0");
            //公用檔案交換區
            string comDat = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM1");
            //系統磁碟機代號
            string sysDrv = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM2");
            //系統目錄
            string sysDir = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM3");
            //正在使用此電腦的使用者的桌面目錄
            string nowUserDesk = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM4");
            //Windows 系統目錄
            string winDir = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM5");
            //網路名稱
            string net = lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM6");

            // scan_path1 holds the label for a known token and the raw path otherwise, while
            // audit_action_read1 maps NULL to 'N'. Placeholders {0} to {6} are the seven labels in
            // the order read above, and {7} is the policy key.
            SqlCommand sqlCmd = new SqlCommand(string.Format(@"
SELECT serial, policy_key, scan_path, include_sub_folder, scan_conditions, audit_action_add, audit_action_delete, 
	   audit_action_modify, audit_action_rename, enable_data_backup, save_file_path, account, password, domain_name,
	   CASE WHEN scan_path='%STORAGE%' THEN N'{0}'
			WHEN scan_path='%IMFileTrnsf%' THEN N'{1}'
			WHEN scan_path='%HOMEDRIVE%' THEN N'{2}'
			WHEN scan_path='%HOMEPATH%' THEN N'{3}'
			WHEN scan_path='%USERPROFILE%\Desktop' THEN N'{4}'
			WHEN scan_path='%WINDIR%' THEN N'{5}'
			WHEN scan_path='%NETWORK%' THEN N'{6}'
	   ELSE scan_path END as scan_path1
	   , isnull(audit_action_read,'N') as audit_action_read1 
FROM policy_audit_files_detail 
WHERE policy_key = '{7}'
            ", (path ?? string.Empty).Replace("'", "''"), (comDat ?? string.Empty).Replace("'", "''"), (sysDrv ?? string.Empty).Replace("'", "''"),
            (sysDir ?? string.Empty).Replace("'", "''"), (nowUserDesk ?? string.Empty).Replace("'", "''"), (winDir ?? string.Empty).Replace("'", "''"),
            (net ?? string.Empty).Replace("'", "''"), (serial ?? string.Empty).Replace("'", "''")));

            DataTable dt = conn.GetDataTable(sqlCmd);
            // Clears ReadOnly so callers can assign audit_action_read1 in the returned table; the
            // Contains check skips this when the column is absent.
            if (dt.Columns.Contains("audit_action_read1"))
            {
                dt.Columns["audit_action_read1"].ReadOnly = false;
            }
            return dt;
        }

        /// <summary>
        /// Inserts one row per DataRow of dtAuditDetail with a parameterized command and returns
        /// the summed affected counts. The table must have every column read below; an empty table
        /// returns 0.
        /// </summary>
        public int InsertAuditDetail(DataTable dtAuditDetail, Trans tran)
        {
            int result = 0;

            // audit_action_read is not in this column list, and both read methods in this class
            // show a NULL there as 'N'.
            string cmdText = "";
            cmdText += "INSERT INTO policy_audit_files_detail (";
            cmdText += " serial,";
            cmdText += " policy_key,";
            cmdText += " scan_path,";
            cmdText += " include_sub_folder,";
            cmdText += " scan_conditions,";
            cmdText += " audit_action_add,";
            cmdText += " audit_action_delete,";
            cmdText += " audit_action_modify,";
            cmdText += " audit_action_rename,";
            cmdText += " enable_data_backup,";
            cmdText += " save_file_path,";
            cmdText += " account,";
            cmdText += " password,";
            cmdText += " domain_name";
            cmdText += " ) VALUES (";
            cmdText += " @serial,";
            cmdText += " @policy_key,";
            cmdText += " @scan_path,";
            cmdText += " @include_sub_folder,";
            cmdText += " @scan_conditions,";
            cmdText += " @audit_action_add,";
            cmdText += " @audit_action_delete,";
            cmdText += " @audit_action_modify,";
            cmdText += " @audit_action_rename,";
            cmdText += " @enable_data_backup,";
            cmdText += " @save_file_path,";
            cmdText += " @account,";
            cmdText += " @password,";
            cmdText += " @domain_name";
            cmdText += ")";

            SqlCommand cmd = null;

            foreach (DataRow dr in dtAuditDetail.Rows)
            {
                // A new command for each row keeps the parameters of one row from building up on
                // the next row's command.
                cmd = new SqlCommand(cmdText);
                string insertSerial = dr["serial"].ToString();
                // A row with a null or empty serial gets a new GUID, so rows coming from the UI
                // without a key can still be inserted.
                if (string.IsNullOrEmpty(insertSerial)) insertSerial = Guid.NewGuid().ToString();
                cmd.AddParameter("@serial", insertSerial);
                cmd.AddParameter("@policy_key", dr["policy_key"]);
                cmd.AddParameter("@scan_path", dr["scan_path"]);
                cmd.AddParameter("@include_sub_folder", dr["include_sub_folder"]);
                cmd.AddParameter("@scan_conditions", dr["scan_conditions"]);
                cmd.AddParameter("@audit_action_add", dr["audit_action_add"]);
                cmd.AddParameter("@audit_action_delete", dr["audit_action_delete"]);
                cmd.AddParameter("@audit_action_modify", dr["audit_action_modify"]);
                cmd.AddParameter("@audit_action_rename", dr["audit_action_rename"]);
                cmd.AddParameter("@enable_data_backup", dr["enable_data_backup"]);
                cmd.AddParameter("@save_file_path", dr["save_file_path"]);
                cmd.AddParameter("@account", dr["account"]);
                cmd.AddParameter("@password", dr["password"]);
                cmd.AddParameter("@domain_name", dr["domain_name"]);
                // With no tran the statement runs through ExcuteSQL; otherwise it joins the
                // caller's transaction.
                if (tran == null)
                    result += conn.ExcuteSQL(cmd);
                else
                    result += conn.ExecuteNonQuery(cmd, tran);
            }

            return result;
        }

        /// <summary>
        /// Deletes either all rows of policykey, or the single row auditdetailserial, or both when
        /// both are given, and returns the affected count.
        /// </summary>
        public int DeleteAuditDetail(string policykey, string auditdetailserial, Trans tran)
        {
            int result = 0;

            // Starting from "WHERE 1=0" lets each optional condition be added with OR. If both
            // arguments are empty, the statement matches no rows and deletes nothing; if only
            // policykey is given, the policy's whole set goes.
            string cmdText = "DELETE FROM policy_audit_files_detail";
            cmdText += " WHERE 1=0";
            if (!string.IsNullOrEmpty(policykey)) cmdText += " OR policy_key=@policy_key";
            if (!string.IsNullOrEmpty(auditdetailserial)) cmdText += " OR serial=@serial";

            SqlCommand cmd = null;
            cmd = new SqlCommand(cmdText);

            // Parameters are added under the same conditions as their OR clauses, so the SQL text
            // and the parameter list always agree.
            if (!string.IsNullOrEmpty(policykey)) cmd.AddParameter("@policy_key", policykey);
            if (!string.IsNullOrEmpty(auditdetailserial)) cmd.AddParameter("@serial", auditdetailserial);

            if (tran == null)
                result += conn.ExcuteSQL(cmd);
            else
                result += conn.ExecuteNonQuery(cmd, tran);

            return result;
        }
        /// <summary>
        /// 設定 policy_audit_files_detail PPS
        /// </summary>
        /// <param name="policy_audit_files_detail"></param>
        /// <param name="ps"></param>
        public void SetPolicy_audit_files_detail_PPS(List<policy_audit_files_detail1> policy_audit_files_detail
            , policy p, List<DataAccessLayer.ParameterPrepareSql> ps)
        {
            // da is used only to build the command text and parameter metadata; nothing here runs
            // against the database.
            DataAccessLayer da = SQL.getDAL();
            List<List<Object>> Values = new List<List<Object>>();
            foreach (policy_audit_files_detail1 item in policy_audit_files_detail)
            {
                List<object> newrow = new List<object>();
                // Values must follow the column order of safsql, with audit_action_read taken from
                // audit_action_read1 in tenth place. An empty-string enable_data_backup becomes
                // "N", while a null one is passed through as is. Each row gets a new GUID and
                // p.serial as its policy key.
                newrow.AddRange(new object[]{
                            Guid.NewGuid().ToString(),
                            p.serial,
                            item.scan_path,
                            item.include_sub_folder,
                            item.scan_conditions,
                            item.audit_action_add,
                            item.audit_action_delete,
                            item.audit_action_modify,
                            item.audit_action_rename,
                            item.audit_action_read1,
                            item.enable_data_backup == string.Empty ? "N" : item.enable_data_backup, 
                            item.save_file_path,
                            item.account,
                            item.password,item.domain_name
                });
                Values.Add(newrow);
            }
            // With no input items, nothing is added to ps.
            if (Values.Count > 0)
            {
                // The VALUES part lists one placeholder per column in the form <name,
                // type(size),>, and this same text is passed to both getNewCMD and
                // getParameterInfoFromSQLCmd.
                string safsql = @"INSERT INTO policy_audit_files_detail
           (serial
           ,policy_key
           ,scan_path
           ,include_sub_folder
           ,scan_conditions
           ,audit_action_add
           ,audit_action_delete
           ,audit_action_modify
           ,audit_action_rename
           ,audit_action_read
           ,enable_data_backup
           ,save_file_path
           ,account
           ,password
           ,domain_name)
     VALUES
           (<serial, nvarchar(50),>
           ,<policy_key, nvarchar(50),>
           ,<scan_path, nvarchar(255),>
           ,<include_sub_folder, nvarchar(1),>
           ,<scan_conditions, nvarchar(255),>
           ,<audit_action_add, nvarchar(1),>
           ,<audit_action_delete, nvarchar(1),>
           ,<audit_action_modify, nvarchar(1),>
           ,<audit_action_rename, nvarchar(1),>
           ,<audit_action_read, nvarchar(1),>
           ,<enable_data_backup, nvarchar(1),>
           ,<save_file_path, nvarchar(255),>
           ,<account, nvarchar(255),>
           ,<password, nvarchar(255),>
           ,<domain_name, nvarchar(255),>)";

                DataAccessLayer.ParameterPrepareSql paramsql_insert = new DataAccessLayer.ParameterPrepareSql();
                paramsql_insert.sql = da.getNewCMD(safsql);
                paramsql_insert.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(safsql);
                // Every list in Values is one row of parameter values for the single prepared
                // statement.
                paramsql_insert.ParametersRows = Values;
                ps.Add(paramsql_insert);
            }
        }
        /// <summary>
        /// 查詢檔案稽核目錄與檔案記錄的稽核設定
        /// </summary>
        /// <param name="policy_key"></param>
        /// <returns></returns>
        public List<policy_audit_files_detail1> GetPloicyItemsBySerialForEntity(string policy_key, DataAccessLayer da = null)
        {
            //路徑
            string path = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM0");
            //公用檔案交換區
            string comDat = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM1");
            //系統磁碟機代號
            string sysDrv = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM2");
            //系統目錄
            string sysDir = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM3");
            //正在使用此電腦的使用者的桌面目錄
            string nowUserDesk = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM4");
            //Windows 系統目錄
            string winDir = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM5");
            //網路名稱
            string net = lng == null ? string.Empty : lng.getString("FILEAUDITDETAIL_XTFILELOG_TSPATH_LBPATHDESC_XTPATH_TSSYSENVIRONMENT_LABEL1_RGSYSPATH_RADIOGROUPITEM6");

            // {0} is the policy key and {1} to {7} are the labels, so this numbering differs from
            // GetPolicyAuditFilesDetailByKey. With lng null, every token maps to an empty
            // scan_path1. SELECT * adds scan_path1 and audit_action_read1 for the entity mapping.
            string sqlCmd = string.Format(@"SELECT *,
CASE WHEN scan_path='%STORAGE%' THEN N'{1}'
WHEN scan_path='%IMFileTrnsf%' THEN N'{2}'
WHEN scan_path='%HOMEDRIVE%' THEN N'{3}'
WHEN scan_path='%HOMEPATH%' THEN N'{4}'
WHEN scan_path='%USERPROFILE%\Desktop' THEN N'{5}'
WHEN scan_path='%WINDIR%' THEN N'{6}'
WHEN scan_path='%NETWORK%' THEN N'{7}'
ELSE scan_path
END as scan_path1
, ISNULL(audit_action_read,'N') as audit_action_read1
                FROM policy_audit_files_detail 
                WHERE policy_key=N'{0}'"
                , (policy_key ?? string.Empty).Replace("'", "''")
                , path
                , comDat
                , sysDrv
                , sysDir.Replace("'", "''")
                , nowUserDesk
                , winDir
                , net
                );
            List<policy_audit_files_detail1> result = new List<policy_audit_files_detail1>();

            // A caller can pass its own DataAccessLayer; otherwise a new one comes from
            // SQL.getDAL.
            da = da == null ? SQL.getDAL() : da;
            // The text goes through da.ConverToMySQL before it runs, so the query is written once
            // in the form used above.
            sqlCmd = da.ConverToMySQL(sqlCmd, true);
            // Only getItems is timed, and the elapsed milliseconds are handed to
            // WriteSpendTimeWithMethod.
            System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            result = da.getItems<policy_audit_files_detail1>(sqlCmd);
            watch.Stop();
            BelbeTraSystem.System.ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);

            return result;
        }
    }
}
