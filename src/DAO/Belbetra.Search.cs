/*
 * Builds and runs a filtered SELECT over the belbetra table from the values held on a Belbetra
 * object, then returns the filled table. The query starts from either a caller-chosen column list
 * in Condition or all columns. It appends one equality test for each field that differs from its
 * "unset" value (null for text fields, -1 for numeric ones), passes those tests through
 * getWhereString, and adds an optional OrderBy clause. Every field value is copied into the SQL
 * text before ClearFields runs, so callers set the filter fields first and then call Search. The
 * rows land in the member table sdt, and a single matching row is copied back into the fields
 * through BindRow.
 */
using System;
using System.Data;
using System.Data.OleDb;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
 
namespace BelbeTra.BLL.DAO
{
	public partial class Belbetra : IData
    {
        /// <summary>
        /// Returns sdt after loading it with rows whose columns equal every field that has been
        /// set. When no field is set, no WHERE clause is added and the whole table is read, shaped
        /// only by Condition and OrderBy. Exceptions are caught inside, so the caller receives sdt
        /// whether or not the query succeeded. Being virtual, a subclass may replace the whole
        /// query build.
        /// </summary>
        public virtual DataTable Search()
        {
            // Counts the filters appended below. It is only compared against one further down to
            // decide whether a WHERE clause is needed, so its exact value beyond zero does not
            // matter.
            int valueCount = 0;
            // Collects the filter fragments. Each starts with " And  ", so after two filters it
            // reads like " And  lsid=N'x' And  cpu_count=4".
            string SearchString = string.Empty;
            // Holds the final statement text, built in three stages: the select list, then an
            // optional WHERE, then an optional ORDER BY.
            string SQLString =string.Empty;
            // Condition serves as the select list. Its Length is read directly, so Condition must
            // not be null when Search is called.
            if (Condition.Length>0)
            {
                // A value such as "computername, ip" gives "Select computername, ip From
                // belbetra". No space follows the table name here, but a later " where " or "
                // order by " supplies its own leading space.
                SQLString = "Select " + Condition+" From belbetra";
            }
            else
            {
                // Without a column list every column is read. The trailing space is harmless
                // because both later clauses also begin with a space.
                SQLString = "Select belbetra.*  From belbetra ";
            }
            // Text fields share one rule: null means "no filter on this column", while any other
            // value adds an exact-match test. That includes an empty string, which filters for
            // rows equal to N'' rather than being ignored.
            if (_computer_guid != null)
			{
                // Each single quote in the value is doubled so that it stays inside the literal:
                // the value A'B becomes computer_guid=N'A''B'. The N prefix marks a Unicode
                // (national character) string literal. The trailing string.Empty adds nothing.
                SearchString = SearchString + " And  computer_guid=" + "N'" + _computer_guid.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_lsid != null)
			{
                SearchString = SearchString + " And  lsid=" + "N'" + _lsid.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_computername != null)
			{
                SearchString = SearchString + " And  computername=" + "N'" + _computername.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_organization_key != null)
			{
                SearchString = SearchString + " And  organization_key=" + "N'" + _organization_key.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_userkey != null)
			{
                SearchString = SearchString + " And  userkey=" + "N'" + _userkey.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_userid != null)
			{
                SearchString = SearchString + " And  userid=" + "N'" + _userid.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// Numeric fields use -1 as the "unset" marker instead of null, so a search for
			// cpu_count equal to -1 itself cannot be expressed through this field. Any other
			// value, zero included, is filtered on.
			if (_cpu_count != -1)
			{
                // Numbers are written without quotes or an N prefix, so a cpu_count of 4 adds "
                // And  cpu_count=4". The extra string.Empty pieces contribute nothing to the text.
                SearchString = SearchString + " And  cpu_count=" + string.Empty + _cpu_count.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_cpu_processor != null)
			{
                SearchString = SearchString + " And  cpu_processor=" + "N'" + _cpu_processor.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_cpu_speed != -1)
			{
                SearchString = SearchString + " And  cpu_speed=" + string.Empty + _cpu_speed.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_cpu_vendor != null)
			{
                SearchString = SearchString + " And  cpu_vendor=" + "N'" + _cpu_vendor.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_cpu_family != null)
			{
                SearchString = SearchString + " And  cpu_family=" + "N'" + _cpu_family.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_cpu_model != null)
			{
                SearchString = SearchString + " And  cpu_model=" + "N'" + _cpu_model.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_cpu_stepping != null)
			{
                SearchString = SearchString + " And  cpu_stepping=" + "N'" + _cpu_stepping.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_cpu_id != null)
			{
                SearchString = SearchString + " And  cpu_id=" + "N'" + _cpu_id.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_machine_id != null)
			{
                SearchString = SearchString + " And  machine_id=" + "N'" + _machine_id.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// hdd and hdd_free use the same -1 marker, so a value of 0 still becomes a filter.
			if (_hdd != -1)
			{
                SearchString = SearchString + " And  hdd=" + string.Empty + _hdd.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_hdd_free != -1)
			{
                SearchString = SearchString + " And  hdd_free=" + string.Empty + _hdd_free.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_os != null)
			{
                SearchString = SearchString + " And  os=" + "N'" + _os.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_version != null)
			{
                SearchString = SearchString + " And  os_version=" + "N'" + _os_version.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_servicepack != null)
			{
                SearchString = SearchString + " And  os_servicepack=" + "N'" + _os_servicepack.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_build != null)
			{
                SearchString = SearchString + " And  os_build=" + "N'" + _os_build.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_product_id != null)
			{
                SearchString = SearchString + " And  os_product_id=" + "N'" + _os_product_id.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_product_key != null)
			{
                SearchString = SearchString + " And  os_product_key=" + "N'" + _os_product_key.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_reg_user != null)
			{
                SearchString = SearchString + " And  os_reg_user=" + "N'" + _os_reg_user.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_os_reg_org != null)
			{
                SearchString = SearchString + " And  os_reg_org=" + "N'" + _os_reg_org.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// ip, and mac further down, are matched with = rather than LIKE. A value must
			// therefore equal the stored text exactly, and a partial address matches no rows.
			if (_ip != null)
			{
                SearchString = SearchString + " And  ip=" + "N'" + _ip.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_nt_domain != null)
			{
                SearchString = SearchString + " And  nt_domain=" + "N'" + _nt_domain.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_lan_card != null)
			{
                SearchString = SearchString + " And  lan_card=" + "N'" + _lan_card.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_mac != null)
			{
                SearchString = SearchString + " And  mac=" + "N'" + _mac.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_defaultbrowser != null)
			{
                SearchString = SearchString + " And  defaultbrowser=" + "N'" + _defaultbrowser.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_defaultmailclient != null)
			{
                SearchString = SearchString + " And  defaultmailclient=" + "N'" + _defaultmailclient.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_proxyserver != null)
			{
                SearchString = SearchString + " And  proxyserver=" + "N'" + _proxyserver.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// The six memory fields below are numeric and each is matched only when it is not -1.
			// For example, setting memory_physical_total to 2048 adds " And
			// memory_physical_total=2048" and leaves the other five out of the query.
			if (_memory_physical_total != -1)
			{
                SearchString = SearchString + " And  memory_physical_total=" + string.Empty + _memory_physical_total.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_memory_physical_free != -1)
			{
                SearchString = SearchString + " And  memory_physical_free=" + string.Empty + _memory_physical_free.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_memory_pagefile_total != -1)
			{
                SearchString = SearchString + " And  memory_pagefile_total=" + string.Empty + _memory_pagefile_total.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_memory_pagefile_free != -1)
			{
                SearchString = SearchString + " And  memory_pagefile_free=" + string.Empty + _memory_pagefile_free.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_memory_virtual_total != -1)
			{
                SearchString = SearchString + " And  memory_virtual_total=" + string.Empty + _memory_virtual_total.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_memory_virtual_free != -1)
			{
                SearchString = SearchString + " And  memory_virtual_free=" + string.Empty + _memory_virtual_free.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			if (_bios_name != null)
			{
                SearchString = SearchString + " And  bios_name=" + "N'" + _bios_name.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_bios_copyright != null)
			{
                SearchString = SearchString + " And  bios_copyright=" + "N'" + _bios_copyright.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// bios_date is a text field here, so it enters the query as a quoted N'...' literal
			// like the other strings. How the database compares it depends on the column's own
			// type.
			if (_bios_date != null)
			{
                SearchString = SearchString + " And  bios_date=" + "N'" + _bios_date.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_bios_extendinfo != null)
			{
                SearchString = SearchString + " And  bios_extendinfo=" + "N'" + _bios_extendinfo.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_winsock_desc != null)
			{
                SearchString = SearchString + " And  winsock_desc=" + "N'" + _winsock_desc.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_winsock_version != null)
			{
                SearchString = SearchString + " And  winsock_version=" + "N'" + _winsock_version.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_adapter != null)
			{
                SearchString = SearchString + " And  video_adapter=" + "N'" + _video_adapter.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_chipset != null)
			{
                SearchString = SearchString + " And  video_chipset=" + "N'" + _video_chipset.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_dac != null)
			{
                SearchString = SearchString + " And  video_dac=" + "N'" + _video_dac.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_memory != null)
			{
                SearchString = SearchString + " And  video_memory=" + "N'" + _video_memory.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_bios != null)
			{
                SearchString = SearchString + " And  video_bios=" + "N'" + _video_bios.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_resolution != null)
			{
                SearchString = SearchString + " And  video_resolution=" + "N'" + _video_resolution.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_driverdate != null)
			{
                SearchString = SearchString + " And  video_driverdate=" + "N'" + _video_driverdate.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_video_driverversion != null)
			{
                SearchString = SearchString + " And  video_driverversion=" + "N'" + _video_driverversion.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_engine_odbc != null)
			{
                SearchString = SearchString + " And  engine_odbc=" + "N'" + _engine_odbc.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_engine_bde != null)
			{
                SearchString = SearchString + " And  engine_bde=" + "N'" + _engine_bde.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_engine_dao != null)
			{
                SearchString = SearchString + " And  engine_dao=" + "N'" + _engine_dao.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_engine_ado != null)
			{
                SearchString = SearchString + " And  engine_ado=" + "N'" + _engine_ado.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_engine_aspi != null)
			{
                SearchString = SearchString + " And  engine_aspi=" + "N'" + _engine_aspi.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_engine_directx != null)
			{
                SearchString = SearchString + " And  engine_directx=" + "N'" + _engine_directx.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_smbios_version != null)
			{
                SearchString = SearchString + " And  smbios_version=" + "N'" + _smbios_version.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_smbios_model != null)
			{
                SearchString = SearchString + " And  smbios_model=" + "N'" + _smbios_model.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_smbios_manufacturer != null)
			{
                SearchString = SearchString + " And  smbios_manufacturer=" + "N'" + _smbios_manufacturer.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_board_manufacturer != null)
			{
                SearchString = SearchString + " And  system_board_manufacturer=" + "N'" + _system_board_manufacturer.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_board_model != null)
			{
                SearchString = SearchString + " And  system_board_model=" + "N'" + _system_board_model.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_board_version != null)
			{
                SearchString = SearchString + " And  system_board_version=" + "N'" + _system_board_version.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_board_serial != null)
			{
                SearchString = SearchString + " And  system_board_serial=" + "N'" + _system_board_serial.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_enclosure_manufacturer != null)
			{
                SearchString = SearchString + " And  system_enclosure_manufacturer=" + "N'" + _system_enclosure_manufacturer.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_enclosure_version != null)
			{
                SearchString = SearchString + " And  system_enclosure_version=" + "N'" + _system_enclosure_version.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_system_enclosure_serial != null)
			{
                SearchString = SearchString + " And  system_enclosure_serial=" + "N'" + _system_enclosure_serial.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_computer_description != null)
			{
                SearchString = SearchString + " And  computer_description=" + "N'" + _computer_description.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// have_floppy and have_cdrom are text fields rather than numbers, so they are quoted
			// even when they hold a flag-like value.
			if (_have_floppy != null)
			{
                SearchString = SearchString + " And  have_floppy=" + "N'" + _have_floppy.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_have_cdrom != null)
			{
                SearchString = SearchString + " And  have_cdrom=" + "N'" + _have_cdrom.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_office != null)
			{
                SearchString = SearchString + " And  office=" + "N'" + _office.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_department != null)
			{
                SearchString = SearchString + " And  department=" + "N'" + _department.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_asset != null)
			{
                SearchString = SearchString + " And  asset=" + "N'" + _asset.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_location != null)
			{
                SearchString = SearchString + " And  location=" + "N'" + _location.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_etc != null)
			{
                SearchString = SearchString + " And  etc=" + "N'" + _etc.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_version != null)
			{
                SearchString = SearchString + " And  version=" + "N'" + _version.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// audit_date is likewise held and quoted as text, so it follows the same null rule as
			// the other string fields.
			if (_audit_date != null)
			{
                SearchString = SearchString + " And  audit_date=" + "N'" + _audit_date.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_finance_serial != null)
			{
                SearchString = SearchString + " And  finance_serial=" + "N'" + _finance_serial.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// Each of the twelve user_field columns adds a filter only when it is non-null, so
			// setting user_field3 alone yields exactly one fragment.
			if (_user_field1 != null)
			{
                SearchString = SearchString + " And  user_field1=" + "N'" + _user_field1.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field2 != null)
			{
                SearchString = SearchString + " And  user_field2=" + "N'" + _user_field2.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field3 != null)
			{
                SearchString = SearchString + " And  user_field3=" + "N'" + _user_field3.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field4 != null)
			{
                SearchString = SearchString + " And  user_field4=" + "N'" + _user_field4.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field5 != null)
			{
                SearchString = SearchString + " And  user_field5=" + "N'" + _user_field5.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field6 != null)
			{
                SearchString = SearchString + " And  user_field6=" + "N'" + _user_field6.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field7 != null)
			{
                SearchString = SearchString + " And  user_field7=" + "N'" + _user_field7.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field8 != null)
			{
                SearchString = SearchString + " And  user_field8=" + "N'" + _user_field8.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field9 != null)
			{
                SearchString = SearchString + " And  user_field9=" + "N'" + _user_field9.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field10 != null)
			{
                SearchString = SearchString + " And  user_field10=" + "N'" + _user_field10.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field11 != null)
			{
                SearchString = SearchString + " And  user_field11=" + "N'" + _user_field11.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_user_field12 != null)
			{
                SearchString = SearchString + " And  user_field12=" + "N'" + _user_field12.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// command1 through command10 and their matching _text fields are independent filters.
			// Setting command2 without command2_text filters on command2 alone.
			if (_command1 != null)
			{
                SearchString = SearchString + " And  command1=" + "N'" + _command1.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command1_text != null)
			{
                SearchString = SearchString + " And  command1_text=" + "N'" + _command1_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command2 != null)
			{
                SearchString = SearchString + " And  command2=" + "N'" + _command2.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command2_text != null)
			{
                SearchString = SearchString + " And  command2_text=" + "N'" + _command2_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command3 != null)
			{
                SearchString = SearchString + " And  command3=" + "N'" + _command3.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command3_text != null)
			{
                SearchString = SearchString + " And  command3_text=" + "N'" + _command3_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command4 != null)
			{
                SearchString = SearchString + " And  command4=" + "N'" + _command4.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command4_text != null)
			{
                SearchString = SearchString + " And  command4_text=" + "N'" + _command4_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command5 != null)
			{
                SearchString = SearchString + " And  command5=" + "N'" + _command5.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command5_text != null)
			{
                SearchString = SearchString + " And  command5_text=" + "N'" + _command5_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command6 != null)
			{
                SearchString = SearchString + " And  command6=" + "N'" + _command6.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command6_text != null)
			{
                SearchString = SearchString + " And  command6_text=" + "N'" + _command6_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command7 != null)
			{
                SearchString = SearchString + " And  command7=" + "N'" + _command7.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command7_text != null)
			{
                SearchString = SearchString + " And  command7_text=" + "N'" + _command7_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command8 != null)
			{
                SearchString = SearchString + " And  command8=" + "N'" + _command8.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command8_text != null)
			{
                SearchString = SearchString + " And  command8_text=" + "N'" + _command8_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command9 != null)
			{
                SearchString = SearchString + " And  command9=" + "N'" + _command9.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command9_text != null)
			{
                SearchString = SearchString + " And  command9_text=" + "N'" + _command9_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command10 != null)
			{
                SearchString = SearchString + " And  command10=" + "N'" + _command10.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_command10_text != null)
			{
                SearchString = SearchString + " And  command10_text=" + "N'" + _command10_text.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// recorddisable and recorddisable_type are text fields, handled exactly like the
			// others.
			if (_recorddisable != null)
			{
                SearchString = SearchString + " And  recorddisable=" + "N'" + _recorddisable.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			if (_recorddisable_type != null)
			{
                SearchString = SearchString + " And  recorddisable_type=" + "N'" + _recorddisable_type.Replace("'", "''") + "'" + string.Empty;
                valueCount++;
			}
			// systemuptime and isdelete close the list as numeric filters with the -1 marker.
			if (_systemuptime != -1)
			{
                SearchString = SearchString + " And  systemuptime=" + string.Empty + _systemuptime.ToString() + string.Empty + string.Empty;
                valueCount++;
			}
			// Leaving isdelete at -1 returns rows whatever their isdelete value. Setting it to 0
			// keeps only rows that hold 0.
			if (_isdelete != -1)
			{
                SearchString = SearchString + " And  isdelete=" + string.Empty + _isdelete.ToString() + string.Empty + string.Empty;
                valueCount++;
			}

			// A WHERE clause is added only when at least one fragment exists. Otherwise the query
			// stays the bare select plus any ordering, for example "Select belbetra.*  From
			// belbetra ".
			if (valueCount >= 1)
			{
				// The text handed to getWhereString begins with " And  ", which cannot directly
				// follow "where" in SQL. Its return value replaces SearchString and is placed
				// right after " where ".
				SearchString = getWhereString(SearchString);
                SQLString+= " where " + SearchString + " ";
			}

            // OrderBy is appended after the WHERE clause exactly as given: "computername desc"
            // gives "... order by computername desc". An empty OrderBy leaves row order to the
            // database. Like Condition, it must be non-null for its Length to be read.
            if (OrderBy.Length>0)
            {
                SQLString += " order by " + OrderBy;
            }
			// Clearing, loading and binding share one try block, so an exception from any of them
			// skips the remaining steps and falls through to the return.
			try
			{
				// This runs only after every field value has been copied into SQLString, so any
				// change it makes to the fields cannot alter the query about to be sent.
				ClearFields();
                // Loads the rows for SQLString into sdt under the name "Belbetra". sdt is not
                // declared in this method, so the table filled here belongs to the object rather
                // than being a fresh local.
                DB.GetDataTable("Belbetra", SQLString,sdt);
                // Only an exact single match is copied into the object's fields through
                // BindRow(0). Zero or several matches leave the fields as ClearFields left them,
                // so callers reading fields after Search should check sdt.Rows.Count.
                if (sdt.Rows.Count == 1) BindRow(0);
			}
            catch (Exception e)
			{
				// Errors are logged only when debug mode is on and the database type is not
				// NotInstall. In every other case the exception is dropped without a trace.
				if ((DB.DebugMode) && (DB.SmartProductDBType != SmartProductDBType.NotInstall))
				{
					// Wraps the failure in an ExecuteSQLCommandException with a fixed message and
					// passes the caught exception e to LogTextError. Nothing is rethrown from
					// here.
					BaseException sie = new ExecuteSQLCommandException(" Search Belbetra failed ");
					sie.LogTextError(e);
				}
			}
			// Reached after both a successful load and a caught exception, so the same sdt
			// reference comes back either way.
			return sdt;
		}
	}
}
