/*
 * Keeps the nic_white_list table, where each entry can be tied through belbetra_serial to a
 * belbetra row whose computername is shown with it. GetNicWhite returns a DataTable with a
 * writable Y/N selected column, while get_nic_device returns entity objects. The insert, update,
 * duplicate-check and delete methods build SQL text for the current database type and convert
 * serials with BIN_TO_UUID or UUID_TO_BIN on MySQL. Delete_device passes its key list through
 * ToSerialInList, so only GUID-shaped keys reach the statement.
 */
using BelbeTra.Entity;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BelbeTra.BLL
{
	public class nic_white_listService : BaseService
	{
        public static nic_white_listService create()
        {
            return new nic_white_listService();
        } 

        private nic_white_listService()
        {

        }

        public DataTable GetNicWhite(string devices, string ExcludeDevices)
        {
            DataAccessLayer da = SQL.getDAL();
            // Both key lists are turned into SQL item lists by StringItemToSqlItemNoTrim before
            // they go into the IN and NOT IN clauses.
            string _devices = StringItemToSqlItemNoTrim(devices);
            string _ExcludeDevices = StringItemToSqlItemNoTrim(ExcludeDevices);
            string sqlSerial = DataAccessLayer.GuidToStr(da.isMySQL, "nwl.serial", "");
            string sqlSerialName = DataAccessLayer.GuidToStr(da.isMySQL, "nwl.serial", "serial");
            // The belbetra filters sit in WHERE with ISNULL defaults. An entry with no belbetra
            // match is therefore kept, but one linked to a deleted or disabled belbetra row is
            // dropped. selected is Y for serials found in devices and N otherwise.
            string sql = $@"
SELECT CASE WHEN {sqlSerial} IN ({_devices})
THEN N'Y' ELSE N'N' END AS selected,{sqlSerialName},nwl.name,nwl.type, nwl.mac, nwl.id, nwl.description,nwl.belbetra_serial,st.computername
FROM nic_white_list nwl
LEFT JOIN belbetra st ON nwl.belbetra_serial=st.serial
WHERE ISNULL(st.isdelete,0)=0 AND ISNULL(st.recorddisable,N'N')=N'N' AND {sqlSerial} NOT IN ({_ExcludeDevices}); ";
            DataTable dt = da.getTable(sql);
            // The computed selected column is made writable so callers can change the flag inside
            // the returned table.
            if (dt.Columns.Contains("selected"))
            {
                dt.Columns["selected"].ReadOnly = false;
            }
            return dt;
        }
        public List<nic_white_list> get_nic_device()
		{
			List<nic_white_list> lstresult = new List<nic_white_list>();
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string strSQL = string.Empty;

            string sqlSerial= da.isMySQL? "BIN_TO_UUID(u.serial) as serial" : "u.serial";
            // Here the belbetra filters sit in the ON clause, so unlike GetNicWhite every entry is
            // returned; one whose belbetra row is deleted or disabled just gets an empty
            // computername. Rows are sorted by name.
            strSQL = "select  " + sqlSerial + ",u.type,u.name,u.mac,u.id,u.description,u.belbetra_serial,s.computername\r\nfrom nic_white_list u left outer join belbetra s\r\non u.belbetra_serial=s.serial and isnull(s.isdelete,0)=0 and recorddisable='N'\r\norder by name; ";

            string stsql = BelbeTra.DAL.ConnectionManager.TransSQL(strSQL);
            DataTable dt = da.getTable(stsql);
            lstresult = (from r in dt.AsEnumerable()
                         select new nic_white_list
                         {
                             // On MySQL, BIN_TO_UUID already yields text; otherwise the column
                             // arrives as a Guid and is formatted with ToString.
                             serial = (r.IsNull("serial") ? string.Empty : da.isMySQL? r.Field<string>("serial"): r.Field<Guid>("serial").ToString()),
                             type = r.IsNull("type") ? 0 : r.Field<int>("type"),
                             name = (r.IsNull("name") ? string.Empty : r.Field<string>("name")),
                             id = (r.IsNull("id") ? string.Empty : r.Field<string>("id")),
                             mac = (r.IsNull("mac") ? string.Empty : r.Field<string>("mac")),
                             description = (r.IsNull("description") ? string.Empty : r.Field<string>("description")),
                             belbetra_serial = (r.IsNull("belbetra_serial") ? string.Empty : r.Field<string>("belbetra_serial")),
                             computername = (r.IsNull("computername") ? string.Empty : r.Field<string>("computername"))
                         }).ToList();

            return lstresult;
		}

		/// <summary>
		/// Only type, name, id, description and mac are written, and belbetra_serial is left to the
		/// table default. name, id and description are dereferenced directly, so a null value there
		/// throws NullReferenceException, whereas a null mac is written as N''.
		/// </summary>
		public Result Insert_device(nic_white_list nwl )
		{
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string serial= da.isMySQL? "UUID_TO_BIN(uuid())" : "newid()";
			string insert_sql = $@"insert into nic_white_list(serial,type,name,id,description,mac) values({serial},{nwl.type},N'{nwl.name.Replace("'", "''")}'
,N'{nwl.id.Replace("'", "''")}',N'{nwl.description.Replace("'", "''")}',N'{nwl.mac?.Replace("'", "''")}');";
			return da.ExecuteNoneQuery(insert_sql, false, true);
		}

		/// <summary>
		/// Values are trimmed before their quotes are doubled, and a null name, id, description or
		/// mac throws. type and belbetra_serial are not changed. On MySQL the row is matched by
		/// comparing the BIN_TO_UUID(serial) text.
		/// </summary>
		public Result Update_device(nic_white_list nwl )
		{
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string sqlSerial = da.isMySQL ? "BIN_TO_UUID(serial)" : "serial";
            string sql = $@"update nic_white_list set name=N'{nwl.name.Trim().Replace("'", "''")}',id=N'{nwl.id.Trim().Replace("'", "''")}',description=N'{nwl.description.Trim().Replace("'", "''")}',mac=N'{nwl.mac.Trim().Replace("'", "''")}'
where {sqlSerial}=N'{nwl.serial?.Replace("'", "''")}';";
			return da.ExecuteNoneQuery(sql, true, true);
		}

		/// <summary>
		/// Checks only type 0 entries, and name, id (taken from usbid) and mac must all match after
		/// trimming. The row keyed by s_key is excluded, so an entry being edited does not clash
		/// with itself.
		/// </summary>
		public bool Is_device_Exist(string name, string usbid, string mac, string s_key)
		{
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string sqlSerial = da.isMySQL ? "BIN_TO_UUID(serial)" : "serial";
            string strsql = $@"select serial from nic_white_list where {sqlSerial}<>N'{s_key.ToString().Replace("'", "''")}' and (type=0 AND name=N'{name.Trim().Replace("'", "''")}' and id=N'{usbid.Trim().Replace("'", "''")}' AND mac=N'{mac.Trim().Replace("'", "''")}')  ;";
			return da.getTable(strsql).Rows.Count > 0;
		}

		public Result Delete_device(string s_key)
		{
            BelbeTraSystem.Data.DataAccessLayer da = SQL.getDAL();
            string sqlSerial = da.isMySQL ? "BIN_TO_UUID(serial)" : "serial";

            string strdelrel = string.Empty;
            // s_key can hold several comma-separated keys, and ToSerialInList keeps only the ones
            // shaped like GUIDs.
            strdelrel = $@"delete from nic_white_list where {sqlSerial} in ({ToSerialInList(s_key.ToString())});";
            return da.ExecuteNoneQuery(strdelrel, true, true);
		}

        /// <summary>
        /// Splits on commas, trims each part, drops a leading N and the surrounding quotes, and
        /// keeps only values in the hyphenated 8-4-4-4-12 "D" GUID form, each wrapped again as
        /// N'...'. Example: "N'1b4e28ba-2fa1-11d2-883f-0016d3cca427', abc" gives
        /// "N'1b4e28ba-2fa1-11d2-883f-0016d3cca427'". With no valid key it returns NULL, and IN
        /// (NULL) matches no row.
        /// </summary>
        private static string ToSerialInList(string keys)
        {
            List<string> items = new List<string>();
            foreach (string part in (keys ?? string.Empty).Split(','))
            {
                string item = part.Trim();
                if (item.StartsWith("N'", StringComparison.OrdinalIgnoreCase))
                {
                    // Substring(1) removes only the N and leaves the quote for the Trim below to
                    // strip.
                    item = item.Substring(1);
                }
                item = item.Trim('\'');
                Guid g;
                if (Guid.TryParseExact(item, "D", out g))
                {
                    items.Add("N'" + item + "'");
                }
            }
            return items.Count > 0 ? string.Join(",", items) : "NULL";
        }
    }
}
