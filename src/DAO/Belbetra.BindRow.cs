/*
 * Copies one row of the loaded table sdt into the class's private fields, resets those fields to
 * empty markers, finds a row by a column value, and chooses between insert and update for a
 * computer_guid. A lookup starts in BindRow(string, string), which scans sdt and passes the first
 * matching index to BindRow(int). BindRow(int) calls ClearFields before copying, so nothing from a
 * previously bound row survives. InsertUpdate and GetInsertUpdateSql share one shape: they count
 * rows for the key in the belbetra table through DB, set _computer_guid, then hand off to
 * Insert/Update or to GetInsertSQL/GetUpdateSQL. The object's fields are shared state across all
 * of these calls.
 */
using System;
using System.Data.SqlClient;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTra.DAL;
using BelbeTra.Entity;
using System.Linq;

namespace BelbeTra.BLL.DAO
{
	public partial class Belbetra : IData 
	{
        /// <summary>
        /// Loads row i of sdt into the fields, so sdt must be loaded and i must be a valid row
        /// index. Every column named below is read, so the table has to contain all of them. String
        /// fields take the cell's ToString() text as is. Integer fields are parsed from that text,
        /// and 0 is stored whenever parsing throws.
        /// </summary>
        public virtual void BindRow(int i)
		{
			// Clearing first means each field reflects only row i, and integer fields start at -1
			// before parsing.
			ClearFields();
        if (sdt.Rows[i]["computer_guid"] != null ) {
		   _computer_guid	= sdt.Rows[i]["computer_guid"].ToString();
        }
        if (sdt.Rows[i]["lsid"] != null ) {
		   _lsid	= sdt.Rows[i]["lsid"].ToString();
        }
        if (sdt.Rows[i]["computername"] != null ) {
		   _computername	= sdt.Rows[i]["computername"].ToString();
        }
        if (sdt.Rows[i]["organization_key"] != null ) {
		   _organization_key	= sdt.Rows[i]["organization_key"].ToString();
        }
        if (sdt.Rows[i]["userkey"] != null ) {
		   _userkey	= sdt.Rows[i]["userkey"].ToString();
        }
        if (sdt.Rows[i]["userid"] != null ) {
		   _userid	= sdt.Rows[i]["userid"].ToString();
        }
        if (sdt.Rows[i]["cpu_count"] != null ) {
            try{
                // The text may carry a two-decimal suffix, so ".00" is removed before parsing:
                // "4.00" becomes "4" and converts to 4. Any other fraction, such as "2.50", still
                // fails Convert.ToInt32 with a FormatException, and the catch stores 0.
                _cpu_count	= Convert.ToInt32(sdt.Rows[i]["cpu_count"].ToString().Replace(".00", string.Empty));
            }catch(Exception e)
            {
                // 0 here means the cell was present but its text could not be converted: empty,
                // non-numeric, fractional, or beyond Int32 range (OverflowException). This is
                // distinct from the -1 that ClearFields sets.
                _cpu_count = 0;
            }
        }
        if (sdt.Rows[i]["cpu_processor"] != null ) {
		   _cpu_processor	= sdt.Rows[i]["cpu_processor"].ToString();
        }
        if (sdt.Rows[i]["cpu_speed"] != null ) {
            try{
                // Same suffix stripping as cpu_count: "2400.00" parses to 2400, and any text that
                // still fails to convert gives 0.
                _cpu_speed	= Convert.ToInt32(sdt.Rows[i]["cpu_speed"].ToString().Replace(".00", string.Empty));
            }catch(Exception e)
            {
                _cpu_speed = 0;
            }
        }
        if (sdt.Rows[i]["cpu_vendor"] != null ) {
		   _cpu_vendor	= sdt.Rows[i]["cpu_vendor"].ToString();
        }
        if (sdt.Rows[i]["cpu_family"] != null ) {
		   _cpu_family	= sdt.Rows[i]["cpu_family"].ToString();
        }
        if (sdt.Rows[i]["cpu_model"] != null ) {
		   _cpu_model	= sdt.Rows[i]["cpu_model"].ToString();
        }
        if (sdt.Rows[i]["cpu_stepping"] != null ) {
		   _cpu_stepping	= sdt.Rows[i]["cpu_stepping"].ToString();
        }
        if (sdt.Rows[i]["cpu_id"] != null ) {
		   _cpu_id	= sdt.Rows[i]["cpu_id"].ToString();
        }
        if (sdt.Rows[i]["machine_id"] != null ) {
		   _machine_id	= sdt.Rows[i]["machine_id"].ToString();
        }
        if (sdt.Rows[i]["hdd"] != null ) {
            try{
                // This column has no ".00" stripping, unlike cpu_count and cpu_speed, so text such
                // as "120.00" fails to parse and the catch stores 0. Only plain integer text such
                // as "120" survives as a number.
                _hdd	= Convert.ToInt32(sdt.Rows[i]["hdd"].ToString());
            }catch(Exception e)
            {
                _hdd = 0;
            }
        }
        if (sdt.Rows[i]["hdd_free"] != null ) {
            try{
                // Parsed as plain integer text. Any conversion failure gives 0, including a value
                // above Int32.MaxValue (2147483647).
                _hdd_free	= Convert.ToInt32(sdt.Rows[i]["hdd_free"].ToString());
            }catch(Exception e)
            {
                _hdd_free = 0;
            }
        }
        if (sdt.Rows[i]["os"] != null ) {
		   _os	= sdt.Rows[i]["os"].ToString();
        }
        if (sdt.Rows[i]["os_version"] != null ) {
		   _os_version	= sdt.Rows[i]["os_version"].ToString();
        }
        if (sdt.Rows[i]["os_servicepack"] != null ) {
		   _os_servicepack	= sdt.Rows[i]["os_servicepack"].ToString();
        }
        if (sdt.Rows[i]["os_build"] != null ) {
		   _os_build	= sdt.Rows[i]["os_build"].ToString();
        }
        if (sdt.Rows[i]["os_product_id"] != null ) {
		   _os_product_id	= sdt.Rows[i]["os_product_id"].ToString();
        }
        if (sdt.Rows[i]["os_product_key"] != null ) {
		   _os_product_key	= sdt.Rows[i]["os_product_key"].ToString();
        }
        if (sdt.Rows[i]["os_reg_user"] != null ) {
		   _os_reg_user	= sdt.Rows[i]["os_reg_user"].ToString();
        }
        if (sdt.Rows[i]["os_reg_org"] != null ) {
		   _os_reg_org	= sdt.Rows[i]["os_reg_org"].ToString();
        }
        if (sdt.Rows[i]["ip"] != null ) {
		   _ip	= sdt.Rows[i]["ip"].ToString();
        }
        if (sdt.Rows[i]["nt_domain"] != null ) {
		   _nt_domain	= sdt.Rows[i]["nt_domain"].ToString();
        }
        if (sdt.Rows[i]["lan_card"] != null ) {
		   _lan_card	= sdt.Rows[i]["lan_card"].ToString();
        }
        if (sdt.Rows[i]["mac"] != null ) {
		   _mac	= sdt.Rows[i]["mac"].ToString();
        }
        if (sdt.Rows[i]["defaultbrowser"] != null ) {
		   _defaultbrowser	= sdt.Rows[i]["defaultbrowser"].ToString();
        }
        if (sdt.Rows[i]["defaultmailclient"] != null ) {
		   _defaultmailclient	= sdt.Rows[i]["defaultmailclient"].ToString();
        }
        if (sdt.Rows[i]["proxyserver"] != null ) {
		   _proxyserver	= sdt.Rows[i]["proxyserver"].ToString();
        }
        if (sdt.Rows[i]["memory_physical_total"] != null ) {
            try{
                // The six memory_physical/pagefile/virtual columns use the same plain-integer
                // parse as hdd: "2048" becomes 2048, while decimal or empty text becomes 0.
                _memory_physical_total	= Convert.ToInt32(sdt.Rows[i]["memory_physical_total"].ToString());
            }catch(Exception e)
            {
                _memory_physical_total = 0;
            }
        }
        if (sdt.Rows[i]["memory_physical_free"] != null ) {
            try{
                _memory_physical_free	= Convert.ToInt32(sdt.Rows[i]["memory_physical_free"].ToString());
            }catch(Exception e)
            {
                _memory_physical_free = 0;
            }
        }
        if (sdt.Rows[i]["memory_pagefile_total"] != null ) {
            try{
                _memory_pagefile_total	= Convert.ToInt32(sdt.Rows[i]["memory_pagefile_total"].ToString());
            }catch(Exception e)
            {
                _memory_pagefile_total = 0;
            }
        }
        if (sdt.Rows[i]["memory_pagefile_free"] != null ) {
            try{
                _memory_pagefile_free	= Convert.ToInt32(sdt.Rows[i]["memory_pagefile_free"].ToString());
            }catch(Exception e)
            {
                _memory_pagefile_free = 0;
            }
        }
        if (sdt.Rows[i]["memory_virtual_total"] != null ) {
            try{
                _memory_virtual_total	= Convert.ToInt32(sdt.Rows[i]["memory_virtual_total"].ToString());
            }catch(Exception e)
            {
                _memory_virtual_total = 0;
            }
        }
        if (sdt.Rows[i]["memory_virtual_free"] != null ) {
            try{
                _memory_virtual_free	= Convert.ToInt32(sdt.Rows[i]["memory_virtual_free"].ToString());
            }catch(Exception e)
            {
                _memory_virtual_free = 0;
            }
        }
        if (sdt.Rows[i]["bios_name"] != null ) {
		   _bios_name	= sdt.Rows[i]["bios_name"].ToString();
        }
        if (sdt.Rows[i]["bios_copyright"] != null ) {
		   _bios_copyright	= sdt.Rows[i]["bios_copyright"].ToString();
        }
        if (sdt.Rows[i]["bios_date"] != null ) {
		   _bios_date	= sdt.Rows[i]["bios_date"].ToString();
        }
        if (sdt.Rows[i]["bios_extendinfo"] != null ) {
		   _bios_extendinfo	= sdt.Rows[i]["bios_extendinfo"].ToString();
        }
        if (sdt.Rows[i]["winsock_desc"] != null ) {
		   _winsock_desc	= sdt.Rows[i]["winsock_desc"].ToString();
        }
        if (sdt.Rows[i]["winsock_version"] != null ) {
		   _winsock_version	= sdt.Rows[i]["winsock_version"].ToString();
        }
        if (sdt.Rows[i]["video_adapter"] != null ) {
		   _video_adapter	= sdt.Rows[i]["video_adapter"].ToString();
        }
        if (sdt.Rows[i]["video_chipset"] != null ) {
		   _video_chipset	= sdt.Rows[i]["video_chipset"].ToString();
        }
        if (sdt.Rows[i]["video_dac"] != null ) {
		   _video_dac	= sdt.Rows[i]["video_dac"].ToString();
        }
        if (sdt.Rows[i]["video_memory"] != null ) {
		   _video_memory	= sdt.Rows[i]["video_memory"].ToString();
        }
        if (sdt.Rows[i]["video_bios"] != null ) {
		   _video_bios	= sdt.Rows[i]["video_bios"].ToString();
        }
        if (sdt.Rows[i]["video_resolution"] != null ) {
		   _video_resolution	= sdt.Rows[i]["video_resolution"].ToString();
        }
        if (sdt.Rows[i]["video_driverdate"] != null ) {
		   _video_driverdate	= sdt.Rows[i]["video_driverdate"].ToString();
        }
        if (sdt.Rows[i]["video_driverversion"] != null ) {
		   _video_driverversion	= sdt.Rows[i]["video_driverversion"].ToString();
        }
        if (sdt.Rows[i]["engine_odbc"] != null ) {
		   _engine_odbc	= sdt.Rows[i]["engine_odbc"].ToString();
        }
        if (sdt.Rows[i]["engine_bde"] != null ) {
		   _engine_bde	= sdt.Rows[i]["engine_bde"].ToString();
        }
        if (sdt.Rows[i]["engine_dao"] != null ) {
		   _engine_dao	= sdt.Rows[i]["engine_dao"].ToString();
        }
        if (sdt.Rows[i]["engine_ado"] != null ) {
		   _engine_ado	= sdt.Rows[i]["engine_ado"].ToString();
        }
        if (sdt.Rows[i]["engine_aspi"] != null ) {
		   _engine_aspi	= sdt.Rows[i]["engine_aspi"].ToString();
        }
        if (sdt.Rows[i]["engine_directx"] != null ) {
		   _engine_directx	= sdt.Rows[i]["engine_directx"].ToString();
        }
        if (sdt.Rows[i]["smbios_version"] != null ) {
		   _smbios_version	= sdt.Rows[i]["smbios_version"].ToString();
        }
        if (sdt.Rows[i]["smbios_model"] != null ) {
		   _smbios_model	= sdt.Rows[i]["smbios_model"].ToString();
        }
        if (sdt.Rows[i]["smbios_manufacturer"] != null ) {
		   _smbios_manufacturer	= sdt.Rows[i]["smbios_manufacturer"].ToString();
        }
        if (sdt.Rows[i]["system_board_manufacturer"] != null ) {
		   _system_board_manufacturer	= sdt.Rows[i]["system_board_manufacturer"].ToString();
        }
        if (sdt.Rows[i]["system_board_model"] != null ) {
		   _system_board_model	= sdt.Rows[i]["system_board_model"].ToString();
        }
        if (sdt.Rows[i]["system_board_version"] != null ) {
		   _system_board_version	= sdt.Rows[i]["system_board_version"].ToString();
        }
        if (sdt.Rows[i]["system_board_serial"] != null ) {
		   _system_board_serial	= sdt.Rows[i]["system_board_serial"].ToString();
        }
        if (sdt.Rows[i]["system_enclosure_manufacturer"] != null ) {
		   _system_enclosure_manufacturer	= sdt.Rows[i]["system_enclosure_manufacturer"].ToString();
        }
        if (sdt.Rows[i]["system_enclosure_version"] != null ) {
		   _system_enclosure_version	= sdt.Rows[i]["system_enclosure_version"].ToString();
        }
        if (sdt.Rows[i]["system_enclosure_serial"] != null ) {
		   _system_enclosure_serial	= sdt.Rows[i]["system_enclosure_serial"].ToString();
        }
        if (sdt.Rows[i]["computer_description"] != null ) {
		   _computer_description	= sdt.Rows[i]["computer_description"].ToString();
        }
        if (sdt.Rows[i]["have_floppy"] != null ) {
		   _have_floppy	= sdt.Rows[i]["have_floppy"].ToString();
        }
        if (sdt.Rows[i]["have_cdrom"] != null ) {
		   _have_cdrom	= sdt.Rows[i]["have_cdrom"].ToString();
        }
        if (sdt.Rows[i]["office"] != null ) {
		   _office	= sdt.Rows[i]["office"].ToString();
        }
        if (sdt.Rows[i]["department"] != null ) {
		   _department	= sdt.Rows[i]["department"].ToString();
        }
        if (sdt.Rows[i]["asset"] != null ) {
		   _asset	= sdt.Rows[i]["asset"].ToString();
        }
        if (sdt.Rows[i]["location"] != null ) {
		   _location	= sdt.Rows[i]["location"].ToString();
        }
        if (sdt.Rows[i]["etc"] != null ) {
		   _etc	= sdt.Rows[i]["etc"].ToString();
        }
        if (sdt.Rows[i]["version"] != null ) {
		   _version	= sdt.Rows[i]["version"].ToString();
        }
        if (sdt.Rows[i]["audit_date"] != null ) {
		   // The audit date is kept as the cell's ToString() text, not parsed, so its format is
		   // whatever that conversion produces.
		   _audit_date	= sdt.Rows[i]["audit_date"].ToString();
        }
        if (sdt.Rows[i]["finance_serial"] != null ) {
		   _finance_serial	= sdt.Rows[i]["finance_serial"].ToString();
        }
        if (sdt.Rows[i]["user_field1"] != null ) {
		   _user_field1	= sdt.Rows[i]["user_field1"].ToString();
        }
        if (sdt.Rows[i]["user_field2"] != null ) {
		   _user_field2	= sdt.Rows[i]["user_field2"].ToString();
        }
        if (sdt.Rows[i]["user_field3"] != null ) {
		   _user_field3	= sdt.Rows[i]["user_field3"].ToString();
        }
        if (sdt.Rows[i]["user_field4"] != null ) {
		   _user_field4	= sdt.Rows[i]["user_field4"].ToString();
        }
        if (sdt.Rows[i]["user_field5"] != null ) {
		   _user_field5	= sdt.Rows[i]["user_field5"].ToString();
        }
        if (sdt.Rows[i]["user_field6"] != null ) {
		   _user_field6	= sdt.Rows[i]["user_field6"].ToString();
        }
        if (sdt.Rows[i]["user_field7"] != null ) {
		   _user_field7	= sdt.Rows[i]["user_field7"].ToString();
        }
        if (sdt.Rows[i]["user_field8"] != null ) {
		   _user_field8	= sdt.Rows[i]["user_field8"].ToString();
        }
        if (sdt.Rows[i]["user_field9"] != null ) {
		   _user_field9	= sdt.Rows[i]["user_field9"].ToString();
        }
        if (sdt.Rows[i]["user_field10"] != null ) {
		   _user_field10	= sdt.Rows[i]["user_field10"].ToString();
        }
        if (sdt.Rows[i]["user_field11"] != null ) {
		   _user_field11	= sdt.Rows[i]["user_field11"].ToString();
        }
        if (sdt.Rows[i]["user_field12"] != null ) {
		   _user_field12	= sdt.Rows[i]["user_field12"].ToString();
        }
        if (sdt.Rows[i]["command1"] != null ) {
		   _command1	= sdt.Rows[i]["command1"].ToString();
        }
        if (sdt.Rows[i]["command1_text"] != null ) {
		   _command1_text	= sdt.Rows[i]["command1_text"].ToString();
        }
        if (sdt.Rows[i]["command2"] != null ) {
		   _command2	= sdt.Rows[i]["command2"].ToString();
        }
        if (sdt.Rows[i]["command2_text"] != null ) {
		   _command2_text	= sdt.Rows[i]["command2_text"].ToString();
        }
        if (sdt.Rows[i]["command3"] != null ) {
		   _command3	= sdt.Rows[i]["command3"].ToString();
        }
        if (sdt.Rows[i]["command3_text"] != null ) {
		   _command3_text	= sdt.Rows[i]["command3_text"].ToString();
        }
        if (sdt.Rows[i]["command4"] != null ) {
		   _command4	= sdt.Rows[i]["command4"].ToString();
        }
        if (sdt.Rows[i]["command4_text"] != null ) {
		   _command4_text	= sdt.Rows[i]["command4_text"].ToString();
        }
        if (sdt.Rows[i]["command5"] != null ) {
		   _command5	= sdt.Rows[i]["command5"].ToString();
        }
        if (sdt.Rows[i]["command5_text"] != null ) {
		   _command5_text	= sdt.Rows[i]["command5_text"].ToString();
        }
        if (sdt.Rows[i]["command6"] != null ) {
		   _command6	= sdt.Rows[i]["command6"].ToString();
        }
        if (sdt.Rows[i]["command6_text"] != null ) {
		   _command6_text	= sdt.Rows[i]["command6_text"].ToString();
        }
        if (sdt.Rows[i]["command7"] != null ) {
		   _command7	= sdt.Rows[i]["command7"].ToString();
        }
        if (sdt.Rows[i]["command7_text"] != null ) {
		   _command7_text	= sdt.Rows[i]["command7_text"].ToString();
        }
        if (sdt.Rows[i]["command8"] != null ) {
		   _command8	= sdt.Rows[i]["command8"].ToString();
        }
        if (sdt.Rows[i]["command8_text"] != null ) {
		   _command8_text	= sdt.Rows[i]["command8_text"].ToString();
        }
        if (sdt.Rows[i]["command9"] != null ) {
		   _command9	= sdt.Rows[i]["command9"].ToString();
        }
        if (sdt.Rows[i]["command9_text"] != null ) {
		   _command9_text	= sdt.Rows[i]["command9_text"].ToString();
        }
        if (sdt.Rows[i]["command10"] != null ) {
		   _command10	= sdt.Rows[i]["command10"].ToString();
        }
        if (sdt.Rows[i]["command10_text"] != null ) {
		   _command10_text	= sdt.Rows[i]["command10_text"].ToString();
        }
        if (sdt.Rows[i]["recorddisable"] != null ) {
		   _recorddisable	= sdt.Rows[i]["recorddisable"].ToString();
        }
        if (sdt.Rows[i]["recorddisable_type"] != null ) {
		   _recorddisable_type	= sdt.Rows[i]["recorddisable_type"].ToString();
        }
        if (sdt.Rows[i]["systemuptime"] != null ) {
            try{
                // Strips ".00" like cpu_count, so "3600.00" becomes 3600, and unparseable text
                // gives 0.
                _systemuptime	= Convert.ToInt32(sdt.Rows[i]["systemuptime"].ToString().Replace(".00", string.Empty));
            }catch(Exception e)
            {
                _systemuptime = 0;
            }
        }
        if (sdt.Rows[i]["isdelete"] != null ) {
            try{
                // Uses the same stripping: "1.00" becomes 1, and empty text becomes 0.
                _isdelete	= Convert.ToInt32(sdt.Rows[i]["isdelete"].ToString().Replace(".00", string.Empty));
            }catch(Exception e)
            {
                _isdelete = 0;
            }
        }
            if (sdt.Rows[i]["memory_total"] != null ) {
                try{
                    // memory_total and memory_free parse without stripping, like the other memory
                    // columns, so only plain integer text is kept.
                    _memory_total	= Convert.ToInt32(sdt.Rows[i]["memory_total"].ToString());
                } catch (Exception exp) {
                    _memory_total = 0;
                }
            }
            if (sdt.Rows[i]["memory_free"] != null ) {
                try{
                    _memory_free	= Convert.ToInt32(sdt.Rows[i]["memory_free"].ToString());
                } catch (Exception exp) {
                    _memory_free = 0;
                }
            }
		}
	/// <summary>
	/// Writes the record keyed by computer_guid and returns whatever Insert or Update returns. The
	/// choice depends on whether a belbetra row with that key already exists in the database.
	/// </summary>
	public virtual int InsertUpdate(string computer_guid)
		{   int DBRecordCount = 0;
			// A null or empty key skips the lookup and goes straight to Insert, and _computer_guid
			// is not assigned on this path.
			if(computer_guid == null || computer_guid.Length == 0) {
				return Insert();
            }

			string strSQL = string.Empty;

            // The existence probe differs by provider: the Oracle client gets rownum <= 1 and
            // every other provider gets TOP 1. Single quotes in the key are doubled so the value
            // stays inside its SQL string literal; for example, a'b is sent as 'a''b'.
            if (DB.ProviderName=="System.Data.OracleClient")
                strSQL = " select COUNT(*) from belbetra where computer_guid = '" + computer_guid.Replace("'", "''") + "' and rownum <= 1 ";
            else
                strSQL = " select  TOP 1 COUNT(*) from belbetra where computer_guid = '" + computer_guid.Replace("'", "''") + "' ";

			// If the query throws, the exception is caught and ignored, and DBRecordCount stays 0,
			// so the method goes on to Insert.
			try {
				DBRecordCount = Convert.ToInt32(DB.ExecuteScalar(strSQL));
			} catch (Exception exp) {
				// データが無い場合！！
			}

			// A count of 0 means no row has this key, so a new record is inserted. Any positive
			// count routes to Update.
			if (DBRecordCount == 0) {
				// On the insert path the field receives the quote-doubled form, so a key a'b is
				// held in _computer_guid as a''b when Insert runs.
				_computer_guid = computer_guid.Replace("'", "''");
				return Insert();
			} else {
				// On the update path the key is stored exactly as passed, without quote doubling.
				_computer_guid = computer_guid;
				return Update();
			}
		}

