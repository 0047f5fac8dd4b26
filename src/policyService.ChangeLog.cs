/*
 * Builds readable before/after change-log text for several policy sections (denied applications
 * and groups, denied URLs, file auditing, web upload whitelist and firewall rules). Each Log*
 * method turns the original and the edited lists of one section into strings and appends a block
 * shaped like "label:[old]=>[new]" to the caller's StringBuilder. The marker at the front of each
 * block comes from a matching *Diff helper, or from a set comparison against `symbol` for file
 * auditing. The methods only append, so the order in which a caller invokes them sets the order of
 * sections in the log. The labels arrive as string parameters rather than being fixed here.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Transactions;
using BelbeTra.Entity.PolicyEntities;
namespace BelbeTra.BLL
{
    public partial class policyService : BaseService
    {
        /// <summary>
        /// Holds four string values. The constructor sets each one to String.Empty, so a new
        /// instance has no null members.
        /// </summary>
        public class belbetraInfo
        {
            public string computername { get; set; }
            public string userid { get; set; }
            public string org_name { get; set; }
            public string org_key { get; set; }

            public belbetraInfo()
            {
                computername = String.Empty;
                userid = String.Empty;
                org_name = String.Empty;
                org_key = String.Empty;
            }
        }
        /// <summary>
        /// Adds one string property to the policy model. The @ prefix is needed because default is
        /// a C# keyword.
        /// </summary>
        public class policyWithDefault : BelbeTra.Entity.Model.policy {
            public string @default { get; set; }
        }

        #region log block

        /// <summary>
        /// Builds four lists from the application rows: selected originals, always-deny originals,
        /// selected new rows and always-deny new rows. Each row is rendered as the executable name,
        /// followed by the window title in parentheses only when the title is non-empty, for
        /// example "a.exe(Main)" or plain "a.exe". Only the exact, case-sensitive value "Y" counts
        /// as selected or always-deny.
        /// </summary>
        public static void LogAppDenyList(StringBuilder sbLog, List<AppForSelect> OrilstApp, List<AppForSelect> dtApp, List<application_inheritance_group1> OrilstGrps, List<application_inheritance_group1> lstGrps, string APPDENY_LBLSOFTWARE, string OFFLINEPOLICYSETTING_GCALWAYSDENY, string POLICYSETTING_LOG_DENY_APPLICATION_LIST)
        {
            List<string> _OrilstApp = new List<string>();
            foreach (var item in OrilstApp.Where(i => i.selected.Equals("Y")).ToList())
            {
                _OrilstApp.Add(string.Format("{0}{1}", item.execute_file_name, !string.IsNullOrEmpty(item.window_title) ? "(" + item.window_title + ")" : string.Empty));
            }

            List<string> odeny = new List<string>();
            foreach (var item in OrilstApp.Where(i => i.always_deny.Equals("Y")).ToList())
            {
                odeny.Add(string.Format("{0}{1}", item.execute_file_name, !string.IsNullOrEmpty(item.window_title) ? "(" + item.window_title + ")" : string.Empty));
            }

            List<string> _lstApp = new List<string>();
            foreach (var item in dtApp.Where(i => i.selected.Equals("Y")).ToList())
            {
                _lstApp.Add(string.Format("{0}{1}", item.execute_file_name, !string.IsNullOrEmpty(item.window_title) ? "(" + item.window_title + ")" : string.Empty));
            }

            List<string> deny = new List<string>();
            foreach (var item in dtApp.Where(i => i.always_deny.Equals("Y")).ToList())
            {
                deny.Add(string.Format("{0}{1}", item.execute_file_name, !string.IsNullOrEmpty(item.window_title) ? "(" + item.window_title + ")" : string.Empty));
            }

            List<string> level_dn = new List<string>();
            // Group rows are listed without any selected filter, so every group in both lists
            // appears in the log.
            foreach (var item in OrilstGrps)
            {
                level_dn.Add(string.Format("{0}{1}", item.name, !string.IsNullOrEmpty(item.description) ? "(" + item.description + ")" : string.Empty));
            }

            List<string> newGlst_level_dn = new List<string>();
            foreach (var item in lstGrps)
            {
                newGlst_level_dn.Add(string.Format("{0}{1}", item.name, !string.IsNullOrEmpty(item.description) ? "(" + item.description + ")" : string.Empty));
            }
            // Argument {6}, the result of DenyAppLstDiff, is written first as the block's prefix.
            // The always-deny label {2} is used on both sides of the arrow. Entries are joined
            // with ",\r\n", so an empty list leaves an empty line inside the brackets.
            sbLog.AppendFormat("{6}{0}:[\r\n{1}\r\n{2}:\r\n{3}\r\n]=>[\r\n{4}\r\n{2}:\r\n{5}\r\n]\r\n", new object[] {
                                    APPDENY_LBLSOFTWARE,
                                    string.Join( ",\r\n", _OrilstApp),
                                    OFFLINEPOLICYSETTING_GCALWAYSDENY,
                                    string.Join(",\r\n", odeny),
                                    string.Join(",\r\n", _lstApp),
                                    string.Join(",\r\n", deny),
                                    policyService.DenyAppLstDiff(OrilstApp,dtApp)});
            // A second block for the inheritance groups, prefixed by DenyAppGrpLstDiff's result.
            // It is written after the application block.
            sbLog.AppendFormat("{3}{0}:[\r\n{1}\r\n]=>[\r\n{2}\r\n]\r\n"
                       , new object[] {
                                    POLICYSETTING_LOG_DENY_APPLICATION_LIST,
                                    string.Join( ",\r\n", level_dn),
                                    string.Join(",\r\n", newGlst_level_dn),
                                    policyService.DenyAppGrpLstDiff(OrilstGrps, lstGrps)});
        }

        /// <summary>
        /// Same shape as the application log, built from url and url_title. Here the title test is
        /// `!= string.Empty` rather than IsNullOrEmpty, so a null url_title still produces "()"
        /// after the url.
        /// </summary>
        public static void LogUrlDeny(StringBuilder sbLog, List<UrlForSelect> OrilstUrl, List<UrlForSelect> lstUrl, string POLICYSETTING_LOG_DENY_URL_LIST, string OFFLINEPOLICYSETTING_GCALWAYSDENY)
        {
            var selectedList = OrilstUrl.Where(i => i.selected.Equals("Y")).ToList();
            List<string> _OrilstUrl = new List<string>();
            foreach (var item in selectedList)
            {
                _OrilstUrl.Add(string.Format("{0}{1}", item.url,
                    item.url_title != string.Empty ? "(" + item.url_title + ")" : string.Empty));
            }

            List<UrlForSelect> olistUrl = OrilstUrl.Where(i => i.always_deny.Equals("Y")).ToList();
            List<string> oDeny = new List<string>();
            foreach (var item in olistUrl)
            {
                oDeny.Add(string.Format("{0}{1}", item.url,
                    item.url_title != string.Empty ? "(" + item.url_title + ")" : string.Empty));
            }

            var Listurl = lstUrl.Where(i => i.selected.Equals("Y")).ToList();
            List<string> _lstUrl = new List<string>();
            foreach (var item in Listurl)
            {
                _lstUrl.Add(string.Format("{0}{1}", item.url,
                    item.url_title != string.Empty ? "(" + item.url_title + ")" : string.Empty));
            }

            List<UrlForSelect> urlDeny = lstUrl.Where(i => i.always_deny.Equals("Y")).ToList();
            List<string> deny = new List<string>();
            foreach (var item in urlDeny)
            {
                deny.Add(string.Format("{0}{1}", item.url,
                    item.url_title != string.Empty ? "(" + item.url_title + ")" : string.Empty));
            }
            // The diff helper receives the full unfiltered lists, while the bracketed text shows
            // only the selected and always-deny rows.
            sbLog.AppendFormat("{6}{0}:[\r\n{1}\r\n{2}:\r\n{3}\r\n]=>[\r\n{4}\r\n{2}:\r\n{5}\r\n]\r\n",
                    new object[] {
                        POLICYSETTING_LOG_DENY_URL_LIST,
                        string.Join( ",\r\n", _OrilstUrl),
                        OFFLINEPOLICYSETTING_GCALWAYSDENY,
                        string.Join(",\r\n", oDeny),
                        string.Join(",\r\n", _lstUrl),
                        string.Join(",\r\n", deny),
                        policyService.DenyUrlLstDiff(OrilstUrl,lstUrl)});
        }

        /// <summary>
        /// Writes the "6." section heading, then formats every audit detail (none are filtered)
        /// into one string holding all its fields. Each string contains a line break before
        /// "modify:", so one entry spans two lines.
        /// </summary>
        public static void LogFileAudit(StringBuilder sbLog, List<policy_audit_files_detail1> OriLstAuditDetail, List<policy_audit_files_detail1> lstFA, string POLICYSETTING_XTPOLICY_TSFILELOGSETTING)
        {
            sbLog.AppendFormat("\r\n6.{0}:\r\n", POLICYSETTING_XTPOLICY_TSFILELOGSETTING);
            List<string> OV_lst = new List<string>();
            foreach (var item in OriLstAuditDetail)
            {
                OV_lst.Add(string.Format("{0}({1}) include_sub:{2} conditions:{3} add:{4} delete:{5}\r\n modify:{6} rename:{7} enable_backup:{8} save_path:{9} account:{10} domain_name:{11}"
                    , item.scan_path
                    , item.scan_path1
                    , item.include_sub_folder
                    , item.scan_conditions
                    , item.audit_action_add
                    , item.audit_action_delete
                    , item.audit_action_modify
                    , item.audit_action_rename
                    , item.enable_data_backup
                    , item.save_file_path
                    , item.account
                    , item.domain_name));
            }

            List<string> NV_lst = new List<string>();
            foreach (var item in lstFA)
            {
                NV_lst.Add(string.Format("{0}({1}) include_sub:{2} conditions:{3} add:{4} delete:{5}\r\n modify:{6} rename:{7} enable_backup:{8} save_path:{9} account:{10} domain_name:{11}"
                    , item.scan_path
                    , item.scan_path1
                    , item.include_sub_folder
                    , item.scan_conditions
                    , item.audit_action_add
                    , item.audit_action_delete
                    , item.audit_action_modify
                    , item.audit_action_rename
                    , item.enable_data_backup
                    , item.save_file_path
                    , item.account
                    , item.domain_name));
            }

            // Both directions of Except are checked, so the flag is set when either list has a
            // string missing from the other. Except works on distinct values, so order and
            // duplicates are ignored: [A,B] against [B,A] gives false, and [A] against [A,A] also
            // gives false.
            bool flg = OV_lst.Except(NV_lst).Count() != 0 || NV_lst.Except(OV_lst).Count() != 0;

            // The `symbol` prefix appears only when the flag is set. Unlike the other blocks, this
            // one ends without a trailing line break.
            sbLog.AppendFormat("{3}{0}:[\r\n{1}\r\n]=>[\r\n{2}\r\n]"
                , POLICYSETTING_XTPOLICY_TSFILELOGSETTING
                , string.Join(",\r\n", OV_lst)
                , string.Join(",\r\n", NV_lst)
                , flg ? symbol : string.Empty);
        }

        /// <summary>
        /// Writes the "12." heading, then only the titles of selected entries on each side,
        /// separated by Environment.NewLine. WebWhiteLstDiff receives the full lists, including
        /// unselected entries.
        /// </summary>
        public static void LogWhiteList(StringBuilder sbLog, List<policy_web_upload_whitelist> OriWhiteLst, List<policy_web_upload_whitelist> dtWhiteList, string WEBUPLOADWHITELIST)
        {
            List<string> _OWhiteList = OriWhiteLst.Where(i => i.selected.Equals("Y")).Select(i => i.title).ToList();
            List<string> _newWhiteList = dtWhiteList.Where(i => i.selected.Equals("Y")).Select(i => i.title).ToList();
            sbLog.AppendFormat("\r\n12.{0}:\r\n", WEBUPLOADWHITELIST);
            // Argument {4}, the diff result, leads the block, and {0} (the newline) wraps each
            // side's titles.
            sbLog.AppendFormat("{4}{1}:[{0}{2}{0}]=>[{0}{3}{0}]{0}"
        , Environment.NewLine
        , WEBUPLOADWHITELIST
        , string.Join(Environment.NewLine, _OWhiteList)
        , string.Join(Environment.NewLine, _newWhiteList)
        , policyService.WebWhiteLstDiff(OriWhiteLst, dtWhiteList));
        }

        /// <summary>
        /// Writes the "13." heading. Only the original rules are filtered to selected ones; the
        /// current rules are used as given, both for the text and for FirewallLstDiff.
        /// </summary>
        public static void LogFirewall(StringBuilder sbLog, List<policy_firewall_rules> OriFirewall, List<policy_firewall_rules> rowsCurrentFirewall, string FIREWALL_RULES)
        {
            sbLog.AppendFormat("\r\n13.{0}:\r\n", FIREWALL_RULES);
            // A rules service instance is created on each call to turn a rule list into a single
            // text.
            policy_firewall_rulesService f1s = policy_firewall_rulesService.create();
            var rowsFirewall = OriFirewall.Where(i => i.selected.Equals("Y")).ToList();
            string log1 = f1s.GetFirewallLogFLst(rowsFirewall);
            string log2 = f1s.GetFirewallLogFLst(rowsCurrentFirewall);
            // TrimEnd removes every trailing comma, not just one, from each side's text before it
            // is placed inside the brackets.
            sbLog.AppendFormat("{3}{0}:[\r\n{1}]=>[\r\n{2}]\r\n"
                , FIREWALL_RULES
                , log1.TrimEnd(new char[] { ',' })
                , log2.TrimEnd(new char[] { ',' })
                , policyService.FirewallLstDiff(rowsFirewall, rowsCurrentFirewall));
        }

        #endregion
    }
}
