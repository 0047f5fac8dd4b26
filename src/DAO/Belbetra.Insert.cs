/*
 * Holds the remaining string and integer properties of the belbetra record object and builds the
 * insert statement for that table. String setters ignore null and pass any other input through
 * utt.ReplaceInputedString. String getters return an empty string when unset; the command
 * properties also turn doubled backslashes into single ones, but only when the data layer reports
 * MySQL. Insert and GetInsertSQL follow one path: make sure computer_guid holds a key, replace
 * _result with a new Result carrying that key, then write a literal-valued insert statement into
 * the shared sql field. Insert goes further: it clears the fields, runs the statement through DB
 * and records the affected row count, or -1, in result.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BelbeTraSystem;
using BelbeTraSystem.Data;
using BelbeTraSystem.Enum;
using Newtonsoft.Json;

namespace BelbeTra.BLL.DAO {
    /// <summary>
    /// Belbetra object for table belbetra.
    /// </summary>
    public partial class Belbetra : IData {

        /// <summary>
        /// Assigning null is ignored, so an earlier value is kept. The getter checks
        /// SQL.getDAL().isMySQL on every read. A stored value containing a doubled backslash is
        /// returned with a single backslash under MySQL and unchanged on other databases.
        /// </summary>
        public virtual string command8_text {
            set { if(value != null) _command8_text = utt.ReplaceInputedString(value); }
            get { if(_command8_text != null) {
						if(!SQL.getDAL().isMySQL){return _command8_text;}
						return _command8_text.Replace("\\\\","\\"); 
					}
					else 
						return string.Empty;}
        }

        /// <summary>
        /// Same null-ignoring setter and MySQL-only backslash collapsing as command8_text; an unset
        /// value reads as an empty string.
        /// </summary>
        public virtual string command9 {
            set { if(value != null) _command9 = utt.ReplaceInputedString(value); }
            get { if(_command9 != null) {
						if(!SQL.getDAL().isMySQL){return _command9;}
						return _command9.Replace("\\\\","\\"); 
					}
					else 
						return string.Empty;}
        }

        /// <summary>
        /// Same pattern as command8_text: null is ignored on assignment, and doubled backslashes
        /// are collapsed only under MySQL.
        /// </summary>
        public virtual string command9_text {
            set { if(value != null) _command9_text = utt.ReplaceInputedString(value); }
            get { if(_command9_text != null) {
						if(!SQL.getDAL().isMySQL){return _command9_text;}
						return _command9_text.Replace("\\\\","\\"); 
					}
					else 
						return string.Empty;}
        }

        /// <summary>
        /// Same pattern as the other command properties; the database check runs on each read, not
        /// once at assignment.
        /// </summary>
        public virtual string command10 {
            set { if(value != null) _command10 = utt.ReplaceInputedString(value); }
            get { if(_command10 != null) {
						if(!SQL.getDAL().isMySQL){return _command10;}
						return _command10.Replace("\\\\","\\"); 
					}
					else 
						return string.Empty;}
        }

        /// <summary>
        /// Same pattern as the other command properties; reading never returns null.
        /// </summary>
        public virtual string command10_text {
            set { if(value != null) _command10_text = utt.ReplaceInputedString(value); }
            get { if(_command10_text != null) {
						if(!SQL.getDAL().isMySQL){return _command10_text;}
						return _command10_text.Replace("\\\\","\\"); 
					}
					else 
						return string.Empty;}
        }

        /// <summary>
        /// Unlike the command properties, the getter returns the stored text unchanged on every
        /// database, with no backslash handling; an unset value reads as an empty string.
        /// </summary>
        public virtual string recorddisable {
            set { if(value != null)  _recorddisable = utt.ReplaceInputedString(value); }
            get { if(_recorddisable != null) return _recorddisable; else return ""; }
        }

        /// <summary>
        /// Same null-ignoring setter as recorddisable; the getter returns string.Empty when nothing
        /// has been stored.
        /// </summary>
        public virtual string recorddisable_type {
            set { if(value != null) _recorddisable_type = utt.ReplaceInputedString(value); }
            get { if(_recorddisable_type != null) return _recorddisable_type; else return string.Empty;}
        }

        /// <summary>
        /// -1 serves as the unset marker and reads back as 0. Any other value, including other
        /// negatives, is returned unchanged. The setter stores whatever it is given, including -1.
        /// </summary>
        public virtual int systemuptime {
            set { _systemuptime = value; }
            get { if(_systemuptime != -1) return _systemuptime; else return 0;}
        }

        /// <summary>
        /// Same -1-reads-as-0 rule as systemuptime. Insert reads this property rather than the
        /// field, so a stored -1 is written to the table as 0.
        /// </summary>
        public virtual int isdelete {
            set { _isdelete = value; }
            get { if(_isdelete != -1) return _isdelete; else return 0;}
        }

        /// <summary>
        /// Counts the rows of the cached table sdt; 0 when no table has been assigned.
        /// </summary>
        public virtual int recordCount { get { if(sdt!=null)return sdt.Rows.Count;else return 0;} }
        /// <summary>
        /// When sdt is null, the getter returns a new NewTable() on each read without storing it,
        /// so changes made to that returned table are not kept on the object.
        /// </summary>
        public virtual DataTable data { set{sdt=value;} get{if(sdt!=null)return sdt;else return NewTable();} }
        /// <summary>
        /// Exposes the DB adapter that Insert uses to execute its statement.
        /// </summary>
        public virtual DBAdapter DBAdapter { get { return DB; } }
        public virtual Result result { get { return _result; } }

        /// <summary>
        /// 方法：向数据库中插入一条新的记录belbetra
        /// 
        /// 未设置computer_guid时，自动生成新的GUID作为主键。
        /// 
        /// </summary>
        /// <returns>返回影响的记录数，失败时返回-1；主键保存在result.Key中</returns>
        public virtual int Insert() {

            // A null or empty key is replaced with a new GUID string. That string is stored back
            // into _computer_guid, so a later call on the same object reuses it unless something
            // resets the field.
            if (_computer_guid == null || _computer_guid == string.Empty )
            {
                _computer_guid = Guid.NewGuid().ToString();
            }

            // A new Result replaces any previous one, so result.Key always holds the key used by
            // the latest call, even if execution later fails.
            _result = new Result();
            _result.Key = _computer_guid;

            // Each text column is written as N'...' with the field value as stored, and numeric
            // columns use ToString(). The column list and the value list must stay in the same
            // order and count. systemuptime is read from its backing field, so -1 is written as
            // -1, while isdelete goes through its property, so -1 is written as 0.
            sql = "insert into belbetra (computer_guid,lsid,computername,organization_key,userkey,userid,cpu_count,cpu_processor,cpu_speed,cpu_vendor,cpu_family,cpu_model,cpu_stepping,cpu_id,machine_id,hdd,hdd_free,os,os_version,os_servicepack,os_build,os_product_id,os_product_key,os_reg_user,os_reg_org,ip,nt_domain,lan_card,mac,defaultbrowser,defaultmailclient,proxyserver,memory_physical_total,memory_physical_free,memory_pagefile_total,memory_pagefile_free,memory_virtual_total,memory_virtual_free,bios_name,bios_copyright,bios_date,bios_extendinfo,winsock_desc,winsock_version,video_adapter,video_chipset,video_dac,video_memory,video_bios,video_resolution,video_driverdate,video_driverversion,engine_odbc,engine_bde,engine_dao,engine_ado,engine_aspi,engine_directx,smbios_version,smbios_model,smbios_manufacturer,system_board_manufacturer,system_board_model,system_board_version,system_board_serial,system_enclosure_manufacturer,system_enclosure_version,system_enclosure_serial,computer_description,have_floppy,have_cdrom,office,department,asset,location,etc,version,audit_date,finance_serial,user_field1,user_field2,user_field3,user_field4,user_field5,user_field6,user_field7,user_field8,user_field9,user_field10,user_field11,user_field12,command1,command1_text,command2,command2_text,command3,command3_text,command4,command4_text,command5,command5_text,command6,command6_text,command7,command7_text,command8,command8_text,command9,command9_text,command10,command10_text,recorddisable,recorddisable_type,systemuptime,isdelete) values (N'" + _computer_guid + "',N'" + _lsid + "',N'" + _computername + "',N'" + _organization_key + "',N'" + _userkey + "',N'" + _userid + "'," + _cpu_count.ToString() + ",N'" + _cpu_processor + "'," + _cpu_speed.ToString() + ",N'" + _cpu_vendor + "',N'" + _cpu_family + "',N'" + _cpu_model + "',N'" + _cpu_stepping + "',N'" + _cpu_id + "',N'" + _machine_id + "'," + _hdd.ToString() + "," + _hdd_free.ToString() + ",N'" + _os + "',N'" + _os_version + "',N'" + _os_servicepack + "',N'" + _os_build + "',N'" + _os_product_id + "',N'" + _os_product_key + "',N'" + _os_reg_user + "',N'" + _os_reg_org + "',N'" + _ip + "',N'" + _nt_domain + "',N'" + _lan_card + "',N'" + _mac + "',N'" + _defaultbrowser + "',N'" + _defaultmailclient + "',N'" + _proxyserver + "'," + _memory_physical_total.ToString() + "," + _memory_physical_free.ToString() + "," + _memory_pagefile_total.ToString() + "," + _memory_pagefile_free.ToString() + "," + _memory_virtual_total.ToString() + "," + _memory_virtual_free.ToString() + ",N'" + _bios_name + "',N'" + _bios_copyright + "',N'" + _bios_date + "',N'" + _bios_extendinfo + "',N'" + _winsock_desc + "',N'" + _winsock_version + "',N'" + _video_adapter + "',N'" + _video_chipset + "',N'" + _video_dac + "',N'" + _video_memory + "',N'" + _video_bios + "',N'" + _video_resolution + "',N'" + _video_driverdate + "',N'" + _video_driverversion + "',N'" + _engine_odbc + "',N'" + _engine_bde + "',N'" + _engine_dao + "',N'" + _engine_ado + "',N'" + _engine_aspi + "',N'" + _engine_directx + "',N'" + _smbios_version + "',N'" + _smbios_model + "',N'" + _smbios_manufacturer + "',N'" + _system_board_manufacturer + "',N'" + _system_board_model + "',N'" + _system_board_version + "',N'" + _system_board_serial + "',N'" + _system_enclosure_manufacturer + "',N'" + _system_enclosure_version + "',N'" + _system_enclosure_serial + "',N'" + _computer_description + "',N'" + _have_floppy + "',N'" + _have_cdrom + "',N'" + _office + "',N'" + _department + "',N'" + _asset + "',N'" + _location + "',N'" + _etc + "',N'" + _version + "',N'" + _audit_date + "',N'" + _finance_serial + "',N'" + _user_field1 + "',N'" + _user_field2 + "',N'" + _user_field3 + "',N'" + _user_field4 + "',N'" + _user_field5 + "',N'" + _user_field6 + "',N'" + _user_field7 + "',N'" + _user_field8 + "',N'" + _user_field9 + "',N'" + _user_field10 + "',N'" + _user_field11 + "',N'" + _user_field12 + "',N'" + _command1 + "',N'" + _command1_text + "',N'" + _command2 + "',N'" + _command2_text + "',N'" + _command3 + "',N'" + _command3_text + "',N'" + _command4 + "',N'" + _command4_text + "',N'" + _command5 + "',N'" + _command5_text + "',N'" + _command6 + "',N'" + _command6_text + "',N'" + _command7 + "',N'" + _command7_text + "',N'" + _command8 + "',N'" + _command8_text + "',N'" + _command9 + "',N'" + _command9_text + "',N'" + _command10 + "',N'" + _command10_text + "',N'" + _recorddisable + "',N'" + _recorddisable_type + "'," + _systemuptime.ToString() + "," + isdelete.ToString() + ");";
            try {
                // ClearFields runs only after the statement text is complete, so the values
                // already in sql are not affected. Because it runs before execution, whatever it
                // resets stays reset even when ExecuteNonQuery throws.
                ClearFields();
                // The return value of ExecuteNonQuery, the affected row count, is both stored in
                // result.Execute and returned to the caller.
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            } catch (System.Exception e) {
				// The failure is logged only when DebugMode is on and a database type other than
				// None is configured. Otherwise the exception is dropped, and the caller sees only
				// the -1 below.
				if(DB.DebugMode && DB.SmartProductDBType != SmartProductDBType.None)
                new ExecuteSQLCommandException(" Insert Belbetra failed ").LogTextError(e);
                // -1 marks failure in both the return value and result.Execute. result.Key still
                // holds the generated or supplied key.
                _result.Execute = -1;
                return _result.Execute;
            }
        }

		/// <summary>
		/// Builds the same statement as Insert without executing it and without clearing fields. It
		/// still assigns a GUID when the key is missing, replaces _result and overwrites the shared
		/// sql field.
		/// </summary>
		public virtual string GetInsertSQL() {

            if (_computer_guid == null || _computer_guid == string.Empty )
            {
                _computer_guid = Guid.NewGuid().ToString();
            }

            _result = new Result();
            _result.Key = _computer_guid;

            // This text matches the statement in Insert column for column, so any change to
            // columns or value formatting has to be made in both places.
            sql = "insert into belbetra (computer_guid,lsid,computername,organization_key,userkey,userid,cpu_count,cpu_processor,cpu_speed,cpu_vendor,cpu_family,cpu_model,cpu_stepping,cpu_id,machine_id,hdd,hdd_free,os,os_version,os_servicepack,os_build,os_product_id,os_product_key,os_reg_user,os_reg_org,ip,nt_domain,lan_card,mac,defaultbrowser,defaultmailclient,proxyserver,memory_physical_total,memory_physical_free,memory_pagefile_total,memory_pagefile_free,memory_virtual_total,memory_virtual_free,bios_name,bios_copyright,bios_date,bios_extendinfo,winsock_desc,winsock_version,video_adapter,video_chipset,video_dac,video_memory,video_bios,video_resolution,video_driverdate,video_driverversion,engine_odbc,engine_bde,engine_dao,engine_ado,engine_aspi,engine_directx,smbios_version,smbios_model,smbios_manufacturer,system_board_manufacturer,system_board_model,system_board_version,system_board_serial,system_enclosure_manufacturer,system_enclosure_version,system_enclosure_serial,computer_description,have_floppy,have_cdrom,office,department,asset,location,etc,version,audit_date,finance_serial,user_field1,user_field2,user_field3,user_field4,user_field5,user_field6,user_field7,user_field8,user_field9,user_field10,user_field11,user_field12,command1,command1_text,command2,command2_text,command3,command3_text,command4,command4_text,command5,command5_text,command6,command6_text,command7,command7_text,command8,command8_text,command9,command9_text,command10,command10_text,recorddisable,recorddisable_type,systemuptime,isdelete) values (N'" + _computer_guid + "',N'" + _lsid + "',N'" + _computername + "',N'" + _organization_key + "',N'" + _userkey + "',N'" + _userid + "'," + _cpu_count.ToString() + ",N'" + _cpu_processor + "'," + _cpu_speed.ToString() + ",N'" + _cpu_vendor + "',N'" + _cpu_family + "',N'" + _cpu_model + "',N'" + _cpu_stepping + "',N'" + _cpu_id + "',N'" + _machine_id + "'," + _hdd.ToString() + "," + _hdd_free.ToString() + ",N'" + _os + "',N'" + _os_version + "',N'" + _os_servicepack + "',N'" + _os_build + "',N'" + _os_product_id + "',N'" + _os_product_key + "',N'" + _os_reg_user + "',N'" + _os_reg_org + "',N'" + _ip + "',N'" + _nt_domain + "',N'" + _lan_card + "',N'" + _mac + "',N'" + _defaultbrowser + "',N'" + _defaultmailclient + "',N'" + _proxyserver + "'," + _memory_physical_total.ToString() + "," + _memory_physical_free.ToString() + "," + _memory_pagefile_total.ToString() + "," + _memory_pagefile_free.ToString() + "," + _memory_virtual_total.ToString() + "," + _memory_virtual_free.ToString() + ",N'" + _bios_name + "',N'" + _bios_copyright + "',N'" + _bios_date + "',N'" + _bios_extendinfo + "',N'" + _winsock_desc + "',N'" + _winsock_version + "',N'" + _video_adapter + "',N'" + _video_chipset + "',N'" + _video_dac + "',N'" + _video_memory + "',N'" + _video_bios + "',N'" + _video_resolution + "',N'" + _video_driverdate + "',N'" + _video_driverversion + "',N'" + _engine_odbc + "',N'" + _engine_bde + "',N'" + _engine_dao + "',N'" + _engine_ado + "',N'" + _engine_aspi + "',N'" + _engine_directx + "',N'" + _smbios_version + "',N'" + _smbios_model + "',N'" + _smbios_manufacturer + "',N'" + _system_board_manufacturer + "',N'" + _system_board_model + "',N'" + _system_board_version + "',N'" + _system_board_serial + "',N'" + _system_enclosure_manufacturer + "',N'" + _system_enclosure_version + "',N'" + _system_enclosure_serial + "',N'" + _computer_description + "',N'" + _have_floppy + "',N'" + _have_cdrom + "',N'" + _office + "',N'" + _department + "',N'" + _asset + "',N'" + _location + "',N'" + _etc + "',N'" + _version + "',N'" + _audit_date + "',N'" + _finance_serial + "',N'" + _user_field1 + "',N'" + _user_field2 + "',N'" + _user_field3 + "',N'" + _user_field4 + "',N'" + _user_field5 + "',N'" + _user_field6 + "',N'" + _user_field7 + "',N'" + _user_field8 + "',N'" + _user_field9 + "',N'" + _user_field10 + "',N'" + _user_field11 + "',N'" + _user_field12 + "',N'" + _command1 + "',N'" + _command1_text + "',N'" + _command2 + "',N'" + _command2_text + "',N'" + _command3 + "',N'" + _command3_text + "',N'" + _command4 + "',N'" + _command4_text + "',N'" + _command5 + "',N'" + _command5_text + "',N'" + _command6 + "',N'" + _command6_text + "',N'" + _command7 + "',N'" + _command7_text + "',N'" + _command8 + "',N'" + _command8_text + "',N'" + _command9 + "',N'" + _command9_text + "',N'" + _command10 + "',N'" + _command10_text + "',N'" + _recorddisable + "',N'" + _recorddisable_type + "'," + _systemuptime.ToString() + "," + isdelete.ToString() + ");";
			// Returns the string that was just stored in sql.
			return sql;
        }
    }
}