	/// <summary>
	/// Makes the same decision as InsertUpdate but returns the SQL text from GetInsertSQL or
	/// GetUpdateSQL instead of executing a write. It still runs the COUNT query through DB and
	/// still assigns _computer_guid, so it needs a working connection and changes the object's
	/// state.
	/// </summary>
	public virtual string GetInsertUpdateSql(string computer_guid)
		{   int DBRecordCount = 0;
			// A null or empty key returns the insert text without querying the database.
			if(computer_guid == null || computer_guid.Length == 0) {
				return GetInsertSQL();
            }

			string strSQL = string.Empty;

            // This is the same probe as InsertUpdate, with the same provider switch and quote
            // doubling.
            if (DB.ProviderName == "System.Data.OracleClient")
                strSQL = " select COUNT(*) from belbetra where computer_guid = '" + computer_guid.Replace("'", "''") + "' and rownum <= 1 ";
            else
                strSQL = " select  TOP 1 COUNT(*) from belbetra where computer_guid = '" + computer_guid.Replace("'", "''") + "' ";

			// A failed probe leaves the count at 0, which selects the insert text.
			try {
				DBRecordCount = Convert.ToInt32(DB.ExecuteScalar(strSQL));
			} catch (Exception exp) {
				// データが無い場合！！
			}

			// Key handling matches InsertUpdate: the quote-doubled key for the insert text and the
			// raw key for the update text.
			if (DBRecordCount == 0) {
				_computer_guid = computer_guid.Replace("'", "''");
				return GetInsertSQL();
			} else {
				_computer_guid = computer_guid;
				return GetUpdateSQL();
			}
		}

