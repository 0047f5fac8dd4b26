/*
 * Builds the SQL that rewrites the child tables of one policy when a customized policy block is
 * saved, plus one read query that checks web-upload whitelist sizes against a limit. Each
 * Get...Sql method appends DataAccessLayer.ParameterPrepareSql entries to a list owned by the
 * caller. Most of them add a DELETE of the policy's existing rows, then an INSERT batch built from
 * the matching Get..._InsertRows helper, and add that INSERT only when it has rows or non-blank
 * text. The watermark and web-upload-backup methods instead add UPDATE statements, and only for
 * keys present in _pset.ModifyItems. In the delete/insert methods the DELETE is always appended
 * before its INSERT, so when the list runs in order the old rows are cleared before the new ones
 * are written.
 */
namespace BelbeTra.BLL.Business
{
    using BelbeTra.DAL;
    using BelbeTra.Entity;
    using BelbeTraLibrary.Commons;
    using BelbeTraSystem.Data;
    using BelbeTraSystem.Generic;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Convert = BelbeTraLibrary.Commons.Convert;

    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' SQL literal; for example
        /// O'Brien becomes O''Brien. A null input returns null, which string.Format then renders as
        /// empty text, so the literal becomes ''.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the policies whose web-upload whitelist would go over iWebWhiteLimit after
        /// LstAddWebWhiteKey is added and LstRemoveWebWhiteKey is removed. Each result carries the
        /// policy serial, the policy name and the projected count. Every value, including both key
        /// lists, is inlined into the SQL text rather than passed as a parameter.
        /// </summary>
        public List<Pinfo> CheckPolicysWebWhiteOverLimit(List<string> LstAddWebWhiteKey, List<string> LstRemoveWebWhiteKey, int iWebWhiteLimit)
        {
            DataAccessLayer db = SQL.getDAL();
            List<string> lstSerial = new List<string>();
            // The policy keys to check come from the map's keys for a policy save and from its
            // values for a policy_apply save. For any other saveFrom the list stays empty, and the
            // query filters on IN ('').
            switch (this.saveFrom)
            {
                case SaveFrom.policy:
                    lstSerial = this.item_keyVSPolicyKeys.Keys.ToList<string>();
                    break;

                case SaveFrom.policy_apply:
                    lstSerial = this.item_keyVSPolicyKeys.Values.ToList<string>();
                    break;
            }
            // Projected count is AllCnt + (added keys - added keys already present) - RemoveCnt,
            // where RemoveCnt counts only the removal keys that actually exist. Example: 8
            // entries, 3 keys added of which 1 already exists, 2 present keys removed gives 8 +
            // (3-1) - 2 = 8; with limit 7 that policy is returned. A policy with no rows in
            // policy_web_upload_whitelist never appears, because t1 is selected from that table.
            string sql = string.Format("\r\nSELECT p.policy_name, t1.policy_key,{3}-t1.AddExistCnt AS AddCnt,RemoveCnt,AllCnt,AllCnt+({3}-t1.AddExistCnt)-RemoveCnt AS Cnt\r\nFROM\r\n(\r\n    SELECT DISTINCT policy_key,\r\n    (\r\n         SELECT COUNT(*) FROM policy_web_upload_whitelist pww1 WHERE pww1.policy_key=pww.policy_key\r\n         AND pww1.whitelist_key IN ('{1}')\r\n    ) AS AddExistCnt,\r\n    (\r\n         SELECT COUNT(*) FROM policy_web_upload_whitelist pww1 WHERE pww1.policy_key=pww.policy_key\r\n         AND pww1.whitelist_key IN ('{2}')\r\n    ) AS RemoveCnt\r\n    ,\r\n    (\r\n        SELECT COUNT(*) FROM policy_web_upload_whitelist pww1 WHERE pww1.policy_key=pww.policy_key\r\n    ) AS AllCnt\r\n\t    FROM policy_web_upload_whitelist pww\r\n\t    WHERE policy_key IN ('{0}')\r\n)t1\r\nINNER JOIN policy p ON p.serial=t1.policy_key\r\nWHERE (AllCnt+({3}-t1.AddExistCnt)-RemoveCnt)>{4}\r\n", new object[] { string.Join("','", lstSerial.Select(s => EscapeSqlLiteral(s))), string.Join("','", LstAddWebWhiteKey.Select(s => EscapeSqlLiteral(s))), string.Join("','", LstRemoveWebWhiteKey.Select(s => EscapeSqlLiteral(s))), LstAddWebWhiteKey.Count, iWebWhiteLimit });
            // The parameter array is empty because all values were already formatted into the SQL
            // text.
            DataTable dt = db.getTable(sql, new object[0]);
            // The SQL names the column Cnt but the code reads "cnt", which works because DataTable
            // column lookup by name falls back to a case-insensitive match. COUNT arithmetic can
            // come back as Int64 or Int32 depending on the provider, so the column type is checked
            // before the value is read. A null key or name becomes an empty string.
            return (from i in dt.AsEnumerable() select new Pinfo { serial = i.IsNull("policy_key") ? string.Empty : i.Field<string>("policy_key"), policy_name = i.IsNull("policy_name") ? string.Empty : i.Field<string>("policy_name"), CountAfterAdd = (dt.Columns["cnt"].DataType.Name.Equals("Int64") ? System.Convert.ToInt32(i.Field<long>("cnt")) : i.Field<int>("cnt")) }).ToList<Pinfo>();
        }

