/*
 * Manages the invdevwhite table of device entries: it lists rows with a writable selected flag,
 * checks for duplicate name and hardware ID pairs, and inserts, updates and deletes rows by
 * serial. Each method builds its SQL text with string.Format and runs it on a data access layer
 * fetched from SQL.getDAL on each call. EscapeSql doubles the single quotes in caller values.
 * Instances come only from create, because the constructor is private. The write methods do no
 * duplicate check of their own, so the two Check methods serve that purpose separately.
 */
using System;
using System.Data;
using System.Linq;
using BelbeTraSystem.Struct;
using BelbeTraSystem.Data;
using BelbeTraSystem.Log;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class invdevwhiteService : BaseService
    {
        private invdevwhiteService()
        { }

        public static invdevwhiteService create()
        {
            return new invdevwhiteService();
        }

        /// <summary>
        /// keys arrives as serials already joined by quote-comma-quote. It is split on that
        /// separator, each part is escaped, and the parts are rejoined so the outer quotes close
        /// the list, e.g. "a','b" becomes IN ('a','b').
        /// </summary>
        public Result DeleteItem(string keys)
        {
            DataAccessLayer dal = SQL.getDAL();
            string strsql = string.Format(@"DELETE 
    FROM invdevwhite 
   WHERE serial IN ('{0}'); ",
                        string.Join("','", keys.Split(new[] { "','" }, StringSplitOptions.None).Select(EscapeSql)));

            return dal.ExecuteNoneQuery(strsql, true, true);
        }

        public DataTable GetInvdevWhite()
        {
            // The constant N column gives every row an unticked flag. Rows whose name is empty or
            // NULL drop out of the WHERE test, and the left join keeps rows that have no matching
            // belbetra computer.
            string strsql = @"  SELECT N'N' as selected, idw.serial, name, invdevdesc, hardwareid, classguid, mfg, memo, s.computername
      FROM invdevwhite idw
LEFT JOIN belbetra s ON idw.belbetra_serial = s.serial
     WHERE name <> ''
  ORDER BY name;";

            DataTable dt = SQL.getDAL().getTable(strsql);
            // Clears ReadOnly so callers can write into the selected column of the returned table.
            dt.Columns["selected"].ReadOnly = false;

            return dt;
        }

        public DataTable GetInvdevWhite(string devices, string ExcludeDevices)
        {
            string checkedstr = StringItemToSqlItemNoTrim(devices);
            string excludestr = StringItemToSqlItemNoTrim(ExcludeDevices);
            string strTemp = string.Empty;
            // Rows whose serial is in devices are flagged Y and the rest N, and serials in
            // ExcludeDevices are left out. Unlike the parameterless overload, this query keeps
            // empty names and sets no order.
            strTemp = string.Format(@"
SELECT CASE WHEN idw.serial IN ({0})
THEN N'Y' ELSE N'N' END AS selected,idw.serial,name, invdevdesc, hardwareid, classguid, mfg, memo, s.computername
FROM invdevwhite idw
LEFT JOIN belbetra s ON idw.belbetra_serial = s.serial
WHERE idw.serial NOT IN ({1}); ", checkedstr, excludestr);
            DataTable dt = SQL.getDAL().getTable(strTemp);
            if (dt.Columns.Contains("selected"))
            {
                dt.Columns["selected"].ReadOnly = false;
            }
            return dt;
        }

        /// <summary>
        /// Returns true when no row has this trimmed name and hardware ID pair, meaning the insert
        /// may go ahead, and false when such a row exists.
        /// </summary>
        public bool CheckInsertItemExist(string name, string hardwareid)
        {
            string strsql = string.Format(@"SELECT count(*) 
    FROM invdevwhite
   WHERE name = N'{0}' AND hardwareid = N'{1}';", EscapeSql(name.Trim()), EscapeSql(hardwareid.Trim()));
            DataTable dt = SQL.getDAL().getTable(strsql);

            int num = 0;
            try
            {
                // If the count cannot be read, the error is logged and num stays 0, so the method
                // returns true.
                num = Convert.ToInt32((dt.Rows[0][0]).ToString());
            }
            catch (Exception ex)
            {
                BelbeTraSystem.Log.Text.ITCWriteLog(string.Format("Error[] btnModify_Click Fail. Msg:{0}", ex.Message));
            }
            if (num != 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Runs the same test as CheckInsertItemExist but skips the row whose serial is key, so an
        /// item being edited can keep its own values. The values are not trimmed here.
        /// </summary>
        public bool CheckUpdateItemExist(string name, string hardwareid, string key)
        {
            string strsql = string.Format(@"SELECT count(*)
    FROM invdevwhite
   WHERE serial <> N'{0}' 
         AND name = N'{1}'
         AND hardwareid = N'{2}';", EscapeSql(key), EscapeSql(name), EscapeSql(hardwareid));
            DataTable dt = SQL.getDAL().getTable(strsql);

            int num = 0;
            try
            {
                num = Convert.ToInt32((dt.Rows[0][0]).ToString());
            }
            catch (Exception ex)
            {
                BelbeTraSystem.Log.Text.ITCWriteLog(string.Format("Error[] btnModify_Click Fail. Msg:{0}", ex.Message));
            }
            if (num != 0)
                return false;
            else
                return true;
        }

        public Result InsertItem(invdevwhitedata idwd)
        {
            DataAccessLayer dal = SQL.getDAL();
            // Each inserted row gets a new Guid as its serial.
            string strsql = string.Format(@"INSERT INTO invdevwhite (serial, name, invdevdesc, hardwareid, mfg, memo)
       VALUES ('{0}', N'{1}', N'{2}', N'{3}', N'{4}', N'{5}'); ",
            Guid.NewGuid(), 
            EscapeSql(idwd.Name), 
            EscapeSql(idwd.Desc),
            EscapeSql(idwd.HardwareID),
            EscapeSql(idwd.MFG),
            EscapeSql(idwd.Memo));
            return dal.ExecuteNoneQuery(strsql, true, true);
        }

        public Result UpdateItem(invdevwhitedata idwd, string itemkey)
        {
            DataAccessLayer dal = SQL.getDAL();
            // Only the row whose serial equals itemkey changes, and an unknown key matches no row.
            string strsql = string.Format(@"UPDATE invdevwhite
     SET name = N'{0}', invdevdesc = N'{1}', hardwareid = N'{2}', mfg = N'{3}', memo = N'{4}'
   WHERE serial = '{5}';", EscapeSql(idwd.Name), EscapeSql(idwd.Desc), EscapeSql(idwd.HardwareID), EscapeSql(idwd.MFG), EscapeSql(idwd.Memo), EscapeSql(itemkey));
            return dal.ExecuteNoneQuery(strsql, true, true);
        }

        /// <summary>
        /// Doubles each single quote, so it's becomes it''s inside the N'...' literal. A null value
        /// passes through, and string.Format then writes it as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 写入数据库字段的结构体
        /// </summary>
        public class invdevwhitedata
        {
            public string Name { get; set; }
            public string Desc { get; set; }
            public string HardwareID { get; set; }
            public string ClassGuid { get; set; }
            public string MFG { get; set; }
            public string Memo { get; set; }
        }
    }
}