	/// <summary>
	/// Resets every field to its empty marker: null for string fields and -1 for integer fields.
	/// BindRow(int) calls it first. BindRow(string, string) calls it even when nothing matches, so
	/// a failed lookup leaves the object cleared.
	/// </summary>
	public virtual void ClearFields()
		{
        _computer_guid = null;
        _lsid = null;
        _computername = null;
        _organization_key = null;
        _userkey = null;
        _userid = null;
        // -1 rather than 0 marks an integer as unset, because BindRow stores 0 for values it could
        // not parse. That lets a caller tell "not bound" from "bound but unreadable".
        _cpu_count = -1;
        _cpu_processor = null;
        _cpu_speed = -1;
        _cpu_vendor = null;
        _cpu_family = null;
        _cpu_model = null;
        _cpu_stepping = null;
        _cpu_id = null;
        _machine_id = null;
        _hdd = -1;
        _hdd_free = -1;
        _os = null;
        _os_version = null;
        _os_servicepack = null;
        _os_build = null;
        _os_product_id = null;
        _os_product_key = null;
        _os_reg_user = null;
        _os_reg_org = null;
        _ip = null;
        _nt_domain = null;
        _lan_card = null;
        _mac = null;
        _defaultbrowser = null;
        _defaultmailclient = null;
        _proxyserver = null;
        _memory_physical_total = -1;
        _memory_physical_free = -1;
        _memory_pagefile_total = -1;
        _memory_pagefile_free = -1;
        _memory_virtual_total = -1;
        _memory_virtual_free = -1;
        _bios_name = null;
        _bios_copyright = null;
        _bios_date = null;
        _bios_extendinfo = null;
        _winsock_desc = null;
        _winsock_version = null;
        _video_adapter = null;
        _video_chipset = null;
        _video_dac = null;
        _video_memory = null;
        _video_bios = null;
        _video_resolution = null;
        _video_driverdate = null;
        _video_driverversion = null;
        _engine_odbc = null;
        _engine_bde = null;
        _engine_dao = null;
        _engine_ado = null;
        _engine_aspi = null;
        _engine_directx = null;
        _smbios_version = null;
        _smbios_model = null;
        _smbios_manufacturer = null;
        _system_board_manufacturer = null;
        _system_board_model = null;
        _system_board_version = null;
        _system_board_serial = null;
        _system_enclosure_manufacturer = null;
        _system_enclosure_version = null;
        _system_enclosure_serial = null;
        _computer_description = null;
        _have_floppy = null;
        _have_cdrom = null;
        _office = null;
        _department = null;
        _asset = null;
        _location = null;
        _etc = null;
        _version = null;
        _audit_date = null;
        _finance_serial = null;
        _user_field1 = null;
        _user_field2 = null;
        _user_field3 = null;
        _user_field4 = null;
        _user_field5 = null;
        _user_field6 = null;
        _user_field7 = null;
        _user_field8 = null;
        _user_field9 = null;
        _user_field10 = null;
        _user_field11 = null;
        _user_field12 = null;
        _command1 = null;
        _command1_text = null;
        _command2 = null;
        _command2_text = null;
        _command3 = null;
        _command3_text = null;
        _command4 = null;
        _command4_text = null;
        _command5 = null;
        _command5_text = null;
        _command6 = null;
        _command6_text = null;
        _command7 = null;
        _command7_text = null;
        _command8 = null;
        _command8_text = null;
        _command9 = null;
        _command9_text = null;
        _command10 = null;
        _command10_text = null;
        _recorddisable = null;
        _recorddisable_type = null;
        _systemuptime = -1;
        _isdelete = -1;
            _memory_total = -1;
            _memory_free = -1;
		}

