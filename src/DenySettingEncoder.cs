/*
 * Builds the text payloads that describe deny and audit rules: XML fragments that list blocked
 * URLs, USB devices and applications, and a delimited string of file-log rules. Each
 * database-backed XML builder loads the rows for a comma-separated key list with one query through
 * the inherited conn. It then walks the keys or rows, escapes the text through formatXml and wraps
 * the items in a root element that carries version='1.0'. When the query or list yields nothing, a
 * builder returns an empty string rather than an empty root. GetFileAuditStr writes the rules from
 * a caller's table and then appends every exception_folder row as an ignore path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using System.Data;
using BelbeTra.Entity.PolicyEntities;

namespace BelbeTra.BLL
{
    public class DenySettingEncoder : BaseService
    {
        /// <summary>
        /// Each access builds a new encoder; no instance is cached or shared between callers.
        /// </summary>
        public static DenySettingEncoder instance
        {
            get { return new DenySettingEncoder(); }
        }
        /// <summary>
        /// Both arguments are comma-separated url_key lists. Keys in url_key are written first, in
        /// their given order, with alwaysDeny Y when they also appear in url_key_always_deny.
        /// Always-deny keys not in url_key follow, each flagged Y. Example: url_key "a,b" with
        /// always-deny "b,c" gives a (N), b (Y), c (Y), and b is written only once.
        /// </summary>
        public string GetUrlDenyXML(String url_key, string url_key_always_deny)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            // Replacing each comma with ',' turns the list into a quoted IN list, so "a,b" becomes
            // ('a','b'). Single quotes are doubled before that, so a quote inside a key stays part
            // of the literal.
            string strsql = string.Format(@"select url.* from url where url_key in ('{0}') or url_key in ('{1}'); ",
                url_key.Replace("'", "''").Replace(",", "','"),
                url_key_always_deny.Replace("'", "''").Replace(",", "','"));
            DataTable dt = conn.GetDataTable(strsql);

            // With no matching rows nothing is appended, and the caller gets an empty string
            // instead of an empty urls element.
            if (dt.Rows.Count > 0)
            {
                strBuilder.Append("<urls version='1.0'>");

                List<string> lstUrlKeys = new List<string>(url_key.Split(','));
                List<string> lstUrlKeyAlwaysDenys = new List<string>(url_key_always_deny.Split(','));
                // Walking the keys rather than the rows keeps the caller's order and skips keys
                // that have no url row. A key listed twice in url_key is written twice.
                foreach (string urlKey in lstUrlKeys)
                {
                    bool IsAlwaysDeny = lstUrlKeyAlwaysDenys.Contains(urlKey);
                    // DataTable.Select uses its own filter syntax, which also doubles quotes
                    // inside a literal. Only the first matching row is used.
                    DataRow[] dr = dt.Select(string.Format("url_key='{0}'", urlKey.Replace("'", "''")));
                    if (dr.Length > 0)
                    {
                        strBuilder.Append("<url>");
                        strBuilder.AppendFormat("<http>{0}</http>", formatXml(dr[0]["url"].ToString()));
                        strBuilder.AppendFormat("<title>{0}</title>", formatXml(dr[0]["url_title"].ToString()));
                        strBuilder.AppendFormat("<alwaysDeny>{0}</alwaysDeny>", IsAlwaysDeny ? "Y" : "N");
                        strBuilder.Append("</url>");
                    }
                    // Removing the key here leaves only the always-deny keys that were not yet
                    // written, so the next loop does not repeat them. List.Remove drops only one
                    // occurrence.
                    lstUrlKeyAlwaysDenys.Remove(urlKey);
                }
                foreach (string urlKeyAlwayDeny in lstUrlKeyAlwaysDenys)
                {
                    DataRow[] dr = dt.Select(string.Format("url_key='{0}'", urlKeyAlwayDeny.Replace("'", "''")));
                    if (dr.Length > 0)
                    {
                        strBuilder.Append("<url>");
                        strBuilder.AppendFormat("<http>{0}</http>", formatXml(dr[0]["url"].ToString()));
                        strBuilder.AppendFormat("<title>{0}</title>", formatXml(dr[0]["url_title"].ToString()));
                        strBuilder.AppendFormat("<alwaysDeny>{0}</alwaysDeny>", "Y");
                        strBuilder.Append("</url>");
                    }
                }
                strBuilder.Append("</urls>");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// usb_key is a comma-separated list of device serial numbers. Devices are written in that
        /// order with usbid and name, and serials with no usb_device row are skipped. Every device
        /// gets readonly N.
        /// </summary>
        public string GetUsbDenyXML(string usb_key)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            string strsql = string.Format(@"select * from usb_device where serial in ('{0}') ; ",
                      usb_key.Replace("'", "''").Replace(",", "','"));
            DataTable dt = conn.GetDataTable(strsql);
            if (dt.Rows.Count > 0)
            {
                strBuilder.Append("<usbs version='1.0'>");
                List<string> lstUsbKeys = new List<string>(usb_key.Split(','));
                foreach (string usbKey in lstUsbKeys)
                {
                    DataRow[] drs = dt.Select(string.Format("serial='{0}'", usbKey.Replace("'", "''")));
                    if (drs.Length > 0)
                    {
                        strBuilder.Append("<usb>");
                        strBuilder.AppendFormat("<id>{0}</id>", formatXml(drs[0]["usbid"].ToString()));
                        strBuilder.AppendFormat("<name>{0}</name>", formatXml(drs[0]["name"].ToString()));
                        strBuilder.AppendFormat("<readonly>{0}</readonly>", "N");
                        strBuilder.Append("</usb>");
                    }
                }
                strBuilder.Append("</usbs>");
            }
            return strBuilder.ToString();
        }
        /// <summary>
        /// Writes the given devices directly, with no query, taking readonly from each item's
        /// read_only value as it is. An empty list gives an empty string, and a null list throws at
        /// Count.
        /// </summary>
        public string GetUsbDenyXML(List<UsbDevicesClass> Usblst)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            if (Usblst.Count > 0)
            {
                strBuilder.Append("<usbs version='1.0'>");

                foreach (UsbDevicesClass usb in Usblst)
                {
                    strBuilder.Append("<usb>");
                    strBuilder.AppendFormat("<id>{0}</id>", formatXml(usb.usbid));
                    strBuilder.AppendFormat("<name>{0}</name>", formatXml(usb.name));
                    strBuilder.AppendFormat("<readonly>{0}</readonly>", usb.read_only);
                    strBuilder.Append("</usb>");
                }

                strBuilder.Append("</usbs>");
            }
            return strBuilder.ToString();
        }
        /// <summary>
        /// Items follow the order in which the query returns rows, not the order of appKeys. Keys
        /// with no application row produce nothing.
        /// </summary>
        public string GetAppDenyXML(String appKeys)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            string strsql = string.Format(@"select execute_file_name,window_title,description from application 
where application_key in ('{0}');",
                appKeys.Replace("'", "''").Replace(",", "','"));
            DataTable dt = conn.GetDataTable(strsql);

            if (dt.Rows.Count > 0)
            {
                strBuilder.Append("<apps version='1.0'>");
                foreach (DataRow dr in dt.Rows)
                {
                    strBuilder.Append("<app>");
                    strBuilder.AppendFormat("<proc>{0}</proc>", formatXml(dr["execute_file_name"].ToString()));
                    strBuilder.AppendFormat("<title>{0}</title>", formatXml(dr["window_title"].ToString()));
                    strBuilder.AppendFormat("<desc>{0}</desc>", formatXml(dr["description"].ToString()));
                    strBuilder.Append("</app>");
                }
                strBuilder.Append("</apps>");
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// The &amp; is replaced first so the ampersands of the entities added afterwards are not
        /// escaped again. Example: "a&lt;b &amp; 'c'" becomes "a&amp;lt;b &amp;amp;
        /// &amp;apos;c&amp;apos;".
        /// </summary>
        private string formatXml(string xml)
        {
            return xml.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }
        /// <summary>
        /// The output starts with "{ITProfileApply}" and a rule count, then has one group of Name,
        /// Action, Rule, Backup Path and Backup AccInfo entries per row, indexed by row position,
        /// and ends with the ignore count and paths. Entries end with "||", and values inside an
        /// entry are separated by "&lt;&lt;".
        /// </summary>
        public string GetFileAuditStr(DataTable dtRuleDetail)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // AcceptChanges commits pending edits and drops rows marked Deleted. As a result, the
            // count and the index loop cover only live rows; reading a deleted row's values would
            // otherwise throw.
            dtRuleDetail.AcceptChanges();
            sb.Append("{ITProfileApply}");

            sb.AppendFormat("File Log Rule, Count,{0}||", dtRuleDetail.Rows.Count);
            for (int i = 0; i < dtRuleDetail.Rows.Count; i++)
            {
                // This scan_path token gets a fixed Create action and uses the token itself as the
                // rule, with no sub-folder or condition parts.
                if (dtRuleDetail.Rows[i]["scan_path"].ToString() == "%IMFileTrnsf%")
                {
                    sb.AppendFormat("File Log Rule, Name{0}, {1}||", i, "_policy_customized");
                    sb.AppendFormat("File Log Rule, Action{0}, Create<<<<||", i);
                    sb.AppendFormat("File Log Rule, Rule{0} , {1}||", i, "%IMFileTrnsf%");
                    string backupPath = dtRuleDetail.Rows[i]["save_file_path"].ToString();
                    sb.AppendFormat("File Log Rule, Backup Path{0} , {1}||", i, backupPath);
                    string account = string.Format("{0}<<{1}<<{2}<<", dtRuleDetail.Rows[i]["account"].ToString(),
                                                      dtRuleDetail.Rows[i]["password"].ToString(),
                                                      dtRuleDetail.Rows[i]["domain_name"].ToString());
                    sb.AppendFormat("File Log Rule, Backup AccInfo{0} , {1}||", i, account);
                }
                else
                {
                    string action = string.Empty;
                    // The Y flags add words in a fixed order. Example: add Y and rename Y give
                    // "Create/Rename/", which is trimmed to "Create/Rename" and written at the
                    // Action entry as "Create<<Rename<<". With no flags the Action entry is just
                    // "<<".
                    action += dtRuleDetail.Rows[i]["audit_action_add"].ToString() == "Y" ? "Create/" : string.Empty;
                    action += dtRuleDetail.Rows[i]["audit_action_delete"].ToString() == "Y" ? "Delete/" : string.Empty;
                    action += dtRuleDetail.Rows[i]["audit_action_rename"].ToString() == "Y" ? "Rename/" : string.Empty;
                    action += dtRuleDetail.Rows[i]["audit_action_modify"].ToString() == "Y" ? "Modify/" : string.Empty;
                    if (action.Length > 0)
                    {
                        action = action.TrimEnd('/');
                    }
                    string rule = string.Empty;
                    // A comma in scan_conditions produces one path&subfolder&condition part per
                    // condition. Example: path C:\Docs, include_sub_folder Y and conditions
                    // "*.doc,*.xls" give "C:\Docs&Y&*.doc<<C:\Docs&Y&*.xls<<", and the Rule entry
                    // then appends one more "<<".
                    if (dtRuleDetail.Rows[i]["scan_conditions"].ToString().Contains(","))
                    {
                        foreach (string item in dtRuleDetail.Rows[i]["scan_conditions"].ToString().Split((new string[] { "," }), StringSplitOptions.RemoveEmptyEntries))
                        {
                            rule += dtRuleDetail.Rows[i]["scan_path"].ToString().Replace("'", "''") + "&" + dtRuleDetail.Rows[i]["include_sub_folder"].ToString() + "&" + item + "<<";
                        }
                    }
                    else
                        rule = dtRuleDetail.Rows[i]["scan_path"].ToString().Replace("'", "''") + "&" + dtRuleDetail.Rows[i]["include_sub_folder"].ToString() + "&" + dtRuleDetail.Rows[i]["scan_conditions"].ToString().Replace("'", "''") + "<<";
                    sb.AppendFormat("File Log Rule, Name{0}, {1} ||", i, "_policy_customized");
                    sb.AppendFormat("File Log Rule, Action{0}, {1}<<||", i, action.Replace("/", "<<"));
                    sb.AppendFormat("File Log Rule, Rule{0} , {1}<<||", i, rule);
                    sb.AppendFormat("File Log Rule, Backup Path{0} , {1}||", i, dtRuleDetail.Rows[i]["save_file_path"].ToString());
                    sb.AppendFormat("File Log Rule, Backup AccInfo{0} , {1}<<{2}<<{3}<<||", i, dtRuleDetail.Rows[i]["account"].ToString(),
                                                         dtRuleDetail.Rows[i]["password"].ToString(),
                                                         dtRuleDetail.Rows[i]["domain_name"].ToString());
                }
            }
            // The ignore list does not depend on the input table; it always contains every
            // exception_folder row.
            string strsql = "select exception_folder.* from exception_folder; ";
            DataTable dt = new DataTable();
            dt = conn.GetDataTable(strsql);

            sb.AppendFormat("File Log Rule, Ignore Count, {0}||", dt.Rows.Count);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.AppendFormat("File Log Rule, Ignore Path{0}, {1}||", i, dt.Rows[i]["folder_path"].ToString());
            }
            return sb.ToString();
        }

    }
}
