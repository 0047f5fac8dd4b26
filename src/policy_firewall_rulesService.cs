/*
 * Loads firewall rules together with a flag showing whether a policy uses each one, and turns
 * firewall, gateway, VPN and SSID entries into text with one entry per line. The rule query
 * returns every rule, not only the chosen ones: the left join sets selected to 'Y' where a
 * policy_firewall_rules row links the rule to the policy. The other methods share one format, a
 * main value followed by its description in parentheses when that description is not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Threading.Tasks;
using BelbeTraLibrary;
using System.Data;
using System.Data.Common;
using BelbeTra.Entity;
using static BelbeTraSystem.Data.DataAccessLayer;
using BelbeTraSystem.Data;
using BelbeTra.Entity.PolicyEntities;
using BelbeTraEnum = BelbeTraSystem.Enum;
using BelbeTraDB = BelbeTraSystem.Data;
using BelbeTraResult = BelbeTraSystem.Struct.Result;
using BelbeTraModel = BelbeTra.Entity.Model;
using BelbeTraSystem.System;

namespace BelbeTra.BLL
{
    public class policy_firewall_rulesService : BaseService
    {
        public static new policy_firewall_rulesService create()
        {
            return new policy_firewall_rulesService();
        }

        /// <summary>
        /// One entity per firewall rule, with policy_key set to the argument even for rules the
        /// policy does not use. Null columns fall back to defaults: direction In, action Allow,
        /// profiles "N", interface_types ALL and selected "N".
        /// </summary>
        public List<BelbeTra.Entity.policy_firewall_rules> GetPloicyItemsBySerialForEntity(string policy_key)
        {
            DataAccessLayer dal = SQL.getDAL();
            List<BelbeTra.Entity.policy_firewall_rules> lst = new List<BelbeTra.Entity.policy_firewall_rules>();
            // On MySQL the binary serial is read as text through BIN_TO_UUID and then parsed. On
            // SQL Server it arrives as a Guid column.
            string sql = string.Format(@"SELECT {1},fr.*,pfr.serial AS Serial,CASE WHEN pfr.serial IS NOT NULL THEN N'Y' ELSE NULL END selected
FROM firewall_rules fr
LEFT JOIN policy_firewall_rules pfr
ON fr.serial=pfr.firewall_rules_key AND pfr.policy_key=N'{0}'", (policy_key ?? string.Empty).Replace("'", "''"),
(isMySQL ? "BIN_TO_UUID(fr.serial) as serial" : "fr.serial"));

            #region take time
            Stopwatch watch = new Stopwatch();
            watch.Start();
            lst = dal.getTable(sql).AsEnumerable().Select(i => new BelbeTra.Entity.policy_firewall_rules()
            {
                serial = isMySQL ? Guid.Parse(i.Field<string>("serial")) : i.Field<Guid>("serial"),
                name = i.IsNull("name") ? string.Empty : i.Field<string>("name"),
                grouping = i.IsNull("grouping") ? string.Empty : i.Field<string>("grouping"),
                local_ports = i.IsNull("local_ports") ? string.Empty : i.Field<string>("local_ports"),
                remote_ports = i.IsNull("remote_ports") ? string.Empty : i.Field<string>("remote_ports"),
                local_addresses = i.IsNull("local_addresses") ? string.Empty : i.Field<string>("local_addresses"),
                remote_addresses = i.IsNull("remote_addresses") ? string.Empty : i.Field<string>("remote_addresses"),
                direction = i.IsNull("direction") ? "In" : i.Field<string>("direction"),
                action = i.IsNull("action") ? "Allow" : i.Field<string>("action"),
                profile_domain = i.IsNull("profile_domain") ? "N" : i.Field<string>("profile_domain"),
                profile_private = i.IsNull("profile_private") ? "N" : i.Field<string>("profile_private"),
                profile_public = i.IsNull("profile_public") ? "N" : i.Field<string>("profile_public"),
                interface_types = i.IsNull("interface_types") ? "ALL" : i.Field<string>("interface_types"),
                selected = i.IsNull("selected") ? "N" : i.Field<string>("selected"),
                policy_key = policy_key
            }).ToList();
            watch.Stop();
            ReflectionHelper.WriteSpendTimeWithMethod(watch.Elapsed.TotalMilliseconds);
            #endregion
            return lst;
        }

        /// <summary>
        /// Each rule is cast to firewall_rules for name and grouping. Example: name "Web", grouping
        /// "HTTP" gives "Web(HTTP)" and a line break. An empty grouping gives just "Web".
        /// </summary>
        public string GetFirewallLogFLst(List<policy_firewall_rules> rowsGateWayOri)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var i in rowsGateWayOri)
            {
                sb.AppendFormat(@"{0}{1}
", ((firewall_rules)i).name, !string.IsNullOrEmpty(((firewall_rules)i).grouping) ? "(" + ((firewall_rules)i).grouping + ")" : string.Empty);
            }

            return sb.ToString();
        }

        /// <summary>
        /// One line per row: mac, then "(desc)" when desc is not empty.
        /// </summary>
        public string GetGatewayLogFLst(DataRow[] drs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in drs)
            {
                sb.AppendFormat(@"{0}{1}
", row["mac"], row["desc"].ToString() != string.Empty ? "(" + row["desc"] + ")" : string.Empty);
            }
            return sb.ToString();
        }

        /// <summary>
        /// One line per VPN: adapter, then "(desc)" when desc differs from an empty string.
        /// </summary>
        public string GetVPNLogFLst(List<vpn> drs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var vpn in drs)
            {
                sb.AppendFormat(@"{0}{1}
", vpn.adapter, vpn.desc != string.Empty ? "(" + vpn.desc + ")" : string.Empty);
            }
            return sb.ToString();
        }

        /// <summary>
        /// One line per row: ssid, ":mac" when mac is present, and "(desc)" when desc is present.
        /// Example: ssid "Office", mac "m1", desc "2F" gives "Office:m1(2F)".
        /// </summary>
        public string GetSSIDLogFLst(DataRow[] drs)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow row in drs)
            {
                sb.AppendFormat(@"{0}{1}{2}
", row["ssid"], row["mac"].ToString() != string.Empty ? ":" + row["mac"] : string.Empty, row["desc"].ToString() != string.Empty ? "(" + row["desc"] + ")" : string.Empty);
            }

            return sb.ToString();
        }
    }
}
