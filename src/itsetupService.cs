/*
 * Reads software-install audit records from the agent_itsetup table and its lookup tables, and
 * filters records already loaded into memory. Search and SearchWithFileColumns both take a begin
 * and end time, format them as fixed-width yyyyMMddHHmmss strings and compare them with the
 * auditdate text column. Search returns rows whose fileinfo holds text. SearchWithFileColumns
 * returns rows whose fileinfo is null and pulls per-module details from agent_itsetup_fileinfo
 * instead, reading the result page by page into itsetuplog objects. getFileList and
 * getAgentColumnIndex return whole lookup tables as DataTables, and FilterData narrows an
 * itsetuplog list the caller already holds, such as the one SearchWithFileColumns returns. All
 * database work goes through the conn member inherited from BaseService.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using BelbeTra.Entity;
using System.Reflection;
using System.Globalization;
using BelbeTra.DAL;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTraLibrary.Security;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Declares no fields of its own. Each method builds its own SQL command and result object, so
    /// the methods do not depend on one another or on the order they are called in.
    /// </summary>
    public class itsetupService : BaseService
    {
        /// <summary>
        /// Adds nothing to the base constructor; the conn member that every query below uses comes
        /// from BaseService.
        /// </summary>
        public itsetupService()
            : base()
        {
        }

        /// <summary>
        /// 取得軟體安裝清單
        /// </summary>
        public DataTable Search(DateTime BDateTime, DateTime EDateTime)
        {
            // The bounds are inserted as text because auditdate is compared as a string. A
            // 14-digit yyyyMMddHHmmss value sorts the same way as text as it does as a time,
            // because every part is zero-padded and the most significant part comes first. BETWEEN
            // includes both ends, so a row stamped exactly at EDateTime is returned.
            // InvariantCulture keeps the digits in the Gregorian calendar even when the thread
            // culture uses another calendar.
            string sql = string.Empty;
            // SUBSTRING splits the stamp into audit_date (characters 1 to 8, the yyyyMMdd part)
            // and audit_time (characters 9 to 14, the HHmmss part). The fileinfo != '' test also
            // drops NULL fileinfo, because a comparison with NULL is never true. Those NULL rows
            // are the ones SearchWithFileColumns selects for the same range, while rows whose
            // fileinfo is exactly '' appear in neither result.
            sql = string.Format(@"
SELECT serial, belbetra_serial, computer_guid, computername, loginid, 
       auditdate, SUBSTRING(auditdate, 1, 8) AS audit_date , SUBSTRING(auditdate, 9, 6) AS audit_time, 
       old_version, new_version, setupparams, fileinfo, pwd
  FROM agent_itsetup
 WHERE (auditdate <> '' AND auditdate IS NOT NULL) 
       AND auditdate BETWEEN '{0}' AND '{1}'
       AND fileinfo != ''; ",
            BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));

            DataTable maa;
            // The command carries only the SQL text, with the values already embedded.
            // conn.GetDataTable executes it, and the table it returns is what the method hands
            // back.
            SqlCommand cmd = new SqlCommand(sql);
            maa = new DataTable();
            maa = conn.GetDataTable(cmd);

            return maa;
        }

        /// <summary>
        /// 取得獨立檔案清單
        /// </summary>
        public DataTable getFileList()
        {
            // Returns the serial and filename of every agent_filelist row, sorted by filename.
            // string.Format is given no arguments, so the text passes through unchanged. A literal
            // brace added to this SQL would have to be doubled, or the call would throw
            // FormatException.
            string sql = string.Empty;
            sql = string.Format(@"
  SELECT serial, filename 
    FROM agent_filelist
ORDER BY filename; ");

            DataTable maa;
            // Same execution path as Search: the SQL text alone goes to conn.GetDataTable, and the
            // table it returns is passed back.
            SqlCommand cmd = new SqlCommand(sql);
            maa = new DataTable();
            maa = conn.GetDataTable(cmd);

            return maa;
        }

        /// <summary>
        /// Keeps the records in which the keyword occurs, ignoring case, in any of the listed text
        /// properties; a match in one property is enough. The records stay in their order in
        /// source. With a null or empty keyword nothing is filtered, and the source list object
        /// itself is returned rather than a copy, so later changes to the returned list show up in
        /// source. When destination is given, its contents are replaced by the result, which lets a
        /// caller keep one shared list that is refilled on each filter.
        /// </summary>
        public List<BelbeTra.Entity.itsetuplog> FilterData(string mKeyWord, List<BelbeTra.Entity.itsetuplog> source, List<BelbeTra.Entity.itsetuplog> destination)
        {
            // Default result for the no-keyword case: the same reference as source.
            List<BelbeTra.Entity.itsetuplog> rsas = source;

            if (!string.IsNullOrEmpty(mKeyWord))
            {
                // Where is lazy, so ToList is called inside the lock to make the whole scan of
                // source finish before the lock is released. Without ToList, the scan would run
                // after unlocking, and a thread adding to source under the same lock could make
                // the enumeration throw. The lock only coordinates with code that also locks on
                // this list object.
                lock (source)
                {
                    // Example: the keyword "abc" keeps a record whose computername is "PC-ABC1"
                    // even when every other field is blank, because the comparison ignores case
                    // and the conditions are joined by ||, which stops at the first match. The
                    // properties f1001 through f1200 are scanned as well as the named ones.
                    rsas = source.Where(pv =>
                           pv.computername.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.loginid.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.auditdate.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)

                        || pv.old_version.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.new_version.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.pwd.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.setupparams.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.is_x64.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.is_xp.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.itsetup_name.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.itsetup_result.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.itsetup_resmsg.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1001.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1002.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1003.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1004.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1005.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1006.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1007.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1008.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1009.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1010.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1011.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1012.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1013.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1014.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1015.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1016.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1017.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1018.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1019.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1020.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1021.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1022.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1023.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1024.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1025.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1026.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1027.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1028.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1029.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1030.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1031.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1032.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1033.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1034.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1035.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1036.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1037.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1038.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1039.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1040.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1041.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1042.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1043.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1044.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1045.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1046.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1047.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1048.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1049.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1050.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1051.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1052.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1053.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1054.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1055.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1056.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1057.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1058.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1059.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1060.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1061.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1062.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1063.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1064.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1065.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1066.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1067.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1068.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1069.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1070.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1071.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1072.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1073.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1074.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1075.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1076.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1077.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1078.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1079.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1080.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1081.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1082.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1083.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1084.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1085.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1086.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1087.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1088.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1089.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1090.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1091.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1092.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1093.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1094.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1095.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1096.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1097.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1098.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1099.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1100.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1101.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1102.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1103.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1104.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1105.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1106.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1107.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1108.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1109.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1110.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1111.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1112.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1113.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1114.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1115.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1116.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1117.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1118.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1119.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1120.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1121.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1122.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1123.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1124.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1125.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1126.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1127.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1128.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1129.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1130.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1131.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1132.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1133.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1134.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1135.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1136.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1137.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1138.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1139.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1140.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1141.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1142.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1143.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1144.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1145.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1146.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1147.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1148.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1149.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1150.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1151.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1152.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1153.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1154.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1155.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1156.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1157.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1158.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1159.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1160.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1161.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1162.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1163.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1164.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1165.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1166.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1167.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1168.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1169.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1170.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1171.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1172.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1173.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1174.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1175.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1176.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1177.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1178.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1179.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1180.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1181.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1182.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1183.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1184.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1185.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1186.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1187.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1188.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1189.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1190.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1191.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1192.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1193.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1194.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1195.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1196.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1197.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1198.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1199.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        || pv.f1200.Contains(mKeyWord, StringComparison.InvariantCultureIgnoreCase)
                        ).ToList();
                }
            }

            // A null destination skips the copy; the result is still returned.
            if (destination != null)
            {
                // Clear and AddRange run under one lock on destination. A reader that also locks
                // on it therefore sees either the old contents or the full new result, never a
                // half-filled list.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(rsas);
                }
            }
            return rsas;
        }

        /// <summary>
        /// Returns one page of audit records in the date range whose fileinfo column is null. Each
        /// record is mapped onto an itsetuplog by matching property names to column names.
        /// starRowNum and endRowNum are 1-based positions in the ordered result, and both ends are
        /// included. The result is read as a forward-only stream, so every row before the page is
        /// still read from the reader and then discarded.
        /// </summary>
        public List<BelbeTra.Entity.itsetuplog> SearchWithFileColumns(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, string SearchModuleSelected, security_group_organizationService sgo, Languages mLng)
        {
            string sql = string.Empty;

            // Each of the 14 left joins picks the agent_itsetup_fileinfo rows for one module code
            // and turns their finfo into its own column; for example, module A04-01 becomes
            // module_a04_01. A left join keeps the audit row when a module has no entry, leaving
            // that column NULL. Paging assumes at most one entry per audit key and module: with
            // two, the join returns the audit row twice and shifts every later position.
            sql = string.Format(@"
    SELECT ai.serial, ai.belbetra_serial, ai.computer_guid, ai.computername, ai.loginid, 
           ai.auditdate, ai.old_version, ai.new_version, ai.setupparams, ai.fileinfo, 
           ai.pwd, ai.is_x64, ai.is_xp, ai.itsetup_name, ai.itsetup_result, ai.itsetup_resmsg,
           tb01.finfo AS 'module_a01', tb02.finfo AS 'module_a04', 
           tb03.finfo AS 'module_a04_01', tb04.finfo AS 'module_a04_02', tb05.finfo AS 'module_a04_03', tb06.finfo AS 'module_a04_04', tb07.finfo AS 'module_a04_05', 
           tb08.finfo AS 'module_a04_08', tb09.finfo AS 'module_a04_09', tb10.finfo AS 'module_a04_10', tb11.finfo AS 'module_a04_11', tb12.finfo AS 'module_a04_31', 
           tb13.finfo AS 'module_a06', tb14.finfo AS 'module_a07'
      FROM agent_itsetup ai
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A01'   ) tb01 ON tb01.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04'   ) tb02 ON tb02.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-01') tb03 ON tb03.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-02') tb04 ON tb04.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-03') tb05 ON tb05.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-04') tb06 ON tb06.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-05') tb07 ON tb07.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-08') tb08 ON tb08.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-09') tb09 ON tb09.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-10') tb10 ON tb10.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-11') tb11 ON tb11.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A04-31') tb12 ON tb12.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A06'   ) tb13 ON tb13.agent_itsetup_key = ai.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo where module = 'A07'   ) tb14 ON tb14.agent_itsetup_key = ai.serial
     WHERE (auditdate <> '' AND auditdate IS NOT NULL) 
       AND auditdate BETWEEN '{0}' AND '{1}'
       AND fileinfo is null
  ORDER BY ai.auditdate, ai.serial; ",
            BDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture),
            EDateTime.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture));

            List<BelbeTra.Entity.itsetuplog> mLogList = new List<BelbeTra.Entity.itsetuplog>();

            // The using block disposes the command once reading ends, after the finally block has
            // cancelled it and closed the reader.
            using (DbCommand mCmd = conn.GetSqlStringCommond(sql))
            {
                // The reader is opened outside the try. If ExecuteReader throws, there is no
                // reader to close, and only the command is disposed.
                DbDataReader mDR = conn.ExecuteReader(mCmd);
                // 1-based position of the next row Read will return; it is compared against
                // starRowNum and endRowNum.
                int index = 1;
                try
                {
                    // Maps each property name to its column ordinal. The map is built once per
                    // call, so the per-row copy below looks columns up by index instead of by
                    // name.
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] mPropertyInfoArr = typeof(BelbeTra.Entity.itsetuplog).GetProperties();
                    Array.ForEach(mPropertyInfoArr, p =>
                    {
                        try
                        {
                            // Properties named like f1001, an "f" plus four more characters, are
                            // not looked up because the query returns no such columns. The test
                            // goes by name shape only, so any other five-character property
                            // starting with "f" would also be left unfilled.
                            if (!(p.Name.StartsWith("f") && p.Name.Length == 5))
                            {
                                // GetOrdinal throws when the result has no column with this name.
                                // The empty catch turns that into leaving the property out of the
                                // map, so properties without a matching column are skipped without
                                // failing the query.
                                int mI = mDR.GetOrdinal(p.Name);
                                mDict.Add(p.Name, mI);
                            }
                        }
                        catch (Exception) { }
                    });

                    while (mDR.Read())
                    {
                        // Compares first, then advances index. Example with starRowNum 3 and
                        // endRowNum 4: rows 1 and 2 are skipped (3 > 1, then 3 > 2). Row 3 is
                        // kept, leaving index at 4, and row 4 is kept, leaving index at 5. The
                        // break below then ends the loop, giving two rows.
                        if (starRowNum > index++) { continue; }
                        BelbeTra.Entity.itsetuplog mData = new BelbeTra.Entity.itsetuplog();
                        // The language is set on every kept entity before its columns are copied.
                        mData.mLng = mLng;
                        Array.ForEach(mPropertyInfoArr, p =>
                        {
                            // Only mapped properties are written; every other property keeps the
                            // value the itsetuplog constructor gave it.
                            if (mDict.ContainsKey(p.Name))
                            {
                                // A NULL column, such as the module column of a left join with no
                                // match, arrives as DBNull.Value. Utility.SetPropertyInfoValue
                                // decides how that value lands on the property.
                                object mValue = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, mValue);
                            }
                        });

                        mLogList.Add(mData);

                        // index has already been advanced past the row just added, so the loop
                        // stops right after the row whose position equals endRowNum. A starRowNum
                        // of 1 or less keeps every row from the first; the rows come ordered by
                        // audit date and key, so successive pages neither overlap nor skip.
                        if (index > endRowNum) break;
                    }
                }
                finally
                {
                    // Cancel comes before Close because, with SqlClient, closing a reader that
                    // still has unread rows first reads through all of them. After the early break
                    // at endRowNum, this lets Close return without pulling the remaining rows.
                    mCmd.Cancel();
                    // Runs in finally, so the reader is closed even when a property copy throws
                    // partway through a page.
                    mDR.Close();
                }
            }
            // The list holds fewer than endRowNum - starRowNum + 1 rows when the result runs out
            // first. It is empty when the range has no rows or starRowNum is past the last one.
            return mLogList;
        }

        /// <summary>
        /// 由於WinXP與Win7/Win8/Win10取得的EXE執行檔欄位資訊不一樣，
        /// 因此必需運用該欄位資訊轉換成固定欄位。
        /// </summary>
        public DataTable getAgentColumnIndex()
        {
            // Returns every agent_column_index row as fileid, module and filename, in ascending
            // fileid order. As in getFileList, the SQL has no placeholders, so string.Format
            // leaves it unchanged.
            string sql = string.Empty;
            sql = string.Format(@"
  SELECT fileid, module, filename
    FROM agent_column_index
ORDER BY fileid; ");

            DataTable maa;
            // The SQL text alone goes to conn.GetDataTable, and the table it returns is what the
            // method passes back.
            SqlCommand cmd = new SqlCommand(sql);
            maa = new DataTable();
            maa = conn.GetDataTable(cmd);

            return maa;
        }
    }
}
