/*
 * Builds a SQL DELETE statement for the belbetra table from whichever of the object's column
 * fields are set, so that it targets only rows matching every set value. GetDeleteSQL checks the
 * fields in a fixed order. It treats a null string or a numeric value of -1 as "not set" and
 * appends one " And  column=value" clause for each set field, counting them as it goes. The joined
 * clauses go through getWhereString before being placed after "where". The result is stored in the
 * shared sql field and also returned, and it is the empty string when no field is set, so a caller
 * has to check for empty before running it.
 */
using BelbeTra.BLL;
using BelbeTra.DAL;
using BelbeTra.Entity;
using System;

namespace BelbeTra.BLL.DAO
{
    public partial class Belbetra : IData
    {
        /// <summary>
        /// Returns a delete statement whose conditions are ANDed equality tests, one for each set
        /// field. With no set field it returns an empty string rather than a bare "Delete From
        /// belbetra" with no where clause. Example: with only _lsid = "A1" and _isdelete = 0 set,
        /// the accumulated condition is " And  lsid=N'A1' And  isdelete=0" and the count is 2, so
        /// the text then passes through getWhereString.
        /// </summary>
        public virtual string GetDeleteSQL()
        {
            // Counts how many fields added a condition. The only use of the count is the final
            // check that it reached at least 1.
            int _iUpdate = 0;
            // Collects every condition. Each one starts with " And  " (two spaces after And), so a
            // non-empty string always begins with a leading And, and getWhereString receives it in
            // that form.
            string _conditon = string.Empty;
            // Writes to the instance's sql field, not a local, so the last generated statement
            // stays on the object. The field is overwritten at the end in both outcomes: with the
            // where clause appended, or with the empty string.
            sql = "Delete From belbetra ";
            // String fields use null to mean "no condition". An empty string is not null, so it
            // adds computer_guid=N'', which matches only rows holding an empty string and never
            // rows where the column is NULL.
            if (_computer_guid != null)
            {
                // Each text value is wrapped as N'...' so SQL Server reads it as a Unicode
                // literal. Every single quote is doubled first so the value stays inside the
                // literal; for example, the value it's becomes N'it''s'. The same pattern repeats
                // for every string column below.
                _conditon = _conditon + " And  computer_guid=N'" + _computer_guid.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // Conditions are appended in the fixed order of these checks, whichever fields were
            // set. Two objects with the same set fields and values therefore always produce the
            // same statement text.
            if (_lsid != null)
            {
                _conditon = _conditon + " And  lsid=N'" + _lsid.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_computername != null)
            {
                _conditon = _conditon + " And  computername=N'" + _computername.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_organization_key != null)
            {
                _conditon = _conditon + " And  organization_key=N'" + _organization_key.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_userkey != null)
            {
                _conditon = _conditon + " And  userkey=N'" + _userkey.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_userid != null)
            {
                _conditon = _conditon + " And  userid=N'" + _userid.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // Numeric fields use -1 as their "not set" marker instead of null. A delete that must
            // match a cpu_count of exactly -1 cannot be expressed through this method.
            if (_cpu_count != -1)
            {
                // Numeric values are appended unquoted, using their ToString() output. For
                // example, a cpu_count of 4 gives " And  cpu_count=4".
                _conditon = _conditon + " And  cpu_count=" + _cpu_count.ToString();
                _iUpdate += 1;
            }
            if (_cpu_processor != null)
            {
                _conditon = _conditon + " And  cpu_processor=N'" + _cpu_processor.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // cpu_speed follows the same numeric rule. A value of 2400 adds " And
            // cpu_speed=2400", while -1 leaves the column out of the filter entirely.
            if (_cpu_speed != -1)
            {
                _conditon = _conditon + " And  cpu_speed=" + _cpu_speed.ToString();
                _iUpdate += 1;
            }
            if (_cpu_vendor != null)
            {
                _conditon = _conditon + " And  cpu_vendor=N'" + _cpu_vendor.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_cpu_family != null)
            {
                _conditon = _conditon + " And  cpu_family=N'" + _cpu_family.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_cpu_model != null)
            {
                _conditon = _conditon + " And  cpu_model=N'" + _cpu_model.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_cpu_stepping != null)
            {
                _conditon = _conditon + " And  cpu_stepping=N'" + _cpu_stepping.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_cpu_id != null)
            {
                _conditon = _conditon + " And  cpu_id=N'" + _cpu_id.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_machine_id != null)
            {
                _conditon = _conditon + " And  machine_id=N'" + _machine_id.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // hdd and hdd_free are independent numeric checks, and each adds its own clause when
            // it is not -1. Setting both narrows the match to rows where both columns equal the
            // given values.
            if (_hdd != -1)
            {
                _conditon = _conditon + " And  hdd=" + _hdd.ToString();
                _iUpdate += 1;
            }
            if (_hdd_free != -1)
            {
                _conditon = _conditon + " And  hdd_free=" + _hdd_free.ToString();
                _iUpdate += 1;
            }
            if (_os != null)
            {
                _conditon = _conditon + " And  os=N'" + _os.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_version != null)
            {
                _conditon = _conditon + " And  os_version=N'" + _os_version.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_servicepack != null)
            {
                _conditon = _conditon + " And  os_servicepack=N'" + _os_servicepack.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_build != null)
            {
                _conditon = _conditon + " And  os_build=N'" + _os_build.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_product_id != null)
            {
                _conditon = _conditon + " And  os_product_id=N'" + _os_product_id.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_product_key != null)
            {
                _conditon = _conditon + " And  os_product_key=N'" + _os_product_key.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_reg_user != null)
            {
                _conditon = _conditon + " And  os_reg_user=N'" + _os_reg_user.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_os_reg_org != null)
            {
                _conditon = _conditon + " And  os_reg_org=N'" + _os_reg_org.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // ip, nt_domain, lan_card and mac are matched by plain string equality under the
            // database's collation. Each is just one more ANDed clause, with no partial or pattern
            // matching.
            if (_ip != null)
            {
                _conditon = _conditon + " And  ip=N'" + _ip.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_nt_domain != null)
            {
                _conditon = _conditon + " And  nt_domain=N'" + _nt_domain.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_lan_card != null)
            {
                _conditon = _conditon + " And  lan_card=N'" + _lan_card.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_mac != null)
            {
                _conditon = _conditon + " And  mac=N'" + _mac.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_defaultbrowser != null)
            {
                _conditon = _conditon + " And  defaultbrowser=N'" + _defaultbrowser.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_defaultmailclient != null)
            {
                _conditon = _conditon + " And  defaultmailclient=N'" + _defaultmailclient.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_proxyserver != null)
            {
                _conditon = _conditon + " And  proxyserver=N'" + _proxyserver.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // The six memory_* fields are all numeric and are checked against -1 in the same way.
            // A value of 0 counts as set and yields a condition such as memory_physical_free=0.
            if (_memory_physical_total != -1)
            {
                _conditon = _conditon + " And  memory_physical_total=" + _memory_physical_total.ToString();
                _iUpdate += 1;
            }
            if (_memory_physical_free != -1)
            {
                _conditon = _conditon + " And  memory_physical_free=" + _memory_physical_free.ToString();
                _iUpdate += 1;
            }
            if (_memory_pagefile_total != -1)
            {
                _conditon = _conditon + " And  memory_pagefile_total=" + _memory_pagefile_total.ToString();
                _iUpdate += 1;
            }
            if (_memory_pagefile_free != -1)
            {
                _conditon = _conditon + " And  memory_pagefile_free=" + _memory_pagefile_free.ToString();
                _iUpdate += 1;
            }
            if (_memory_virtual_total != -1)
            {
                _conditon = _conditon + " And  memory_virtual_total=" + _memory_virtual_total.ToString();
                _iUpdate += 1;
            }
            if (_memory_virtual_free != -1)
            {
                _conditon = _conditon + " And  memory_virtual_free=" + _memory_virtual_free.ToString();
                _iUpdate += 1;
            }
            if (_bios_name != null)
            {
                _conditon = _conditon + " And  bios_name=N'" + _bios_name.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_bios_copyright != null)
            {
                _conditon = _conditon + " And  bios_copyright=N'" + _bios_copyright.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // bios_date is handled as text, so it is compared as a quoted Unicode literal holding
            // the exact characters in the field, not as a date value.
            if (_bios_date != null)
            {
                _conditon = _conditon + " And  bios_date=N'" + _bios_date.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_bios_extendinfo != null)
            {
                _conditon = _conditon + " And  bios_extendinfo=N'" + _bios_extendinfo.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_winsock_desc != null)
            {
                _conditon = _conditon + " And  winsock_desc=N'" + _winsock_desc.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_winsock_version != null)
            {
                _conditon = _conditon + " And  winsock_version=N'" + _winsock_version.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_adapter != null)
            {
                _conditon = _conditon + " And  video_adapter=N'" + _video_adapter.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_chipset != null)
            {
                _conditon = _conditon + " And  video_chipset=N'" + _video_chipset.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_dac != null)
            {
                _conditon = _conditon + " And  video_dac=N'" + _video_dac.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_memory != null)
            {
                _conditon = _conditon + " And  video_memory=N'" + _video_memory.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_bios != null)
            {
                _conditon = _conditon + " And  video_bios=N'" + _video_bios.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_resolution != null)
            {
                _conditon = _conditon + " And  video_resolution=N'" + _video_resolution.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_driverdate != null)
            {
                _conditon = _conditon + " And  video_driverdate=N'" + _video_driverdate.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_video_driverversion != null)
            {
                _conditon = _conditon + " And  video_driverversion=N'" + _video_driverversion.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_engine_odbc != null)
            {
                _conditon = _conditon + " And  engine_odbc=N'" + _engine_odbc.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_engine_bde != null)
            {
                _conditon = _conditon + " And  engine_bde=N'" + _engine_bde.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_engine_dao != null)
            {
                _conditon = _conditon + " And  engine_dao=N'" + _engine_dao.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_engine_ado != null)
            {
                _conditon = _conditon + " And  engine_ado=N'" + _engine_ado.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_engine_aspi != null)
            {
                _conditon = _conditon + " And  engine_aspi=N'" + _engine_aspi.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_engine_directx != null)
            {
                _conditon = _conditon + " And  engine_directx=N'" + _engine_directx.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_smbios_version != null)
            {
                _conditon = _conditon + " And  smbios_version=N'" + _smbios_version.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_smbios_model != null)
            {
                _conditon = _conditon + " And  smbios_model=N'" + _smbios_model.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_smbios_manufacturer != null)
            {
                _conditon = _conditon + " And  smbios_manufacturer=N'" + _smbios_manufacturer.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_board_manufacturer != null)
            {
                _conditon = _conditon + " And  system_board_manufacturer=N'" + _system_board_manufacturer.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_board_model != null)
            {
                _conditon = _conditon + " And  system_board_model=N'" + _system_board_model.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_board_version != null)
            {
                _conditon = _conditon + " And  system_board_version=N'" + _system_board_version.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_board_serial != null)
            {
                _conditon = _conditon + " And  system_board_serial=N'" + _system_board_serial.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_enclosure_manufacturer != null)
            {
                _conditon = _conditon + " And  system_enclosure_manufacturer=N'" + _system_enclosure_manufacturer.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_enclosure_version != null)
            {
                _conditon = _conditon + " And  system_enclosure_version=N'" + _system_enclosure_version.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_system_enclosure_serial != null)
            {
                _conditon = _conditon + " And  system_enclosure_serial=N'" + _system_enclosure_serial.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_computer_description != null)
            {
                _conditon = _conditon + " And  computer_description=N'" + _computer_description.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // have_floppy and have_cdrom are also compared as text. The match depends on the exact
            // string held in the field, not on any boolean conversion.
            if (_have_floppy != null)
            {
                _conditon = _conditon + " And  have_floppy=N'" + _have_floppy.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_have_cdrom != null)
            {
                _conditon = _conditon + " And  have_cdrom=N'" + _have_cdrom.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_office != null)
            {
                _conditon = _conditon + " And  office=N'" + _office.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_department != null)
            {
                _conditon = _conditon + " And  department=N'" + _department.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_asset != null)
            {
                _conditon = _conditon + " And  asset=N'" + _asset.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_location != null)
            {
                _conditon = _conditon + " And  location=N'" + _location.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_etc != null)
            {
                _conditon = _conditon + " And  etc=N'" + _etc.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // version is compared as text like the other string fields. Every condition built here
            // is an equality test, so ranges or "newer than" filters cannot be expressed.
            if (_version != null)
            {
                _conditon = _conditon + " And  version=N'" + _version.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // audit_date is also a string field and is compared as N'...' like the other text
            // columns.
            if (_audit_date != null)
            {
                _conditon = _conditon + " And  audit_date=N'" + _audit_date.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_finance_serial != null)
            {
                _conditon = _conditon + " And  finance_serial=N'" + _finance_serial.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // Each of user_field1 through user_field12 adds its own condition when non-null. They
            // are independent, so setting any subset filters on exactly that subset.
            if (_user_field1 != null)
            {
                _conditon = _conditon + " And  user_field1=N'" + _user_field1.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field2 != null)
            {
                _conditon = _conditon + " And  user_field2=N'" + _user_field2.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field3 != null)
            {
                _conditon = _conditon + " And  user_field3=N'" + _user_field3.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field4 != null)
            {
                _conditon = _conditon + " And  user_field4=N'" + _user_field4.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field5 != null)
            {
                _conditon = _conditon + " And  user_field5=N'" + _user_field5.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field6 != null)
            {
                _conditon = _conditon + " And  user_field6=N'" + _user_field6.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field7 != null)
            {
                _conditon = _conditon + " And  user_field7=N'" + _user_field7.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field8 != null)
            {
                _conditon = _conditon + " And  user_field8=N'" + _user_field8.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field9 != null)
            {
                _conditon = _conditon + " And  user_field9=N'" + _user_field9.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field10 != null)
            {
                _conditon = _conditon + " And  user_field10=N'" + _user_field10.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field11 != null)
            {
                _conditon = _conditon + " And  user_field11=N'" + _user_field11.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_user_field12 != null)
            {
                _conditon = _conditon + " And  user_field12=N'" + _user_field12.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // The command fields come in pairs, command1 with command1_text up to command10 with
            // command10_text. Each member of a pair is tested separately, so setting only the text
            // half filters on that column alone.
            if (_command1 != null)
            {
                _conditon = _conditon + " And  command1=N'" + _command1.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command1_text != null)
            {
                _conditon = _conditon + " And  command1_text=N'" + _command1_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command2 != null)
            {
                _conditon = _conditon + " And  command2=N'" + _command2.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command2_text != null)
            {
                _conditon = _conditon + " And  command2_text=N'" + _command2_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command3 != null)
            {
                _conditon = _conditon + " And  command3=N'" + _command3.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command3_text != null)
            {
                _conditon = _conditon + " And  command3_text=N'" + _command3_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command4 != null)
            {
                _conditon = _conditon + " And  command4=N'" + _command4.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command4_text != null)
            {
                _conditon = _conditon + " And  command4_text=N'" + _command4_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command5 != null)
            {
                _conditon = _conditon + " And  command5=N'" + _command5.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command5_text != null)
            {
                _conditon = _conditon + " And  command5_text=N'" + _command5_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command6 != null)
            {
                _conditon = _conditon + " And  command6=N'" + _command6.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command6_text != null)
            {
                _conditon = _conditon + " And  command6_text=N'" + _command6_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command7 != null)
            {
                _conditon = _conditon + " And  command7=N'" + _command7.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command7_text != null)
            {
                _conditon = _conditon + " And  command7_text=N'" + _command7_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command8 != null)
            {
                _conditon = _conditon + " And  command8=N'" + _command8.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command8_text != null)
            {
                _conditon = _conditon + " And  command8_text=N'" + _command8_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command9 != null)
            {
                _conditon = _conditon + " And  command9=N'" + _command9.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command9_text != null)
            {
                _conditon = _conditon + " And  command9_text=N'" + _command9_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command10 != null)
            {
                _conditon = _conditon + " And  command10=N'" + _command10.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_command10_text != null)
            {
                _conditon = _conditon + " And  command10_text=N'" + _command10_text.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // recorddisable and recorddisable_type are text fields compared as quoted literals,
            // unlike isdelete below, which is numeric and unquoted.
            if (_recorddisable != null)
            {
                _conditon = _conditon + " And  recorddisable=N'" + _recorddisable.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            if (_recorddisable_type != null)
            {
                _conditon = _conditon + " And  recorddisable_type=N'" + _recorddisable_type.Replace("'", "''") + "'";
                _iUpdate += 1;
            }
            // systemuptime and isdelete are the last two checks. When set, their conditions appear
            // at the end of the condition string in that order.
            if (_systemuptime != -1)
            {
                _conditon = _conditon + " And  systemuptime=" + _systemuptime.ToString();
                _iUpdate += 1;
            }
            // isdelete also uses the -1 marker, so a value of 0 is still a real condition
            // (isdelete=0) and restricts the delete to rows holding 0.
            if (_isdelete != -1)
            {
                _conditon = _conditon + " And  isdelete=" + _isdelete.ToString();
                _iUpdate += 1;
            }
            // A where clause is built only when at least one condition was added; otherwise the
            // statement is replaced with an empty string.
            if (_iUpdate >= 1)
            {
                // The condition still begins with " And  " at this point, and the text placed
                // after "where" is whatever getWhereString returns for it. Any change to the
                // prefix used above has to stay in line with that method.
                _conditon = getWhereString(_conditon);
                // The statement ends with a semicolon. Because the base text already ends in a
                // space, the result reads "Delete From belbetra  where " followed by the converted
                // conditions and ";".
                sql = sql + " where " + _conditon + ";";
            }
            else
                sql = string.Empty;
            // Callers get either the full statement or an empty string, and the same value remains
            // in sql. An empty return signals that no field was set.
            return sql;

        }
    }
  }
