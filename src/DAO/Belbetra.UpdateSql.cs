/*
 * Turns the current field values of a Belbetra object into one SQL UPDATE statement for the
 * belbetra table, keyed on computer_guid. GetUpdateSQL visits the fields in a fixed order. For
 * each field that is set, it appends a column=value pair with a trailing comma and bumps a
 * counter. It then trims the final comma and adds the WHERE clause. Text values go through
 * EscapeSqlLiteral and are wrapped in N'...', while numbers are written bare. The fields and the
 * sql member are shared with the rest of the partial class, so the fields must be filled before
 * the call, and the statement can be read from the return value or from sql afterwards.
 */
using System;
namespace BelbeTra.BLL.DAO {
public partial class Belbetra : IData {
	/// <summary>
	/// Makes a string usable inside a single-quoted SQL literal by doubling each single quote. A
	/// null input comes back as null rather than as an empty string.
	/// </summary>
	private static string EscapeSqlLiteral(string value) {
		// Example: O'Brien becomes O''Brien, which SQL reads back as the single value O'Brien once
		// it sits between the surrounding quotes. No other character is changed.
		return value == null ? null : value.Replace("'", "''");
	}
	/// <summary>
	/// Builds an UPDATE for the belbetra table from whichever fields are set. A null string field is
	/// left out of the statement, while an empty string is written as N''. Numeric fields use -1 as
	/// "not set", so a real value of -1 can never be written. The text is built in the sql member
	/// and also returned, so each call overwrites any earlier statement.
	/// </summary>
	public virtual string GetUpdateSQL() {
		// Counts how many column=value pairs were appended. Only the test flag>=1 at the end reads
		// it, so the exact count matters less than never skipping the increment in a block.
		int flag=0;
		// Assigning rather than appending discards any statement left from an earlier call. The
		// trailing space after set keeps the first column name apart from the keyword.
		sql = "Update belbetra set ";
		// The key column is also written in the SET list when it is non-null, so the row is
		// updated with the same value the WHERE clause matches on.
		if (_computer_guid!=null) { 
			sql +="computer_guid=";
			// The N prefix makes SQL Server treat the literal as Unicode text. For _computer_guid
			// = abc, this appends N'abc', to the text.
			sql+="N'"+EscapeSqlLiteral(_computer_guid)+"',";
			// To add a column, copy a whole block. Keep the comma at the end of the appended value
			// and keep this increment, because the final step removes exactly one character and
			// only runs when flag is at least 1.
			flag=flag+1;
		}; 
		// Each block is independent, so any subset of fields can be set. Columns appear in the
		// statement in the order the blocks run here, not in the order the fields were assigned.
		if (_lsid!=null) { 
			sql +="lsid=";
			sql+="N'"+EscapeSqlLiteral(_lsid)+"',";
			flag=flag+1;
		}; 
		if (_computername!=null) { 
			sql +="computername=";
			sql+="N'"+EscapeSqlLiteral(_computername)+"',";
			flag=flag+1;
		}; 
		if (_organization_key!=null) { 
			sql +="organization_key=";
			sql+="N'"+EscapeSqlLiteral(_organization_key)+"',";
			flag=flag+1;
		}; 
		if (_userkey!=null) { 
			sql +="userkey=";
			sql+="N'"+EscapeSqlLiteral(_userkey)+"',";
			flag=flag+1;
		}; 
		if (_userid!=null) { 
			sql +="userid=";
			sql+="N'"+EscapeSqlLiteral(_userid)+"',";
			flag=flag+1;
		}; 
		// Numeric fields are compared with -1 instead of null. Zero and every other value count as
		// set.
		if (_cpu_count!=-1) { 
			sql +="cpu_count=";
			// The empty strings add nothing, so this appends the bare number. A count of 4 gives
			// cpu_count=4, and a value of -5 gives cpu_count=-5, with no quotes or N prefix.
			sql+=""+_cpu_count.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_cpu_processor!=null) { 
			sql +="cpu_processor=";
			sql+="N'"+EscapeSqlLiteral(_cpu_processor)+"',";
			flag=flag+1;
		}; 
		// A speed of 0 is not treated as unset, so it is written as cpu_speed=0, and overwrites
		// whatever the row held.
		if (_cpu_speed!=-1) { 
			sql +="cpu_speed=";
			sql+=""+_cpu_speed.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_cpu_vendor!=null) { 
			sql +="cpu_vendor=";
			sql+="N'"+EscapeSqlLiteral(_cpu_vendor)+"',";
			flag=flag+1;
		}; 
		if (_cpu_family!=null) { 
			sql +="cpu_family=";
			sql+="N'"+EscapeSqlLiteral(_cpu_family)+"',";
			flag=flag+1;
		}; 
		if (_cpu_model!=null) { 
			sql +="cpu_model=";
			sql+="N'"+EscapeSqlLiteral(_cpu_model)+"',";
			flag=flag+1;
		}; 
		if (_cpu_stepping!=null) { 
			sql +="cpu_stepping=";
			sql+="N'"+EscapeSqlLiteral(_cpu_stepping)+"',";
			flag=flag+1;
		}; 
		if (_cpu_id!=null) { 
			sql +="cpu_id=";
			sql+="N'"+EscapeSqlLiteral(_cpu_id)+"',";
			flag=flag+1;
		}; 
		if (_machine_id!=null) { 
			sql +="machine_id=";
			sql+="N'"+EscapeSqlLiteral(_machine_id)+"',";
			flag=flag+1;
		}; 
		// hdd and hdd_free are checked separately, so one can be updated while the other keeps its
		// stored value by leaving it at -1.
		if (_hdd!=-1) { 
			sql +="hdd=";
			sql+=""+_hdd.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_hdd_free!=-1) { 
			sql +="hdd_free=";
			sql+=""+_hdd_free.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_os!=null) { 
			sql +="os=";
			sql+="N'"+EscapeSqlLiteral(_os)+"',";
			flag=flag+1;
		}; 
		if (_os_version!=null) { 
			sql +="os_version=";
			sql+="N'"+EscapeSqlLiteral(_os_version)+"',";
			flag=flag+1;
		}; 
		if (_os_servicepack!=null) { 
			sql +="os_servicepack=";
			sql+="N'"+EscapeSqlLiteral(_os_servicepack)+"',";
			flag=flag+1;
		}; 
		if (_os_build!=null) { 
			sql +="os_build=";
			sql+="N'"+EscapeSqlLiteral(_os_build)+"',";
			flag=flag+1;
		}; 
		if (_os_product_id!=null) { 
			sql +="os_product_id=";
			sql+="N'"+EscapeSqlLiteral(_os_product_id)+"',";
			flag=flag+1;
		}; 
		// The value is embedded in the statement text after quote doubling, so it appears in full
		// wherever the returned string or the sql member is shown or logged.
		if (_os_product_key!=null) { 
			sql +="os_product_key=";
			sql+="N'"+EscapeSqlLiteral(_os_product_key)+"',";
			flag=flag+1;
		}; 
		if (_os_reg_user!=null) { 
			sql +="os_reg_user=";
			sql+="N'"+EscapeSqlLiteral(_os_reg_user)+"',";
			flag=flag+1;
		}; 
		if (_os_reg_org!=null) { 
			sql +="os_reg_org=";
			sql+="N'"+EscapeSqlLiteral(_os_reg_org)+"',";
			flag=flag+1;
		}; 
		if (_ip!=null) { 
			sql +="ip=";
			sql+="N'"+EscapeSqlLiteral(_ip)+"',";
			flag=flag+1;
		}; 
		if (_nt_domain!=null) { 
			sql +="nt_domain=";
			sql+="N'"+EscapeSqlLiteral(_nt_domain)+"',";
			flag=flag+1;
		}; 
		if (_lan_card!=null) { 
			sql +="lan_card=";
			sql+="N'"+EscapeSqlLiteral(_lan_card)+"',";
			flag=flag+1;
		}; 
		if (_mac!=null) { 
			sql +="mac=";
			sql+="N'"+EscapeSqlLiteral(_mac)+"',";
			flag=flag+1;
		}; 
		if (_defaultbrowser!=null) { 
			sql +="defaultbrowser=";
			sql+="N'"+EscapeSqlLiteral(_defaultbrowser)+"',";
			flag=flag+1;
		}; 
		if (_defaultmailclient!=null) { 
			sql +="defaultmailclient=";
			sql+="N'"+EscapeSqlLiteral(_defaultmailclient)+"',";
			flag=flag+1;
		}; 
		if (_proxyserver!=null) { 
			sql +="proxyserver=";
			sql+="N'"+EscapeSqlLiteral(_proxyserver)+"',";
			flag=flag+1;
		}; 
		// The six memory fields each have their own -1 check. Leaving one at -1 drops only that
		// column from the SET list.
		if (_memory_physical_total!=-1) { 
			sql +="memory_physical_total=";
			sql+=""+_memory_physical_total.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_memory_physical_free!=-1) { 
			sql +="memory_physical_free=";
			sql+=""+_memory_physical_free.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_memory_pagefile_total!=-1) { 
			sql +="memory_pagefile_total=";
			sql+=""+_memory_pagefile_total.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_memory_pagefile_free!=-1) { 
			sql +="memory_pagefile_free=";
			sql+=""+_memory_pagefile_free.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_memory_virtual_total!=-1) { 
			sql +="memory_virtual_total=";
			sql+=""+_memory_virtual_total.ToString()+""+",";
			flag=flag+1;
		}; 
		if (_memory_virtual_free!=-1) { 
			sql +="memory_virtual_free=";
			sql+=""+_memory_virtual_free.ToString()+""+",";
			flag=flag+1;
		}; 
		// Although named like a date, bios_date is compared with null and written as quoted text,
		// so its format is whatever the string holds.
		if (_bios_name!=null) { 
			sql +="bios_name=";
			sql+="N'"+EscapeSqlLiteral(_bios_name)+"',";
			flag=flag+1;
		}; 
		if (_bios_copyright!=null) { 
			sql +="bios_copyright=";
			sql+="N'"+EscapeSqlLiteral(_bios_copyright)+"',";
			flag=flag+1;
		}; 
		if (_bios_date!=null) { 
			sql +="bios_date=";
			sql+="N'"+EscapeSqlLiteral(_bios_date)+"',";
			flag=flag+1;
		}; 
		if (_bios_extendinfo!=null) { 
			sql +="bios_extendinfo=";
			sql+="N'"+EscapeSqlLiteral(_bios_extendinfo)+"',";
			flag=flag+1;
		}; 
		if (_winsock_desc!=null) { 
			sql +="winsock_desc=";
			sql+="N'"+EscapeSqlLiteral(_winsock_desc)+"',";
			flag=flag+1;
		}; 
		if (_winsock_version!=null) { 
			sql +="winsock_version=";
			sql+="N'"+EscapeSqlLiteral(_winsock_version)+"',";
			flag=flag+1;
		}; 
		if (_video_adapter!=null) { 
			sql +="video_adapter=";
			sql+="N'"+EscapeSqlLiteral(_video_adapter)+"',";
			flag=flag+1;
		}; 
		if (_video_chipset!=null) { 
			sql +="video_chipset=";
			sql+="N'"+EscapeSqlLiteral(_video_chipset)+"',";
			flag=flag+1;
		}; 
		if (_video_dac!=null) { 
			sql +="video_dac=";
			sql+="N'"+EscapeSqlLiteral(_video_dac)+"',";
			flag=flag+1;
		}; 
		if (_video_memory!=null) { 
			sql +="video_memory=";
			sql+="N'"+EscapeSqlLiteral(_video_memory)+"',";
			flag=flag+1;
		}; 
		if (_video_bios!=null) { 
			sql +="video_bios=";
			sql+="N'"+EscapeSqlLiteral(_video_bios)+"',";
			flag=flag+1;
		}; 
		if (_video_resolution!=null) { 
			sql +="video_resolution=";
			sql+="N'"+EscapeSqlLiteral(_video_resolution)+"',";
			flag=flag+1;
		}; 
		if (_video_driverdate!=null) { 
			sql +="video_driverdate=";
			sql+="N'"+EscapeSqlLiteral(_video_driverdate)+"',";
			flag=flag+1;
		}; 
		if (_video_driverversion!=null) { 
			sql +="video_driverversion=";
			sql+="N'"+EscapeSqlLiteral(_video_driverversion)+"',";
			flag=flag+1;
		}; 
		if (_engine_odbc!=null) { 
			sql +="engine_odbc=";
			sql+="N'"+EscapeSqlLiteral(_engine_odbc)+"',";
			flag=flag+1;
		}; 
		if (_engine_bde!=null) { 
			sql +="engine_bde=";
			sql+="N'"+EscapeSqlLiteral(_engine_bde)+"',";
			flag=flag+1;
		}; 
		if (_engine_dao!=null) { 
			sql +="engine_dao=";
			sql+="N'"+EscapeSqlLiteral(_engine_dao)+"',";
			flag=flag+1;
		}; 
		if (_engine_ado!=null) { 
			sql +="engine_ado=";
			sql+="N'"+EscapeSqlLiteral(_engine_ado)+"',";
			flag=flag+1;
		}; 
		if (_engine_aspi!=null) { 
			sql +="engine_aspi=";
			sql+="N'"+EscapeSqlLiteral(_engine_aspi)+"',";
			flag=flag+1;
		}; 
		if (_engine_directx!=null) { 
			sql +="engine_directx=";
			sql+="N'"+EscapeSqlLiteral(_engine_directx)+"',";
			flag=flag+1;
		}; 
		if (_smbios_version!=null) { 
			sql +="smbios_version=";
			sql+="N'"+EscapeSqlLiteral(_smbios_version)+"',";
			flag=flag+1;
		}; 
		if (_smbios_model!=null) { 
			sql +="smbios_model=";
			sql+="N'"+EscapeSqlLiteral(_smbios_model)+"',";
			flag=flag+1;
		}; 
		if (_smbios_manufacturer!=null) { 
			sql +="smbios_manufacturer=";
			sql+="N'"+EscapeSqlLiteral(_smbios_manufacturer)+"',";
			flag=flag+1;
		}; 
		if (_system_board_manufacturer!=null) { 
			sql +="system_board_manufacturer=";
			sql+="N'"+EscapeSqlLiteral(_system_board_manufacturer)+"',";
			flag=flag+1;
		}; 
		if (_system_board_model!=null) { 
			sql +="system_board_model=";
			sql+="N'"+EscapeSqlLiteral(_system_board_model)+"',";
			flag=flag+1;
		}; 
		if (_system_board_version!=null) { 
			sql +="system_board_version=";
			sql+="N'"+EscapeSqlLiteral(_system_board_version)+"',";
			flag=flag+1;
		}; 
		if (_system_board_serial!=null) { 
			sql +="system_board_serial=";
			sql+="N'"+EscapeSqlLiteral(_system_board_serial)+"',";
			flag=flag+1;
		}; 
		if (_system_enclosure_manufacturer!=null) { 
			sql +="system_enclosure_manufacturer=";
			sql+="N'"+EscapeSqlLiteral(_system_enclosure_manufacturer)+"',";
			flag=flag+1;
		}; 
		if (_system_enclosure_version!=null) { 
			sql +="system_enclosure_version=";
			sql+="N'"+EscapeSqlLiteral(_system_enclosure_version)+"',";
			flag=flag+1;
		}; 
		if (_system_enclosure_serial!=null) { 
			sql +="system_enclosure_serial=";
			sql+="N'"+EscapeSqlLiteral(_system_enclosure_serial)+"',";
			flag=flag+1;
		}; 
		// Text with embedded quotes stays valid. A description of Bob's PC is written as
		// computer_description=N'Bob''s PC',.
		if (_computer_description!=null) { 
			sql +="computer_description=";
			sql+="N'"+EscapeSqlLiteral(_computer_description)+"',";
			flag=flag+1;
		}; 
		// have_floppy and have_cdrom are strings here, so a value such as 1 is written as N'1'
		// rather than as a bare number.
		if (_have_floppy!=null) { 
			sql +="have_floppy=";
			sql+="N'"+EscapeSqlLiteral(_have_floppy)+"',";
			flag=flag+1;
		}; 
		if (_have_cdrom!=null) { 
			sql +="have_cdrom=";
			sql+="N'"+EscapeSqlLiteral(_have_cdrom)+"',";
			flag=flag+1;
		}; 
		if (_office!=null) { 
			sql +="office=";
			sql+="N'"+EscapeSqlLiteral(_office)+"',";
			flag=flag+1;
		}; 
		if (_department!=null) { 
			sql +="department=";
			sql+="N'"+EscapeSqlLiteral(_department)+"',";
			flag=flag+1;
		}; 
		if (_asset!=null) { 
			sql +="asset=";
			sql+="N'"+EscapeSqlLiteral(_asset)+"',";
			flag=flag+1;
		}; 
		if (_location!=null) { 
			sql +="location=";
			sql+="N'"+EscapeSqlLiteral(_location)+"',";
			flag=flag+1;
		}; 
		if (_etc!=null) { 
			sql +="etc=";
			sql+="N'"+EscapeSqlLiteral(_etc)+"',";
			flag=flag+1;
		}; 
		if (_version!=null) { 
			sql +="version=";
			sql+="N'"+EscapeSqlLiteral(_version)+"',";
			flag=flag+1;
		}; 
		if (_audit_date!=null) { 
			sql +="audit_date=";
			sql+="N'"+EscapeSqlLiteral(_audit_date)+"',";
			flag=flag+1;
		}; 
		if (_finance_serial!=null) { 
			sql +="finance_serial=";
			sql+="N'"+EscapeSqlLiteral(_finance_serial)+"',";
			flag=flag+1;
		}; 
		// To blank a single column while leaving the rest untouched, set only that field to an
		// empty string. With only _user_field1 set to empty, the SET list is user_field1=N''
		// alone.
		if (_user_field1!=null) { 
			sql +="user_field1=";
			sql+="N'"+EscapeSqlLiteral(_user_field1)+"',";
			flag=flag+1;
		}; 
		if (_user_field2!=null) { 
			sql +="user_field2=";
			sql+="N'"+EscapeSqlLiteral(_user_field2)+"',";
			flag=flag+1;
		}; 
		if (_user_field3!=null) { 
			sql +="user_field3=";
			sql+="N'"+EscapeSqlLiteral(_user_field3)+"',";
			flag=flag+1;
		}; 
		if (_user_field4!=null) { 
			sql +="user_field4=";
			sql+="N'"+EscapeSqlLiteral(_user_field4)+"',";
			flag=flag+1;
		}; 
		if (_user_field5!=null) { 
			sql +="user_field5=";
			sql+="N'"+EscapeSqlLiteral(_user_field5)+"',";
			flag=flag+1;
		}; 
		if (_user_field6!=null) { 
			sql +="user_field6=";
			sql+="N'"+EscapeSqlLiteral(_user_field6)+"',";
			flag=flag+1;
		}; 
		if (_user_field7!=null) { 
			sql +="user_field7=";
			sql+="N'"+EscapeSqlLiteral(_user_field7)+"',";
			flag=flag+1;
		}; 
		if (_user_field8!=null) { 
			sql +="user_field8=";
			sql+="N'"+EscapeSqlLiteral(_user_field8)+"',";
			flag=flag+1;
		}; 
		if (_user_field9!=null) { 
			sql +="user_field9=";
			sql+="N'"+EscapeSqlLiteral(_user_field9)+"',";
			flag=flag+1;
		}; 
		if (_user_field10!=null) { 
			sql +="user_field10=";
			sql+="N'"+EscapeSqlLiteral(_user_field10)+"',";
			flag=flag+1;
		}; 
		if (_user_field11!=null) { 
			sql +="user_field11=";
			sql+="N'"+EscapeSqlLiteral(_user_field11)+"',";
			flag=flag+1;
		}; 
		if (_user_field12!=null) { 
			sql +="user_field12=";
			sql+="N'"+EscapeSqlLiteral(_user_field12)+"',";
			flag=flag+1;
		}; 
		// Each command and its _text partner are tested on their own. Setting command1 without
		// command1_text updates only the command1 column.
		if (_command1!=null) { 
			sql +="command1=";
			sql+="N'"+EscapeSqlLiteral(_command1)+"',";
			flag=flag+1;
		}; 
		if (_command1_text!=null) { 
			sql +="command1_text=";
			sql+="N'"+EscapeSqlLiteral(_command1_text)+"',";
			flag=flag+1;
		}; 
		if (_command2!=null) { 
			sql +="command2=";
			sql+="N'"+EscapeSqlLiteral(_command2)+"',";
			flag=flag+1;
		}; 
		if (_command2_text!=null) { 
			sql +="command2_text=";
			sql+="N'"+EscapeSqlLiteral(_command2_text)+"',";
			flag=flag+1;
		}; 
		if (_command3!=null) { 
			sql +="command3=";
			sql+="N'"+EscapeSqlLiteral(_command3)+"',";
			flag=flag+1;
		}; 
		if (_command3_text!=null) { 
			sql +="command3_text=";
			sql+="N'"+EscapeSqlLiteral(_command3_text)+"',";
			flag=flag+1;
		}; 
		if (_command4!=null) { 
			sql +="command4=";
			sql+="N'"+EscapeSqlLiteral(_command4)+"',";
			flag=flag+1;
		}; 
		if (_command4_text!=null) { 
			sql +="command4_text=";
			sql+="N'"+EscapeSqlLiteral(_command4_text)+"',";
			flag=flag+1;
		}; 
		if (_command5!=null) { 
			sql +="command5=";
			sql+="N'"+EscapeSqlLiteral(_command5)+"',";
			flag=flag+1;
		}; 
		if (_command5_text!=null) { 
			sql +="command5_text=";
			sql+="N'"+EscapeSqlLiteral(_command5_text)+"',";
			flag=flag+1;
		}; 
		if (_command6!=null) { 
			sql +="command6=";
			sql+="N'"+EscapeSqlLiteral(_command6)+"',";
			flag=flag+1;
		}; 
		if (_command6_text!=null) { 
			sql +="command6_text=";
			sql+="N'"+EscapeSqlLiteral(_command6_text)+"',";
			flag=flag+1;
		}; 
		if (_command7!=null) { 
			sql +="command7=";
			sql+="N'"+EscapeSqlLiteral(_command7)+"',";
			flag=flag+1;
		}; 
		if (_command7_text!=null) { 
			sql +="command7_text=";
			sql+="N'"+EscapeSqlLiteral(_command7_text)+"',";
			flag=flag+1;
		}; 
		if (_command8!=null) { 
			sql +="command8=";
			sql+="N'"+EscapeSqlLiteral(_command8)+"',";
			flag=flag+1;
		}; 
		if (_command8_text!=null) { 
			sql +="command8_text=";
			sql+="N'"+EscapeSqlLiteral(_command8_text)+"',";
			flag=flag+1;
		}; 
		if (_command9!=null) { 
			sql +="command9=";
			sql+="N'"+EscapeSqlLiteral(_command9)+"',";
			flag=flag+1;
		}; 
		if (_command9_text!=null) { 
			sql +="command9_text=";
			sql+="N'"+EscapeSqlLiteral(_command9_text)+"',";
			flag=flag+1;
		}; 
		if (_command10!=null) { 
			sql +="command10=";
			sql+="N'"+EscapeSqlLiteral(_command10)+"',";
			flag=flag+1;
		}; 
		if (_command10_text!=null) { 
			sql +="command10_text=";
			sql+="N'"+EscapeSqlLiteral(_command10_text)+"',";
			flag=flag+1;
		}; 
		// recorddisable and recorddisable_type are strings and are quoted, unlike isdelete below,
		// which is numeric.
		if (_recorddisable!=null) { 
			sql +="recorddisable=";
			sql+="N'"+EscapeSqlLiteral(_recorddisable)+"',";
			flag=flag+1;
		}; 
		if (_recorddisable_type!=null) { 
			sql +="recorddisable_type=";
			sql+="N'"+EscapeSqlLiteral(_recorddisable_type)+"',";
			flag=flag+1;
		}; 
		// systemuptime follows the numeric rule, so an uptime of 0 is written as systemuptime=0,.
		if (_systemuptime!=-1) { 
			sql +="systemuptime=";
			sql+=""+_systemuptime.ToString()+""+",";
			flag=flag+1;
		}; 
		// As the last block, isdelete supplies the comma that the final trim removes whenever it
		// is set. A value of 1 becomes isdelete=1 just before the WHERE clause.
		if (_isdelete!=-1) { 
			sql +="isdelete=";
			sql+=""+_isdelete.ToString()+""+",";
			flag=flag+1;
		} ;
		// The guard keeps the trim off the bare prefix. Without it, a call with no fields set
		// would cut the space after set instead of a comma.
		if (flag>=1) { 
			// The key literal has no N prefix, unlike the SET values. Each SET entry ends in a
			// comma, so the last column's comma is cut before this clause.
			sql = sql.Substring(0,sql.Length-1);
			// Traced example: with only cpu_count 4 and os Win set and key abc, the text before
			// trimming is Update belbetra set cpu_count=4,os=N'Win', and the result is Update
			// belbetra set cpu_count=4,os=N'Win'  where computer_guid = 'abc'   ;.
			sql+= "  where computer_guid = '"+EscapeSqlLiteral(_computer_guid)+"'   ;";
		} ;
		// With no fields set, flag stays 0 and the result is only "Update belbetra set " with no
		// WHERE clause.
		return sql;
	}
}
}
