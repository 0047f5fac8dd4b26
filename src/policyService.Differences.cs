/*
 * Builds the SQL that clears a policy's detail tables when a change set says one of its lists was
 * edited, and writes change-log lines that compare an original policy with its edited form.
 * GetDeletePolicyDetailPPS turns the keys found in ModifyItems into delete statements and joins
 * them into one batch. The static *Diff helpers compare an old and a new list as sets of keys.
 * Each returns the shared symbol marker when the sets differ and an empty string when they match.
 * SetPolicyPropertyLog and LogCaptureApp append "title:[old]=>[new]" lines to a caller's
 * StringBuilder, prefixed with that marker.
 */
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelbeTra.Entity;
using BelbeTra.Entity.Model;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.Enums;
using BelbeTraSystem.Data;
using static BelbeTraSystem.Data.DataAccessLayer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Policy;
using System.Text;
using System.Transactions;
using static BelbeTra.Entity.PolicyEntities.AgentQuarantineClass;
using static BelbeTra.Entity.PolicyEntities.FirewallClass;

namespace BelbeTra.BLL
{
    public partial class policyService : BaseService
    {
        /// <summary>
        /// Only the presence of a key in ModifyItems matters; its value is never read. Each table
        /// is cleared when either its "_add" or its "_remove" key is present. For example,
        /// {url_add, ssids_remove} yields two deletes in one statement. The result is an empty list
        /// when nothing matched, otherwise a single ParameterPrepareSql carrying every delete.
        /// </summary>
        public List<ParameterPrepareSql> GetDeletePolicyDetailPPS(string new_policy_key, Dictionary<string, object> ModifyItems)
        {
            List<ParameterPrepareSql> pps = new List<ParameterPrepareSql>();
            DataAccessLayer DAL = SQL.getDAL();
            StringBuilder sql = new StringBuilder();
            // Doubling single quotes lets the key sit inside the quoted SQL literals below. A null
            // key becomes an empty string instead of throwing.
            string safe_policy_key = (new_policy_key ?? string.Empty).Replace("'", "''");
            if (ModifyItems.ContainsKey("FileAudit_add") || ModifyItems.ContainsKey("FileAudit_remove"))
            {
                sql.AppendFormat("delete from policy_audit_files_detail where policy_key ='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("application_key_add") || ModifyItems.ContainsKey("application_key_remove"))
            {
                // Single apps (type 0, with a null type counted as 0 by isnull) and app groups
                // (type 1) share policy_deny_app. Each pair of keys clears only its own type, so
                // editing groups leaves single-app rows in place.
                sql.AppendFormat("delete from policy_deny_app where isnull(type,0)=0 and policy_key='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("application_group_add") || ModifyItems.ContainsKey("application_group_remove"))
            {
                sql.AppendFormat("delete from policy_deny_app where isnull(type,0)=1 and policy_key='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("capture_application_key_add") || ModifyItems.ContainsKey("capture_application_key_remove"))
            {
                sql.AppendFormat("delete from policy_screencapture_app where policy_key='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("url_add") || ModifyItems.ContainsKey("url_remove"))
            {
                sql.AppendFormat("delete from policy_url where policy_key='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("deny_usb_devices_add") || ModifyItems.ContainsKey("deny_usb_devices_remove"))
            {
                sql.AppendFormat("delete from policy_usb_devices where policy_key='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("portable_devices_add") || ModifyItems.ContainsKey("portable_devices_remove"))
            {
                sql.AppendFormat("delete from policy_portable_devices where policy_key='{0}';", safe_policy_key);
            }

            if (ModifyItems.ContainsKey("NicWhite_devices_add") || ModifyItems.ContainsKey("NicWhite_devices_remove"))
            {
                // GuidToStr yields a column expression for policy_key in the dialect chosen by
                // DAL.isMySQL. The key is then compared as an N'' Unicode literal.
                string guidConvert = DataAccessLayer.GuidToStr(DAL.isMySQL, "policy_key", "");//convert to UUid
                sql.AppendFormat("delete from policy_nic_white_list where {1}=N'{0}';", safe_policy_key, guidConvert);
            }
            // The deny-print-app table is cleared only for this CustomID. Its service builds its
            // own delete SQL from a list holding the new_policy_key argument as passed in.
            if (Utility.CustomID == CustomID.Pribetix)
            {
                if (ModifyItems.ContainsKey("DenyPrintApp_devices_add") || ModifyItems.ContainsKey("DenyPrintApp_devices_remove"))
                {
                    sql.Append(policy_deny_print_appService.create().GetDeleteSQL(new List<string>() { new_policy_key }));
                }
            }
            if (ModifyItems.ContainsKey("SrcWaterMarkAppAdd") || ModifyItems.ContainsKey("SrcWaterMarkAppRemove"))
            {
                string guidConvert = DataAccessLayer.GuidToStr(DAL.isMySQL, "policy_key", "");//convert to UUid
                // The placeholders are in the opposite order to the NIC white-list delete. Because
                // the arguments are swapped too, the column expression still lands on the left.
                sql.AppendFormat("delete from policy_src_watermark_app where {0}=N'{1}';", guidConvert, safe_policy_key);
            }

            if (ModifyItems.ContainsKey("ssids_add") || ModifyItems.ContainsKey("ssids_remove"))
            {
                sql.AppendFormat("delete from policy_ssid where policy_key='{0}';", safe_policy_key);
            }
            if (ModifyItems.ContainsKey("gateways_add") || ModifyItems.ContainsKey("gateways_remove"))
            {
                sql.AppendFormat("delete from policy_gateway where policy_key='{0}';", safe_policy_key);
            }
            if (Utility.CustomID == CustomID.MIBEVEX) //2017/6/20 MIBEVEX new Function for VPN list
            {
                // policy_key 是GUID，一般認知需要轉型，以前的寫法只要碰到GUID都會去轉型
                string policy_guid = DataAccessLayer.StrToGuid(DAL.isMySQL, safe_policy_key);
                // policy_guid is placed without surrounding quotes, so the output of StrToGuid
                // forms the whole right-hand side of the comparison.
                if (ModifyItems.ContainsKey("vpn_add") || ModifyItems.ContainsKey("vpn_remove"))
                {
                    sql.AppendFormat("delete from policy_vpn where policy_key={0};", policy_guid);
                }
            }
            if (ModifyItems.ContainsKey("firewall_add") || ModifyItems.ContainsKey("firewall_remove"))
            {
                sql.AppendFormat("delete from policy_firewall_rules where policy_key='{0}';", safe_policy_key);
            }
            if (ModifyItems.ContainsKey("webwhitelist_add") || ModifyItems.ContainsKey("webwhitelist_remove"))
            {
                sql.AppendFormat("delete from policy_web_upload_whitelist where policy_key='{0}';", safe_policy_key);
            }

            // Nothing is added unless at least one delete was appended. Callers can therefore test
            // the list's count instead of checking for empty SQL.
            if (sql.Length > 0)
            {
                ParameterPrepareSql newPPs = new ParameterPrepareSql();
                newPPs.sql = sql.ToString();
                pps.Add(newPPs);

            }
            return pps;
        }
        /// <summary>
        /// Reads the named property from both policies by reflection. If either object lacks the
        /// property, that side keeps defVal. Values are turned into strings with defVal as the
        /// fallback. The marker prefix appears only when the two strings differ in an exact,
        /// case-sensitive comparison. For example, a field going from 1 to 0 with title "T" appends
        /// symbol + "T:[1]=&gt;[0]" and a CRLF.
        /// </summary>
        public static void SetPolicyPropertyLog(StringBuilder sbLog, policy Orinp, policy np, string field, string defVal, string LnTitle)
        {
            PropertyInfo pOri = Orinp.GetType().GetProperty(field);
            PropertyInfo p = np.GetType().GetProperty(field);
            string oriVal = defVal;
            string newVal = defVal;
            if (pOri != null)
            {
                oriVal = pOri.GetValue(Orinp).ConvertObjToString(defVal);
            }
            if (p != null)
            {
                newVal = p.GetValue(np).ConvertObjToString(defVal);
            }
            string symbol = oriVal.Equals(newVal) ? string.Empty : policyService.symbol;
            sbLog.AppendFormat("{3}{0}:[{1}]=>[{2}]\r\n", LnTitle, oriVal, newVal, symbol);
        }

        /// <summary>
        /// Applies the same marker rule for callers that already hold both values as strings.
        /// oriVal must not be null, since Equals is called on it.
        /// </summary>
        public static string getSymbol(string oriVal, string newVal)
        {
            string symbol = string.Empty;
            if (!oriVal.Equals(newVal))
            {
                symbol = policyService.symbol;
            }
            return symbol;
        }
        /// <summary>
        /// Same logic as the policy overload, applied to watermark settings.
        /// </summary>
        public static void SetPolicyPropertyLog(StringBuilder sbLog, policy_src_watermark Oripsw, policy_src_watermark psw, string field, string defVal, string LnTitle)
        {
            PropertyInfo pOri = Oripsw.GetType().GetProperty(field);
            PropertyInfo p = psw.GetType().GetProperty(field);
            string oriVal = defVal;
            string newVal = defVal;
            if (pOri != null)
            {
                oriVal = pOri.GetValue(Oripsw).ConvertObjToString(defVal);
            }
            if (p != null)
            {
                newVal = p.GetValue(psw).ConvertObjToString(defVal);
            }
            string symbol = oriVal.Equals(newVal) ? string.Empty : policyService.symbol;
            sbLog.AppendFormat("{3}{0}:[{1}]=>[{2}]\r\n", LnTitle, oriVal, newVal, symbol);
        }
        /// <summary>
        /// USB lists differ when their serial sets differ. If the sets match, the lists also differ
        /// when a serial found in both, compared case-insensitively, has a changed read_only flag.
        /// For example, serial "A1" kept but switched to read-only returns symbol.
        /// </summary>
        public static string UsbLstDiff(List<UsbDevicesClass> OriUsbDevice, List<UsbDevicesClass> LstUSB)
        {
            List<string> oriSerial = OriUsbDevice.Select(i => i.serial).ToList();
            List<string> newSerial = LstUSB.Select(i => i.serial).ToList();
            // Except is a set difference and uses case-sensitive string equality. Order and
            // duplicates are ignored, so [A, A] and [A] count as equal.
            bool isDifferent = ((oriSerial.Except(newSerial).Count() != 0) || (newSerial.Except(oriSerial).Count() != 0));
            if (isDifferent == false)
            {
                foreach (var i in OriUsbDevice)
                {
                    if (LstUSB.Where(j => i.serial.ToLower().Equals(j.serial.ToLower()) && i.read_only != j.read_only).FirstOrDefault() != null)
                    {
                        isDifferent = true;
                        break;
                    }
                }
            }

            if (isDifferent == false)
            {
                return string.Empty;
            }
            return symbol;
        }
        /// <summary>
        /// Compares the text of each row's "serial" column. Rows with the same serial but other
        /// changed columns report no difference.
        /// </summary>
        public static string GatewayLstDiff(DataRow[] rowsGateWayOri, DataRow[] rowsCurrentGateway)
        {
            List<string> lstGateway = rowsGateWayOri.Select(i => i["serial"].ToString()).ToList();
            List<string> lstCurrentGateway = rowsCurrentGateway.Select(i => i["serial"].ToString()).ToList();
            if ((lstGateway.Except(lstCurrentGateway).Count() == 0) && (lstCurrentGateway.Except(lstGateway).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        public static string FirewallLstDiff(List<policy_firewall_rules> rowsFirewallOri, List<policy_firewall_rules> rowsCurrentFirewall)
        {
            List<string> lstFirewall = rowsFirewallOri.Select(i => i.serial.ToString()).ToList();
            List<string> lstCurrentFirewall = rowsCurrentFirewall.Select(i => i.serial.ToString()).ToList();
            if ((lstFirewall.Except(lstCurrentFirewall).Count() == 0) && (lstCurrentFirewall.Except(lstFirewall).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        public static string WebWhiteLstDiff(List<policy_web_upload_whitelist> OriWhiteLst, List<policy_web_upload_whitelist> dtWhiteList)
        {
            // Only entries marked selected "Y" take part. An entry that is present but unselected
            // counts the same as an absent one.
            List<string> lstGateway = OriWhiteLst.Where(i => i.selected.Equals("Y")).Select(i => i.serial.ToString()).ToList();
            List<string> lstCurrentGateway = dtWhiteList.Where(i => i.selected.Equals("Y")).Select(i => i.serial.ToString()).ToList();
            if ((lstGateway.Except(lstCurrentGateway).Count() == 0) && (lstCurrentGateway.Except(lstGateway).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        public static string PortableLstDiff(List<invdevwhite> OriLstPortable, List<invdevwhite> LstPortable)
        {
            List<string> lstOldDevices = OriLstPortable.Select(i => i.serial).ToList();
            List<string> lstDevices = LstPortable.Select(i => i.serial).ToList();
            if ((lstOldDevices.Except(lstDevices).Count() == 0) && (lstDevices.Except(lstOldDevices).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        /// <summary>
        /// Two independent set checks are made: which keys are selected and which keys are
        /// always_deny. A change in either returns the marker, so flipping only always_deny on an
        /// app counts as a change.
        /// </summary>
        public static string DenyAppLstDiff(List<AppForSelect> OrilstApp, List<AppForSelect> dtApp)
        {
            List<string> OriAppKeys = OrilstApp.Where(i => i.selected.Equals("Y")).Select(i => i.application_key).ToList();
            List<string> AppKeys = dtApp.Where(i => i.selected.Equals("Y")).Select(i => i.application_key).ToList();
            List<string> OriAlwaysDenys = OrilstApp.Where(i => i.always_deny.Equals("Y")).Select(i => i.application_key).ToList();
            List<string> AlwaysDenys = dtApp.Where(i => i.always_deny.Equals("Y")).Select(i => i.application_key).ToList();

            if ((OriAppKeys.Except(AppKeys).Count() == 0) && (AppKeys.Except(OriAppKeys).Count() == 0) &&
                (OriAlwaysDenys.Except(AlwaysDenys).Count() == 0) && (AlwaysDenys.Except(OriAlwaysDenys).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        public static string DenyAppGrpLstDiff(List<application_inheritance_group1> OrilstGrps, List<application_inheritance_group1> lstGrps)
        {
            List<string> OriGroupSerials = OrilstGrps.Select(i => i.serial.ToString()).ToList();
            List<string> GroupSerials = lstGrps.Select(i => i.serial.ToString()).ToList();
            if ((OriGroupSerials.Except(GroupSerials).Count() == 0) && (GroupSerials.Except(OriGroupSerials).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        /// <summary>
        /// Same two-part check as DenyAppLstDiff, applied to URL keys.
        /// </summary>
        public static string DenyUrlLstDiff(List<UrlForSelect> OrilstUrl, List<UrlForSelect> lstCurrentUrl)
        {
            List<string> ori_url_keys = OrilstUrl.Where(i => i.selected.Equals("Y")).Select(i => i.url_key).ToList();
            List<string> url_keys = lstCurrentUrl.Where(i => i.selected.Equals("Y")).Select(i => i.url_key).ToList();
            List<string> newAlwaysDenys = lstCurrentUrl.Where(i => i.always_deny.Equals("Y")).Select(i => i.url_key).ToList();
            List<string> AlwaysDenys = OrilstUrl.Where(i => i.always_deny.Equals("Y")).Select(i => i.url_key).ToList();
            if ((ori_url_keys.Except(url_keys).Count() == 0) && (url_keys.Except(ori_url_keys).Count() == 0) && (AlwaysDenys.Except(newAlwaysDenys).Count() == 0) && (newAlwaysDenys.Except(AlwaysDenys).Count() == 0))
            {
                return string.Empty;
            }
            return symbol;
        }
        /// <summary>
        /// Compares the application_key text of the two row sets. LogCaptureApp passes only the
        /// selected rows.
        /// </summary>
        public static string CaptureAppDiff(DataRow[] rowsOri, DataRow[] rows)
        {
            List<string> dtOliApp = rowsOri.Select(i => i["application_key"].ToString()).ToList();
            List<string> dtApp = rows.Select(i => i["application_key"].ToString()).ToList();
            if ((dtOliApp.Except(dtApp).Count() == 0) && (dtApp.Except(dtOliApp).Count() == 0))
            {
                return string.Empty;

            }
            return symbol;
        }
        /// <summary>
        /// Each selected row becomes a label of the executable name, followed by the window title
        /// in parentheses when the title is non-empty. For example, "a.exe" with the title "Main"
        /// gives "a.exe(Main)".
        /// </summary>
        public static void LogCaptureApp(StringBuilder sbLog, DataTable OriCap, DataTable dtCaptureApplication, string lngTitle)
        {
            DataRow[] rowsOri;
            DataRow[] rows;
            List<string> oriApp = new List<string>(), app = new List<string>();
            // DataTable.Select filters with a column expression. Both tables must have a
            // "selected" column, or Select throws.
            rowsOri = OriCap.Select("selected='Y'");
            foreach (DataRow r in rowsOri)
            {
                oriApp.Add(string.Format("{0}{1}", r["execute_file_name"], r["window_title"].ToString() == string.Empty ? string.Empty : "(" + r["window_title"]?.ToString() + ")"));
            }

            rows = dtCaptureApplication.Select("selected='Y'");
            foreach (DataRow r in rows)
            {
                app.Add(string.Format("{0}{1}", r["execute_file_name"], r["window_title"].ToString() == string.Empty ? string.Empty : "(" + r["window_title"]?.ToString() + ")"));
            }

            // The marker is computed from application_key, not from the labels. A change in window
            // title alone can therefore change the printed lists while the marker stays empty. The
            // old and new lists each sit in brackets on their own lines, with items separated by a
            // comma and CRLF.
            sbLog.AppendFormat("{3}{0}:[\r\n{1}\r\n]=>[\r\n{2}\r\n]\r\n", lngTitle, string.Join(",\r\n", oriApp), string.Join(",\r\n", app), CaptureAppDiff(rowsOri, rows));
        }
    }
}
