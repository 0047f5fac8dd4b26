/*
 * Loads the detail tables of one computer, each selected by belbetra_serial, and looks up a user
 * or organization by key. Most loaders go through GetTableByKey, which passes the SQL through
 * da.ConverToMySQL, binds one named parameter and runs it on conn. LoadRecently instead gets its
 * SQL from the SQL.create builder with the serial handed over directly, and runs it through
 * da.getTable. getUser and getOrg read the first returned row as strings and copy its columns into
 * struct fields by position.
 */
using BelbeTra.DAL;
using BelbeTraSystem.Data;
using BelbeTraLibrary.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class pclistdetail_treeService : BaseService
    {
        /// <summary>
        /// Created along with the service object and used both to convert SQL text and to run the
        /// LoadRecently query.
        /// </summary>
        DataAccessLayer da = SQL.getDAL();

        public pclistdetail_treeService() { }

        private DataTable GetTableByKey(string sql, string name, string value)
        {
            // What runs is the text returned by ConverToMySQL, so the placeholder given in name
            // must still be present after conversion for the binding to apply.
            SqlCommand mCMD = new SqlCommand(da.ConverToMySQL(sql, true));
            mCMD.Parameters.AddWithNotNullValue(name, value);
            return conn.GetDataTable(mCMD);
        }

        public DataTable LoadPhysicalDisk(string belbetra_serial)
        {
            // physical_disk.* still returns the raw is_system_disk. is_system_disk1 is the same
            // flag with NULL turned into 'N'.
            string strSqlCommand = @"
select physical_disk.*, ISNULL(is_system_disk,'N') as is_system_disk1 
from physical_disk 
where belbetra_serial=@belbetra_serial;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable LoadNics(string belbetra_serial)
        {
            string strSqlCommand = @"
select tcpips.* 
from tcpips 
where belbetra_serial=@belbetra_serial;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable LoadBluetooths(string belbetra_serial)
        {
            string strSqlCommand = @"
select bluetooths.* 
from bluetooths 
where belbetra_serial=@belbetra_serial;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable Loadinfrareds(string belbetra_serial)
        {
            string strSqlCommand = @"
select infrareds.* 
from infrareds 
where belbetra_serial=@belbetra_serial;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable LoadAntivirus(string belbetra_serial)
        {
            // The CAST type is SIGNED for MySQL and INT for other providers, so antivirus_sort
            // orders numerically, with "9" before "10", rather than as text.
            string strSqlCommand = string.Format(@"
select * 
from software 
where belbetra_serial=@belbetra_serial and is_antivirus='Y' 
order by CAST(antivirus_sort AS {0});", ConnectionManager.ProviderName.Equals(BelbeTraLibrary.Enums.DBProvider.MYSQL) ? "SIGNED" : "INT");
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable LoadMonitors(string belbetra_serial)
        {
            string strSqlCommand = @"
select monitor.* 
from monitor 
where belbetra_serial=@belbetra_serial 
order by monitor_name;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable LoadRecently(string belbetra_serial)
        {
            // No parameter is bound here: the serial is passed to GetRecentlylog, and the returned
            // text is converted and run on da rather than on conn.
            string strSqlCommand = SQL.create(ConnectionManager.ProviderNameString).GetRecentlylog(belbetra_serial);
            strSqlCommand = da.ConverToMySQL(strSqlCommand, true);
            return da.getTable(strSqlCommand);
        }

        public DataTable LoadHotfix(string belbetra_serial)
        {
            string strSqlCommand = @"
select * 
from hotfix 
where belbetra_serial=@belbetra_serial;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        public DataTable initSecurityData(string belbetra_serial)
        {
            // The belbetra table is keyed by its serial column, which matches other tables'
            // belbetra_serial.
            string strSqlCommand = @"
select hosttype, userid from belbetra where serial = @belbetra_serial;";
            return GetTableByKey(strSqlCommand, "@belbetra_serial", belbetra_serial);
        }

        /// <summary>
        /// Returns the first row's values as strings, or an empty list when the table is null or
        /// has no rows. A DBNull value becomes an empty string.
        /// </summary>
        private List<string> GetFirstRecord(string sql, string name, string value)
        {
            List<string> records = new List<string>();
            DataTable dt = GetTableByKey(sql, name, value);
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (object item in dt.Rows[0].ItemArray) records.Add(Convert.ToString(item));
            }
            return records;
        }

        public BelbeTraSystem.Struct.User getUser(string users_key)
        {
            var user = new BelbeTraSystem.Struct.User();
            List<string> records = GetFirstRecord(@"
select org_key, employee_id, telephone, email, mobile_phone, disaplay_name 
  from users 
 where users_key = @users_key 
       and isdelete = 0", "@users_key", users_key);
            // Fields are set by column position, so they depend on the SELECT order, such as index
            // 5, disaplay_name, going to userName. With no matching row, or one whose isdelete
            // isn't 0, the User is returned with every field left unset.
            for (int i = 0; i < records.Count; i++)
            {
                if (i == 0) user.organizaionKey = records[0];
                if (i == 1) user.employee_id = records[1];
                if (i == 2) user.telephone = records[2];
                if (i == 3) user.email = records[3];
                if (i == 4) user.mobile_phone = records[4];
                if (i == 5) user.userName = records[5];
            }
            return user;
        }

        public BelbeTraSystem.Struct.Organization getOrg(string org_key)
        {
            var org = new BelbeTraSystem.Struct.Organization();
            List<string> records = GetFirstRecord(@"
select org_key, org_name, serial_name 
  from organization_group
 where org_key = @org_key 
       and isdelete = 0 ", "@org_key", org_key);
            // The same position mapping: index 0 is org_key, 1 is org_name and 2 is serial_name.
            // An empty result leaves the Organization unset.
            for (int i = 0; i < records.Count; i++)
            {
                if (i == 0) org.organizaionKey = records[0];
                if (i == 1) org.organizationName = records[1];
                if (i == 2) org.serial_name = records[2];
            }
            return org;
        }
    }
}
