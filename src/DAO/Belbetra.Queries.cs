/*
 * Runs SQL against the belbetra table: a filtered lookup of one cell, a column sum, a row count,
 * an update, and a search that can load a single matching row back into the object. ResultCount
 * builds its filter from the object's own fields, while Sum, RecordCount, Update and Search splice
 * caller-written SQL fragments into the statement as plain text. All of them go through DB. The
 * methods share instance state: the sdt table, the sql string, the OrderBy and Condition
 * fragments, and the field values that Update and Search reset through ClearFields. Errors are
 * caught inside each method and reported back as 0, -1, an unset Result or the table as it stands.
 */
using System;
using System.Data;
using BelbeTraSystem;
using BelbeTraSystem.Enum;
using BelbeTraLibrary;
using System.Data.SqlClient;
using BelbeTra.Entity;
using BelbeTraSystem.Data;
namespace BelbeTra.BLL.DAO
{
	public partial class Belbetra : IData
	{
		#region == 查詢單一欄位資料(傳回Count、Void) ==
		/// <summary>
		/// Reads one cell, columnName at zero-based row iRow, from the rows of belbetra that match
		/// every field currently set on this object. Key carries the cell as text and Execute the
		/// number of matching rows. For example, iRow 2 needs at least 3 matching rows; with only
		/// 2, Execute stays 0 and Key stays null.
		/// </summary>
		public virtual Result ResultCount(string columnName, int iRow)
		{
			// A new Result is stored in _result on each call. Its starting values, Key null and
			// Execute 0, are what the caller gets back when no row qualifies or the query throws.
			_result = new Result();
			_result.Key = null;
			_result.Execute = 0;
			// Counts how many fields take part in the filter. Only a count of one or more adds a
			// where clause.
			int searchCount = 0;
			// Collects the filter terms, each one written as " And column=value", in the fixed
			// order of the checks below.
			string key = string.Empty;
			string sqlCommand = string.Empty;
			// Every column of belbetra is selected, so columnName can be any column the table
			// returns.
			sqlCommand = "select " + "belbetra" + ".* " + " from " + "belbetra" + " ";
			// A string field takes part only when it is not null. An empty string still counts and
			// filters on column equal to N''.
			if (_computer_guid != null)
			{
				key += " And " + " computer_guid=";
				// Single quotes are doubled and the value is wrapped as an N'' Unicode literal.
				// For example, it's becomes N'it''s'.
				key += "N'" + this._computer_guid.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_lsid != null)
			{
				key += " And " + " lsid=";
				key += "N'" + this._lsid.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_computername != null)
			{
				key += " And " + " computername=";
				key += "N'" + this._computername.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_organization_key != null)
			{
				key += " And " + " organization_key=";
				key += "N'" + this._organization_key.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_userkey != null)
			{
				key += " And " + " userkey=";
				key += "N'" + this._userkey.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_userid != null)
			{
				key += " And " + " userid=";
				key += "N'" + this._userid.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			// Numeric fields use -1 as the value meaning "not set". A real value of -1 can
			// therefore never be used as a filter.
			if (_cpu_count != -1)
			{
				key += " And " + " cpu_count=";
				// Numbers are written into the SQL unquoted, as their ToString text.
				key += "" + this._cpu_count.ToString() + "" + "";
				searchCount++;
			}
			if (_cpu_processor != null)
			{
				key += " And " + " cpu_processor=";
				key += "N'" + this._cpu_processor.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_cpu_speed != -1)
			{
				key += " And " + " cpu_speed=";
				key += "" + this._cpu_speed.ToString() + "" + "";
				searchCount++;
			}
			if (_cpu_vendor != null)
			{
				key += " And " + " cpu_vendor=";
				key += "N'" + this._cpu_vendor.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_cpu_family != null)
			{
				key += " And " + " cpu_family=";
				key += "N'" + this._cpu_family.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_cpu_model != null)
			{
				key += " And " + " cpu_model=";
				key += "N'" + this._cpu_model.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_cpu_stepping != null)
			{
				key += " And " + " cpu_stepping=";
				key += "N'" + this._cpu_stepping.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_cpu_id != null)
			{
				key += " And " + " cpu_id=";
				key += "N'" + this._cpu_id.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_machine_id != null)
			{
				key += " And " + " machine_id=";
				key += "N'" + this._machine_id.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_hdd != -1)
			{
				key += " And " + " hdd=";
				key += "" + this._hdd.ToString() + "" + "";
				searchCount++;
			}
			if (_hdd_free != -1)
			{
				key += " And " + " hdd_free=";
				key += "" + this._hdd_free.ToString() + "" + "";
				searchCount++;
			}
			if (_os != null)
			{
				key += " And " + " os=";
				key += "N'" + this._os.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_version != null)
			{
				key += " And " + " os_version=";
				key += "N'" + this._os_version.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_servicepack != null)
			{
				key += " And " + " os_servicepack=";
				key += "N'" + this._os_servicepack.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_build != null)
			{
				key += " And " + " os_build=";
				key += "N'" + this._os_build.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_product_id != null)
			{
				key += " And " + " os_product_id=";
				key += "N'" + this._os_product_id.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_product_key != null)
			{
				key += " And " + " os_product_key=";
				key += "N'" + this._os_product_key.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_reg_user != null)
			{
				key += " And " + " os_reg_user=";
				key += "N'" + this._os_reg_user.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_os_reg_org != null)
			{
				key += " And " + " os_reg_org=";
				key += "N'" + this._os_reg_org.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_ip != null)
			{
				key += " And " + " ip=";
				key += "N'" + this._ip.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_nt_domain != null)
			{
				key += " And " + " nt_domain=";
				key += "N'" + this._nt_domain.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_lan_card != null)
			{
				key += " And " + " lan_card=";
				key += "N'" + this._lan_card.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_mac != null)
			{
				key += " And " + " mac=";
				key += "N'" + this._mac.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_defaultbrowser != null)
			{
				key += " And " + " defaultbrowser=";
				key += "N'" + this._defaultbrowser.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_defaultmailclient != null)
			{
				key += " And " + " defaultmailclient=";
				key += "N'" + this._defaultmailclient.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_proxyserver != null)
			{
				key += " And " + " proxyserver=";
				key += "N'" + this._proxyserver.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			// The memory fields follow the same -1 rule as the other numeric fields. Any other
			// value, including 0, becomes an equality test.
			if (_memory_physical_total != -1)
			{
				key += " And " + " memory_physical_total=";
				key += "" + this._memory_physical_total.ToString() + "" + "";
				searchCount++;
			}
			if (_memory_physical_free != -1)
			{
				key += " And " + " memory_physical_free=";
				key += "" + this._memory_physical_free.ToString() + "" + "";
				searchCount++;
			}
			if (_memory_pagefile_total != -1)
			{
				key += " And " + " memory_pagefile_total=";
				key += "" + this._memory_pagefile_total.ToString() + "" + "";
				searchCount++;
			}
			if (_memory_pagefile_free != -1)
			{
				key += " And " + " memory_pagefile_free=";
				key += "" + this._memory_pagefile_free.ToString() + "" + "";
				searchCount++;
			}
			if (_memory_virtual_total != -1)
			{
				key += " And " + " memory_virtual_total=";
				key += "" + this._memory_virtual_total.ToString() + "" + "";
				searchCount++;
			}
			if (_memory_virtual_free != -1)
			{
				key += " And " + " memory_virtual_free=";
				key += "" + this._memory_virtual_free.ToString() + "" + "";
				searchCount++;
			}
			if (_bios_name != null)
			{
				key += " And " + " bios_name=";
				key += "N'" + this._bios_name.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_bios_copyright != null)
			{
				key += " And " + " bios_copyright=";
				key += "N'" + this._bios_copyright.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_bios_date != null)
			{
				key += " And " + " bios_date=";
				key += "N'" + this._bios_date.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_bios_extendinfo != null)
			{
				key += " And " + " bios_extendinfo=";
				key += "N'" + this._bios_extendinfo.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_winsock_desc != null)
			{
				key += " And " + " winsock_desc=";
				key += "N'" + this._winsock_desc.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_winsock_version != null)
			{
				key += " And " + " winsock_version=";
				key += "N'" + this._winsock_version.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_adapter != null)
			{
				key += " And " + " video_adapter=";
				key += "N'" + this._video_adapter.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_chipset != null)
			{
				key += " And " + " video_chipset=";
				key += "N'" + this._video_chipset.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_dac != null)
			{
				key += " And " + " video_dac=";
				key += "N'" + this._video_dac.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_memory != null)
			{
				key += " And " + " video_memory=";
				key += "N'" + this._video_memory.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_bios != null)
			{
				key += " And " + " video_bios=";
				key += "N'" + this._video_bios.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_resolution != null)
			{
				key += " And " + " video_resolution=";
				key += "N'" + this._video_resolution.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_driverdate != null)
			{
				key += " And " + " video_driverdate=";
				key += "N'" + this._video_driverdate.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_video_driverversion != null)
			{
				key += " And " + " video_driverversion=";
				key += "N'" + this._video_driverversion.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_engine_odbc != null)
			{
				key += " And " + " engine_odbc=";
				key += "N'" + this._engine_odbc.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_engine_bde != null)
			{
				key += " And " + " engine_bde=";
				key += "N'" + this._engine_bde.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_engine_dao != null)
			{
				key += " And " + " engine_dao=";
				key += "N'" + this._engine_dao.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_engine_ado != null)
			{
				key += " And " + " engine_ado=";
				key += "N'" + this._engine_ado.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_engine_aspi != null)
			{
				key += " And " + " engine_aspi=";
				key += "N'" + this._engine_aspi.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_engine_directx != null)
			{
				key += " And " + " engine_directx=";
				key += "N'" + this._engine_directx.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_smbios_version != null)
			{
				key += " And " + " smbios_version=";
				key += "N'" + this._smbios_version.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_smbios_model != null)
			{
				key += " And " + " smbios_model=";
				key += "N'" + this._smbios_model.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_smbios_manufacturer != null)
			{
				key += " And " + " smbios_manufacturer=";
				key += "N'" + this._smbios_manufacturer.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_board_manufacturer != null)
			{
				key += " And " + " system_board_manufacturer=";
				key += "N'" + this._system_board_manufacturer.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_board_model != null)
			{
				key += " And " + " system_board_model=";
				key += "N'" + this._system_board_model.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_board_version != null)
			{
				key += " And " + " system_board_version=";
				key += "N'" + this._system_board_version.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_board_serial != null)
			{
				key += " And " + " system_board_serial=";
				key += "N'" + this._system_board_serial.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_enclosure_manufacturer != null)
			{
				key += " And " + " system_enclosure_manufacturer=";
				key += "N'" + this._system_enclosure_manufacturer.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_enclosure_version != null)
			{
				key += " And " + " system_enclosure_version=";
				key += "N'" + this._system_enclosure_version.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_system_enclosure_serial != null)
			{
				key += " And " + " system_enclosure_serial=";
				key += "N'" + this._system_enclosure_serial.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_computer_description != null)
			{
				key += " And " + " computer_description=";
				key += "N'" + this._computer_description.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_have_floppy != null)
			{
				key += " And " + " have_floppy=";
				key += "N'" + this._have_floppy.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_have_cdrom != null)
			{
				key += " And " + " have_cdrom=";
				key += "N'" + this._have_cdrom.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_office != null)
			{
				key += " And " + " office=";
				key += "N'" + this._office.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_department != null)
			{
				key += " And " + " department=";
				key += "N'" + this._department.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_asset != null)
			{
				key += " And " + " asset=";
				key += "N'" + this._asset.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_location != null)
			{
				key += " And " + " location=";
				key += "N'" + this._location.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_etc != null)
			{
				key += " And " + " etc=";
				key += "N'" + this._etc.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_version != null)
			{
				key += " And " + " version=";
				key += "N'" + this._version.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			// audit_date is matched as an N'' string literal like the text fields, so the text
			// must equal the stored value exactly.
			if (_audit_date != null)
			{
				key += " And " + " audit_date=";
				key += "N'" + this._audit_date.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_finance_serial != null)
			{
				key += " And " + " finance_serial=";
				key += "N'" + this._finance_serial.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field1 != null)
			{
				key += " And " + " user_field1=";
				key += "N'" + this._user_field1.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field2 != null)
			{
				key += " And " + " user_field2=";
				key += "N'" + this._user_field2.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field3 != null)
			{
				key += " And " + " user_field3=";
				key += "N'" + this._user_field3.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field4 != null)
			{
				key += " And " + " user_field4=";
				key += "N'" + this._user_field4.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field5 != null)
			{
				key += " And " + " user_field5=";
				key += "N'" + this._user_field5.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field6 != null)
			{
				key += " And " + " user_field6=";
				key += "N'" + this._user_field6.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field7 != null)
			{
				key += " And " + " user_field7=";
				key += "N'" + this._user_field7.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field8 != null)
			{
				key += " And " + " user_field8=";
				key += "N'" + this._user_field8.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field9 != null)
			{
				key += " And " + " user_field9=";
				key += "N'" + this._user_field9.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field10 != null)
			{
				key += " And " + " user_field10=";
				key += "N'" + this._user_field10.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field11 != null)
			{
				key += " And " + " user_field11=";
				key += "N'" + this._user_field11.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_user_field12 != null)
			{
				key += " And " + " user_field12=";
				key += "N'" + this._user_field12.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command1 != null)
			{
				key += " And " + " command1=";
				key += "N'" + this._command1.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command1_text != null)
			{
				key += " And " + " command1_text=";
				key += "N'" + this._command1_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command2 != null)
			{
				key += " And " + " command2=";
				key += "N'" + this._command2.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command2_text != null)
			{
				key += " And " + " command2_text=";
				key += "N'" + this._command2_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command3 != null)
			{
				key += " And " + " command3=";
				key += "N'" + this._command3.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command3_text != null)
			{
				key += " And " + " command3_text=";
				key += "N'" + this._command3_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command4 != null)
			{
				key += " And " + " command4=";
				key += "N'" + this._command4.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command4_text != null)
			{
				key += " And " + " command4_text=";
				key += "N'" + this._command4_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command5 != null)
			{
				key += " And " + " command5=";
				key += "N'" + this._command5.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command5_text != null)
			{
				key += " And " + " command5_text=";
				key += "N'" + this._command5_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command6 != null)
			{
				key += " And " + " command6=";
				key += "N'" + this._command6.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command6_text != null)
			{
				key += " And " + " command6_text=";
				key += "N'" + this._command6_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command7 != null)
			{
				key += " And " + " command7=";
				key += "N'" + this._command7.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command7_text != null)
			{
				key += " And " + " command7_text=";
				key += "N'" + this._command7_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command8 != null)
			{
				key += " And " + " command8=";
				key += "N'" + this._command8.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command8_text != null)
			{
				key += " And " + " command8_text=";
				key += "N'" + this._command8_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command9 != null)
			{
				key += " And " + " command9=";
				key += "N'" + this._command9.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command9_text != null)
			{
				key += " And " + " command9_text=";
				key += "N'" + this._command9_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command10 != null)
			{
				key += " And " + " command10=";
				key += "N'" + this._command10.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_command10_text != null)
			{
				key += " And " + " command10_text=";
				key += "N'" + this._command10_text.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_recorddisable != null)
			{
				key += " And " + " recorddisable=";
				key += "N'" + this._recorddisable.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_recorddisable_type != null)
			{
				key += " And " + " recorddisable_type=";
				key += "N'" + this._recorddisable_type.Replace("'", "''") + "'" + "";
				searchCount++;
			}
			if (_systemuptime != -1)
			{
				key += " And " + " systemuptime=";
				key += "" + this._systemuptime.ToString() + "" + "";
				searchCount++;
			}
			// isdelete is the last term. When it is not -1, deleted and non-deleted rows are told
			// apart only by the value this field carries.
			if (_isdelete != -1)
			{
				key += " And " + " isdelete=";
				key += "" + this._isdelete.ToString() + "" + "";
				searchCount++;
			}
			// With no field set, the query has no where clause and returns every row of the table.
			if (searchCount >= 1)
			{
				// key still begins with " And ", and the result of getWhereString is the text
				// placed after where.
				key = this.getWhereString(key);
				sqlCommand += " where " + key + " ";
			}
			// OrderBy is appended as raw SQL. It matters here because iRow picks a row by its
			// position in the result.
			if (OrderBy.Length > 0)
			{
				sqlCommand += " order by " + OrderBy;
			}
			try
			{
				// The rows are loaded into the shared sdt table, the same instance that Search
				// fills and returns.
				DB.GetDataTable("belbetra", sqlCommand, sdt);
				// The row count is stored only when row iRow exists. A short result leaves Execute
				// at 0, even when some rows matched.
				if (sdt.Rows.Count >= iRow + 1)
				{
					_result.Execute = sdt.Rows.Count;
					// A database NULL comes back from the DataRow indexer as DBNull.Value, not
					// null. It passes this check and ToString turns it into an empty Key.
					if (sdt.Rows[iRow][columnName] != null)
					{
						// If columnName is not a column of the table, the indexer throws after
						// Execute has already been set. The caller then sees a row count with Key
						// still null.
						_result.Key = sdt.Rows[iRow][columnName].ToString();
					}
				}
			}
			catch (Exception innerErr)
			{
				// Failures are logged only in debug mode and only when the database type is not
				// BelbeTra. Otherwise they pass silently, and the caller can only tell from the
				// unset Result.
				if (DB.DebugMode == true && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
				{
					new ExecuteSQLCommandException(" Count Belbetra failed ").LogTextError(innerErr);
				}
			}
			// The same object is also kept in _result.
			return _result;
		}
		#endregion
		#region == 取合計(傳回 int) ==
		/// <summary>
		/// 取 Belbetra 合計值
		/// </summary>
		/// <param name="columnName">欄位名稱</param>
		/// <param name="Where">Where條件, 格式 SQL(必須指定)</param>
		public virtual int Sum(string columnName, string Where)
		{
			// 0 stands for an empty column name, an empty sum and any failure alike.
			int r = 0;
			// An empty or null column name returns 0 without going to the database.
			if (columnName == null || columnName.Length == 0)
			{
				return 0;
			}
			// Where is required by contract and is placed after where exactly as given. columnName
			// is also inserted as raw text.
			string SQL = " select sum(" + columnName + ") from " + "belbetra" + " where " + Where;
			try
			{
				// A sum over no rows comes back as NULL. Convert.ToInt32 rejects DBNull, and the
				// catch turns that into 0. A decimal sum is rounded to the nearest integer, with
				// ties going to even, so 2.5 becomes 2. A sum beyond the int range throws and also
				// ends as 0.
				r = System.Convert.ToInt32(DB.ExecuteScalar(SQL));
			}
			catch (Exception)
			{
			}
			// Callers cannot tell a real total of 0 from a failed query.
			return r;
		}
		#endregion
		#region == 取記錄數(傳回 int) ==
		/// <summary>
		/// 取記錄數(傳回 int)
		/// </summary>
		/// <param name="Where">Where條件, 格式 SQL(必須指定)</param>
		public virtual int RecordCount(string Where)
		{
			// 0 is returned for no matches, for a missing filter and for any failure.
			int r = 0;
			// Unlike Sum, the guard here is on the filter. A null or empty Where returns 0 without
			// running a query, so this method never counts the whole table.
			if (Where == null || Where.Length == 0)
			{
				return 0;
			}
			// count(*) counts matching rows whether or not their columns hold NULL.
			string SQL = " select count(*) from " + "belbetra" + " where " + Where;
			try
			{
				// Any exception, such as invalid Where text, is swallowed and leaves r at 0.
				r = System.Convert.ToInt32(DB.ExecuteScalar(SQL));
			}
			catch (Exception)
			{
			}
			// The count is also not affected by this object's field values, because only Where
			// filters.
			return r;
		}
		#endregion
		#region == 修改資料(傳回 int) ==
		/// <summary>
		/// 修改資料
		/// </summary>
		/// <param name="Conditions">修改條件, 格式(欄位=值 , ...)</param>
		/// <param name="Where">Where條件, 格式 SQL(必須指定)</param>
		/// <returns> int </returns>
		public virtual int Update(string Conditions, string Where)
		{
			// r ends as the value from ExecuteNonQuery, or -1 when Conditions is empty or the
			// statement fails.
			int r = 0;
			try
			{
				// Only an exactly empty Conditions string is refused here. Its text, such as a=1,
				// b=N'x', goes into the set clause unchanged.
				if (Conditions != string.Empty)
				{
					// The statement is kept in the shared sql field, which Search overwrites on
					// its next call.
					sql = "update " + "belbetra" + " set " + Conditions + " where " + Where;
					// The fields are cleared before the statement runs. They stay cleared even if
					// the update then fails, so the object's earlier filter values are gone either
					// way.
					ClearFields();
					// Where is required by contract. Whatever text it holds limits which rows are
					// changed.
					r = DB.ExecuteNonQuery(sql);
				}
				else
				{
					// -1 tells the caller that nothing was attempted.
					r = -1;
				}
			}
			catch (Exception innerErr)
			{
				// The same logging rule as ResultCount applies: debug mode only, and not for the
				// BelbeTra database type.
				if (DB.DebugMode == true && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
				{
					new ExecuteSQLCommandException(" Update Belbetra failed ").LogTextError(innerErr);
				}
				// A failed statement reports -1, the same value as an empty Conditions.
				r = -1;
			}
			return r;
		}
		#endregion
		#region == 查詢指定資料(傳回 DataTable) ==
		public virtual DataTable Search(string Where)
		{
			// Condition, a raw column list, narrows the select. When it is empty, all columns are
			// returned.
			if (Condition.Length > 0)
			{
				// With a narrowed column list, BindRow below only has those columns in the row it
				// reads.
				sql = "select " + Condition + " from " + "belbetra";
			}
			else
			{
				sql = "select " + "belbetra" + ".* " + " from " + "belbetra" + " ";
			}
			// An empty Where returns the whole table. Unlike RecordCount, this is allowed here.
			if (Where != string.Empty)
			{
				sql = sql + " where " + Where + " ";
			}
			// OrderBy is shared with ResultCount, so one setting applies to both queries.
			if (OrderBy.Length > 0)
			{
				sql = sql + " order by " + OrderBy;
			}
			try
			{
				// The fields are reset before the fetch, so a failed query or a result without
				// exactly one row leaves them cleared.
				ClearFields();
				DB.GetDataTable("belbetra", sql, sdt);
				// The object's fields are loaded only when exactly one row matches. Zero rows, or
				// two or more, leave them empty, and the caller reads the returned table instead.
				if (sdt.Rows.Count == 1)
				{
					// Row 0 of sdt is copied back into this object's fields, so a following
					// ResultCount or Update works from those values.
					BindRow(0);
				}
			}
			catch (Exception innerErr)
			{
				// Errors are logged under the same debug and database-type rule and are not
				// rethrown.
				if (DB.DebugMode == true && DB.SmartProductDBType != SmartProductDBType.BelbeTra)
				{
					new ExecuteSQLCommandException(" Search Belbetra failed ").LogTextError(innerErr);
				}
			}
			// This returns the shared sdt field itself, the same table instance that later
			// ResultCount and Search calls on this object pass to GetDataTable.
			return sdt;
		}
		#endregion
	}
}
