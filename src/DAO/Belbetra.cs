/*
 * Holds one record of computer inventory data behind the BelbeTra.BLL.IData interface, together
 * with a DBAdapter and the query pieces sql, Condition and OrderBy. String properties read back
 * string.Empty while their field is null. Their setters ignore null and store a value only after
 * it passes through Utility.ReplaceInputedString, so a property that has been set cannot be
 * cleared back to null. Integer properties treat -1 in the field as "not set" and report it as 0,
 * and memory_total and memory_free fall back to the physical counters when their own field is 0.
 * The command properties collapse doubled backslashes on read when SQL.getDAL() reports MySQL.
 */
using System;
using System.Data;
using BelbeTra.BLL;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// 编制原因：每个视图的属性字段名称相同，故写视图类，从而复用此类
    /// </summary>
    public partial class Belbetra : BelbeTra.BLL.IData
    {
        /// <summary>
        /// 数据操作DBAdapter
        /// </summary>
        private BelbeTraSystem.Data.DBAdapter DB;
        /// <summary>
        /// 记录数
        /// </summary>
        public int Count;
        /// <summary>
        /// Built once by NewTable in the constructor and kept for the object's lifetime. Nothing in
        /// this part replaces it afterwards.
        /// </summary>
        private System.Data.DataTable sdt;
        /// <summary>
        /// One Utility instance per object. Every string setter in this class passes its incoming
        /// value through utt.ReplaceInputedString, so anything stored in a string field has already
        /// been through that call.
        /// </summary>
        Utility utt = new Utility();
        /// <summary>
        /// 数据操作结果
        /// </summary>
        public Result _result;
        /// <summary>
        /// sql语法
        /// </summary>
        public string sql = string.Empty;
        /// <summary>
        /// 排序字段
        /// </summary>
        public string OrderBy = string.Empty;
        /// <summary>
        /// 查询条件语法
        /// </summary>
        public string Condition = string.Empty;

        /// <summary>
        /// String backing fields start as null. The getters report null as string.Empty, and the
        /// setters never store null, so a null field here always means the property was never
        /// assigned.
        /// </summary>
        private string _computer_guid;
        /// <summary>
        /// Same null-means-unset rule as the other string fields: the lsid getter turns null into
        /// string.Empty.
        /// </summary>
        private string _lsid;
        private string _computername;
        private string _organization_key;
        /// <summary>
        /// Paired with _organization_key and exposed through userkey. It is assigned only through
        /// the filtered setter.
        /// </summary>
        private string _userkey;
        private string _userid;
        /// <summary>
        /// cpu核数
        /// </summary>
        private int _cpu_count = -1;
        /// <summary>
        /// Stays null until cpu_processor is assigned a non-null value.
        /// </summary>
        private string _cpu_processor;
        /// <summary>
        /// 主频
        /// </summary>
        private int _cpu_speed = -1;
        /// <summary>
        /// The CPU string fields from here down follow one pattern: null until a non-null
        /// assignment, then the filtered value.
        /// </summary>
        private string _cpu_vendor;
        private string _cpu_family;
        private string _cpu_model;
        private string _cpu_stepping;
        /// <summary>
        /// Read back through cpu_id, which returns string.Empty while this is null.
        /// </summary>
        private string _cpu_id;
        /// <summary>
        /// Stays null until machine_id is set. The getter hides the null as string.Empty.
        /// </summary>
        private string _machine_id;
        /// <summary>
        /// 硬盘
        /// </summary>
        private int _hdd = -1;
        /// <summary>
        /// The -1 start value is the "not set" marker, which hdd_free reports as 0. Any other
        /// value, including 0 or other negatives, is returned as stored.
        /// </summary>
        private int _hdd_free = -1;
        /// <summary>
        /// The OS-related strings from here to _os_reg_org share the null-to-empty read and
        /// null-ignoring write of every string property.
        /// </summary>
        private string _os;
        private string _os_version;
        private string _os_servicepack;
        private string _os_build;
        private string _os_product_id;
        private string _os_product_key;
        private string _os_reg_user;
        private string _os_reg_org;
        /// <summary>
        /// Network strings (_ip through _proxyserver) follow the same pattern; a stored value has
        /// always passed through utt.ReplaceInputedString.
        /// </summary>
        private string _ip;
        private string _nt_domain;
        private string _lan_card;
        private string _mac;
        private string _defaultbrowser;
        private string _defaultmailclient;
        private string _proxyserver;
        /// <summary>
        /// 物理内存总数
        /// </summary>
        private int _memory_physical_total = -1;
        /// <summary>
        /// 物理内存空闲数
        /// </summary>
        private int _memory_physical_free = -1;
        /// <summary>
        /// The page file and virtual memory counters start at -1, the sentinel their getters map to
        /// 0.
        /// </summary>
        private int _memory_pagefile_total = -1;
        private int _memory_pagefile_free = -1;
        private int _memory_virtual_total = -1;
        private int _memory_virtual_free = -1;
        /// <summary>
        /// Also -1 initially, but memory_total additionally treats a stored 0 as "use
        /// _memory_physical_total instead".
        /// </summary>
        private int _memory_total = -1;
        /// <summary>
        /// Also -1 initially; memory_free treats a stored 0 as "use _memory_physical_free instead".
        /// </summary>
        private int _memory_free = -1;
        /// <summary>
        /// BIOS, Winsock, video, engine, SMBIOS, board and enclosure strings from here to
        /// _system_enclosure_serial all follow the same null-to-empty read and filtered write.
        /// </summary>
        private string _bios_name;
        private string _bios_copyright;
        private string _bios_date;
        private string _bios_extendinfo;
        private string _winsock_desc;
        private string _winsock_version;
        private string _video_adapter;
        private string _video_chipset;
        private string _video_dac;
        private string _video_memory;
        private string _video_bios;
        private string _video_resolution;
        private string _video_driverdate;
        private string _video_driverversion;
        private string _engine_odbc;
        private string _engine_bde;
        private string _engine_dao;
        private string _engine_ado;
        private string _engine_aspi;
        private string _engine_directx;
        private string _smbios_version;
        private string _smbios_model;
        private string _smbios_manufacturer;
        private string _system_board_manufacturer;
        private string _system_board_model;
        private string _system_board_version;
        private string _system_board_serial;
        private string _system_enclosure_manufacturer;
        private string _system_enclosure_version;
        private string _system_enclosure_serial;
        /// <summary>
        /// Starts at -1 like the other integer fields in this class, so -1 is its unset marker.
        /// </summary>
        private int _systemuptime = -1;
        /// <summary>
        /// The descriptive strings from here through _finance_serial are stored only through
        /// filtered setters and read as string.Empty while null.
        /// </summary>
        private string _computer_description;
        private string _have_floppy;
        private string _have_cdrom;
        private string _office;
        private string _department;
        private string _asset;
        private string _location;
        private string _etc;
        private string _version;
        private string _audit_date;
        private string _finance_serial;
        /// <summary>
        /// Also starts at -1, matching the integer sentinel convention used by every int property
        /// in this class.
        /// </summary>
        private int _isdelete = -1;
        /// <summary>
        /// Twelve user_field slots; each is null until its setter receives a non-null value.
        /// </summary>
        private string _user_field1;
        private string _user_field2;
        private string _user_field3;
        private string _user_field4;
        private string _user_field5;
        private string _user_field6;
        private string _user_field7;
        private string _user_field8;
        private string _user_field9;
        private string _user_field10;
        private string _user_field11;
        private string _user_field12;
        /// <summary>
        /// Each command slot has a paired _text field. Their getters collapse doubled backslashes
        /// when the backend reports MySQL, but the field keeps the stored form.
        /// </summary>
        private string _command1;
        private string _command1_text;
        private string _command2;
        private string _command2_text;
        private string _command3;
        private string _command3_text;
        private string _command4;
        private string _command4_text;
        private string _command5;
        private string _command5_text;
        private string _command6;
        private string _command6_text;
        private string _command7;
        private string _command7_text;
        private string _command8;
        private string _command8_text;
        private string _command9;
        private string _command9_text;
        private string _command10;
        private string _command10_text;

        /// <summary>
        /// A string field initialised to null, like the other string fields.
        /// </summary>
        private string _recorddisable;

        private string _recorddisable_type;
        /// <summary>
        /// Backing field for isUserorOrgKeyChange. Null until set, and read back as string.Empty
        /// while null.
        /// </summary>
        private string _isUserorOrgKeyChange;

        /// <summary>
        /// Takes the adapter that becomes DB. The integer sentinels and null strings above are
        /// already in place when this body runs.
        /// </summary>
        public Belbetra(BelbeTraSystem.Data.DBAdapter db)
        {
            // Count is fixed at 117 here, regardless of what the adapter holds. Callers that rely
            // on Count read this constant until something reassigns the public field.
            Count = 117;
            // DB is assigned before sdt is built, so DB is already set when NewTable runs.
            DB = db;
            // The table is created once per object. A new Belbetra is needed to get a fresh sdt.
            sdt = NewTable();
        }

        /// <summary>
        /// Getter returns string.Empty when nothing was stored. Assigning null is silently ignored,
        /// so the earlier value survives: after computer_guid = "a" and then computer_guid = null,
        /// reading gives the filtered "a".
        /// </summary>
        public virtual string computer_guid
        {
            get
            {
                // A plain null check only: an assigned empty string is returned as is, and only a
                // never-set field becomes string.Empty.
                if (_computer_guid != null)
                {
                    return _computer_guid;
                }
                return string.Empty;
            }
            set
            {
                // The null guard means the property cannot be cleared to null. To blank it, assign
                // string.Empty, which is still routed through ReplaceInputedString.
                if (value != null)
                {
                    _computer_guid = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract as computer_guid: null in the field reads as string.Empty, and a null
        /// assignment leaves the previous value untouched.
        /// </summary>
        public virtual string lsid
        {
            get
            {
                if (_lsid != null)
                {
                    return _lsid;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _lsid = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The computer name is stored only in its filtered form; callers see whatever
        /// ReplaceInputedString returned, not the raw text they assigned.
        /// </summary>
        public virtual string computername
        {
            get
            {
                if (_computername != null)
                {
                    return _computername;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _computername = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Reads string.Empty until assigned. Each non-null assignment replaces the field with the
        /// filtered value.
        /// </summary>
        public virtual string organization_key
        {
            get
            {
                if (_organization_key != null)
                {
                    return _organization_key;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _organization_key = utt.ReplaceInputedString(value);
                }
            }
        }
        /// <summary>
        /// Written as a one-line conditional but behaves like the other string properties: null
        /// reads as string.Empty, and null writes are dropped.
        /// </summary>
        public virtual string isUserorOrgKeyChange
        {
            get { return _isUserorOrgKeyChange != null ? _isUserorOrgKeyChange : string.Empty; }
            set
            {
                if (value != null)
                {
                    _isUserorOrgKeyChange = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Like organization_key, this is null until set, and a later null assignment does not
        /// reset it.
        /// </summary>
        public virtual string userkey
        {
            get
            {
                if (_userkey != null)
                {
                    return _userkey;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _userkey = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The getter never returns null, so callers can compare userid with string methods without
        /// a null check.
        /// </summary>
        public virtual string userid
        {
            get
            {
                if (_userid != null)
                {
                    return _userid;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _userid = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Maps the -1 sentinel to 0. Trace: never set gives 0; set 4 gives 4; set -1 gives 0, so
        /// an explicit -1 cannot be told apart from "not set" or from a stored 0.
        /// </summary>
        public virtual int cpu_count
        {
            get
            {
                if (_cpu_count != -1)
                {
                    return _cpu_count;
                }
                return 0;
            }
            set
            {
                // No filtering or range check on integers: any int, including negatives other than
                // -1, is stored and later returned as is.
                _cpu_count = value;
            }
        }

        /// <summary>
        /// Null-to-empty read and filtered write, the same as the other string properties.
        /// </summary>
        public virtual string cpu_processor
        {
            get
            {
                if (_cpu_processor != null)
                {
                    return _cpu_processor;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _cpu_processor = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Only the exact value -1 is masked. Trace: set -5 reads -5, set -1 reads 0, and never set
        /// reads 0.
        /// </summary>
        public virtual int cpu_speed
        {
            get
            {
                if (_cpu_speed != -1)
                {
                    return _cpu_speed;
                }
                return 0;
            }
            set
            {
                _cpu_speed = value;
            }
        }

        /// <summary>
        /// Vendor text is stored only after ReplaceInputedString; a null assignment is dropped and
        /// the prior vendor is kept.
        /// </summary>
        public virtual string cpu_vendor
        {
            get
            {
                if (_cpu_vendor != null)
                {
                    return _cpu_vendor;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _cpu_vendor = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Reads string.Empty until a non-null family string has been assigned.
        /// </summary>
        public virtual string cpu_family
        {
            get
            {
                if (_cpu_family != null)
                {
                    return _cpu_family;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _cpu_family = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same null-to-empty getter; the setter overwrites on every non-null value, including
        /// string.Empty.
        /// </summary>
        public virtual string cpu_model
        {
            get
            {
                if (_cpu_model != null)
                {
                    return _cpu_model;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _cpu_model = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Stepping is kept as a string, so no numeric conversion happens here; whatever filtered
        /// text was assigned is returned.
        /// </summary>
        public virtual string cpu_stepping
        {
            get
            {
                if (_cpu_stepping != null)
                {
                    return _cpu_stepping;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _cpu_stepping = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null in the field becomes string.Empty on read, and a null write is ignored.
        /// </summary>
        public virtual string cpu_id
        {
            get
            {
                if (_cpu_id != null)
                {
                    return _cpu_id;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _cpu_id = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Like cpu_id, a string with the usual guard; callers never receive null from it.
        /// </summary>
        public virtual string machine_id
        {
            get
            {
                if (_machine_id != null)
                {
                    return _machine_id;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _machine_id = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The -1 sentinel reads as 0. Example: a record whose hdd was never assigned reports 0,
        /// the same as one explicitly set to 0.
        /// </summary>
        public virtual int hdd
        {
            get
            {
                if (_hdd != -1)
                {
                    return _hdd;
                }
                return 0;
            }
            set
            {
                _hdd = value;
            }
        }

        /// <summary>
        /// Same sentinel handling as hdd. A stored value larger than hdd is not checked against it
        /// and is returned unchanged.
        /// </summary>
        public virtual int hdd_free
        {
            get
            {
                if (_hdd_free != -1)
                {
                    return _hdd_free;
                }
                return 0;
            }
            set
            {
                _hdd_free = value;
            }
        }

        /// <summary>
        /// Returns string.Empty until set. Each non-null assignment stores the filtered text.
        /// </summary>
        public virtual string os
        {
            get
            {
                if (_os != null)
                {
                    return _os;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The null-to-empty read means an unset os_version and one set to string.Empty look the
        /// same to callers.
        /// </summary>
        public virtual string os_version
        {
            get
            {
                if (_os_version != null)
                {
                    return _os_version;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_version = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Filtered on write and never null on read.
        /// </summary>
        public virtual string os_servicepack
        {
            get
            {
                if (_os_servicepack != null)
                {
                    return _os_servicepack;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_servicepack = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The build is held as text, so no parsing or validation happens here.
        /// </summary>
        public virtual string os_build
        {
            get
            {
                if (_os_build != null)
                {
                    return _os_build;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_build = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null-guarded like the other OS strings; a null assignment does not clear a stored
        /// product id.
        /// </summary>
        public virtual string os_product_id
        {
            get
            {
                if (_os_product_id != null)
                {
                    return _os_product_id;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_product_id = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Stored only in the form returned by ReplaceInputedString; read back as string.Empty when
        /// unset.
        /// </summary>
        public virtual string os_product_key
        {
            get
            {
                if (_os_product_key != null)
                {
                    return _os_product_key;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_product_key = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract: no null on read, and null writes ignored.
        /// </summary>
        public virtual string os_reg_user
        {
            get
            {
                if (_os_reg_user != null)
                {
                    return _os_reg_user;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_reg_user = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract as os_reg_user.
        /// </summary>
        public virtual string os_reg_org
        {
            get
            {
                if (_os_reg_org != null)
                {
                    return _os_reg_org;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _os_reg_org = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The address is kept as free text and is not checked for format; only the null guard and
        /// the utt filter apply on write.
        /// </summary>
        public virtual string ip
        {
            get
            {
                if (_ip != null)
                {
                    return _ip;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _ip = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null-to-empty getter and filtered setter, like the other network strings.
        /// </summary>
        public virtual string nt_domain
        {
            get
            {
                if (_nt_domain != null)
                {
                    return _nt_domain;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _nt_domain = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// A null assignment is ignored and keeps the previous value.
        /// </summary>
        public virtual string lan_card
        {
            get
            {
                if (_lan_card != null)
                {
                    return _lan_card;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _lan_card = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Stored as a plain string with no format check; reads as string.Empty until assigned.
        /// </summary>
        public virtual string mac
        {
            get
            {
                if (_mac != null)
                {
                    return _mac;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _mac = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The getter substitutes string.Empty for an unset field.
        /// </summary>
        public virtual string defaultbrowser
        {
            get
            {
                if (_defaultbrowser != null)
                {
                    return _defaultbrowser;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _defaultbrowser = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same pattern as defaultbrowser.
        /// </summary>
        public virtual string defaultmailclient
        {
            get
            {
                if (_defaultmailclient != null)
                {
                    return _defaultmailclient;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _defaultmailclient = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The setter filters every non-null value; the getter never yields null.
        /// </summary>
        public virtual string proxyserver
        {
            get
            {
                if (_proxyserver != null)
                {
                    return _proxyserver;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _proxyserver = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The -1 sentinel reads as 0. memory_total's 0-fallback reads the backing field directly
        /// rather than this getter, so it gets the stored number.
        /// </summary>
        public virtual int memory_physical_total
        {
            get
            {
                if (_memory_physical_total != -1)
                {
                    return _memory_physical_total;
                }
                return 0;
            }
            set
            {
                _memory_physical_total = value;
            }
        }

        /// <summary>
        /// Sentinel -1 reads as 0. memory_free's 0-fallback reads _memory_physical_free directly
        /// rather than through this getter.
        /// </summary>
        public virtual int memory_physical_free
        {
            get
            {
                if (_memory_physical_free != -1)
                {
                    return _memory_physical_free;
                }
                return 0;
            }
            set
            {
                _memory_physical_free = value;
            }
        }

        /// <summary>
        /// Unset (-1) reads as 0; any other stored int, including negatives other than -1, is
        /// returned unchanged.
        /// </summary>
        public virtual int memory_pagefile_total
        {
            get
            {
                if (_memory_pagefile_total != -1)
                {
                    return _memory_pagefile_total;
                }
                return 0;
            }
            set
            {
                _memory_pagefile_total = value;
            }
        }

        /// <summary>
        /// Same -1 to 0 mapping as the other page file counter.
        /// </summary>
        public virtual int memory_pagefile_free
        {
            get
            {
                if (_memory_pagefile_free != -1)
                {
                    return _memory_pagefile_free;
                }
                return 0;
            }
            set
            {
                _memory_pagefile_free = value;
            }
        }

        /// <summary>
        /// The -1 sentinel becomes 0; values are not compared with memory_virtual_free.
        /// </summary>
        public virtual int memory_virtual_total
        {
            get
            {
                if (_memory_virtual_total != -1)
                {
                    return _memory_virtual_total;
                }
                return 0;
            }
            set
            {
                _memory_virtual_total = value;
            }
        }

        /// <summary>
        /// Reads 0 until assigned, because the field starts at the -1 sentinel.
        /// </summary>
        public virtual int memory_virtual_free
        {
            get
            {
                if (_memory_virtual_free != -1)
                {
                    return _memory_virtual_free;
                }
                return 0;
            }
            set
            {
                _memory_virtual_free = value;
            }
        }

        /// <summary>
        /// Three cases, checked in order. A stored 0 returns _memory_physical_total; -1 (unset)
        /// returns 0; anything else returns the stored value. Trace: total 0 with physical 8192
        /// gives 8192; total 4096 gives 4096; total never set gives 0 even if the physical total is
        /// 8192.
        /// </summary>
        public virtual int memory_total
        {
            get
            {
                //处理一下当总内存0时，直接以物理内存为准
                if (_memory_total == 0)
                {
                    // Returns the backing field itself, not the memory_physical_total property, so
                    // the value comes straight from that field.
                    return _memory_physical_total;
                }
                else if (_memory_total != -1)
                {
                    // The 0 case was already taken above, so reaching here means a non-zero,
                    // non-sentinel value that is returned unchanged.
                    return _memory_total;
                }
                return 0;
            }
            set
            {
                // Setting 0 does not store "zero memory" for readers: it switches the getter to
                // the physical-total fallback.
                _memory_total = value;
            }
        }

        /// <summary>
        /// Mirrors memory_total. A stored 0 returns _memory_physical_free, -1 returns 0, and other
        /// values pass through. Trace: free 0 with physical free 2048 gives 2048; free 1024 gives
        /// 1024; never set gives 0.
        /// </summary>
        public virtual int memory_free
        {
            get
            {
                //处理一下当空闲内存为0时，直接以物理空闲内存为准
                if (_memory_free == 0)
                {
                    // Like memory_total, this reads the raw physical field rather than its
                    // property.
                    return _memory_physical_free;
                }
                else if (_memory_free != -1)
                {
                    return _memory_free;
                }
                return 0;
            }
            set
            {
                // Assigning 0 makes later reads report the physical free value instead of 0.
                _memory_free = value;
            }
        }

        /// <summary>
        /// Null-to-empty read and null-ignoring filtered write.
        /// </summary>
        public virtual string bios_name
        {
            get
            {
                if (_bios_name != null)
                {
                    return _bios_name;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _bios_name = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract; callers never receive null.
        /// </summary>
        public virtual string bios_copyright
        {
            get
            {
                if (_bios_copyright != null)
                {
                    return _bios_copyright;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _bios_copyright = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The date is held as text and not parsed, so any filtered string is accepted.
        /// </summary>
        public virtual string bios_date
        {
            get
            {
                if (_bios_date != null)
                {
                    return _bios_date;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _bios_date = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Returns string.Empty until a non-null value is assigned.
        /// </summary>
        public virtual string bios_extendinfo
        {
            get
            {
                if (_bios_extendinfo != null)
                {
                    return _bios_extendinfo;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _bios_extendinfo = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Standard string property: filtered on write, never null on read.
        /// </summary>
        public virtual string winsock_desc
        {
            get
            {
                if (_winsock_desc != null)
                {
                    return _winsock_desc;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _winsock_desc = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The version is kept as text; no numeric comparison is possible without parsing
        /// elsewhere.
        /// </summary>
        public virtual string winsock_version
        {
            get
            {
                if (_winsock_version != null)
                {
                    return _winsock_version;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _winsock_version = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// A null write is ignored, so the adapter name cannot be cleared with null.
        /// </summary>
        public virtual string video_adapter
        {
            get
            {
                if (_video_adapter != null)
                {
                    return _video_adapter;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_adapter = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same guard and filter as video_adapter.
        /// </summary>
        public virtual string video_chipset
        {
            get
            {
                if (_video_chipset != null)
                {
                    return _video_chipset;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_chipset = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null-to-empty getter.
        /// </summary>
        public virtual string video_dac
        {
            get
            {
                if (_video_dac != null)
                {
                    return _video_dac;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_dac = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Kept as a string, unlike the integer memory counters, so it has no -1 sentinel; unset
        /// reads as string.Empty.
        /// </summary>
        public virtual string video_memory
        {
            get
            {
                if (_video_memory != null)
                {
                    return _video_memory;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_memory = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Filtered write, never-null read.
        /// </summary>
        public virtual string video_bios
        {
            get
            {
                if (_video_bios != null)
                {
                    return _video_bios;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_bios = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Stored as free text with no width or height parsing.
        /// </summary>
        public virtual string video_resolution
        {
            get
            {
                if (_video_resolution != null)
                {
                    return _video_resolution;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_resolution = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// A string, not a date type; whatever filtered text was set is returned.
        /// </summary>
        public virtual string video_driverdate
        {
            get
            {
                if (_video_driverdate != null)
                {
                    return _video_driverdate;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_driverdate = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same pattern as video_driverdate.
        /// </summary>
        public virtual string video_driverversion
        {
            get
            {
                if (_video_driverversion != null)
                {
                    return _video_driverversion;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _video_driverversion = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The engine_ strings all share the null-to-empty getter and the filtered, null-ignoring
        /// setter.
        /// </summary>
        public virtual string engine_odbc
        {
            get
            {
                if (_engine_odbc != null)
                {
                    return _engine_odbc;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _engine_odbc = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract as engine_odbc.
        /// </summary>
        public virtual string engine_bde
        {
            get
            {
                if (_engine_bde != null)
                {
                    return _engine_bde;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _engine_bde = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract; reads string.Empty while unset.
        /// </summary>
        public virtual string engine_dao
        {
            get
            {
                if (_engine_dao != null)
                {
                    return _engine_dao;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _engine_dao = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// A null write is ignored, so an earlier value survives it.
        /// </summary>
        public virtual string engine_ado
        {
            get
            {
                if (_engine_ado != null)
                {
                    return _engine_ado;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _engine_ado = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same pattern as the other engine properties.
        /// </summary>
        public virtual string engine_aspi
        {
            get
            {
                if (_engine_aspi != null)
                {
                    return _engine_aspi;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _engine_aspi = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Last of the engine strings; same contract.
        /// </summary>
        public virtual string engine_directx
        {
            get
            {
                if (_engine_directx != null)
                {
                    return _engine_directx;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _engine_directx = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Filtered on write and string.Empty while unset.
        /// </summary>
        public virtual string smbios_version
        {
            get
            {
                if (_smbios_version != null)
                {
                    return _smbios_version;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _smbios_version = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as smbios_version.
        /// </summary>
        public virtual string smbios_model
        {
            get
            {
                if (_smbios_model != null)
                {
                    return _smbios_model;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _smbios_model = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same null handling as the other SMBIOS strings.
        /// </summary>
        public virtual string smbios_manufacturer
        {
            get
            {
                if (_smbios_manufacturer != null)
                {
                    return _smbios_manufacturer;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _smbios_manufacturer = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Board and enclosure strings each store only the filtered value and never return null.
        /// </summary>
        public virtual string system_board_manufacturer
        {
            get
            {
                if (_system_board_manufacturer != null)
                {
                    return _system_board_manufacturer;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_board_manufacturer = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract as system_board_manufacturer.
        /// </summary>
        public virtual string system_board_model
        {
            get
            {
                if (_system_board_model != null)
                {
                    return _system_board_model;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_board_model = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract; an assigned empty string is kept and returned as is.
        /// </summary>
        public virtual string system_board_version
        {
            get
            {
                if (_system_board_version != null)
                {
                    return _system_board_version;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_board_version = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// The serial is free text; no uniqueness or format rule is enforced here.
        /// </summary>
        public virtual string system_board_serial
        {
            get
            {
                if (_system_board_serial != null)
                {
                    return _system_board_serial;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_board_serial = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null-guarded setter, null-to-empty getter.
        /// </summary>
        public virtual string system_enclosure_manufacturer
        {
            get
            {
                if (_system_enclosure_manufacturer != null)
                {
                    return _system_enclosure_manufacturer;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_enclosure_manufacturer = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract as the enclosure manufacturer.
        /// </summary>
        public virtual string system_enclosure_version
        {
            get
            {
                if (_system_enclosure_version != null)
                {
                    return _system_enclosure_version;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_enclosure_version = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Like system_board_serial, stored as filtered free text.
        /// </summary>
        public virtual string system_enclosure_serial
        {
            get
            {
                if (_system_enclosure_serial != null)
                {
                    return _system_enclosure_serial;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _system_enclosure_serial = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Returns string.Empty when never set.
        /// </summary>
        public virtual string computer_description
        {
            get
            {
                if (_computer_description != null)
                {
                    return _computer_description;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _computer_description = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Held as a string rather than a bool, so callers compare text; unset reads as
        /// string.Empty.
        /// </summary>
        public virtual string have_floppy
        {
            get
            {
                if (_have_floppy != null)
                {
                    return _have_floppy;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _have_floppy = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as have_floppy: string-typed, filtered on write.
        /// </summary>
        public virtual string have_cdrom
        {
            get
            {
                if (_have_cdrom != null)
                {
                    return _have_cdrom;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _have_cdrom = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null-to-empty read; null writes are ignored.
        /// </summary>
        public virtual string office
        {
            get
            {
                if (_office != null)
                {
                    return _office;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _office = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same contract as office.
        /// </summary>
        public virtual string department
        {
            get
            {
                if (_department != null)
                {
                    return _department;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _department = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Filtered write, never-null read.
        /// </summary>
        public virtual string asset
        {
            get
            {
                if (_asset != null)
                {
                    return _asset;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _asset = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Returns "" when unset, which is the same value as the string.Empty used by the other
        /// getters, so callers see no difference.
        /// </summary>
        public virtual string location
        {
            get
            {
                if (_location != null)
                {
                    return _location;
                }
                return "";
            }
            set
            {
                if (value != null)
                {
                    _location = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Standard string property with the usual guard and filter.
        /// </summary>
        public virtual string etc
        {
            get
            {
                if (_etc != null)
                {
                    return _etc;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _etc = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Refers to this record's version field only, not to the class; a free text string.
        /// </summary>
        public virtual string version
        {
            get
            {
                if (_version != null)
                {
                    return _version;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _version = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// A date kept as a string, with no parsing or ordering check in this class.
        /// </summary>
        public virtual string audit_date
        {
            get
            {
                if (_audit_date != null)
                {
                    return _audit_date;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _audit_date = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Null-to-empty getter and filtered setter.
        /// </summary>
        public virtual string finance_serial
        {
            get
            {
                if (_finance_serial != null)
                {
                    return _finance_serial;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _finance_serial = utt.ReplaceInputedString(value);
                }
            }
        }



        /// <summary>
        /// The user_field1 to user_field12 properties are interchangeable slots with identical
        /// behaviour: filtered on write, string.Empty while unset, null writes ignored.
        /// </summary>
        public virtual string user_field1
        {
            get
            {
                if (_user_field1 != null)
                {
                    return _user_field1;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field1 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as user_field1.
        /// </summary>
        public virtual string user_field2
        {
            get
            {
                if (_user_field2 != null)
                {
                    return _user_field2;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field2 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour as the other user fields.
        /// </summary>
        public virtual string user_field3
        {
            get
            {
                if (_user_field3 != null)
                {
                    return _user_field3;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field3 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field4
        {
            get
            {
                if (_user_field4 != null)
                {
                    return _user_field4;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field4 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour; a stored empty string is returned as is.
        /// </summary>
        public virtual string user_field5
        {
            get
            {
                if (_user_field5 != null)
                {
                    return _user_field5;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field5 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field6
        {
            get
            {
                if (_user_field6 != null)
                {
                    return _user_field6;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field6 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field7
        {
            get
            {
                if (_user_field7 != null)
                {
                    return _user_field7;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field7 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field8
        {
            get
            {
                if (_user_field8 != null)
                {
                    return _user_field8;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field8 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field9
        {
            get
            {
                if (_user_field9 != null)
                {
                    return _user_field9;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field9 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field10
        {
            get
            {
                if (_user_field10 != null)
                {
                    return _user_field10;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field10 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same slot behaviour.
        /// </summary>
        public virtual string user_field11
        {
            get
            {
                if (_user_field11 != null)
                {
                    return _user_field11;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _user_field11 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Returns "" rather than string.Empty when unset; the two are equal, so the slot behaves
        /// like the other eleven.
        /// </summary>
        public virtual string user_field12
        {
            get
            {
                if (_user_field12 != null)
                {
                    return _user_field12;
                }
                return "";
            }
            set
            {
                if (value != null)
                {
                    _user_field12 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// On a MySQL backend every pair of backslash characters in the stored text is returned as
        /// one; otherwise the text is returned unchanged. Unset reads as "".
        /// </summary>
        public virtual string command1
        {
            get
            {
                if (_command1 != null)
                {                    
                    // SQL.getDAL() is queried on each read, so the result can change if the
                    // backend flag changes. Replace works left to right on non-overlapping pairs:
                    // two backslashes become one, three become two, four become two. The field
                    // itself is not modified, so repeated reads give the same result.
                    if (SQL.getDAL().isMySQL) return _command1.Replace(@"\\",@"\");
                    return _command1;
                }
                return "";
            }
            set
            {
                if (value != null)
                {
                    // The setter does not double backslashes itself; it stores whatever
                    // ReplaceInputedString returns, and the collapsing happens only when the value
                    // is read.
                    _command1 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Paired text for command1 with the same MySQL backslash collapsing on read and the same
        /// filtered write.
        /// </summary>
        public virtual string command1_text
        {
            get
            {
                if (_command1_text != null)
                {
                    // Only the returned copy is altered. Example on MySQL: a stored value with a
                    // doubled backslash reads back with a single one.
                    if (SQL.getDAL().isMySQL) return _command1_text.Replace(@"\\", @"\");
                    return _command1_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command1_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same MySQL-dependent read as command1; unset reads as string.Empty.
        /// </summary>
        public virtual string command2
        {
            get
            {
                if (_command2 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command2.Replace(@"\\", @"\");
                    return _command2;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command2 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as command1_text, applied to the second command's text.
        /// </summary>
        public virtual string command2_text
        {
            get
            {
                if (_command2_text != null)
                {
                    if (SQL.getDAL().isMySQL) return _command2_text.Replace(@"\\", @"\");
                    return _command2_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command2_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Backslash pairs are collapsed only on MySQL; other backends get the stored text.
        /// </summary>
        public virtual string command3
        {
            get
            {
                if (_command3 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command3.Replace(@"\\", @"\");
                    return _command3;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command3 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same read and write rules as the other command _text properties.
        /// </summary>
        public virtual string command3_text
        {
            get
            {
                if (_command3_text != null)
                {
                    if (SQL.getDAL().isMySQL) return _command3_text.Replace(@"\\", @"\");
                    return _command3_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command3_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Reads are MySQL-aware; writes are filtered and ignore null.
        /// </summary>
        public virtual string command4
        {
            get
            {
                if (_command4 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command4.Replace(@"\\", @"\");
                    return _command4;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command4 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as the other command _text properties.
        /// </summary>
        public virtual string command4_text
        {
            get
            {
                if (_command4_text != null)
                {
                    if (SQL.getDAL().isMySQL) return _command4_text.Replace(@"\\", @"\");
                    return _command4_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command4_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same MySQL backslash rule on read.
        /// </summary>
        public virtual string command5
        {
            get
            {
                if (_command5 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command5.Replace(@"\\", @"\");
                    return _command5;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command5 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as command5, for its paired text.
        /// </summary>
        public virtual string command5_text
        {
            get
            {
                if (_command5_text != null)
                {
                    if (SQL.getDAL().isMySQL) return _command5_text.Replace(@"\\", @"\");
                    return _command5_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command5_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same MySQL backslash rule; the stored field keeps its original form.
        /// </summary>
        public virtual string command6
        {
            get
            {
                if (_command6 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command6.Replace(@"\\", @"\");
                    return _command6;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command6 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Paired text for command6 with identical read and write handling.
        /// </summary>
        public virtual string command6_text
        {
            get
            {
                if (_command6_text != null)
                {
                    if (SQL.getDAL().isMySQL) return _command6_text.Replace(@"\\", @"\");
                    return _command6_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command6_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same MySQL-aware getter as the other commands.
        /// </summary>
        public virtual string command7
        {
            get
            {
                if (_command7 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command7.Replace(@"\\", @"\");
                    return _command7;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command7 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same as command7, for its paired text.
        /// </summary>
        public virtual string command7_text
        {
            get
            {
                if (_command7_text != null)
                {
                    if (SQL.getDAL().isMySQL) return _command7_text.Replace(@"\\", @"\");
                    return _command7_text;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command7_text = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// Same MySQL-aware getter and filtered setter as the other command properties.
        /// </summary>
        public virtual string command8
        {
            get
            {
                if (_command8 != null)
                {
                    if (SQL.getDAL().isMySQL) return _command8.Replace(@"\\", @"\");
                    return _command8;
                }
                return string.Empty;
            }
            set
            {
                if (value != null)
                {
                    _command8 = utt.ReplaceInputedString(value);
                }
            }
        }
    }
}