        /// <summary>
        /// Clears the audit-file detail rows for the policy, then queues a parameterized insert
        /// with one parameter row per item from Getpolicy_audit_files_detail_InsertRows. When there
        /// are no rows only the DELETE is queued, so saving an empty set still empties the table
        /// for this policy.
        /// </summary>
        private void Getpolicy_audit_files_detailSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_audit_files_detail WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            // The command text and the parameter type/size info are both taken from the same
            // insert template, so they describe the same parameters.
            pps.sql = da.getNewCMD(policy_audit_files_detail_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_audit_files_detail_insert_sql);
            pps.ParametersRows = Getpolicy_audit_files_detail_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// Deletes only rows whose type is null or 0, leaving the type 1 rows that
        /// Getpolicy_deny_appGrpSql manages. The insert entries are not built here: SetDenyApp
        /// receives lst_sqls and the collected rows.
        /// </summary>
        private void Getpolicy_deny_appSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_deny_app WHERE isnull(type,0)=0 and policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            List<List<object>> ParametersWithAll = Getpolicy_deny_app_InsertRows(new_policy_key);
            if (ParametersWithAll.Count > 0)
            {
                policy_deny_appService.create().SetDenyApp(lst_sqls, ParametersWithAll);
            }
        }


        /// <summary>
        /// Group counterpart of Getpolicy_deny_appSql. It deletes only type 1 rows for the policy,
        /// so the two methods can run for the same policy without removing each other's rows.
        /// </summary>
        private void Getpolicy_deny_appGrpSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_deny_app WHERE isnull(type,0)=1 and policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = da.getNewCMD(policy_policy_deny_app_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_deny_app_insert_sql);
            pps.ParametersRows = Getpolicy_deny_app_InsertGrpRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// Same delete-then-insert pattern for screen-capture apps; the insert is queued only when
        /// Getpolicy_screencapture_app_InsertRows returns at least one row.
        /// </summary>
        private void Getpolicy_screencapture_appSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_screencapture_app WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = da.getNewCMD(policy_policy_screencapture_app_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_screencapture_app_insert_sql);
            pps.ParametersRows = Getpolicy_screencapture_app_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// Same delete-then-insert pattern for policy URLs, keyed by the quoted policy key string.
        /// </summary>
        private void Getpolicy_urlSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_url WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = da.getNewCMD(policy_policy_url_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_url_insert_sql);
            pps.ParametersRows = Getpolicy_url_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// Same delete-then-insert pattern for USB device entries of the policy.
        /// </summary>
        private void Getpolicy_usb_devicesSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_usb_devices WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = da.getNewCMD(policy_policy_usb_devices_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_usb_devices_insert_sql);
            pps.ParametersRows = Getpolicy_usb_devices_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// Same delete-then-insert pattern for portable device entries of the policy.
        /// </summary>
        private void Getpolicy_portable_devicesSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_portable_devices WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = da.getNewCMD(policy_policy_portable_devices_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_portable_devices_insert_sql);
            pps.ParametersRows = Getpolicy_portable_devices_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// The key column is wrapped by GuidToStr for the current provider, so the DELETE compares
        /// it as text against an N'' literal. The insert comes back from
        /// Getpolicy_nic_white_list_InsertRows as ready SQL text, not as parameter rows, and it is
        /// queued only when that text is not blank.
        /// </summary>
        private void Getpolicy_nic_white_listSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            string KeyName = DataAccessLayer.GuidToStr(da.isMySQL, "policy_key", "");
            pps.sql = string.Format("DELETE FROM policy_nic_white_list WHERE {1} = N'{0}';", EscapeSqlLiteral(new_policy_key), KeyName);
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = Getpolicy_nic_white_list_InsertRows(new_policy_key);
            if (!pps.sql.Trim().Equals(string.Empty))
            {
                lst_sqls.Add(pps);
            }
        }

        private void Getpolicy_deny_print_appSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            policy_deny_print_appService dpapp = policy_deny_print_appService.create();
            // The DELETE text comes from the deny-print service, called with a list holding just
            // this policy key.
            pps.sql = dpapp.GetDeleteSQL(new List<string> { new_policy_key });
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = Getpolicy_deny_print_app_InsertRows(new_policy_key);
            if (!pps.sql.Trim().Equals(string.Empty))
            {
                lst_sqls.Add(pps);
            }
        }

        /// <summary>
        /// Adds no DELETE. Each watermark field present in _pset.ModifyItems adds its own UPDATE to
        /// one StringBuilder, and the whole batch goes into a single list entry. The policy key
        /// goes through StrToGuid and is placed unquoted after policy_key=.
        /// </summary>
        private void Getpolicy_src_watermarkSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            string policy_key = DataAccessLayer.StrToGuid(da.isMySQL, new_policy_key);
            List<List<DbParameter>> ParametersWithAll = new List<List<DbParameter>>();
            StringBuilder sb = new StringBuilder();
            if (_pset.ModifyItems.Keys.Contains("FullScreen"))
            {
                // Y is passed as the fallback for this conversion; the other fields likewise pass
                // their own fallback, such as 50, 20 or 0x000000.
                string fullscreen = Convert.ConvertObjToString(_pset.ModifyItems["FullScreen"], "Y");          //screenmark需要         
                sb.AppendFormat("UPDATE policy_src_watermark SET fullscreen='{0}' WHERE policy_key={1}; ", EscapeSqlLiteral(fullscreen), policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_ceFullFill"))
            {
                string fullfill = Convert.ConvertObjToString(_pset.ModifyItems["cem_ceFullFill"], "Y");          //screenmark需要         
                sb.AppendFormat("UPDATE policy_src_watermark SET fullfill='{0}' WHERE policy_key={1}; ", EscapeSqlLiteral(fullfill), policy_key);

            }
            // Types 0 and 2 are only written to rows that already have non-empty watermark text,
            // or when non-empty text is set in the same save, so a type that needs text is never
            // set on a row without it.
            if (_pset.ModifyItems.Keys.Contains("cem_type"))
            {
                string type = Convert.ConvertObjToString(_pset.ModifyItems["cem_type"], "0");          //screenmark需要         
                string sqlWhere = string.Empty;
                // Example: cem_type "2" with cem_watermark_text "   " trims to empty, so
                // newTextSet is false and the type UPDATE only touches rows that already hold
                // non-empty text.
                bool newTextSet = _pset.ModifyItems.Keys.Contains("cem_watermark_text") && !Convert.ConvertObjToString(_pset.ModifyItems["cem_watermark_text"], string.Empty).Trim().Equals(string.Empty);
                if ((type.Equals("0") || type.Equals("2")) && !newTextSet)
                {
                    sqlWhere = " AND ISNULL(watermark_text,N'')<>N''";
                }
                // This type UPDATE is appended before the watermark_text UPDATE. So when type 1
                // and blank text are saved together, the type changes first and the blank-text
                // UPDATE then finds a type other than 0 or 2 and applies.
                sb.AppendFormat("UPDATE policy_src_watermark SET type='{0}' WHERE policy_key={1} {2}; ", EscapeSqlLiteral(type), policy_key, sqlWhere);
            }
            if (_pset.ModifyItems.Keys.Contains("cem_pic_start_x"))
            {
                int pic_start_x = Convert.ConvertObjToInt(_pset.ModifyItems["cem_pic_start_x"], 50);          //screenmark需要         
                sb.AppendFormat("UPDATE policy_src_watermark SET pic_start_x={0} WHERE policy_key={1}; ", pic_start_x, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_pic_start_y"))
            {
                int pic_start_y = Convert.ConvertObjToInt(_pset.ModifyItems["cem_pic_start_y"], 50);          //screenmark需要         
                sb.AppendFormat("UPDATE policy_src_watermark SET pic_start_y={0} WHERE policy_key={1}; ", pic_start_y, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_watermark_text"))
            {
                string watermark_text = Convert.ConvertObjToString(_pset.ModifyItems["cem_watermark_text"], string.Empty);          //screenmark需要
                string sqlWhere = string.Empty;
                if (watermark_text.Trim().Equals(string.Empty))
                {
                    // Blank text is written only to rows whose type is neither 0 nor 2, and a null
                    // type counts as 0. Example: a row with type '0' receiving blank text matches
                    // nothing and keeps its old text.
                    sqlWhere = " AND (ISNULL(type,'0')<>'0' AND ISNULL(type,'0')<>'2')";
                }
                sb.AppendFormat("UPDATE policy_src_watermark SET watermark_text=N'{0}' WHERE policy_key={1} {2}; ", EscapeSqlLiteral(watermark_text), policy_key, sqlWhere);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_scr_watermark_Font"))
            {
                string font = Convert.ConvertObjToString(_pset.ModifyItems["cem_scr_watermark_Font"], "segoe UI");            //screenmark需要
                sb.AppendFormat("UPDATE policy_src_watermark SET font=N'{0}' WHERE policy_key={1}; ", EscapeSqlLiteral(font), policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_font_size"))
            {
                int font_size = Convert.ConvertObjToInt(_pset.ModifyItems["cem_font_size"], 20);          //screenmark需要
                sb.AppendFormat("UPDATE policy_src_watermark SET font_size={0} WHERE policy_key={1}; ", font_size, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_text_color"))
            {
                string text_color = Convert.ConvertObjToString(_pset.ModifyItems["cem_text_color"], "0x000000");      //screenmark需要
                sb.AppendFormat("UPDATE policy_src_watermark SET text_color='{0}' WHERE policy_key={1}; ", EscapeSqlLiteral(text_color), policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_text_start_x"))
            {
                int text_start_x = Convert.ConvertObjToInt(_pset.ModifyItems["cem_text_start_x"], 150);     //screenmark需要          
                sb.AppendFormat("UPDATE policy_src_watermark SET text_start_x='{0}' WHERE policy_key={1}; ", text_start_x, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_text_start_y"))
            {
                int text_start_y = Convert.ConvertObjToInt(_pset.ModifyItems["cem_text_start_y"], 40);     //screenmark需要          
                sb.AppendFormat("UPDATE policy_src_watermark SET text_start_y='{0}' WHERE policy_key={1}; ", text_start_y, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_text_rotation"))
            {
                int text_rotation = Convert.ConvertObjToInt(_pset.ModifyItems["cem_text_rotation"], 0);          //screenmark需要         
                sb.AppendFormat("UPDATE policy_src_watermark SET text_rotation={0} WHERE policy_key={1}; ", text_rotation, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_transparency"))
            {
                int transparency = Convert.ConvertObjToInt(_pset.ModifyItems["cem_transparency"], 30);    //screenmark需要           
                sb.AppendFormat("UPDATE policy_src_watermark SET transparency={0} WHERE policy_key={1}; ", transparency, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_horizontal_spacing"))
            {
                int horizontal_spacing = Convert.ConvertObjToInt(_pset.ModifyItems["cem_horizontal_spacing"], 800);      //screenmark需要
                sb.AppendFormat("UPDATE policy_src_watermark SET horizontal_spacing={0} WHERE policy_key={1}; ", horizontal_spacing, policy_key);

            }
            if (_pset.ModifyItems.Keys.Contains("cem_vertical_spacing"))
            {
                int vertical_spacing = Convert.ConvertObjToInt(_pset.ModifyItems["cem_vertical_spacing"], 150);           //screenmark需要
                sb.AppendFormat("UPDATE policy_src_watermark SET vertical_spacing={0} WHERE policy_key={1}; ", vertical_spacing, policy_key);

            }
            DataAccessLayer.ParameterPrepareSql policy_src_watermarkNoTextPPS = new DataAccessLayer.ParameterPrepareSql();
            // A full policy_src_watermark object under ScrWaterMarkModified adds one UPDATE of
            // every field after the per-field updates, so its values win when both are present.
            // Only watermark_text is passed as the @watermark_text parameter; the other values are
            // inlined.
            if (_pset.ModifyItems.ContainsKey("ScrWaterMarkModified") && _pset.ModifyItems["ScrWaterMarkModified"] != null && _pset.ModifyItems["ScrWaterMarkModified"] is policy_src_watermark)
            {
                policy_src_watermark SrcWM = _pset.ModifyItems["ScrWaterMarkModified"] as policy_src_watermark;
                sb.AppendFormat(@"
UPDATE policy_src_watermark 
SET pic_start_x={1},pic_start_y={2},watermark_text=@watermark_text,font=N'{3}',font_size={4},text_start_x={5},text_start_y={6}
,text_rotation={7},transparency={8},horizontal_spacing={9},vertical_spacing={10},text_color='{11}',fullfill='{12}',type='{13}'
 WHERE policy_key={0};
", policy_key, SrcWM.pic_start_x, SrcWM.pic_start_y, EscapeSqlLiteral(SrcWM.font), SrcWM.font_size, SrcWM.text_start_x, SrcWM.text_start_y, SrcWM.text_rotation, SrcWM.transparency, SrcWM.horizontal_spacing, SrcWM.vertical_spacing, EscapeSqlLiteral(SrcWM.text_color), EscapeSqlLiteral(SrcWM.fullfill), EscapeSqlLiteral(SrcWM.type));
                ParametersWithAll.Add(new List<DbParameter>() { da.CreateParameter("@watermark_text", SrcWM.watermark_text) });
                // The parameter list is attached only in this branch, so a batch made only of
                // per-field updates carries no parameters.
                policy_src_watermarkNoTextPPS.ParametersWithAll = ParametersWithAll;
            }
            // The entry is queued only when at least one UPDATE was produced, so nothing is added
            // when no watermark key was modified.
            if (sb.Length > 0)
            {
                policy_src_watermarkNoTextPPS.sql = sb.ToString();
                lst_sqls.Add(policy_src_watermarkNoTextPPS);
            }
        }

        /// <summary>
        /// Updates the existing backup row of the policy field by field, and each modified key gets
        /// its own parameterized entry. There is no DELETE or INSERT here, so if the policy has no
        /// policy_web_upload_backup row these UPDATEs change nothing.
        /// </summary>
        private void Getpolicy_web_upload_backupSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            string policy_key = DataAccessLayer.StrToGuid(da.isMySQL, new_policy_key);
            if (_pset.ModifyItems.Keys.Contains("cem_BackupPath"))
            {
                string backup_path = Convert.ConvertObjToString(_pset.ModifyItems["cem_BackupPath"], string.Empty);
                string sqlBackupPath = string.Format("UPDATE policy_web_upload_backup SET backup_path=@backup_path WHERE policy_key={0}; ", policy_key);
                DataAccessLayer.ParameterPrepareSql sqlBackupPatheNoTextPPS = new DataAccessLayer.ParameterPrepareSql();
                sqlBackupPatheNoTextPPS.sql = sqlBackupPath;
                sqlBackupPatheNoTextPPS.ParametersWithAll = new List<List<DbParameter>>(){
                    new List<DbParameter>(){
                        da.CreateParameter("@backup_path", backup_path)}
                };
                lst_sqls.Add(sqlBackupPatheNoTextPPS);
            }
            if (_pset.ModifyItems.Keys.Contains("cem_AvaiableLimit"))
            {
                // 1 is passed as the fallback when the limit value is converted to an int.
                int available_space_limit = Convert.ConvertObjToInt(_pset.ModifyItems["cem_AvaiableLimit"], 1);
                string sqlAvaiableLimit = string.Format("UPDATE policy_web_upload_backup SET available_space_limit=@available_space_limit WHERE policy_key={0}; ", policy_key);
                DataAccessLayer.ParameterPrepareSql sqlAvaiableLimitNoTextPPS = new DataAccessLayer.ParameterPrepareSql();
                sqlAvaiableLimitNoTextPPS.sql = sqlAvaiableLimit;
                sqlAvaiableLimitNoTextPPS.ParametersWithAll = new List<List<DbParameter>>(){
                    new List<DbParameter>(){
                        da.CreateParameter("@available_space_limit", available_space_limit)}
                };
                lst_sqls.Add(sqlAvaiableLimitNoTextPPS);
            }
            if (_pset.ModifyItems.Keys.Contains("cem_AccInfo"))
            {
                // If the value is null or not an AccInfo, a new AccInfo is used, so account,
                // password and domain_name are written with whatever a fresh instance holds.
                AccInfo acc = (_pset.ModifyItems["cem_AccInfo"] != null && _pset.ModifyItems["cem_AccInfo"] is AccInfo) ? _pset.ModifyItems["cem_AccInfo"] as AccInfo : new AccInfo();
                string sqlAcc = string.Format("UPDATE policy_web_upload_backup SET account=@account,password=@password,domain_name=@domain_name WHERE policy_key={0}; ", policy_key);
                DataAccessLayer.ParameterPrepareSql AccNoTextPPS = new DataAccessLayer.ParameterPrepareSql();
                AccNoTextPPS.sql = sqlAcc;
                AccNoTextPPS.ParametersWithAll = new List<List<DbParameter>>(){
                    new List<DbParameter>(){
                        da.CreateParameter("@account", acc.account),
                        da.CreateParameter("@password", acc.password),
                        da.CreateParameter("@domain_name", acc.domain_name)}
                };
                lst_sqls.Add(AccNoTextPPS);
            }
            if (_pset.ModifyItems.Keys.Contains("cem_WebUploadBackupWhiteEnable"))
            {
                // N is passed as the fallback for the whitelist flag.
                string whitelist_enable = Convert.ConvertObjToString(_pset.ModifyItems["cem_WebUploadBackupWhiteEnable"], "N");
                string sqlWhitelist = string.Format("UPDATE policy_web_upload_backup SET whitelist_enable=@whitelist_enable WHERE policy_key={0}; ", policy_key);
                DataAccessLayer.ParameterPrepareSql WhitelistNoTextPPS = new DataAccessLayer.ParameterPrepareSql();
                WhitelistNoTextPPS.sql = sqlWhitelist;
                WhitelistNoTextPPS.ParametersWithAll = new List<List<DbParameter>>(){
                    new List<DbParameter>(){
                        da.CreateParameter("@whitelist_enable", whitelist_enable)}
                };
                lst_sqls.Add(WhitelistNoTextPPS);
            }
        }

        /// <summary>
        /// Unlike the URL or SSID deletes, the key here goes through StrToGuid and is placed
        /// unquoted. The insert is ready SQL text and is queued only when it is not blank.
        /// </summary>
        private void Getpolicy_src_watermark_appSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            string policy_key = DataAccessLayer.StrToGuid(da.isMySQL, new_policy_key);
            pps.sql = string.Format("DELETE FROM policy_src_watermark_app WHERE policy_key = {0};", policy_key);
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = Getpolicy_src_watermark_app_InsertRows(new_policy_key);
            if (!pps.sql.Trim().Equals(string.Empty))
            {
                lst_sqls.Add(pps);
            }
        }

        private void Getpolicy_web_upload_backup_whitelistSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            policy_web_upload_backup_whitelistService wubw = policy_web_upload_backup_whitelistService.create();
            // The delete side can be several entries, so they are added with AddRange before the
            // insert.
            lst_sqls.AddRange(wubw.GetDeletePPS(new_policy_key));
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = Getpolicy_web_upload_backup_whitelist_InsertRows(new_policy_key);
            if (!pps.sql.Trim().Equals(string.Empty))
            {
                lst_sqls.Add(pps);
            }
        }



        /// <summary>
        /// Same delete-then-insert pattern for SSID entries; no insert is queued when there are no
        /// rows.
        /// </summary>
        private void Getpolicy_ssidSql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_ssid WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = da.getNewCMD(policy_policy_ssid_insert_sql);
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_ssid_insert_sql);
            pps.ParametersRows = Getpolicy_ssid_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }
        /// <summary>
        /// The gateway insert template holds a {0} placeholder for the new row ID expression, which
        /// is filled in before the command is built.
        /// </summary>
        private void Getpolicy_gatewaySql(DataAccessLayer da, DataAccessLayer.ParameterPrepareSql pps, System.Collections.Generic.List<DataAccessLayer.ParameterPrepareSql> lst_sqls, string new_policy_key)
        {
            pps = new DataAccessLayer.ParameterPrepareSql();
            pps.sql = string.Format("DELETE FROM policy_gateway WHERE policy_key = '{0}';", EscapeSqlLiteral(new_policy_key));
            lst_sqls.Add(pps);
            pps = new DataAccessLayer.ParameterPrepareSql();
            string strsqlNewId = "newid()";
            string sqlWantToReplace = policy_policy_gateway_insert_sql;
            // The provider name must match exactly. For MySQL the ID becomes UUID_TO_BIN(UUID())
            // and the template is first converted with ConverToMySQL; for any other provider
            // newid() is used.
            if (da.ProviderName == "MySql.Data.MySqlClient")
            {
                strsqlNewId = "UUID_TO_BIN(UUID())";
                sqlWantToReplace = da.ConverToMySQL(sqlWantToReplace, true);
            }
            // Because the template goes through string.Format, any other literal braces in it must
            // be doubled or this call throws a FormatException.
            sqlWantToReplace = string.Format(sqlWantToReplace, strsqlNewId);
            pps.sql = da.getNewCMD(sqlWantToReplace);
            // The parameter info is read from the unconverted, unformatted template, while the
            // command text comes from the converted and formatted one.
            pps.ParametersWithTypeAndSize = da.getParameterInfoFromSQLCmd(policy_policy_gateway_insert_sql);
            pps.ParametersRows = Getpolicy_gateway_InsertRows(new_policy_key);
            if (pps.ParametersRows.Count > 0)
            {
                lst_sqls.Add(pps);
            }
        }
    }
}
