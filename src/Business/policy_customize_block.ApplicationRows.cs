/*
 * Builds the rows that a policy's child tables get for one policy key: screen watermark
 * applications, web upload backup whitelist entries, URLs, screen capture applications, denied
 * applications and denied application groups. Pending additions and removals are read from
 * _pset.ModifyItems under fixed keys. Each Get..._InsertRows method uses the same merge. When
 * _item_keyVSPolicyKeys holds exactly one entry, only the added items are used. Otherwise the rows
 * already held in the matching _lstn_ list are kept unless their key is being removed, and the
 * additions left over are appended. The watermark and whitelist methods return ready SQL insert
 * statements, and the others return rows as object lists.
 */
using Newtonsoft.Json.Linq;
using Model = BelbeTra.Entity.Model;
using PolicyEntities = BelbeTra.Entity.PolicyEntities;
using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace BelbeTra.BLL.Business
{
    public partial class policy_customize_block : BaseService, Ipolicy_customize_block
    {
        #region getpolicy_src_watermark_app
        /// <summary>
        /// Returns one insert statement per resulting row, joined into a single string, or an empty
        /// string when there is nothing to insert. Example of the merge with existing serials A, B
        /// and C, removals B, and additions c and D. A is kept as is. B is dropped. C matches c
        /// without regard to case, so its row uses "c" and c leaves the add list. D is appended
        /// last. Result: A, c, D.
        /// </summary>
        private string Getpolicy_src_watermark_app_InsertRows(string policy_key)
        {
            List<scr_watermark_app> list_app = new List<scr_watermark_app>();
            List<List<object>> list = new List<List<object>>();
            DataAccessLayer DAL = SQL.getDAL();
            StringBuilder sb = new StringBuilder();

            // With a single entry in the map, the rows in _lstn_policy_src_watermark_app are not
            // used at all, so the result holds only the added applications.
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                list_app = lstGetPolicySrcWaterMarkAddRows();
            }
            else
            {
                List<scr_watermark_app> list_app_add = new List<scr_watermark_app>();
                List<string> list_app_remove_serials = new List<string>();

                list_app = lstGetPolicySrcWaterMarkAddRows();

                // The remove list is copied into a new list, and its serials are lowercased so
                // they match the existing rows without regard to case.
                if (_pset.ModifyItems.ContainsKey("SrcWaterMarkAppRemove"))
                {
                    var list_app_remove_tmp = _pset.ModifyItems["SrcWaterMarkAppRemove"] as List<scr_watermark_app>;
                    var array = new scr_watermark_app[list_app_remove_tmp.Count];
                    list_app_remove_tmp.CopyTo(array);
                    list_app_remove_serials = new List<scr_watermark_app>(array).Select(i => i.serial.ToLower()).ToList();
                }

                // An existing row whose serial is in the remove list is skipped here. An added
                // item with that same serial is not matched in this loop, so it stays in list_app
                // and is still appended below.
                foreach (var i in _lstn_policy_src_watermark_app)
                {
                    //如果table中的serial，不在需要删除的serial列表中
                    if (!list_app_remove_serials.Contains(i.serial.ToLower()))
                    {
                        // Every added item with this serial is collected. All of them are removed
                        // from list_app, but only one row is written, so duplicate additions of an
                        // existing serial collapse into that single row.
                        List<scr_watermark_app> list_tmp = list_app.Where(j => j.serial.ToLower() == i.serial.ToLower()).ToList();
                        List<object> row = null;
                        if (list_tmp.Count > 0)
                        {
                            // The serial is taken from the added item, so when the two differ only
                            // in case, the row keeps the added item's spelling.
                            row = new List<object> { System.Guid.NewGuid().ToString(), policy_key, list_tmp[0].serial };
                            foreach (scr_watermark_app l in list_tmp)
                            {
                                list_app.Remove(l);
                            }
                        }
                        else
                        {
                            row = new List<object> { System.Guid.NewGuid().ToString(), policy_key, i.serial };
                        }
                        list.Add(row);
                    }
                }
            }
            // Holds the additions that matched no kept existing row, or all additions in the
            // single-entry case. Each one becomes its own row, so duplicates here produce
            // duplicate rows.
            foreach (scr_watermark_app i in list_app)
            {
                List<object> row = new List<object> { System.Guid.NewGuid().ToString(), policy_key, i.serial };
                list.Add(row);
            }

            // The policy key is the same for every statement, so it is converted once, outside the
            // loop.
            string s_config_key = DataAccessLayer.StrToGuid(DAL.isMySQL, policy_key);
            foreach (List<object> row in list)
            {
                // A new key expression is requested for each statement, based on whether the
                // database is MySQL.
                string s_key = DataAccessLayer.SerialByDBType(DAL.isMySQL);
                // Index 2 of each row holds the application serial. Indexes 0 and 1 are not read
                // when the SQL text is built.
                string s_application_key = DataAccessLayer.StrToGuid(DAL.isMySQL, row[2].ToString());
                sb.AppendFormat("insert into policy_src_watermark_app(serial,policy_key,app_key) values({0},{1},{2});",
                    s_key, s_config_key, s_application_key);
            }
            return sb.ToString();
        }
        #endregion

        #region getpolicy_web_upload_backup_whitelist
        /// <summary>
        /// Uses the same merge and SQL building as the watermark method. The differences are the
        /// removal key "cem_WhiteList_Remove", the source list
        /// _lstn_policy_web_upload_backup_whitelist, and the target column whitelist_key. Serials
        /// are again compared in lowercase.
        /// </summary>
        private string Getpolicy_web_upload_backup_whitelist_InsertRows(string policy_key)
        {
            List<web_upload_backup_whitelist> list_app = new List<web_upload_backup_whitelist>();
            List<List<object>> list = new List<List<object>>();
            DataAccessLayer DAL = SQL.getDAL();
            StringBuilder sb = new StringBuilder();
            
            if (_item_keyVSPolicyKeys.Count == 1)
            {
                list_app = lstGetPolicyWebUploadBackupAddRows();
            }
            else
            {
                List<web_upload_backup_whitelist> list_app_add = new List<web_upload_backup_whitelist>();
                List<string> list_app_remove_serials = new List<string>();

                list_app = lstGetPolicyWebUploadBackupAddRows();

                // Removal serials are lowercased to match the case-insensitive comparison in the
                // loop below.
                if (_pset.ModifyItems.ContainsKey("cem_WhiteList_Remove"))
                {
                    var list_app_remove_tmp = _pset.ModifyItems["cem_WhiteList_Remove"] as List<web_upload_backup_whitelist>;
                    var array = new web_upload_backup_whitelist[list_app_remove_tmp.Count];
                    list_app_remove_tmp.CopyTo(array);
                    list_app_remove_serials = new List<web_upload_backup_whitelist>(array).Select(i => i.serial.ToLower()).ToList();
                }

                foreach (var i in _lstn_policy_web_upload_backup_whitelist)
                {
                    //如果table中的serial，不在需要删除的serial列表中
                    if (!list_app_remove_serials.Contains(i.serial.ToLower()))
                    {
                        // Matched additions are removed from list_app so the trailing loop does
                        // not insert the same whitelist entry twice.
                        List<web_upload_backup_whitelist> list_tmp = list_app.Where(j => j.serial.ToLower() == i.serial.ToLower()).ToList();
                        List<object> row = null;
                        if (list_tmp.Count > 0)
                        {
                            row = new List<object> { System.Guid.NewGuid().ToString(), policy_key, list_tmp[0].serial };
                            foreach (web_upload_backup_whitelist l in list_tmp)
                            {
                                list_app.Remove(l);
                            }
                        }
                        else
                        {
                            row = new List<object> { System.Guid.NewGuid().ToString(), policy_key, i.serial };
                        }
                        list.Add(row);
                    }
                }
            }
            foreach (web_upload_backup_whitelist i in list_app)
            {
                List<object> row = new List<object> { System.Guid.NewGuid().ToString(), policy_key, i.serial };
                list.Add(row);
            }

            // Each row yields one statement that ends with a semicolon, so the returned text can
            // hold several statements in sequence.
            string s_config_key = DataAccessLayer.StrToGuid(DAL.isMySQL, policy_key);
            foreach (List<object> row in list)
            {
                string s_key = DataAccessLayer.SerialByDBType(DAL.isMySQL);
                string s_application_key = DataAccessLayer.StrToGuid(DAL.isMySQL, row[2].ToString());
                sb.AppendFormat("insert into policy_web_upload_backup_whitelist(serial,policy_key,whitelist_key) values({0},{1},{2});",
                    s_key, s_config_key, s_application_key);
            }

            return sb.ToString();
        }
        #endregion

        #region getpolicy_url
        /// <summary>
        /// Only entries marked selected == "Y" or always_deny == "Y" count as additions. Without
        /// the "url_add" key, the result is an empty list.
        /// </summary>
        private List<PolicyEntities.UrlForSelect> lstGetUrlAddRows()
        {
            List<PolicyEntities.UrlForSelect> listAdd_url = new List<PolicyEntities.UrlForSelect>();
            if (this._pset.ModifyItems.ContainsKey("url_add"))
            {
                // The filter runs on the DeepClone result, and the ToList here builds a new list.
                // Removing matches from it in Getpolicy_url_InsertRows therefore leaves the stored
                // list unchanged.
                listAdd_url = (_pset.ModifyItems["url_add"] as List<PolicyEntities.UrlForSelect>).DeepClone().Where(i => i.selected == "Y" || i.always_deny == "Y").ToList();
            }
            return listAdd_url;
        }
        /// <summary>
        /// Returns rows of four values: a new Guid, the policy key, url_key and always_deny. Unlike
        /// the serial-based methods, url_key is compared exactly, including case.
        /// </summary>
        private List<List<object>> Getpolicy_url_InsertRows(string policy_key)
        {
            List<PolicyEntities.UrlForSelect> list_url = new List<PolicyEntities.UrlForSelect>();
            List<List<object>> list = new List<List<object>>();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                list_url = lstGetUrlAddRows();
            }
            else
            {
                List<PolicyEntities.UrlForSelect> list_url_add = new List<PolicyEntities.UrlForSelect>();

                List<string> list_url_remove_serials = new List<string>();
                list_url = lstGetUrlAddRows();
                if (_pset.ModifyItems.ContainsKey("url_remove"))
                {
                    // Only removal entries with selected == "Y" are applied. An unselected entry
                    // in "url_remove" leaves its existing URL row in place.
                    list_url_remove_serials = (_pset.ModifyItems["url_remove"] as List<PolicyEntities.UrlForSelect>).DeepClone().Where(i => i.selected == "Y").ToList().Select(i => i.url_key).ToList();
                }
                foreach (var i in _lstn_policy_url)
                {
                    //如果table中的serial，不在需要删除的serial列表中
                    if (!list_url_remove_serials.Contains(i.url_key))
                    {
                        // When an added URL matches a kept row, the row takes always_deny from the
                        // added item. This lets an addition change the deny flag of a URL that
                        // already exists.
                        List<PolicyEntities.UrlForSelect> list_tmp = list_url.Where(j => j.url_key == i.url_key).ToList();
                        List<object> row = null;
                        if (list_tmp.Count > 0)
                        {
                            row = new List<object> { System.Guid.NewGuid(), policy_key, list_tmp[0].url_key, list_tmp[0].always_deny };
                            foreach (PolicyEntities.UrlForSelect l in list_tmp)
                            {
                                list_url.Remove(l);
                            }
                        }
                        else
                        {
                            row = new List<object> { System.Guid.NewGuid(), policy_key, i.url_key, i.always_deny };
                        }
                        list.Add(row);
                    }
                }
            }
            // Additions left over after the merge are appended with their own always_deny value.
            foreach (PolicyEntities.UrlForSelect i in list_url)
            {
                List<object> row = new List<object> { System.Guid.NewGuid(), policy_key, i.url_key,i.always_deny };
                list.Add(row);
            }

            return list;
        }
        #endregion

        #region getpolicy_screencapture_app
        /// <summary>
        /// Copies the stored DataRow list through an array into a new list. Removing matched rows
        /// later in Getpolicy_screencapture_app_InsertRows therefore does not shrink the list kept
        /// in ModifyItems. The DataRow objects themselves are shared.
        /// </summary>
        private List<DataRow> lstGetScreenCaptureAppAddRows()
        {
            List<DataRow> t = new List<DataRow>();
            if (_pset.ModifyItems.ContainsKey("capture_application_key_add"))
            {
                var tmp = (_pset.ModifyItems["capture_application_key_add"] as List<DataRow>);
                var array = new DataRow[tmp.Count];
                tmp.CopyTo(array);
                t = new List<DataRow>(array);
            }
            return t;
        }
        /// <summary>
        /// Rows are keyed by the "application_key" column of the added DataRows and by app_key of
        /// the existing _lstn_policy_screencapture_app entries. Keys are compared exactly, and each
        /// row holds a new Guid, the policy key and the application key.
        /// </summary>
        private List<List<object>> Getpolicy_screencapture_app_InsertRows(string policy_key)
        {
            List<DataRow> list_app = new List<DataRow>();
            List<List<object>> list = new List<List<object>>();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                list_app = lstGetScreenCaptureAppAddRows();
            }
            else
            {
                List<DataRow> list_app_add = new List<DataRow>();
                List<string> list_app_remove_serials = new List<string>();

                list_app = lstGetScreenCaptureAppAddRows();

                if (_pset.ModifyItems.ContainsKey("capture_application_key_remove"))
                {
                    var list_app_remove_tmp = _pset.ModifyItems["capture_application_key_remove"] as List<DataRow>;
                    var array = new DataRow[list_app_remove_tmp.Count];
                    list_app_remove_tmp.CopyTo(array);
                    // Removal keys come from each removed row's "application_key" field, read as a
                    // string.
                    list_app_remove_serials = new List<DataRow>(array).Select(i => i.Field<string>("application_key")).ToList();
                }

                foreach (var i in _lstn_policy_screencapture_app)
                {
                    //如果table中的serial，不在需要删除的serial列表中
                    if (!list_app_remove_serials.Contains(i.app_key))
                    {
                        // Every added row with the same application key is taken out of list_app.
                        // A key added twice therefore yields one row when it already exists, but
                        // two rows when it is new.
                        List<DataRow> list_tmp = list_app.Where(j => j.Field<string>("application_key") == i.app_key).ToList();
                        List<object> row = null;
                        if (list_tmp.Count > 0)
                        {
                            row = new List<object> { System.Guid.NewGuid(), policy_key, list_tmp[0].Field<string>("application_key") };
                            foreach (DataRow l in list_tmp)
                            {
                                list_app.Remove(l);
                            }
                        }
                        else
                        {
                            row = new List<object> { System.Guid.NewGuid(), policy_key, i.app_key };
                        }
                        list.Add(row);
                    }
                }
            }
            foreach (DataRow i in list_app)
            {
                List<object> row = new List<object> { System.Guid.NewGuid(), policy_key, i.Field<string>("application_key") };
                list.Add(row);
            }

            return list;
        }
        #endregion

        #region 拒绝访问应用程序
        /// <summary>
        /// Returns the DeepClone of the "application_key_add" list, or an empty list when that key
        /// is absent. Unlike URL additions, these entries are not filtered by a selected flag.
        /// </summary>
        private List<PolicyEntities.AppForSelect> lstGetApplicationKeyAddRows()
        {
            List<PolicyEntities.AppForSelect> listAdd_application_key = new List<PolicyEntities.AppForSelect>();
            if (_pset.ModifyItems.ContainsKey("application_key_add"))
            {
                listAdd_application_key = (_pset.ModifyItems["application_key_add"] as List<PolicyEntities.AppForSelect>).DeepClone();
            }

            return listAdd_application_key;
        }
        /// <summary>
        /// 获取应用程序组
        /// </summary>
        /// <returns></returns>
        private List<PolicyEntities.application_inheritance_group1> lstGetApplicationGrpKeyAddRows()
        {
            List<PolicyEntities.application_inheritance_group1> listAdd_application_key = new List<PolicyEntities.application_inheritance_group1>();
            if (_pset.ModifyItems.ContainsKey("application_group_add"))
            {
                listAdd_application_key = (_pset.ModifyItems["application_group_add"] as List<PolicyEntities.application_inheritance_group1>).DeepClone();
            }

            return listAdd_application_key;
        }
        /// <summary>
        /// Rows hold five values: a new Guid, the policy key, the application key, 0, and
        /// always_deny. Getpolicy_deny_app_InsertGrpRows writes 1 and "N" in the last two positions
        /// instead.
        /// </summary>
        private List<List<object>> Getpolicy_deny_app_InsertRows(string policy_key)
        {
            List<PolicyEntities.AppForSelect> listInsert_application_key = new List<PolicyEntities.AppForSelect>();
            List<List<object>> list = new List<List<object>>();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                listInsert_application_key = lstGetApplicationKeyAddRows();
            }
            else
            {
                List<PolicyEntities.AppForSelect> listAdd_application_key = new List<PolicyEntities.AppForSelect>();
                List<string> list_application_remove_serials = new List<string>();

                listInsert_application_key = lstGetApplicationKeyAddRows();

                if (_pset.ModifyItems.ContainsKey("application_key_remove"))
                {
                    list_application_remove_serials = (_pset.ModifyItems["application_key_remove"] as List<PolicyEntities.AppForSelect>).DeepClone().Select(i => i.application_key).ToList();
                }

                foreach (var i in _lstn_policy_deny_app)
                {
                    //如果table中的serial，不在需要删除的serial列表中
                    if (!list_application_remove_serials.Contains(i.app_key))
                    {
                        List<PolicyEntities.AppForSelect> list_tmp = listInsert_application_key.Where(j => j.application_key == i.app_key).ToList();
                        List<object> row = null;
                        if (list_tmp.Count > 0)
                        {
                            // A matching addition supplies always_deny, so re-adding an existing
                            // application can change its flag.
                            row = new List<object> { System.Guid.NewGuid(), policy_key, list_tmp[0].application_key, 0, list_tmp[0].always_deny };
                            foreach (PolicyEntities.AppForSelect l in list_tmp)
                            {
                                listInsert_application_key.Remove(l);
                            }
                        }
                        else
                        {
                            row = new List<object> { System.Guid.NewGuid(), policy_key, i.app_key, 0, i.always_deny };
                        }
                        list.Add(row);
                    }
                }
            }
            foreach (PolicyEntities.AppForSelect i in listInsert_application_key)
            {
                List<object> row = new List<object> { System.Guid.NewGuid(), policy_key, i.application_key, 0, i.always_deny };
                list.Add(row);
            }

            return list;
        }
        /// <summary>
        /// Merges group additions from "application_group_add" with _lstn_policy_deny_app1. Group
        /// serials are compared as strings against app_key. Every group row carries 1 and a fixed
        /// "N" for the last two values, so the flag of an existing row is not kept. Example: an
        /// existing row with app_key "5" and a removal list holding serial 5 gives "5" == "5", so
        /// that row is dropped.
        /// </summary>
        private List<List<object>> Getpolicy_deny_app_InsertGrpRows(string policy_key)
        {
            List<PolicyEntities.application_inheritance_group1> listInsert_application_key = new List<PolicyEntities.application_inheritance_group1>();
            List<List<object>> list = new List<List<object>>();

            if (_item_keyVSPolicyKeys.Count == 1)
            {
                listInsert_application_key = lstGetApplicationGrpKeyAddRows();
            }
            else
            {
                List<PolicyEntities.application_inheritance_group1> listAdd_application_key = new List<PolicyEntities.application_inheritance_group1>();
                List<string> list_application_remove_serials = new List<string>();

                listInsert_application_key = lstGetApplicationGrpKeyAddRows();

                if (_pset.ModifyItems.ContainsKey("application_group_remove"))
                {
                    // Group serials are turned into strings with ToString so they can be compared
                    // with the string app_key of the existing rows.
                    list_application_remove_serials = (_pset.ModifyItems["application_group_remove"] as List<PolicyEntities.application_inheritance_group1>).DeepClone().Select(i => i.serial.ToString()).ToList();
                }

                foreach (var i in _lstn_policy_deny_app1)
                {
                    //如果table中的serial，不在需要删除的serial列表中
                    if (!list_application_remove_serials.Contains(i.app_key))
                    {
                        // The match also uses serial.ToString(). A number-to-string comparison is
                        // exact, so a serial matches only when its text is identical to app_key.
                        List<PolicyEntities.application_inheritance_group1> list_tmp = listInsert_application_key.Where(j => j.serial.ToString() == i.app_key).ToList();
                        List<object> row = null;
                        if (list_tmp.Count > 0)
                        {
                            // The key stored is the added group's serial as text, which equals the
                            // existing app_key because that equality is what made it match.
                            row = new List<object> { System.Guid.NewGuid(), policy_key, list_tmp[0].serial.ToString(), 1, "N" };
                            foreach (PolicyEntities.application_inheritance_group1 l in list_tmp)
                            {
                                listInsert_application_key.Remove(l);
                            }
                        }
                        else
                        {
                            row = new List<object> { System.Guid.NewGuid(), policy_key, i.app_key, 1, "N" };
                        }
                        list.Add(row);
                    }
                }
            }
            foreach (PolicyEntities.application_inheritance_group1 i in listInsert_application_key)
            {
                List<object> row = new List<object> { System.Guid.NewGuid(), policy_key, i.serial.ToString(), 1, "N" };
                list.Add(row);
            }

            return list;
        }
        #endregion

        #region FileAudit_add
        /// <summary>
        /// Returns the rows of the "FileAudit_add" table as a list, or an empty list when that key
        /// is absent.
        /// </summary>
        private List<DataRow> lstGetFileAuditDetailAddRows()
        {
            List<DataRow> list = new List<DataRow>();
            if (_pset.ModifyItems.ContainsKey("FileAudit_add"))
            {
                // DataTable.Copy makes a new table with the same schema and data. The returned
                // rows belong to that copy, so changing them does not change the table stored in
                // ModifyItems.
                list = (_pset.ModifyItems["FileAudit_add"] as System.Data.DataTable).Copy()
                    .AsEnumerable().Select(i => i).ToList();
            }
            return list;
        }
        #endregion
    }
}
