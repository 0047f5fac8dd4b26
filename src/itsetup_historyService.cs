/*
 * Runs read-only SQL Server queries over setup audit history and filters entity lists in memory.
 * Search and SearchWithFileColumns both turn their DateTime bounds into 14-digit yyyyMMddHHmmss
 * strings and compare them with the text column auditdate. Search returns rows whose fileinfo is
 * non-empty as a DataTable. SearchWithFileColumns returns rows whose fileinfo is NULL, joined to
 * one file-info value per module and mapped by reflection into paged itsetuplog_history objects.
 * FilterData then narrows such a list by keyword and can copy the result into a caller-owned list
 * under a lock.
 */
using BelbeTra.Entity;
using BelbeTraLibrary;
using BelbeTraLibrary.Commons;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Service for the audit history tables; it uses the conn member inherited from BaseService for
    /// every query and keeps no state of its own between calls.
    /// </summary>
    public class itsetup_historyService : BaseService
    {
        /// <summary>
        /// Adds one named parameter to any DbCommand, so it serves both the SqlCommand built in
        /// Search and the command that conn returns in SearchWithFileColumns; the name must match
        /// the @-placeholder in the SQL text.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, string value)
        {
            DbParameter param = cmd.CreateParameter();
            param.ParameterName = name;
            // AnsiString makes the value go to the server as a non-Unicode string, which fits the
            // plain ASCII digits of the timestamps passed here.
            param.DbType = DbType.AnsiString;
            param.Value = value;
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Returns history rows whose auditdate falls inside the inclusive range
        /// BDateTime..EDateTime and whose fileinfo is non-empty, with the date and time parts of
        /// auditdate also split out as separate columns.
        /// </summary>
        public DataTable Search(DateTime BDateTime, DateTime EDateTime)
        {
            string SQLString = string.Empty;

            // auditdate is text, so BETWEEN compares strings; this matches time order only because
            // every value has the same fixed-width yyyyMMddHHmmss layout, with the largest unit
            // first. SUBSTRING(auditdate, 1, 8) yields the yyyyMMdd part and SUBSTRING(auditdate,
            // 9, 6) the HHmmss part. A NULL fileinfo fails the != '' test as well as an empty one,
            // so these rows and those of SearchWithFileColumns (fileinfo is null) never overlap,
            // and rows with an empty fileinfo appear in neither.
            SQLString += string.Format(@"
SELECT serial, belbetra_serial, computer_guid, computername, loginid, 
       auditdate, SUBSTRING(auditdate, 1, 8) AS audit_date , SUBSTRING(auditdate, 9, 6) AS audit_time, 
       old_version, new_version, setupparams, fileinfo, pwd
  FROM agent_itsetup_history
 WHERE (auditdate <> '' AND auditdate IS NOT NULL) 
       AND auditdate BETWEEN @BDateTime AND @EDateTime
       AND fileinfo != '';
");

            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand(SQLString);
            // The invariant culture and the fixed pattern keep the text in ASCII digits and the
            // Gregorian layout whatever the thread culture is, so it lines up character by
            // character with the stored auditdate strings.
            AddParameter(cmd, "@BDateTime", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            AddParameter(cmd, "@EDateTime", EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
            // The result comes from conn; the empty DataTable created above is simply replaced by
            // it.
            dt = conn.GetDataTable(cmd);

            return dt;
        }

        /// <summary>
        /// Returns every row of agent_filelist, serial and filename only, sorted by filename; it
        /// has no parameters and no filter.
        /// </summary>
        public DataTable getFileList()
        {
            string SQLString = string.Empty;
            SQLString += string.Format(@"
  SELECT serial, filename 
    FROM agent_filelist
ORDER BY filename; ");

            DataTable dt = new DataTable();

            SqlCommand cmd = new SqlCommand(SQLString);
            dt = conn.GetDataTable(cmd);

            return dt;
        }

        /// <summary>
        /// Keeps the items of source where any of the listed string fields contains mKeyWord,
        /// ignoring case under the invariant culture, and returns them. When destination is given,
        /// its contents are replaced by that result. With a null or empty keyword nothing is
        /// filtered and the result is source itself, the same list object rather than a copy.
        /// </summary>
        public List<itsetuplog_history> FilterData(string mKeyWord, List<itsetuplog_history> source, List<itsetuplog_history> destination)
        {
            DateTime mNow = DateTime.Now;

            // Starting from source makes the empty-keyword case fall straight through to the copy
            // step and the return.
            List<itsetuplog_history> ret = source;

            // A keyword that is only spaces is not empty, so it still filters and matches fields
            // that contain spaces.
            if (!String.IsNullOrEmpty(mKeyWord))
            {
                // The query runs and is fully materialised by ToList inside this lock, so code
                // that also locks this list cannot change it while it is being enumerated.
                lock (source)
                {
                    // The || chain stops at the first field that matches, so a keyword found in
                    // computername skips all later checks. Because ToList makes a new list here, a
                    // filtered result never shares storage with source.
                    ret = source.Where(pv =>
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

            // When the keyword is empty, ret is source itself, so destination must then be a
            // different list: if it were the same one, Clear would empty it before AddRange read
            // from it and the list would end up empty.
            if (destination != null)
            {
                // Clear and AddRange run under one lock, so other code that locks destination sees
                // either the old contents or the complete new ones, never a half-filled list.
                lock (destination)
                {
                    destination.Clear();
                    destination.AddRange(ret);
                }
            }
            // Returns ret, not destination, so the caller gets the result even when destination is
            // null.
            return ret;
        }


        /// <summary>
        /// Returns the part of the NULL-fileinfo history in the date range that lies between the
        /// 1-based row numbers starRowNum and endRowNum inclusive, in auditdate then serial order.
        /// Each item carries the fourteen module file-info columns and has mLng set. Properties are
        /// filled by matching their names to result columns.
        /// </summary>
        public List<itsetuplog_history> SearchWithFileColumns(DateTime BDateTime, DateTime EDateTime, long starRowNum, long endRowNum, string mUserKey, string SearchModuleSelected, security_group_organizationService sgo, Languages mLng)
        {
            DateTime szNow = DateTime.Now;
            string SQLString = string.Empty;
            List<itsetuplog_history> ls = new List<itsetuplog_history>();

            // Each left join picks the finfo of one module for the same history serial and gives
            // it its own column alias; when a history row has no entry for a module, that column
            // is NULL. The query expects at most one fileinfo_history row per key and module,
            // since more would repeat the history row once per match. Sorting by auditdate and
            // then serial gives a fixed order, so the row numbers used for paging below mean the
            // same rows on each call as long as the data is unchanged.
            SQLString = string.Format(@"
    SELECT aih.serial, aih.belbetra_serial, aih.computer_guid, aih.computername, aih.loginid, 
           aih.auditdate, aih.old_version, aih.new_version, aih.setupparams, aih.fileinfo, 
           aih.pwd, aih.is_x64, aih.is_xp, aih.itsetup_name, aih.itsetup_result, aih.itsetup_resmsg,
           tb01.finfo AS 'module_a01', tb02.finfo AS 'module_a04', 
           tb03.finfo AS 'module_a04_01', tb04.finfo AS 'module_a04_02', tb05.finfo AS 'module_a04_03', tb06.finfo AS 'module_a04_04', tb07.finfo AS 'module_a04_05', 
           tb08.finfo AS 'module_a04_08', tb09.finfo AS 'module_a04_09', tb10.finfo AS 'module_a04_10', tb11.finfo AS 'module_a04_11', tb12.finfo AS 'module_a04_31', 
           tb13.finfo AS 'module_a06', tb14.finfo AS 'module_a07'
      FROM agent_itsetup_history aih
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A01'   ) tb01 ON tb01.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04'   ) tb02 ON tb02.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-01') tb03 ON tb03.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-02') tb04 ON tb04.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-03') tb05 ON tb05.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-04') tb06 ON tb06.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-05') tb07 ON tb07.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-08') tb08 ON tb08.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-09') tb09 ON tb09.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-10') tb10 ON tb10.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-11') tb11 ON tb11.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A04-31') tb12 ON tb12.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A06'   ) tb13 ON tb13.agent_itsetup_key = aih.serial
 left join (select agent_itsetup_key, finfo from agent_itsetup_fileinfo_history where module = 'A07'   ) tb14 ON tb14.agent_itsetup_key = aih.serial
     WHERE (auditdate <> '' AND auditdate IS NOT NULL) 
       AND auditdate BETWEEN @BDateTime AND @EDateTime
       AND fileinfo is null
  ORDER BY aih.auditdate, aih.serial; ");


            // The using block disposes the command once the reader has been closed in the finally
            // block below.
            using (DbCommand cmd = conn.GetSqlStringCommond(SQLString))
            {
                // Same fixed-width timestamp text as in Search, so the string BETWEEN keeps time
                // order.
                AddParameter(cmd, "@BDateTime", BDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));
                AddParameter(cmd, "@EDateTime", EDateTime.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture));

                //.. 建立 Setted Property Dictionary ..

                DbDataReader mDR = conn.ExecuteReader(cmd);
                // A 1-based count of rows read so far; the paging tests below compare it with
                // starRowNum and endRowNum.
                int mIndex = 1;
                try
                {
                    // Setted Property Dictionary
                    Dictionary<string, int> mDict = new Dictionary<string, int>();

                    // The property list is read once and reused for every row, both to build the
                    // map and to fill each object.
                    Type eType = typeof(itsetuplog_history);
                    PropertyInfo[] mPInfos = eType.GetProperties();

                    // Builds a map from property name to column ordinal once, before the rows are
                    // read, so each row needs only one lookup per property instead of a search by
                    // name.
                    Array.ForEach(mPInfos, p =>
                    {
                        try
                        {
                            // Any property whose name starts with "f" and is five characters long,
                            // such as f1001, is left out of the map whatever its other letters
                            // are, so the reader never sets it and it keeps whatever value the
                            // object is created with.
                            if ((p.Name.StartsWith("f") && p.Name.Length == 5)) { }
                            else
                            {
                                // GetOrdinal throws when the result has no column of that name;
                                // the empty catch below turns that into leaving the property out
                                // of the map, so properties with no matching column are never set.
                                int colIndex = mDR.GetOrdinal(p.Name);
                                mDict.Add(p.Name, colIndex);
                            }
                        }
                        catch (Exception) { }
                    });

                    // Rows before the page are still read and skipped one by one on the client, so
                    // fetching a later page costs a read of every earlier row.
                    while (mDR.Read())
                    {
                        // The post-increment compares the old count and then adds one. With
                        // starRowNum 11, rows 1 to 10 are skipped, and row 11 is the first one
                        // kept; at that point mIndex has already become 12.
                        if (mIndex++ < starRowNum)
                        {
                            //... 未到起始行 ...
                            continue;
                        }

                        // A new object is created for each kept row, so no values carry over from
                        // one row to the next.
                        itsetuplog_history mData = new itsetuplog_history();
                        // mLng is set before the reflected values, so it is already on the object
                        // when SetPropertyInfoValue runs for each column.
                        mData.mLng = mLng;
                        Array.ForEach(mPInfos, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                // GetValue gives the raw column value, which may be DBNull for an
                                // unmatched module join; converting it is left to
                                // Utility.SetPropertyInfoValue.
                                object value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, value);
                            }
                        });

                        // The object is added before the end check, so the row that reaches
                        // endRowNum is kept.
                        ls.Add(mData);

                        // mIndex is now one more than the number of the row just added. With
                        // starRowNum 11 and endRowNum 20, the row numbered 20 leaves mIndex at 21,
                        // which stops the loop after ten rows. If endRowNum is below starRowNum,
                        // the first kept row already passes this test, so exactly one row comes
                        // back. A result with fewer rows than endRowNum ends the loop when Read
                        // returns false.
                        if (mIndex > endRowNum)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    // The command is cancelled before the reader is closed so that, when the loop
                    // stops early, closing the reader does not have to read the rest of the result
                    // first. This runs even if filling an object throws.
                    cmd.Cancel();
                    mDR.Close();
                }

            }
            // An empty list is returned when no row falls in the date range or page; it is never
            // null.
            return ls;
        }
    }
}
