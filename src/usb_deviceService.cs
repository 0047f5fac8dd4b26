/*
 * Reads and changes rows of the usb_device table: it lists devices, checks for duplicate name and
 * usbid pairs, and inserts, updates and deletes rows, partly inside a caller's Trans. Two data
 * paths are used. The conn member inherited from BaseService backs the first group of methods, and
 * SQL.getDAL() backs the snake_case ones. Apart from UpdateUsbDevice, which binds parameters, SQL
 * text is built by string formatting with single quotes doubled in each value.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using BelbeTra;

using BelbeTra.Common;
using BelbeTra.Entity;
using BelbeTra.DAL;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
namespace BelbeTra.BLL
{
    public class usb_deviceService : BaseService
    {
         public static usb_deviceService create()
        {
            return new usb_deviceService();
        }

        /// <summary>
        /// The constructor is private, so instances come only from create().
        /// </summary>
        private usb_deviceService()
        {

        }

		public DataTable GetUsbDevice()
		{
		string s_sql="select serial,name,usbid from usb_device order by name ";
		 return this.conn.GetDataTable(s_sql);
		}
        public int DeleteUsbDevice(string serials,Trans tran)
        {
		// serials is expected as values joined by "','", for example "a','b", which becomes in
		// ('a','b') after quotes inside each piece are doubled; the delete runs within the given
		// transaction.
		string s_sql=String.Format("delete from usb_device where serial in ('{0}') ",string.Join("','", serials.Split(new[] { "','" }, StringSplitOptions.None).Select(s => s.Replace("'", "''"))) );


         return conn.ExecuteNonQuery(s_sql, tran);
        }
        public bool IsUsbDeviceExist(string name,string usbid,string s_key)
        {

                string cmdText = string.Empty;
                // A non-empty s_key leaves out the row with that serial, so a record being edited
                // does not count as its own duplicate; an empty s_key checks every row.
                if (s_key != "") 
                {

cmdText=string.Format(@"select  usb_device.serial,usb_device.name,usb_device.usbid 
                        from usb_device where serial<>N'{0}' and ( name=N'{1}' and usbid=N'{2}' ) ",s_key.ToString().Replace("'", "''"),name.Replace("'", "''"),usbid.Replace("'", "''") );

                }
                else
                {
cmdText=string.Format(@"select usb_device.serial,usb_device.name,usb_device.usbid from usb_device where name = N'{0}' and usbid='{1}' ",name.Replace("'","''") ,usbid.Replace("'","''"));
                    
                }

                // Any matching row means the name and usbid pair is already taken.
                if (this.conn.GetDataTable(cmdText).Rows.Count > 0)
                {
                    return true;
                }
             
            return false;
        }

		 public int UpdateUsbDevice( usb_device list)
        {
            string s_sql = @"update  usb_device set name=@name,usbid=@usbid where serial=@serial  ";
            SqlCommand cmd = null;

            cmd = new SqlCommand(s_sql);


                  // Values come straight from the entity's properties, and ExcuteSQL's result is
                  // returned unchanged.
                  cmd.AddParameter("@name", list.Name);
                    cmd.AddParameter("@usbid", list.UsbId);
                    cmd.AddParameter("@serial", list.Serial);

		
            return this.conn.ExcuteSQL(cmd);
        }


public DataTable get_usb_device(string devices)
{
string confirmedDevicesSql = StringItemToSqlItemNoTrim(devices);

string sql=string.Empty;
// selected is 'Y' when the device name is in the given list, and rows with a null or empty name
// are left out.
sql = string.Format(@"select case when name in (select name from usb_device where name in ({0})) then N'Y' else N'N' end as selected,serial,name from usb_device where  name is not null and name<>N''; ",confirmedDevicesSql);
DataTable data = SQL.getDAL().getTable(sql);
// ReadOnly is cleared on the computed selected column so callers can toggle it in the returned
// table.
data.Columns["selected"].ReadOnly = false;
return data;
}

public DataTable get_usb_ID(string devices,string ExcludeDevices)
{
string confirmedDevicesSql = StringItemToSqlItemNoTrim(devices);
string ExcludeDevicesSql = StringItemToSqlItemNoTrim(ExcludeDevices);
string sql=string.Empty;
// Rows whose serial is in the exclude list are dropped, and computername stays null unless a live,
// enabled belbetra row matches.
sql = string.Format(@"select case when serial in (select serial from usb_device where serial in ({0}))
then N'Y' else N'N' end as selected,serial,name,usbid,description,(select computername from belbetra where
serial=usb_device.belbetra_serial and isnull(isdelete,0)=0 and recorddisable='N') as computername
from usb_device where serial not in ({1}) ; ",confirmedDevicesSql,ExcludeDevicesSql);
DataAccessLayer dataAccessLayer = SQL.getDAL();
sql=dataAccessLayer.ConverToMySQL(sql, true);
DataTable data = dataAccessLayer.getTable(sql);
data.Columns["selected"].ReadOnly = false;
return data;
}

public DataTable get_usb_device()
{
string sql=string.Empty;
// Every row starts as unselected, and the left join keeps devices that have no live, enabled
// belbetra row, with a null computername.
sql = string.Format(@"select  N'N' as selected,u.serial,u.name,u.usbid,u.description,s.computername
from usb_device u left outer join belbetra s
on u.belbetra_serial=s.serial and isnull(s.isdelete,0)=0 and recorddisable='N'
order by name; ");
 sql = ConnectionManager.TransSQL(sql);
DataTable data = SQL.getDAL().getTable(sql);
data.Columns["selected"].ReadOnly = false;
return data;
}

public Result Insert_usb_device(string name,string usbid,string description)
{
string sql=string.Empty;
// Each insert gets a fresh Guid string as its serial key.
sql = string.Format(@"insert into usb_device(serial,name,usbid,description) values(N'{0}',N'{1}'
,N'{2}',N'{3}');",Guid.NewGuid().ToString(),name.Replace("'","''"),usbid.Replace("'","''") ,description.Replace("'","''"));
return SQL.getDAL().ExecuteNoneQuery(sql, false, true);
}
public Result Update_usb_device(string name,string usbid,string description,string s_key)
{
string sql=string.Empty;
// The placeholders are out of order: {0} is name, {1} is s_key, {2} is usbid and {3} is
// description; text values are trimmed before the quotes are doubled.
sql = string.Format(@"update usb_device set name=N'{0}',usbid=N'{2}',description=N'{3}'
where serial=N'{1}';",name.Trim().Replace("'","''") ,s_key.ToString().Replace("'","''"),usbid.Trim().Replace("'","''") ,description.Trim().Replace("'","''"));
	return SQL.getDAL().ExecuteNoneQuery(sql, true, true);
}

public bool Is_usb_device_Exist(string name,string usbid,string s_key)
{
string sql=string.Empty;
// isnull makes a null column equal an empty input, so an empty name also matches rows with a null
// name; the row whose serial is s_key is excluded.
sql = string.Format(@"select usb_device.* from usb_device where serial<>N'{1}' and ( isnull(name,'')=N'{0}' and isnull(usbid,'')=N'{2}' )  ;",name.Trim().Replace("'","''") ,s_key.ToString().Replace("'","''"),usbid.Trim().Replace("'","''") );
if(SQL.getDAL().getTable(sql).Rows.Count>0)
{
return true;
}
return false;
}
public Result Delete_usb_device(string s_key)
{
string sql=string.Empty;
// s_key holds a comma-separated list of serials, which is normalised into quoted items for the in
// list.
sql = string.Format(@"delete from usb_device where serial in ({0});",QuoteSerialList(s_key.ToString()));
	return SQL.getDAL().ExecuteNoneQuery(sql, true, true);
}

/// <summary>
/// Each comma-separated piece is trimmed, a leading N and surrounding quotes are stripped, inner
/// quotes are doubled, and the result is rewrapped; for example "N'a', 'b',c" becomes
/// N'a',N'b',N'c'.
/// </summary>
private static string QuoteSerialList(string serials)
{
    return string.Join(",", serials.Split(',').Select(s =>
    {
        string v = s.Trim();
        if (v.StartsWith("N'")) v = v.Substring(1);
        if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'")) v = v.Substring(1, v.Length - 2);
        return "N'" + v.Replace("'", "''") + "'";
    }));
}
    }
}