	/// <summary>
	/// Sets the key field directly, with no quote doubling and no database access. Every other
	/// field keeps its current value.
	/// </summary>
	public virtual void setKey(string key)
		{
		_computer_guid = key;
		}

		/// <summary>指定された行の内容をBelbetraオブジェクトにバインドします
		/// </summary>
		public virtual int BindRow(string columnName, string value)
		{
		// Clearing happens before the null and match checks, so even an unsuccessful search wipes
		// the previously bound values.
		ClearFields();

			int rc = -1; //指定された行がテーブルに存在しない場合-1
			int i = 0;
		// With no table loaded there are no rows to compare, so the search returns the not-found
		// result at once.
		if (sdt == null) {
			return rc;
		}
			// Linear scan from row 0. Only the first matching row is bound, and any later rows
			// with the same value are ignored.
			for (i = 0; i < sdt.Rows.Count; i++) {
				// The cell is compared as text using ordinal, case-sensitive string equality, so a
				// numeric cell matches its ToString() form; for example, value "5" matches a cell
				// holding 5. A value differing only in letter case, such as "ABC" against "abc",
				// does not match.
				if (sdt.Rows[i][columnName].ToString() == value) {
					//指定された行をBelbetraフィールドにバインド
					this.BindRow(i);
					rc = 0; //指定された行がテーブルに存在する場合 0
					break;
				}
			}
			return rc;
		}
	}
}
