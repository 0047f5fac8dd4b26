/*
 * Builds and runs one SQL UPDATE against the belbetra table from the field values held by this
 * partial class, choosing the row by computer_guid. Each string field that is not null and each
 * numeric field that is not -1 becomes a "column=value" assignment. String values go in as N'...'
 * literals with quotes doubled by SqlText, and numbers go in bare. The text is built up in the
 * instance field sql and then passed to DB.ExecuteNonQuery. Update returns that call's result, or
 * -1 when nothing was set or the call threw, logging only in debug mode outside the Web product
 * type.
 */
using System;
using BelbeTraSystem.Data;
using BelbeTraSystem;
using BelbeTraSystem.Enum;
using BelbeTra.DBDAL.IDAO;
namespace  BelbeTra.BLL.DAO 
{
	#region Belbetra Class 小写必须和数据库表名称一致 否则出错
	///<summary>
	///Belbetra Class
	///
	///</summary>
	public partial class Belbetra : BelbeTra.DBDAL.IDAO.IData
	{
		#region Basic
		/// <summary>
		/// Doubles each single quote so the value can sit inside a '...' SQL literal, for example
		/// O'Neil becomes O''Neil. A null input comes back as null. Every call site in Update
		/// except the WHERE clause first checks the field for null.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Walks the fields in a fixed order and appends one assignment per set field, counting
		/// them in i. It then removes the trailing comma, appends the WHERE clause on computer_guid
		/// and runs the statement. The column order in the SET list follows the order of the if
		/// blocks, which has no effect on the result. It returns -1 both when there is nothing to
		/// update and when execution throws, so callers cannot tell those two cases apart from the
		/// return value alone.
		/// </summary>
		public virtual int Update()
		{
		    // i counts appended assignments. It controls both whether the last comma is cut and
		    // whether the statement runs at all, so every new column block must increment it.
		    int i = 0;
			// sql is an instance field, so each call overwrites the text from any earlier call,
			// and after the call the field holds the last statement built.
			sql = "Update belbetra set ";
			// Null means "leave this column as it is". An empty string is not null, so it is
			// written as N'' and clears the column.
			if (_computer_guid != null )
			{   
				sql = sql + "computer_guid="; 
                // The N prefix makes a Unicode string literal in SQL Server. Because computer_guid
                // is also the WHERE key, it is set to the same value that selects the row.
                sql = sql + "N'" + SqlText(_computer_guid)+"',";
				i++;
			}
			if (_lsid != null )
			{   
				sql = sql + "lsid="; 
                sql = sql + "N'" + SqlText(_lsid)+"',";
				i++;
			}
			if (_computername != null )
			{   
				sql = sql + "computername="; 
                sql = sql + "N'" + SqlText(_computername)+"',";
				i++;
			}
			if (_organization_key != null )
			{   
				sql = sql + "organization_key="; 
                sql = sql + "N'" + SqlText(_organization_key)+"',";
				i++;
			}
			if (_userkey != null )
			{   
				sql = sql + "userkey="; 
                sql = sql + "N'" + SqlText(_userkey)+"',";
				i++;
			}
			if (_userid != null )
			{   
				sql = sql + "userid="; 
                sql = sql + "N'" + SqlText(_userid)+"',";
				i++;
			}
			// Numeric fields use -1 as "not set", so this method can never store -1 in such a
			// column. For example, _cpu_count = 4 appends cpu_count=4, with no quotes.
			if (_cpu_count != -1 )
			{   
				sql = sql + "cpu_count="; 
                // Numbers are concatenated bare and unquoted, so their default text form must be
                // valid SQL.
                sql = sql + "" + _cpu_count+"" + ",";
				i++;
			}
			if (_cpu_processor != null )
			{   
				sql = sql + "cpu_processor="; 
                sql = sql + "N'" + SqlText(_cpu_processor)+"',";
				i++;
			}
			if (_cpu_speed != -1 )
			{   
				sql = sql + "cpu_speed="; 
                sql = sql + "" + _cpu_speed+"" + ",";
				i++;
			}
			if (_cpu_vendor != null )
			{   
				sql = sql + "cpu_vendor="; 
                sql = sql + "N'" + SqlText(_cpu_vendor)+"',";
				i++;
			}
			if (_cpu_family != null )
			{   
				sql = sql + "cpu_family="; 
                sql = sql + "N'" + SqlText(_cpu_family)+"',";
				i++;
			}
			if (_cpu_model != null )
			{   
				sql = sql + "cpu_model="; 
                sql = sql + "N'" + SqlText(_cpu_model)+"',";
				i++;
			}
			if (_cpu_stepping != null )
			{   
				sql = sql + "cpu_stepping="; 
                sql = sql + "N'" + SqlText(_cpu_stepping)+"',";
				i++;
			}
			if (_cpu_id != null )
			{   
				sql = sql + "cpu_id="; 
                sql = sql + "N'" + SqlText(_cpu_id)+"',";
				i++;
			}
			if (_machine_id != null )
			{   
				sql = sql + "machine_id="; 
                sql = sql + "N'" + SqlText(_machine_id)+"',";
				i++;
			}
			// Same -1 sentinel as cpu_count; a disk size of 0 is still written because only -1 is
			// skipped.
			if (_hdd != -1 )
			{   
				sql = sql + "hdd="; 
                sql = sql + "" + _hdd+"" + ",";
				i++;
			}
			if (_hdd_free != -1 )
			{   
				sql = sql + "hdd_free="; 
                sql = sql + "" + _hdd_free+"" + ",";
				i++;
			}
			// From here the string blocks all repeat one pattern: a non-null check, then
			// column=N'escaped value', then i++. When adding a column, the column name and the
			// field must be copied as a pair.
			if (_os != null )
			{   
				sql = sql + "os="; 
                sql = sql + "N'" + SqlText(_os)+"',";
				i++;
			}
			if (_os_version != null )
			{   
				sql = sql + "os_version="; 
                sql = sql + "N'" + SqlText(_os_version)+"',";
				i++;
			}
			if (_os_servicepack != null )
			{   
				sql = sql + "os_servicepack="; 
                sql = sql + "N'" + SqlText(_os_servicepack)+"',";
				i++;
			}
			if (_os_build != null )
			{   
				sql = sql + "os_build="; 
                sql = sql + "N'" + SqlText(_os_build)+"',";
				i++;
			}
			if (_os_product_id != null )
			{   
				sql = sql + "os_product_id="; 
                sql = sql + "N'" + SqlText(_os_product_id)+"',";
				i++;
			}
			if (_os_product_key != null )
			{   
				sql = sql + "os_product_key="; 
                sql = sql + "N'" + SqlText(_os_product_key)+"',";
				i++;
			}
			if (_os_reg_user != null )
			{   
				sql = sql + "os_reg_user="; 
                sql = sql + "N'" + SqlText(_os_reg_user)+"',";
				i++;
			}
			if (_os_reg_org != null )
			{   
				sql = sql + "os_reg_org="; 
                sql = sql + "N'" + SqlText(_os_reg_org)+"',";
				i++;
			}
			if (_ip != null )
			{   
				sql = sql + "ip="; 
                sql = sql + "N'" + SqlText(_ip)+"',";
				i++;
			}
			if (_nt_domain != null )
			{   
				sql = sql + "nt_domain="; 
                sql = sql + "N'" + SqlText(_nt_domain)+"',";
				i++;
			}
			if (_lan_card != null )
			{   
				sql = sql + "lan_card="; 
                sql = sql + "N'" + SqlText(_lan_card)+"',";
				i++;
			}
			if (_mac != null )
			{   
				sql = sql + "mac="; 
                sql = sql + "N'" + SqlText(_mac)+"',";
				i++;
			}
			if (_defaultbrowser != null )
			{   
				sql = sql + "defaultbrowser="; 
                sql = sql + "N'" + SqlText(_defaultbrowser)+"',";
				i++;
			}
			if (_defaultmailclient != null )
			{   
				sql = sql + "defaultmailclient="; 
                sql = sql + "N'" + SqlText(_defaultmailclient)+"',";
				i++;
			}
			if (_proxyserver != null )
			{   
				sql = sql + "proxyserver="; 
                sql = sql + "N'" + SqlText(_proxyserver)+"',";
				i++;
			}
			// The six memory counters each use the -1 sentinel on their own, so any mix of them
			// may be updated in one call.
			if (_memory_physical_total != -1 )
			{   
				sql = sql + "memory_physical_total="; 
                sql = sql + "" + _memory_physical_total+"" + ",";
				i++;
			}
			if (_memory_physical_free != -1 )
			{   
				sql = sql + "memory_physical_free="; 
                sql = sql + "" + _memory_physical_free+"" + ",";
				i++;
			}
			if (_memory_pagefile_total != -1 )
			{   
				sql = sql + "memory_pagefile_total="; 
                sql = sql + "" + _memory_pagefile_total+"" + ",";
				i++;
			}
			if (_memory_pagefile_free != -1 )
			{   
				sql = sql + "memory_pagefile_free="; 
                sql = sql + "" + _memory_pagefile_free+"" + ",";
				i++;
			}
			if (_memory_virtual_total != -1 )
			{   
				sql = sql + "memory_virtual_total="; 
                sql = sql + "" + _memory_virtual_total+"" + ",";
				i++;
			}
			if (_memory_virtual_free != -1 )
			{   
				sql = sql + "memory_virtual_free="; 
                sql = sql + "" + _memory_virtual_free+"" + ",";
				i++;
			}
			if (_bios_name != null )
			{   
				sql = sql + "bios_name="; 
                sql = sql + "N'" + SqlText(_bios_name)+"',";
				i++;
			}
			if (_bios_copyright != null )
			{   
				sql = sql + "bios_copyright="; 
                sql = sql + "N'" + SqlText(_bios_copyright)+"',";
				i++;
			}
			// bios_date is sent as text in an N'...' literal, not as a date value, so any
			// conversion to a date is left to the database.
			if (_bios_date != null )
			{   
				sql = sql + "bios_date="; 
                sql = sql + "N'" + SqlText(_bios_date)+"',";
				i++;
			}
			if (_bios_extendinfo != null )
			{   
				sql = sql + "bios_extendinfo="; 
                sql = sql + "N'" + SqlText(_bios_extendinfo)+"',";
				i++;
			}
			if (_winsock_desc != null )
			{   
				sql = sql + "winsock_desc="; 
                sql = sql + "N'" + SqlText(_winsock_desc)+"',";
				i++;
			}
			if (_winsock_version != null )
			{   
				sql = sql + "winsock_version="; 
                sql = sql + "N'" + SqlText(_winsock_version)+"',";
				i++;
			}
			if (_video_adapter != null )
			{   
				sql = sql + "video_adapter="; 
                sql = sql + "N'" + SqlText(_video_adapter)+"',";
				i++;
			}
			if (_video_chipset != null )
			{   
				sql = sql + "video_chipset="; 
                sql = sql + "N'" + SqlText(_video_chipset)+"',";
				i++;
			}
			if (_video_dac != null )
			{   
				sql = sql + "video_dac="; 
                sql = sql + "N'" + SqlText(_video_dac)+"',";
				i++;
			}
			if (_video_memory != null )
			{   
				sql = sql + "video_memory="; 
                sql = sql + "N'" + SqlText(_video_memory)+"',";
				i++;
			}
			if (_video_bios != null )
			{   
				sql = sql + "video_bios="; 
                sql = sql + "N'" + SqlText(_video_bios)+"',";
				i++;
			}
			if (_video_resolution != null )
			{   
				sql = sql + "video_resolution="; 
                sql = sql + "N'" + SqlText(_video_resolution)+"',";
				i++;
			}
			if (_video_driverdate != null )
			{   
				sql = sql + "video_driverdate="; 
                sql = sql + "N'" + SqlText(_video_driverdate)+"',";
				i++;
			}
			if (_video_driverversion != null )
			{   
				sql = sql + "video_driverversion="; 
                sql = sql + "N'" + SqlText(_video_driverversion)+"',";
				i++;
			}
			if (_engine_odbc != null )
			{   
				sql = sql + "engine_odbc="; 
                sql = sql + "N'" + SqlText(_engine_odbc)+"',";
				i++;
			}
			if (_engine_bde != null )
			{   
				sql = sql + "engine_bde="; 
                sql = sql + "N'" + SqlText(_engine_bde)+"',";
				i++;
			}
			if (_engine_dao != null )
			{   
				sql = sql + "engine_dao="; 
                sql = sql + "N'" + SqlText(_engine_dao)+"',";
				i++;
			}
			if (_engine_ado != null )
			{   
				sql = sql + "engine_ado="; 
                sql = sql + "N'" + SqlText(_engine_ado)+"',";
				i++;
			}
			if (_engine_aspi != null )
			{   
				sql = sql + "engine_aspi="; 
                sql = sql + "N'" + SqlText(_engine_aspi)+"',";
				i++;
			}
			if (_engine_directx != null )
			{   
				sql = sql + "engine_directx="; 
                sql = sql + "N'" + SqlText(_engine_directx)+"',";
				i++;
			}
			if (_smbios_version != null )
			{   
				sql = sql + "smbios_version="; 
                sql = sql + "N'" + SqlText(_smbios_version)+"',";
				i++;
			}
			if (_smbios_model != null )
			{   
				sql = sql + "smbios_model="; 
                sql = sql + "N'" + SqlText(_smbios_model)+"',";
				i++;
			}
			if (_smbios_manufacturer != null )
			{   
				sql = sql + "smbios_manufacturer="; 
                sql = sql + "N'" + SqlText(_smbios_manufacturer)+"',";
				i++;
			}
			if (_system_board_manufacturer != null )
			{   
				sql = sql + "system_board_manufacturer="; 
                sql = sql + "N'" + SqlText(_system_board_manufacturer)+"',";
				i++;
			}
			if (_system_board_model != null )
			{   
				sql = sql + "system_board_model="; 
                sql = sql + "N'" + SqlText(_system_board_model)+"',";
				i++;
			}
			if (_system_board_version != null )
			{   
				sql = sql + "system_board_version="; 
                sql = sql + "N'" + SqlText(_system_board_version)+"',";
				i++;
			}
			if (_system_board_serial != null )
			{   
				sql = sql + "system_board_serial="; 
                sql = sql + "N'" + SqlText(_system_board_serial)+"',";
				i++;
			}
			if (_system_enclosure_manufacturer != null )
			{   
				sql = sql + "system_enclosure_manufacturer="; 
                sql = sql + "N'" + SqlText(_system_enclosure_manufacturer)+"',";
				i++;
			}
			if (_system_enclosure_version != null )
			{   
				sql = sql + "system_enclosure_version="; 
                sql = sql + "N'" + SqlText(_system_enclosure_version)+"',";
				i++;
			}
			if (_system_enclosure_serial != null )
			{   
				sql = sql + "system_enclosure_serial="; 
                sql = sql + "N'" + SqlText(_system_enclosure_serial)+"',";
				i++;
			}
			if (_computer_description != null )
			{   
				sql = sql + "computer_description="; 
                sql = sql + "N'" + SqlText(_computer_description)+"',";
				i++;
			}
			if (_have_floppy != null )
			{   
				sql = sql + "have_floppy="; 
                sql = sql + "N'" + SqlText(_have_floppy)+"',";
				i++;
			}
			if (_have_cdrom != null )
			{   
				sql = sql + "have_cdrom="; 
                sql = sql + "N'" + SqlText(_have_cdrom)+"',";
				i++;
			}
			if (_office != null )
			{   
				sql = sql + "office="; 
                sql = sql + "N'" + SqlText(_office)+"',";
				i++;
			}
			if (_department != null )
			{   
				sql = sql + "department="; 
                sql = sql + "N'" + SqlText(_department)+"',";
				i++;
			}
			if (_asset != null )
			{   
				sql = sql + "asset="; 
                sql = sql + "N'" + SqlText(_asset)+"',";
				i++;
			}
			if (_location != null )
			{   
				sql = sql + "location="; 
                sql = sql + "N'" + SqlText(_location)+"',";
				i++;
			}
			if (_etc != null )
			{   
				sql = sql + "etc="; 
                sql = sql + "N'" + SqlText(_etc)+"',";
				i++;
			}
			if (_version != null )
			{   
				sql = sql + "version="; 
                sql = sql + "N'" + SqlText(_version)+"',";
				i++;
			}
			// audit_date is likewise stored through a string literal; its format is whatever the
			// field holds.
			if (_audit_date != null )
			{   
				sql = sql + "audit_date="; 
                sql = sql + "N'" + SqlText(_audit_date)+"',";
				i++;
			}
			if (_finance_serial != null )
			{   
				sql = sql + "finance_serial="; 
                sql = sql + "N'" + SqlText(_finance_serial)+"',";
				i++;
			}
			if (_user_field1 != null )
			{   
				sql = sql + "user_field1="; 
                sql = sql + "N'" + SqlText(_user_field1)+"',";
				i++;
			}
			if (_user_field2 != null )
			{   
				sql = sql + "user_field2="; 
                sql = sql + "N'" + SqlText(_user_field2)+"',";
				i++;
			}
			if (_user_field3 != null )
			{   
				sql = sql + "user_field3="; 
                sql = sql + "N'" + SqlText(_user_field3)+"',";
				i++;
			}
			if (_user_field4 != null )
			{   
				sql = sql + "user_field4="; 
                sql = sql + "N'" + SqlText(_user_field4)+"',";
				i++;
			}
			if (_user_field5 != null )
			{   
				sql = sql + "user_field5="; 
                sql = sql + "N'" + SqlText(_user_field5)+"',";
				i++;
			}
			if (_user_field6 != null )
			{   
				sql = sql + "user_field6="; 
                sql = sql + "N'" + SqlText(_user_field6)+"',";
				i++;
			}
			if (_user_field7 != null )
			{   
				sql = sql + "user_field7="; 
                sql = sql + "N'" + SqlText(_user_field7)+"',";
				i++;
			}
			if (_user_field8 != null )
			{   
				sql = sql + "user_field8="; 
                sql = sql + "N'" + SqlText(_user_field8)+"',";
				i++;
			}
			if (_user_field9 != null )
			{   
				sql = sql + "user_field9="; 
                sql = sql + "N'" + SqlText(_user_field9)+"',";
				i++;
			}
			if (_user_field10 != null )
			{   
				sql = sql + "user_field10="; 
                sql = sql + "N'" + SqlText(_user_field10)+"',";
				i++;
			}
			if (_user_field11 != null )
			{   
				sql = sql + "user_field11="; 
                sql = sql + "N'" + SqlText(_user_field11)+"',";
				i++;
			}
			if (_user_field12 != null )
			{   
				sql = sql + "user_field12="; 
                sql = sql + "N'" + SqlText(_user_field12)+"',";
				i++;
			}
			// Each numbered command and its _text partner are checked separately, so one can be
			// updated without the other.
			if (_command1 != null )
			{   
				sql = sql + "command1="; 
                sql = sql + "N'" + SqlText(_command1)+"',";
				i++;
			}
			if (_command1_text != null )
			{   
				sql = sql + "command1_text="; 
                sql = sql + "N'" + SqlText(_command1_text)+"',";
				i++;
			}
			if (_command2 != null )
			{   
				sql = sql + "command2="; 
                sql = sql + "N'" + SqlText(_command2)+"',";
				i++;
			}
			if (_command2_text != null )
			{   
				sql = sql + "command2_text="; 
                sql = sql + "N'" + SqlText(_command2_text)+"',";
				i++;
			}
			if (_command3 != null )
			{   
				sql = sql + "command3="; 
                sql = sql + "N'" + SqlText(_command3)+"',";
				i++;
			}
			if (_command3_text != null )
			{   
				sql = sql + "command3_text="; 
                sql = sql + "N'" + SqlText(_command3_text)+"',";
				i++;
			}
			if (_command4 != null )
			{   
				sql = sql + "command4="; 
                sql = sql + "N'" + SqlText(_command4)+"',";
				i++;
			}
			if (_command4_text != null )
			{   
				sql = sql + "command4_text="; 
                sql = sql + "N'" + SqlText(_command4_text)+"',";
				i++;
			}
			if (_command5 != null )
			{   
				sql = sql + "command5="; 
                sql = sql + "N'" + SqlText(_command5)+"',";
				i++;
			}
			if (_command5_text != null )
			{   
				sql = sql + "command5_text="; 
                sql = sql + "N'" + SqlText(_command5_text)+"',";
				i++;
			}
			if (_command6 != null )
			{   
				sql = sql + "command6="; 
                sql = sql + "N'" + SqlText(_command6)+"',";
				i++;
			}
			if (_command6_text != null )
			{   
				sql = sql + "command6_text="; 
                sql = sql + "N'" + SqlText(_command6_text)+"',";
				i++;
			}
			if (_command7 != null )
			{   
				sql = sql + "command7="; 
                sql = sql + "N'" + SqlText(_command7)+"',";
				i++;
			}
			if (_command7_text != null )
			{   
				sql = sql + "command7_text="; 
                sql = sql + "N'" + SqlText(_command7_text)+"',";
				i++;
			}
			if (_command8 != null )
			{   
				sql = sql + "command8="; 
                sql = sql + "N'" + SqlText(_command8)+"',";
				i++;
			}
			if (_command8_text != null )
			{   
				sql = sql + "command8_text="; 
                sql = sql + "N'" + SqlText(_command8_text)+"',";
				i++;
			}
			if (_command9 != null )
			{   
				sql = sql + "command9="; 
                sql = sql + "N'" + SqlText(_command9)+"',";
				i++;
			}
			if (_command9_text != null )
			{   
				sql = sql + "command9_text="; 
                sql = sql + "N'" + SqlText(_command9_text)+"',";
				i++;
			}
			if (_command10 != null )
			{   
				sql = sql + "command10="; 
                sql = sql + "N'" + SqlText(_command10)+"',";
				i++;
			}
			if (_command10_text != null )
			{   
				sql = sql + "command10_text="; 
                sql = sql + "N'" + SqlText(_command10_text)+"',";
				i++;
			}
			// recorddisable and recorddisable_type are strings here, unlike isdelete below, which
			// uses the numeric -1 sentinel.
			if (_recorddisable != null )
			{   
				sql = sql + "recorddisable="; 
                sql = sql + "N'" + SqlText(_recorddisable)+"',";
				i++;
			}
			if (_recorddisable_type != null )
			{   
				sql = sql + "recorddisable_type="; 
                sql = sql + "N'" + SqlText(_recorddisable_type)+"',";
				i++;
			}
			// A systemuptime of 0 is written; only -1 leaves the column untouched.
			if (_systemuptime != -1 )
			{   
				sql = sql + "systemuptime="; 
                sql = sql + "" + _systemuptime+"" + ",";
				i++;
			}
			// isdelete follows the same rule, so a row can be marked or unmarked with 0 or 1, but
			// not set to -1.
			if (_isdelete != -1 )
			{   
				sql = sql + "isdelete="; 
                sql = sql + "" + _isdelete+"" + ",";
				i++;
			}


            // Only the exact, case-sensitive value "Y" adds the fixed assignment
            // user_assign_type=1. Values such as "y", "N" or null add nothing, and no field
            // supplies this column's value.
            if (_isUserorOrgKeyChange == "Y")
            {   
				// Counting this assignment in i means the flag alone is enough to produce and run
				// an UPDATE, even if every other field is unset.
				sql = sql + "user_assign_type=1" + ",";
				i++;
			}




			
			// Every assignment ends with a comma, so the last character is cut. For example,
			// "Update belbetra set lsid=N'a',cpu_count=4," becomes "...cpu_count=4". When i is 0
			// there is no comma to cut, and trimming would remove the final "t" of "set".
			if (i >= 1 ) {
			    sql = sql.Substring(0,sql.Length-1);
				
			}
			try{
			// With no assignments the text is only "Update belbetra set", which is not valid SQL,
			// so the statement is run only when i is at least 1.
			if (i >= 1 ) {
		    // The key is written as a plain '...' literal without the N prefix, escaped with
		    // SqlText like the SET values. The trailing semicolon ends the statement.
		    sql = sql + "  where computer_guid = '" + SqlText(_computer_guid) + "' ;";
            // Returns whatever DB.ExecuteNonQuery returns for this statement, which is the only
            // path that gives a value other than -1.
            return DB.ExecuteNonQuery(sql);
			}
                // Reached only when no field was set. Logging happens only when DB.DebugMode is on
                // and the product type is not Web; otherwise the empty update passes silently.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Web)
                {
                    (new ExecuteSQLCommandException(" Update Belbetra failed ")).LogTextError();
                }
				// -1 marks "nothing updated", the same code used for a thrown error below.
				return -1;
			}catch(Exception ex)
			{
                // Any exception from building or running the statement is caught here and not
                // rethrown. It is logged together with ex under the same debug and non-Web
                // condition as above.
                if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.Web)
                {
                    (new ExecuteSQLCommandException(" Update Belbetra failed ")).LogTextError(ex);
                }
				// A failure is reported only through this -1. The caller must check the return
				// value, because no exception reaches it.
				return -1;
			}
		}
		#endregion
	}
	#endregion
}
