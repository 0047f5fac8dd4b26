/*
 * Deletes rows from the belbetra table that match the values currently held in this object's
 * fields, column by column. Each field is checked in a fixed order, and each one that holds a
 * value appends an AND clause to a text buffer and increments a counter. Strings go in as
 * N-prefixed literals with single quotes doubled, and numbers go in as their ToString text. After
 * every field has been scanned, the counter decides whether anything runs. If there is at least
 * one clause, the buffer passes through getWhereString, is appended to the sql field, ClearFields
 * is called, and the text goes to DB.ExecuteNonQuery. Any exception raised along the way,
 * including one from those helpers, is caught, logged only under the debug settings of DB, and
 * returned as -1.
 */
using System;
using System.Data.OleDb;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;

namespace BelbeTra.BLL.DAO
{
	public partial class Belbetra : IData 
	{
		/// <summary>
		/// Builds one DELETE on the belbetra table whose WHERE joins, with AND, a condition for
		/// every field that is set. A string field counts as set when it is not null, and a numeric
		/// field when it is not -1. The method returns the value of DB.ExecuteNonQuery, or -1 when
		/// no field is set or when any exception is raised. So -1 does not tell "nothing to filter
		/// on" apart from "execution failed".
		/// </summary>
		public virtual int Delete()
		{
			// cntTemp counts how many clauses were appended, but its only use is the >= 1 test
			// below, so only whether it is zero matters. For example, two set fields leave it at
			// 2, and a blank object leaves it at 0.
			int cntTemp = 0;
			// Every clause starts with " And  " (with two spaces), so once any field matches, the
			// raw buffer begins with that connector rather than with a bare condition.
			string whereString = string.Empty;
			// The statement head is written into the sql field before any field is checked. The
			// WHERE part is appended only in the branch that executes, so when no field is set,
			// sql is left holding just this head.
			this.sql = "Delete From belbetra ";
			
			// Each block follows the same pattern: test the field, append " And  column=" and the
			// literal, then increment cntTemp. An empty string is not null, so "" yields
			// computer_guid=N'' and filters for empty values instead of being skipped.
			if (this._computer_guid != null)
			{
				whereString += " And  computer_guid=";
				// Doubling single quotes keeps a value inside its literal: the value a'b becomes
				// N'a''b', which the database reads back as a'b. The N prefix marks the literal as
				// Unicode text. Replace runs only after the null test, so it is never invoked on
				// null.
				whereString += "N'" + this._computer_guid.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._lsid != null)
			{
				whereString += " And  lsid=";
				whereString += "N'" + this._lsid.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._computername != null)
			{
				whereString += " And  computername=";
				whereString += "N'" + this._computername.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// Every field is tested on its own with no dependency between them, so
			// organization_key can be the only filter or one of many. The order of the blocks
			// changes only the text of the statement, since AND-joined conditions match the same
			// rows in any order.
			if (this._organization_key != null)
			{
				whereString += " And  organization_key=";
				whereString += "N'" + this._organization_key.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._userkey != null)
			{
				whereString += " And  userkey=";
				whereString += "N'" + this._userkey.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._userid != null)
			{
				whereString += " And  userid=";
				whereString += "N'" + this._userid.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// Numeric fields use -1 as their "not set" marker. A filter of cpu_count = -1
			// therefore cannot be expressed, while 0 is a real filter and produces cpu_count=0.
			if (this._cpu_count != -1)
			{
				whereString += " And  cpu_count=";
				// Numeric values are written without quotes or an N prefix, as the text of
				// ToString, so a cpu_count of 4 becomes " And  cpu_count=4". The string.Empty
				// pieces around the value add no characters.
				whereString += string.Empty + _cpu_count.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._cpu_processor != null)
			{
				whereString += " And  cpu_processor=";
				whereString += "N'" + this._cpu_processor.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// Worked trace: with only computer_guid "x1" and cpu_speed 2400 set, the buffer after
			// this block reads " And  computer_guid=N'x1' And  cpu_speed=2400", and cntTemp is 2.
			if (this._cpu_speed != -1)
			{
				whereString += " And  cpu_speed=";
				whereString += string.Empty + _cpu_speed.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._cpu_vendor != null)
			{
				whereString += " And  cpu_vendor=";
				whereString += "N'" + this._cpu_vendor.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._cpu_family != null)
			{
				whereString += " And  cpu_family=";
				whereString += "N'" + this._cpu_family.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._cpu_model != null)
			{
				whereString += " And  cpu_model=";
				whereString += "N'" + this._cpu_model.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._cpu_stepping != null)
			{
				whereString += " And  cpu_stepping=";
				whereString += "N'" + this._cpu_stepping.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._cpu_id != null)
			{
				whereString += " And  cpu_id=";
				whereString += "N'" + this._cpu_id.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._machine_id != null)
			{
				whereString += " And  machine_id=";
				whereString += "N'" + this._machine_id.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// hdd and hdd_free follow the numeric pattern, unquoted and skipped only at -1.
			// Setting hdd_free without hdd adds just that one clause.
			if (this._hdd != -1)
			{
				whereString += " And  hdd=";
				whereString += string.Empty + _hdd.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._hdd_free != -1)
			{
				whereString += " And  hdd_free=";
				whereString += string.Empty + _hdd_free.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			// To add a column, copy the quoted pattern for text or the unquoted one for numbers,
			// and keep the cntTemp increment. Without it, a new field set on its own would leave
			// the counter at 0 and the method would return -1 without running anything.
			if (this._os != null)
			{
				whereString += " And  os=";
				whereString += "N'" + this._os.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_version != null)
			{
				whereString += " And  os_version=";
				whereString += "N'" + this._os_version.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_servicepack != null)
			{
				whereString += " And  os_servicepack=";
				whereString += "N'" + this._os_servicepack.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_build != null)
			{
				whereString += " And  os_build=";
				whereString += "N'" + this._os_build.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_product_id != null)
			{
				whereString += " And  os_product_id=";
				whereString += "N'" + this._os_product_id.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_product_key != null)
			{
				whereString += " And  os_product_key=";
				whereString += "N'" + this._os_product_key.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_reg_user != null)
			{
				whereString += " And  os_reg_user=";
				whereString += "N'" + this._os_reg_user.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._os_reg_org != null)
			{
				whereString += " And  os_reg_org=";
				whereString += "N'" + this._os_reg_org.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// ip and mac are matched as exact text literals, so the stored value must equal the
			// field's text exactly, as the database compares strings.
			if (this._ip != null)
			{
				whereString += " And  ip=";
				whereString += "N'" + this._ip.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._nt_domain != null)
			{
				whereString += " And  nt_domain=";
				whereString += "N'" + this._nt_domain.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._lan_card != null)
			{
				whereString += " And  lan_card=";
				whereString += "N'" + this._lan_card.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._mac != null)
			{
				whereString += " And  mac=";
				whereString += "N'" + this._mac.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._defaultbrowser != null)
			{
				whereString += " And  defaultbrowser=";
				whereString += "N'" + this._defaultbrowser.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._defaultmailclient != null)
			{
				whereString += " And  defaultmailclient=";
				whereString += "N'" + this._defaultmailclient.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._proxyserver != null)
			{
				whereString += " And  proxyserver=";
				whereString += "N'" + this._proxyserver.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// The six memory fields are numeric and each is skipped only at -1. A
			// memory_physical_total of 8192 adds " And  memory_physical_total=8192".
			if (this._memory_physical_total != -1)
			{
				whereString += " And  memory_physical_total=";
				whereString += string.Empty + _memory_physical_total.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._memory_physical_free != -1)
			{
				whereString += " And  memory_physical_free=";
				whereString += string.Empty + _memory_physical_free.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._memory_pagefile_total != -1)
			{
				whereString += " And  memory_pagefile_total=";
				whereString += string.Empty + _memory_pagefile_total.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._memory_pagefile_free != -1)
			{
				whereString += " And  memory_pagefile_free=";
				whereString += string.Empty + _memory_pagefile_free.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._memory_virtual_total != -1)
			{
				whereString += " And  memory_virtual_total=";
				whereString += string.Empty + _memory_virtual_total.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._memory_virtual_free != -1)
			{
				whereString += " And  memory_virtual_free=";
				whereString += string.Empty + _memory_virtual_free.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			if (this._bios_name != null)
			{
				whereString += " And  bios_name=";
				whereString += "N'" + this._bios_name.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._bios_copyright != null)
			{
				whereString += " And  bios_copyright=";
				whereString += "N'" + this._bios_copyright.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// bios_date is compared as a quoted Unicode string, not as a date literal, so the
			// match depends on the exact text held in the field.
			if (this._bios_date != null)
			{
				whereString += " And  bios_date=";
				whereString += "N'" + this._bios_date.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._bios_extendinfo != null)
			{
				whereString += " And  bios_extendinfo=";
				whereString += "N'" + this._bios_extendinfo.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._winsock_desc != null)
			{
				whereString += " And  winsock_desc=";
				whereString += "N'" + this._winsock_desc.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._winsock_version != null)
			{
				whereString += " And  winsock_version=";
				whereString += "N'" + this._winsock_version.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_adapter != null)
			{
				whereString += " And  video_adapter=";
				whereString += "N'" + this._video_adapter.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_chipset != null)
			{
				whereString += " And  video_chipset=";
				whereString += "N'" + this._video_chipset.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_dac != null)
			{
				whereString += " And  video_dac=";
				whereString += "N'" + this._video_dac.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_memory != null)
			{
				whereString += " And  video_memory=";
				whereString += "N'" + this._video_memory.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_bios != null)
			{
				whereString += " And  video_bios=";
				whereString += "N'" + this._video_bios.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_resolution != null)
			{
				whereString += " And  video_resolution=";
				whereString += "N'" + this._video_resolution.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_driverdate != null)
			{
				whereString += " And  video_driverdate=";
				whereString += "N'" + this._video_driverdate.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._video_driverversion != null)
			{
				whereString += " And  video_driverversion=";
				whereString += "N'" + this._video_driverversion.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// The engine fields are all string columns handled the same way. Each one that is
			// non-null narrows the delete further, because every added clause is joined with AND.
			if (this._engine_odbc != null)
			{
				whereString += " And  engine_odbc=";
				whereString += "N'" + this._engine_odbc.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._engine_bde != null)
			{
				whereString += " And  engine_bde=";
				whereString += "N'" + this._engine_bde.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._engine_dao != null)
			{
				whereString += " And  engine_dao=";
				whereString += "N'" + this._engine_dao.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._engine_ado != null)
			{
				whereString += " And  engine_ado=";
				whereString += "N'" + this._engine_ado.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._engine_aspi != null)
			{
				whereString += " And  engine_aspi=";
				whereString += "N'" + this._engine_aspi.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._engine_directx != null)
			{
				whereString += " And  engine_directx=";
				whereString += "N'" + this._engine_directx.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// The smbios, system board and enclosure fields continue the quoted-string pattern. A
			// serial containing a quote is escaped the same way as any other value.
			if (this._smbios_version != null)
			{
				whereString += " And  smbios_version=";
				whereString += "N'" + this._smbios_version.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._smbios_model != null)
			{
				whereString += " And  smbios_model=";
				whereString += "N'" + this._smbios_model.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._smbios_manufacturer != null)
			{
				whereString += " And  smbios_manufacturer=";
				whereString += "N'" + this._smbios_manufacturer.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_board_manufacturer != null)
			{
				whereString += " And  system_board_manufacturer=";
				whereString += "N'" + this._system_board_manufacturer.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_board_model != null)
			{
				whereString += " And  system_board_model=";
				whereString += "N'" + this._system_board_model.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_board_version != null)
			{
				whereString += " And  system_board_version=";
				whereString += "N'" + this._system_board_version.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_board_serial != null)
			{
				whereString += " And  system_board_serial=";
				whereString += "N'" + this._system_board_serial.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_enclosure_manufacturer != null)
			{
				whereString += " And  system_enclosure_manufacturer=";
				whereString += "N'" + this._system_enclosure_manufacturer.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_enclosure_version != null)
			{
				whereString += " And  system_enclosure_version=";
				whereString += "N'" + this._system_enclosure_version.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._system_enclosure_serial != null)
			{
				whereString += " And  system_enclosure_serial=";
				whereString += "N'" + this._system_enclosure_serial.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._computer_description != null)
			{
				whereString += " And  computer_description=";
				whereString += "N'" + this._computer_description.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// have_floppy and have_cdrom are also handled as strings, so the filter compares
			// whatever text the field holds, as a quoted literal.
			if (this._have_floppy != null)
			{
				whereString += " And  have_floppy=";
				whereString += "N'" + this._have_floppy.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._have_cdrom != null)
			{
				whereString += " And  have_cdrom=";
				whereString += "N'" + this._have_cdrom.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._office != null)
			{
				whereString += " And  office=";
				whereString += "N'" + this._office.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._department != null)
			{
				whereString += " And  department=";
				whereString += "N'" + this._department.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._asset != null)
			{
				whereString += " And  asset=";
				whereString += "N'" + this._asset.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._location != null)
			{
				whereString += " And  location=";
				whereString += "N'" + this._location.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._etc != null)
			{
				whereString += " And  etc=";
				whereString += "N'" + this._etc.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._version != null)
			{
				whereString += " And  version=";
				whereString += "N'" + this._version.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// audit_date, like bios_date, goes in as a quoted text literal rather than as a typed
			// date.
			if (this._audit_date != null)
			{
				whereString += " And  audit_date=";
				whereString += "N'" + this._audit_date.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._finance_serial != null)
			{
				whereString += " And  finance_serial=";
				whereString += "N'" + this._finance_serial.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// user_field1 through user_field12 are independent filters. Any subset of them can be
			// set, and each one that is set adds its own clause.
			if (this._user_field1 != null)
			{
				whereString += " And  user_field1=";
				whereString += "N'" + this._user_field1.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field2 != null)
			{
				whereString += " And  user_field2=";
				whereString += "N'" + this._user_field2.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field3 != null)
			{
				whereString += " And  user_field3=";
				whereString += "N'" + this._user_field3.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field4 != null)
			{
				whereString += " And  user_field4=";
				whereString += "N'" + this._user_field4.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field5 != null)
			{
				whereString += " And  user_field5=";
				whereString += "N'" + this._user_field5.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field6 != null)
			{
				whereString += " And  user_field6=";
				whereString += "N'" + this._user_field6.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field7 != null)
			{
				whereString += " And  user_field7=";
				whereString += "N'" + this._user_field7.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field8 != null)
			{
				whereString += " And  user_field8=";
				whereString += "N'" + this._user_field8.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field9 != null)
			{
				whereString += " And  user_field9=";
				whereString += "N'" + this._user_field9.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field10 != null)
			{
				whereString += " And  user_field10=";
				whereString += "N'" + this._user_field10.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field11 != null)
			{
				whereString += " And  user_field11=";
				whereString += "N'" + this._user_field11.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._user_field12 != null)
			{
				whereString += " And  user_field12=";
				whereString += "N'" + this._user_field12.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// Each command and its _text partner are separate fields, filtered only when that
			// field itself is non-null. Setting command1 does not bring command1_text into the
			// filter.
			if (this._command1 != null)
			{
				whereString += " And  command1=";
				whereString += "N'" + this._command1.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command1_text != null)
			{
				whereString += " And  command1_text=";
				whereString += "N'" + this._command1_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command2 != null)
			{
				whereString += " And  command2=";
				whereString += "N'" + this._command2.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command2_text != null)
			{
				whereString += " And  command2_text=";
				whereString += "N'" + this._command2_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command3 != null)
			{
				whereString += " And  command3=";
				whereString += "N'" + this._command3.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command3_text != null)
			{
				whereString += " And  command3_text=";
				whereString += "N'" + this._command3_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command4 != null)
			{
				whereString += " And  command4=";
				whereString += "N'" + this._command4.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command4_text != null)
			{
				whereString += " And  command4_text=";
				whereString += "N'" + this._command4_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command5 != null)
			{
				whereString += " And  command5=";
				whereString += "N'" + this._command5.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command5_text != null)
			{
				whereString += " And  command5_text=";
				whereString += "N'" + this._command5_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command6 != null)
			{
				whereString += " And  command6=";
				whereString += "N'" + this._command6.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command6_text != null)
			{
				whereString += " And  command6_text=";
				whereString += "N'" + this._command6_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command7 != null)
			{
				whereString += " And  command7=";
				whereString += "N'" + this._command7.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command7_text != null)
			{
				whereString += " And  command7_text=";
				whereString += "N'" + this._command7_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command8 != null)
			{
				whereString += " And  command8=";
				whereString += "N'" + this._command8.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command8_text != null)
			{
				whereString += " And  command8_text=";
				whereString += "N'" + this._command8_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command9 != null)
			{
				whereString += " And  command9=";
				whereString += "N'" + this._command9.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command9_text != null)
			{
				whereString += " And  command9_text=";
				whereString += "N'" + this._command9_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command10 != null)
			{
				whereString += " And  command10=";
				whereString += "N'" + this._command10.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._command10_text != null)
			{
				whereString += " And  command10_text=";
				whereString += "N'" + this._command10_text.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// recorddisable and recorddisable_type are strings here, so a value such as "0" is
			// matched as the literal N'0', not as a number.
			if (this._recorddisable != null)
			{
				whereString += " And  recorddisable=";
				whereString += "N'" + this._recorddisable.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			if (this._recorddisable_type != null)
			{
				whereString += " And  recorddisable_type=";
				whereString += "N'" + this._recorddisable_type.Replace("'", "''") + "'" + string.Empty;
				cntTemp++;
			}

			// systemuptime and isdelete are the last numeric checks. isdelete = 0 is a valid
			// filter that produces isdelete=0; only -1 leaves it out.
			if (this._systemuptime != -1)
			{
				whereString += " And  systemuptime=";
				whereString += string.Empty + _systemuptime.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			// After this block, every field has been tested exactly once, and whereString and
			// cntTemp are final.
			if (this._isdelete != -1)
			{
				whereString += " And  isdelete=";
				whereString += string.Empty + _isdelete.ToString() + string.Empty + string.Empty;
				cntTemp++;
			}

			try
			{
				// This guard keeps a filterless statement from ever running. Without it, "Delete
				// From belbetra " with no WHERE would match every row of the table. Any change that
				// lets cntTemp stay 0 here turns a call on a blank object into a full-table
				// delete.
				if (cntTemp >= 1)
				{
					// The raw buffer still begins with " And  ". The text placed after " where "
					// is whatever getWhereString returns for that buffer, and its result replaces
					// the buffer entirely.
					whereString = getWhereString(whereString);
					// The final shape is "Delete From belbetra  where " followed by the conditions
					// and a closing semicolon. The double space comes from the head's trailing
					// space meeting the leading space of " where ".
					this.sql = this.sql + " where " + whereString + ";";
					// ClearFields is called after the statement text is complete, so the field
					// values are already captured in sql. It runs before execution, so it has been
					// called even if ExecuteNonQuery then throws. On the -1 path with no filter,
					// it is not called at all.
					ClearFields();
					// The value from DB.ExecuteNonQuery is passed back unchanged. An exception
					// from it, or from getWhereString or ClearFields, goes to the catch below.
					return DB.ExecuteNonQuery(this.sql);
				}
				else
				{
				    // The ExecuteSQLCommandException is created only to call LogTextError and is
				    // never thrown. Logging happens only when DB.DebugMode is true and
				    // DB.SmartProductDBType is not returnSQL; otherwise this path returns -1
				    // without any record.
				    if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.returnSQL)
					    new ExecuteSQLCommandException(" Delete Belbetra failed ").LogTextError();
					// No statement ran and ClearFields was not called, so the caller can set a
					// field and call Delete again on the same object.
					return -1;
				}
			}
			catch (Exception ex)
			{
				// The logging condition is the same as above, but this LogTextError overload also
				// receives the caught exception. Failures from any step inside the try end up
				// here.
				if (DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.returnSQL)
					new ExecuteSQLCommandException(" Delete Belbetra failed ").LogTextError(ex);
				// Depending on where the exception arose, ClearFields may or may not have been
				// called before this return, so the object's fields can be in either state
				// afterward.
				return -1;
			}
		}

	}
}
