/*
 * Maps one row of the users table onto a mutable object and turns its fields into SQL text through
 * a DBAdapter, for insert, update, delete, search, row counting and summing. Each column has a
 * private backing field in which null means "not given". The property setters ignore null, so only
 * ClearFields, setKey(null) and BindRow put a field back into that state. Update, Delete, Search
 * and ResultCount build their SET list or And-joined WHERE clause only from non-null fields, and
 * isdelete uses -1 as its own unset marker. Most of the executing methods call ClearFields once
 * their SQL is built, while Search and BindRow load the fields back from the shared DataTable sdt.
 */
using System;
using System.Data;
using BelbeTra.DAL;
using BelbeTraSystem.Data;

namespace BelbeTra.BLL.DAO
{
    /// <summary>
    /// 类名：Users
    /// </summary>
    public class Users : IData
    {
        //Smart框架提供的数据库操作类.
        #region private members

        //数据库对象
        private DBAdapter DB;

        //执行记录
        public Int32 Count;

        //数据表
        private DataTable sdt;

        //执行结果
        public Result _result;

        //编号[主键]
        private String _users_key;

        //名
        private String _first_name;

        //姓
        private String _last_name;

        //显示名
        private String _disaplay_name;

        //雇员ID
        private String _employee_id;

        //任务
        private String _title;

        //域登录名
        private String _domain_login_id;

        //BELBETRA用户ID
        private String _system_login_id;

        //员工状态
        private String _status;

        //贵宾服务
        private String _vip_checked;

        //经理
        private String _manager_checked;

        //备注
        private String _description;

        //登录密码
        private String _login_password;

        //公司编号
        private String _org_key;

        //公司名称
        private String _company_name;

        //部门名称
        private String _department_name;

        //地址
        private String _company_address;

        //传真
        private String _fax;

        //邮件
        private String _email;

        //固定电话
        private String _telephone;

        //移动电话
        private String _mobile_phone;

        //MSN帐户
        private String _msn_account;

        //ICQ帐户
        private String _icq_account;

        //经理
        private String _manager;

        //技术人员
        private String _technician_checked;

        //公司编号
        private String _agent_org_key;

        //经理的编号
        private String _agent_user_key;

        //域登录
        private String _ldap;

        //扩展字段1
        private String _user_field1;

        //扩展字段2
        private String _user_field2;

        //扩展字段3
        private String _user_field3;

        //扩展字段4
        private String _user_field4;

        //扩展字段5
        private String _user_field5;

        //星期一是否不发送邮件
        private String _unsend_monday_checked;

        //星期一不发送邮件开始时间
        private String _monday_start_time;

        //星期一不发送邮件斌州时间
        private String _monday_end_time;

        //星期二是否不发送邮件
        private String _unsend_tuesday_checked;

        //星期二不发送邮件开始时间
        private String _tuesday_start_time;

        //星期二不发送邮件斌州时间
        private String _tuesday_end_time;

        //星期三是否不发送邮件
        private String _unsend_wednesday_checked;

        //星期三不发送邮件开始时间
        private String _wednesday_start_time;

        //星期三不发送邮件斌州时间
        private String _wednesday_end_time;

        //星期四是否不发送邮件
        private String _unsend_thursday_checked;

        //星期四不发送邮件开始时间
        private String _thursday_start_time;

        //星期四不发送邮件斌州时间
        private String _thursday_end_time;

        //星期五是否不发送邮件
        private String _unsend_friday_checked;

        //星期五不发送邮件开始时间
        private String _friday_start_time;

        //星期五不发送邮件斌州时间
        private String _friday_end_time;

        //星期六是否不发送邮件
        private String _unsend_saturday_checked;

        //星期六不发送邮件开始时间
        private String _saturday_start_time;

        //星期六不发送邮件斌州时间
        private String _saturday_end_time;

        //星期日是否不发送邮件
        private String _unsend_sunday_checked;

        //星期日不发送邮件开始时间
        private String _sunday_start_time;

        //星期日不发送邮件斌州时间
        private String _sunday_end_time;

        //BLL字符串处理
        private Utility utt = new Utility();
        #endregion

        #region prepared members
        /// <summary>
        /// - SQL语句
        /// </summary> 
        public String sql = String.Empty;

        /// <summary>
        /// - 排序(e.g."columnname ASC"or"columnname DESC")
        /// </summary>
        public String OrderBy = String.Empty;

        /// <summary>
        /// - 查询条件(select语句中返回的字段,用“,”分隔,e.g."Count(*) as Count" ,"users.* " ....)
        /// </summary>
        public String Condition = String.Empty;
        #endregion

        #region 构造方法

        //删除标记
        private Int32 _isdelete = -1;

        /// <summary>
        /// - 构造方法
        /// </summary>
        public Users(DBAdapter db)
        {
            // Count is set to 55, which equals the number of columns NewTable defines (54 text
            // columns plus isdelete). No method in this class reads or changes it afterwards.
            Count = 55;
            // The adapter is kept for the whole life of the object, and every query method uses
            // it. The DBAdapter property exposes it read-only, and the catch blocks read its
            // DebugMode flag.
            this.DB = db;
            // Starting from an empty table built by NewTable means recordCount reads 0, and data
            // returns a table with the full column schema, before any search has run.
            sdt = NewTable();
        }
        #endregion

        #region 字段
        /// <summary>
        /// - 编号[主键]
        /// </summary>
        /// <returns>编号[主键]的值</returns> 
        public virtual String users_key
        {
            // A null backing field means the key was never set, but the getter hides this by
            // returning an empty string. The SQL builders read _users_key directly, so a property
            // value of "" does not show whether the key will take part in a WHERE clause.
            get { return _users_key == null ? "" : _users_key; }
            set
            {
                // A null assignment is dropped and any earlier key stays in place. To clear the
                // key, use setKey(null) or ClearFields.
                if (value != null)
                {
                    // The stored key is whatever utt.ReplaceInputedString returns for the input.
                    // That result is what Insert, Update and the WHERE builders splice into SQL
                    // text.
                    _users_key = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 名
        /// </summary>
        /// <returns>名的值</returns> 
        public virtual String first_name
        {
            // Once first_name is non-null, even as an empty string, it joins the SET list in
            // Update and the And conditions in Delete, Search and ResultCount. Assigning ""
            // therefore writes or matches an empty value rather than skipping the column.
            get { return _first_name == null ? "" : _first_name; }
            set
            {
                if (value != null)
                {
                    // The setter and BindRow both pass values through ReplaceInputedString, so a
                    // value loaded by a search and a value assigned by a caller are stored the
                    // same way.
                    _first_name = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 姓
        /// </summary>
        /// <returns>姓的值</returns> 
        public virtual String last_name
        {
            // While _last_name is null, Insert writes N'' for this column, because concatenating a
            // null string adds nothing between the quotes. An unset field is therefore stored as
            // an empty string, not as SQL NULL.
            get { return _last_name == null ? "" : _last_name; }
            set
            {
                if (value != null)
                {
                    _last_name = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 显示名
        /// </summary>
        /// <returns>显示名的值</returns> 
        public virtual String disaplay_name
        {
            // The column is spelled disaplay_name in every SQL builder, in BindRow and in
            // NewTable. Renaming only the property would leave the column name used in SQL
            // unchanged.
            get { return _disaplay_name == null ? "" : _disaplay_name; }
            set
            {
                if (value != null)
                {
                    _disaplay_name = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 雇员ID
        /// </summary>
        /// <returns>雇员ID的值</returns> 
        public virtual String employee_id
        {
            // Callers may call string methods on the result without a null check, because the
            // getter maps an unset field to "".
            get { return _employee_id == null ? "" : _employee_id; }
            set
            {
                if (value != null)
                {
                    _employee_id = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 任务
        /// </summary>
        /// <returns>任务的值</returns> 
        public virtual String title
        {
            // After Insert, Update, Delete or Search the field has been cleared, so reading title
            // then returns "" even though the statement that just ran carried a value.
            get { return _title == null ? "" : _title; }
            set
            {
                if (value != null)
                {
                    _title = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 域登录名
        /// </summary>
        /// <returns>域登录名的值</returns> 
        public virtual String domain_login_id
        {
            // Setting domain_login_id before Delete adds "domain_login_id=N'...'" to the
            // condition. With other fields also set, only rows matching all of them are removed.
            get { return _domain_login_id == null ? "" : _domain_login_id; }
            set
            {
                if (value != null)
                {
                    _domain_login_id = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - BELBETRA用户ID
        /// </summary>
        /// <returns>BELBETRA用户ID的值</returns> 
        public virtual String system_login_id
        {
            // Setting only system_login_id and calling Search loads every field of the matching
            // row back into the object when exactly one row is found.
            get { return _system_login_id == null ? "" : _system_login_id; }
            set
            {
                if (value != null)
                {
                    _system_login_id = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 员工状态
        /// </summary>
        /// <returns>员工状态的值</returns> 
        public virtual String status
        {
            // Like every text column, status is written as an N'...' literal, the SQL Server form
            // for a Unicode string constant, in SET lists, conditions and the insert values.
            get { return _status == null ? "" : _status; }
            set
            {
                if (value != null)
                {
                    _status = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 贵宾服务
        /// </summary>
        /// <returns>贵宾服务的值</returns> 
        public virtual String vip_checked
        {
            // No check on the content is made here. Any string is stored as given after the
            // setter's call to ReplaceInputedString, so the allowed values for vip_checked are set
            // by callers and the database.
            get { return _vip_checked == null ? "" : _vip_checked; }
            set
            {
                if (value != null)
                {
                    _vip_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 经理
        /// </summary>
        /// <returns>经理的值</returns> 
        public virtual String manager_checked
        {
            // When BindRow loads a row with a NULL manager_checked, DBNull.ToString() gives "".
            // The field becomes non-null, so a later Update writes N'' for it.
            get { return _manager_checked == null ? "" : _manager_checked; }
            set
            {
                if (value != null)
                {
                    _manager_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 备注
        /// </summary>
        /// <returns>备注的值</returns> 
        public virtual String description
        {
            // description has no length check here. A value longer than the database column only
            // fails when the statement runs, and that failure is caught and turned into -1.
            get { return _description == null ? "" : _description; }
            set
            {
                if (value != null)
                {
                    _description = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 登录密码
        /// </summary>
        /// <returns>登录密码的值</returns> 
        public virtual String login_password
        {
            // login_password is handled like the other text columns. It is written by Insert and
            // Update and used as an equality condition in Delete, Search and ResultCount whenever
            // it is non-null.
            get { return _login_password == null ? "" : _login_password; }
            set
            {
                if (value != null)
                {
                    _login_password = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 公司编号
        /// </summary>
        /// <returns>公司编号的值</returns> 
        public virtual String org_key
        {
            // org_key is just another text field for these builders. Nothing here checks that it
            // refers to an existing record.
            get { return _org_key == null ? "" : _org_key; }
            set
            {
                if (value != null)
                {
                    _org_key = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 公司名称
        /// </summary>
        /// <returns>公司名称的值</returns> 
        public virtual String company_name
        {
            // An unset company_name is skipped by Update, so the existing database value is kept.
            // The same unset field in Insert becomes N''.
            get { return _company_name == null ? "" : _company_name; }
            set
            {
                if (value != null)
                {
                    _company_name = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 部门名称
        /// </summary>
        /// <returns>部门名称的值</returns> 
        public virtual String department_name
        {
            // department_name follows the same null rules as the other fields: null skips the
            // column in Update and the conditions, and any string, including "", is used.
            get { return _department_name == null ? "" : _department_name; }
            set
            {
                if (value != null)
                {
                    _department_name = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 地址
        /// </summary>
        /// <returns>地址的值</returns> 
        public virtual String company_address
        {
            // The getter returns "" for an unset field, so a caller copying company_address from
            // one Users object to another turns "not given" into an empty value that Update will
            // then write.
            get { return _company_address == null ? "" : _company_address; }
            set
            {
                if (value != null)
                {
                    _company_address = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 传真
        /// </summary>
        /// <returns>传真的值</returns> 
        public virtual String fax
        {
            // fax, like every property setter, silently keeps the old value when given null, and
            // no exception is raised.
            get { return _fax == null ? "" : _fax; }
            set
            {
                if (value != null)
                {
                    _fax = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 邮件
        /// </summary>
        /// <returns>邮件的值</returns> 
        public virtual String email
        {
            // email is included in the Search condition as an exact equality, so a different
            // letter case or extra spaces may fail to match depending on the database collation.
            get { return _email == null ? "" : _email; }
            set
            {
                if (value != null)
                {
                    _email = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 固定电话
        /// </summary>
        /// <returns>固定电话的值</returns> 
        public virtual String telephone
        {
            // telephone is stored as text, so its formatting is kept exactly as given.
            get { return _telephone == null ? "" : _telephone; }
            set
            {
                if (value != null)
                {
                    _telephone = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 移动电话
        /// </summary>
        /// <returns>移动电话的值</returns> 
        public virtual String mobile_phone
        {
            // mobile_phone, once set, stays set across calls that do not clear fields:
            // GetUpdateSQL, GetInsertSQL, GetDeleteSQL and ResultCount all leave it in place.
            get { return _mobile_phone == null ? "" : _mobile_phone; }
            set
            {
                if (value != null)
                {
                    _mobile_phone = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - MSN帐户
        /// </summary>
        /// <returns>MSN帐户的值</returns> 
        public virtual String msn_account
        {
            // msn_account takes part in the same null and "" rules as the other text fields.
            get { return _msn_account == null ? "" : _msn_account; }
            set
            {
                if (value != null)
                {
                    _msn_account = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - ICQ帐户
        /// </summary>
        /// <returns>ICQ帐户的值</returns> 
        public virtual String icq_account
        {
            // icq_account is written into the insert values in column order; its position must
            // keep matching the column list in Insert and GetInsertSQL.
            get { return _icq_account == null ? "" : _icq_account; }
            set
            {
                if (value != null)
                {
                    _icq_account = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 经理
        /// </summary>
        /// <returns>经理的值</returns> 
        public virtual String manager
        {
            // manager is a separate text column from manager_checked, and the two are set, written
            // and matched independently.
            get { return _manager == null ? "" : _manager; }
            set
            {
                if (value != null)
                {
                    _manager = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 技术人员
        /// </summary>
        /// <returns>技术人员的值</returns> 
        public virtual String technician_checked
        {
            // technician_checked is stored as text like the other *_checked fields. No conversion
            // to a boolean happens in this class.
            get { return _technician_checked == null ? "" : _technician_checked; }
            set
            {
                if (value != null)
                {
                    _technician_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 公司编号
        /// </summary>
        /// <returns>公司编号的值</returns> 
        public virtual String agent_org_key
        {
            // agent_org_key and org_key are independent columns; setting one does not affect the
            // other.
            get { return _agent_org_key == null ? "" : _agent_org_key; }
            set
            {
                if (value != null)
                {
                    _agent_org_key = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 经理的编号
        /// </summary>
        /// <returns>经理的编号的值</returns> 
        public virtual String agent_user_key
        {
            // agent_user_key is only text here. Nothing checks it against users_key values in the
            // table.
            get { return _agent_user_key == null ? "" : _agent_user_key; }
            set
            {
                if (value != null)
                {
                    _agent_user_key = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 域登录
        /// </summary>
        /// <returns>域登录的值</returns> 
        public virtual String ldap
        {
            // ldap is handled like the other text columns in every builder and in BindRow.
            get { return _ldap == null ? "" : _ldap; }
            set
            {
                if (value != null)
                {
                    _ldap = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 扩展字段1
        /// </summary>
        /// <returns>扩展字段1的值</returns> 
        public virtual String user_field1
        {
            // The five user_field columns have no special handling. Each is included only when
            // non-null, in the order user_field1 to user_field5.
            get { return _user_field1 == null ? "" : _user_field1; }
            set
            {
                if (value != null)
                {
                    _user_field1 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 扩展字段2
        /// </summary>
        /// <returns>扩展字段2的值</returns> 
        public virtual String user_field2
        {
            // user_field2 behaves exactly like user_field1. An unset value is skipped by Update
            // and written as N'' by Insert.
            get { return _user_field2 == null ? "" : _user_field2; }
            set
            {
                if (value != null)
                {
                    _user_field2 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 扩展字段3
        /// </summary>
        /// <returns>扩展字段3的值</returns> 
        public virtual String user_field3
        {
            // user_field3 is cleared by ClearFields together with all other fields.
            get { return _user_field3 == null ? "" : _user_field3; }
            set
            {
                if (value != null)
                {
                    _user_field3 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 扩展字段4
        /// </summary>
        /// <returns>扩展字段4的值</returns> 
        public virtual String user_field4
        {
            // user_field4 is read back by BindRow through ToString, so a NULL in the database
            // becomes "".
            get { return _user_field4 == null ? "" : _user_field4; }
            set
            {
                if (value != null)
                {
                    _user_field4 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 扩展字段5
        /// </summary>
        /// <returns>扩展字段5的值</returns> 
        public virtual String user_field5
        {
            // user_field5 is the last of the extension columns in every column list.
            get { return _user_field5 == null ? "" : _user_field5; }
            set
            {
                if (value != null)
                {
                    _user_field5 = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期一是否不发送邮件
        /// </summary>
        /// <returns>星期一是否不发送邮件的值</returns> 
        public virtual String unsend_monday_checked
        {
            // The Monday flag and its start and end times are three separate fields. None of the
            // builders requires them to be set together, so setting only unsend_monday_checked
            // updates just that column.
            get { return _unsend_monday_checked == null ? "" : _unsend_monday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_monday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期一不发送邮件开始时间
        /// </summary>
        /// <returns>星期一不发送邮件开始时间的值</returns> 
        public virtual String monday_start_time
        {
            // Times are kept as plain strings, matching the String type NewTable gives the column.
            // No format or range such as 00:00–23:59 is checked here.
            get { return _monday_start_time == null ? "" : _monday_start_time; }
            set
            {
                if (value != null)
                {
                    _monday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期一不发送邮件斌州时间
        /// </summary>
        /// <returns>星期一不发送邮件斌州时间的值</returns> 
        public virtual String monday_end_time
        {
            // No check relates the end time to the start time. An end earlier than the start is
            // stored as given.
            get { return _monday_end_time == null ? "" : _monday_end_time; }
            set
            {
                if (value != null)
                {
                    _monday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期二是否不发送邮件
        /// </summary>
        /// <returns>星期二是否不发送邮件的值</returns> 
        public virtual String unsend_tuesday_checked
        {
            // The Tuesday triple follows the same rules as Monday's: each field is independent and
            // optional in Update and in the conditions.
            get { return _unsend_tuesday_checked == null ? "" : _unsend_tuesday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_tuesday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期二不发送邮件开始时间
        /// </summary>
        /// <returns>星期二不发送邮件开始时间的值</returns> 
        public virtual String tuesday_start_time
        {
            // tuesday_start_time is written as N'...' text in both SET lists and conditions.
            get { return _tuesday_start_time == null ? "" : _tuesday_start_time; }
            set
            {
                if (value != null)
                {
                    _tuesday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期二不发送邮件斌州时间
        /// </summary>
        /// <returns>星期二不发送邮件斌州时间的值</returns> 
        public virtual String tuesday_end_time
        {
            // tuesday_end_time is compared as an exact string in Search, so "9:00" and "09:00" are
            // different values there.
            get { return _tuesday_end_time == null ? "" : _tuesday_end_time; }
            set
            {
                if (value != null)
                {
                    _tuesday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期三是否不发送邮件
        /// </summary>
        /// <returns>星期三是否不发送邮件的值</returns> 
        public virtual String unsend_wednesday_checked
        {
            // unsend_wednesday_checked is skipped by Update when null, so the stored flag is kept.
            get { return _unsend_wednesday_checked == null ? "" : _unsend_wednesday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_wednesday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期三不发送邮件开始时间
        /// </summary>
        /// <returns>星期三不发送邮件开始时间的值</returns> 
        public virtual String wednesday_start_time
        {
            // wednesday_start_time is written as "" by Insert when unset.
            get { return _wednesday_start_time == null ? "" : _wednesday_start_time; }
            set
            {
                if (value != null)
                {
                    _wednesday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期三不发送邮件斌州时间
        /// </summary>
        /// <returns>星期三不发送邮件斌州时间的值</returns> 
        public virtual String wednesday_end_time
        {
            // wednesday_end_time is reloaded by BindRow and turns into "" for a NULL cell.
            get { return _wednesday_end_time == null ? "" : _wednesday_end_time; }
            set
            {
                if (value != null)
                {
                    _wednesday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期四是否不发送邮件
        /// </summary>
        /// <returns>星期四是否不发送邮件的值</returns> 
        public virtual String unsend_thursday_checked
        {
            // unsend_thursday_checked has no fixed set of values here; whatever text is given is
            // stored.
            get { return _unsend_thursday_checked == null ? "" : _unsend_thursday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_thursday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期四不发送邮件开始时间
        /// </summary>
        /// <returns>星期四不发送邮件开始时间的值</returns> 
        public virtual String thursday_start_time
        {
            // thursday_start_time is one of the columns BindRow expects in sdt. A search that
            // returns one row without it throws inside BindRow.
            get { return _thursday_start_time == null ? "" : _thursday_start_time; }
            set
            {
                if (value != null)
                {
                    _thursday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期四不发送邮件斌州时间
        /// </summary>
        /// <returns>星期四不发送邮件斌州时间的值</returns> 
        public virtual String thursday_end_time
        {
            // thursday_end_time follows the same null and empty rules as the other time fields.
            get { return _thursday_end_time == null ? "" : _thursday_end_time; }
            set
            {
                if (value != null)
                {
                    _thursday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期五是否不发送邮件
        /// </summary>
        /// <returns>星期五是否不发送邮件的值</returns> 
        public virtual String unsend_friday_checked
        {
            // unsend_friday_checked is cleared to null by ClearFields, which excludes it from the
            // next Update.
            get { return _unsend_friday_checked == null ? "" : _unsend_friday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_friday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期五不发送邮件开始时间
        /// </summary>
        /// <returns>星期五不发送邮件开始时间的值</returns> 
        public virtual String friday_start_time
        {
            // friday_start_time, when set, becomes one more And condition in Delete, narrowing
            // which rows are removed.
            get { return _friday_start_time == null ? "" : _friday_start_time; }
            set
            {
                if (value != null)
                {
                    _friday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期五不发送邮件斌州时间
        /// </summary>
        /// <returns>星期五不发送邮件斌州时间的值</returns> 
        public virtual String friday_end_time
        {
            // friday_end_time is included in the insert values in Friday's position, after
            // friday_start_time.
            get { return _friday_end_time == null ? "" : _friday_end_time; }
            set
            {
                if (value != null)
                {
                    _friday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期六是否不发送邮件
        /// </summary>
        /// <returns>星期六是否不发送邮件的值</returns> 
        public virtual String unsend_saturday_checked
        {
            // unsend_saturday_checked is handled like the weekday flags.
            get { return _unsend_saturday_checked == null ? "" : _unsend_saturday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_saturday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期六不发送邮件开始时间
        /// </summary>
        /// <returns>星期六不发送邮件开始时间的值</returns> 
        public virtual String saturday_start_time
        {
            // saturday_start_time stays as set when GetUpdateSQL is used, because that method does
            // not clear fields.
            get { return _saturday_start_time == null ? "" : _saturday_start_time; }
            set
            {
                if (value != null)
                {
                    _saturday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期六不发送邮件斌州时间
        /// </summary>
        /// <returns>星期六不发送邮件斌州时间的值</returns> 
        public virtual String saturday_end_time
        {
            // saturday_end_time is written by Update only when non-null.
            get { return _saturday_end_time == null ? "" : _saturday_end_time; }
            set
            {
                if (value != null)
                {
                    _saturday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期日是否不发送邮件
        /// </summary>
        /// <returns>星期日是否不发送邮件的值</returns> 
        public virtual String unsend_sunday_checked
        {
            // unsend_sunday_checked is the last flag in the weekday columns.
            get { return _unsend_sunday_checked == null ? "" : _unsend_sunday_checked; }
            set
            {
                if (value != null)
                {
                    _unsend_sunday_checked = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期日不发送邮件开始时间
        /// </summary>
        /// <returns>星期日不发送邮件开始时间的值</returns> 
        public virtual String sunday_start_time
        {
            // sunday_start_time is stored as text, like the other start times.
            get { return _sunday_start_time == null ? "" : _sunday_start_time; }
            set
            {
                if (value != null)
                {
                    _sunday_start_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 星期日不发送邮件斌州时间
        /// </summary>
        /// <returns>星期日不发送邮件斌州时间的值</returns> 
        public virtual String sunday_end_time
        {
            // sunday_end_time is the last text column before isdelete in every column list,
            // including NewTable.
            get { return _sunday_end_time == null ? "" : _sunday_end_time; }
            set
            {
                if (value != null)
                {
                    _sunday_end_time = utt.ReplaceInputedString(value);
                }
            }
        }

        /// <summary>
        /// - 删除标记[DEFAULT:0,NotNull]
        /// </summary>
        /// <returns>删除标记的值</returns> 
        public virtual Int32 isdelete
        {
            // -1 is the unset marker and the getter reports it as 0. Insert, which reads the
            // getter, therefore writes isdelete 0 when nothing was assigned, while Update, Delete,
            // Search and ResultCount add the column only when _isdelete differs from -1.
            get { return _isdelete != -1 ? _isdelete : 0; }
            set
            {
                // An Int32 needs no null check. Assigning -1 explicitly puts the field back into
                // the unset state, so isdelete = -1 removes the column from a later Update or
                // condition.
                _isdelete = value;
            }
        }

        /// <summary>
        /// 获取Select语句中得记录行数
        /// </summary>
        /// <returns></returns>
        public virtual Int32 recordCount
        {
            // This counts the rows sdt currently holds, which come from the last Search,
            // Search(Where) or ResultCount, or are 0 right after construction.
            get { return sdt != null ? sdt.Rows.Count : 0; }
        }

        /// <summary>
        /// 获取Select语句中得记录行数的DATA TABLE
        /// </summary>
        /// <returns></returns>
        public virtual DataTable data
        {
            // When sdt is null a fresh empty schema table is returned but not stored, so each read
            // gives a new object until sdt is assigned again.
            get { return sdt != null ? sdt : NewTable(); }
            // The setter accepts any table, including null or one without the NewTable columns.
            // BindRow and BindRow(columnName, value) then index columns by name on whatever was
            // assigned.
            set { sdt = value; }
        }

        /// <summary>
        /// 获得DB
        /// </summary>
        /// <returns></returns>
        public virtual DBAdapter DBAdapter
        {
            // This gives callers the same adapter the object uses, for example to run related
            // statements.
            get { return DB; }
        }

        /// <summary>
        /// 获取 Result
        /// </summary>
        /// <returns></returns>
        public virtual Result result
        {
            // This is null until Insert, GetInsertSQL or ResultCount creates a Result; other
            // methods leave the previous one in place. Insert stores the key it used in Key and
            // the adapter's return value in Execute.
            get { return _result; }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Writes every column, set or not, as one INSERT and returns the adapter's ExecuteNonQuery
        /// value, or -1 on an exception. A missing key is replaced by a new GUID string, which is
        /// also kept in result.Key so the caller can still find the new row after the fields are
        /// cleared.
        /// </summary>
        public virtual Int32 Insert()
        {
            // Both a null key and an empty key count as missing, so a key set to "" through the
            // property is also replaced.
            if (_users_key == null || _users_key == "")
            {
                // Guid.ToString() gives the 36-character hyphenated form, 32 hex digits in groups
                // of 8-4-4-4-12. It is stored directly, without passing through
                // ReplaceInputedString.
                _users_key = Guid.NewGuid().ToString();
            }
            // A new Result is made on every call, so result never carries a previous insert's
            // Execute value.
            _result = new Result();
            // The key is copied into result before ClearFields runs below, because afterwards
            // _users_key is null.
            _result.Key = _users_key;

            // The column list and the value list must match one for one. Adding a column means
            // extending both here and in GetInsertSQL, ClearFields, BindRow and NewTable. A null
            // field adds nothing between its quotes, so it is written as N''. isdelete goes
            // through its getter, so the -1 marker is written as 0, for example "...,N'',0);".
            sql = "insert into users (" +
                      "users_key," +
                      "first_name," +
                      "last_name," +
                      "disaplay_name," +
                      "employee_id," +
                      "title," +
                      "domain_login_id," +
                      "system_login_id," +
                      "status," +
                      "vip_checked," +
                      "manager_checked," +
                      "description," +
                      "login_password," +
                      "org_key," +
                      "company_name," +
                      "department_name," +
                      "company_address," +
                      "fax," +
                      "email," +
                      "telephone," +
                      "mobile_phone," +
                      "msn_account," +
                      "icq_account," +
                      "manager," +
                      "technician_checked," +
                      "agent_org_key," +
                      "agent_user_key," +
                      "ldap," +
                      "user_field1," +
                      "user_field2," +
                      "user_field3," +
                      "user_field4," +
                      "user_field5," +
                      "unsend_monday_checked," +
                      "monday_start_time," +
                      "monday_end_time," +
                      "unsend_tuesday_checked," +
                      "tuesday_start_time," +
                      "tuesday_end_time," +
                      "unsend_wednesday_checked," +
                      "wednesday_start_time," +
                      "wednesday_end_time," +
                      "unsend_thursday_checked," +
                      "thursday_start_time," +
                      "thursday_end_time," +
                      "unsend_friday_checked," +
                      "friday_start_time," +
                      "friday_end_time," +
                      "unsend_saturday_checked," +
                      "saturday_start_time," +
                      "saturday_end_time," +
                      "unsend_sunday_checked," +
                      "sunday_start_time," +
                      "sunday_end_time," +
                      "isdelete" +

                      ") values (" +
                      "N'" + _users_key + "'," +

                      "N'" + _first_name + "'," +

                      "N'" + _last_name + "'," +

                      "N'" + _disaplay_name + "'," +

                      "N'" + _employee_id + "'," +

                      "N'" + _title + "'," +

                      "N'" + _domain_login_id + "'," +

                      "N'" + _system_login_id + "'," +

                      "N'" + _status + "'," +

                      "N'" + _vip_checked + "'," +

                      "N'" + _manager_checked + "'," +

                      "N'" + _description + "'," +

                      "N'" + _login_password + "'," +

                      "N'" + _org_key + "'," +

                      "N'" + _company_name + "'," +

                      "N'" + _department_name + "'," +

                      "N'" + _company_address + "'," +

                      "N'" + _fax + "'," +

                      "N'" + _email + "'," +

                      "N'" + _telephone + "'," +

                      "N'" + _mobile_phone + "'," +

                      "N'" + _msn_account + "'," +

                      "N'" + _icq_account + "'," +

                      "N'" + _manager + "'," +

                      "N'" + _technician_checked + "'," +

                      "N'" + _agent_org_key + "'," +

                      "N'" + _agent_user_key + "'," +

                      "N'" + _ldap + "'," +

                      "N'" + _user_field1 + "'," +

                      "N'" + _user_field2 + "'," +

                      "N'" + _user_field3 + "'," +

                      "N'" + _user_field4 + "'," +

                      "N'" + _user_field5 + "'," +

                      "N'" + _unsend_monday_checked + "'," +

                      "N'" + _monday_start_time + "'," +

                      "N'" + _monday_end_time + "'," +

                      "N'" + _unsend_tuesday_checked + "'," +

                      "N'" + _tuesday_start_time + "'," +

                      "N'" + _tuesday_end_time + "'," +

                      "N'" + _unsend_wednesday_checked + "'," +

                      "N'" + _wednesday_start_time + "'," +

                      "N'" + _wednesday_end_time + "'," +

                      "N'" + _unsend_thursday_checked + "'," +

                      "N'" + _thursday_start_time + "'," +

                      "N'" + _thursday_end_time + "'," +

                      "N'" + _unsend_friday_checked + "'," +

                      "N'" + _friday_start_time + "'," +

                      "N'" + _friday_end_time + "'," +

                      "N'" + _unsend_saturday_checked + "'," +

                      "N'" + _saturday_start_time + "'," +

                      "N'" + _saturday_end_time + "'," +

                      "N'" + _unsend_sunday_checked + "'," +

                      "N'" + _sunday_start_time + "'," +

                      "N'" + _sunday_end_time + "'," +

                      isdelete + ");";

            // Only the clearing and the database call sit inside the try. Building the string
            // cannot reach the catch.
            try
            {
                // The fields are cleared after sql is complete and before the call runs, so the
                // object is emptied whether the insert succeeds or throws. After the call,
                // result.Key is the only record of the key that was used.
                this.ClearFields();
                // Execute holds the adapter's return value, which is also returned, so result and
                // the return value always agree.
                _result.Execute = DB.ExecuteNonQuery(sql);
                return _result.Execute;
            }
            catch (Exception e)
            {
                // A log entry is written only when the adapter is in debug mode and its
                // SmartProductDBType value is non-zero. Otherwise the only trace of the failure is
                // the -1.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Insert Users failed ").LogTextError(e);

                // -1 in both result.Execute and the return value marks the failure. sql still
                // holds the statement that failed.
                _result.Execute = -1;
                return _result.Execute;
            }
        }

        /// <summary>
        /// Builds the same INSERT text as Insert but neither runs it nor clears the fields; the
        /// caller runs the returned string itself. It still puts a GUID into _users_key and creates
        /// a new result when the key is missing, so calling it changes the object's state.
        /// </summary>
        public virtual String GetInsertSQL()
        {
            // The same null-or-empty test as Insert, so a key generated here is reused if Insert
            // or GetInsertSQL is called again on the same object.
            if (_users_key == null || _users_key == "")
            {
                // The generated key stays in the field, because this method does not clear fields;
                // a second call returns an INSERT with the same key.
                _users_key = Guid.NewGuid().ToString();
            }
            // result is replaced here even though nothing runs, so Execute stays at its default
            // and Key holds the key in the returned SQL.
            _result = new Result();
            _result.Key = _users_key;
            // The statement text must stay identical to Insert's, in the same column order and
            // with the same null-to-N'' and isdelete handling.
            sql = "insert into users (" +
                      "users_key," +
                      "first_name," +
                      "last_name," +
                      "disaplay_name," +
                      "employee_id," +
                      "title," +
                      "domain_login_id," +
                      "system_login_id," +
                      "status," +
                      "vip_checked," +
                      "manager_checked," +
                      "description," +
                      "login_password," +
                      "org_key," +
                      "company_name," +
                      "department_name," +
                      "company_address," +
                      "fax," +
                      "email," +
                      "telephone," +
                      "mobile_phone," +
                      "msn_account," +
                      "icq_account," +
                      "manager," +
                      "technician_checked," +
                      "agent_org_key," +
                      "agent_user_key," +
                      "ldap," +
                      "user_field1," +
                      "user_field2," +
                      "user_field3," +
                      "user_field4," +
                      "user_field5," +
                      "unsend_monday_checked," +
                      "monday_start_time," +
                      "monday_end_time," +
                      "unsend_tuesday_checked," +
                      "tuesday_start_time," +
                      "tuesday_end_time," +
                      "unsend_wednesday_checked," +
                      "wednesday_start_time," +
                      "wednesday_end_time," +
                      "unsend_thursday_checked," +
                      "thursday_start_time," +
                      "thursday_end_time," +
                      "unsend_friday_checked," +
                      "friday_start_time," +
                      "friday_end_time," +
                      "unsend_saturday_checked," +
                      "saturday_start_time," +
                      "saturday_end_time," +
                      "unsend_sunday_checked," +
                      "sunday_start_time," +
                      "sunday_end_time," +
                      "isdelete" +

                      ") values (" +
                      "N'" + _users_key + "'," +

                      "N'" + _first_name + "'," +

                      "N'" + _last_name + "'," +

                      "N'" + _disaplay_name + "'," +

                      "N'" + _employee_id + "'," +

                      "N'" + _title + "'," +

                      "N'" + _domain_login_id + "'," +

                      "N'" + _system_login_id + "'," +

                      "N'" + _status + "'," +

                      "N'" + _vip_checked + "'," +

                      "N'" + _manager_checked + "'," +

                      "N'" + _description + "'," +

                      "N'" + _login_password + "'," +

                      "N'" + _org_key + "'," +

                      "N'" + _company_name + "'," +

                      "N'" + _department_name + "'," +

                      "N'" + _company_address + "'," +

                      "N'" + _fax + "'," +

                      "N'" + _email + "'," +

                      "N'" + _telephone + "'," +

                      "N'" + _mobile_phone + "'," +

                      "N'" + _msn_account + "'," +

                      "N'" + _icq_account + "'," +

                      "N'" + _manager + "'," +

                      "N'" + _technician_checked + "'," +

                      "N'" + _agent_org_key + "'," +

                      "N'" + _agent_user_key + "'," +

                      "N'" + _ldap + "'," +

                      "N'" + _user_field1 + "'," +

                      "N'" + _user_field2 + "'," +

                      "N'" + _user_field3 + "'," +

                      "N'" + _user_field4 + "'," +

                      "N'" + _user_field5 + "'," +

                      "N'" + _unsend_monday_checked + "'," +

                      "N'" + _monday_start_time + "'," +

                      "N'" + _monday_end_time + "'," +

                      "N'" + _unsend_tuesday_checked + "'," +

                      "N'" + _tuesday_start_time + "'," +

                      "N'" + _tuesday_end_time + "'," +

                      "N'" + _unsend_wednesday_checked + "'," +

                      "N'" + _wednesday_start_time + "'," +

                      "N'" + _wednesday_end_time + "'," +

                      "N'" + _unsend_thursday_checked + "'," +

                      "N'" + _thursday_start_time + "'," +

                      "N'" + _thursday_end_time + "'," +

                      "N'" + _unsend_friday_checked + "'," +

                      "N'" + _friday_start_time + "'," +

                      "N'" + _friday_end_time + "'," +

                      "N'" + _unsend_saturday_checked + "'," +

                      "N'" + _saturday_start_time + "'," +

                      "N'" + _saturday_end_time + "'," +

                      "N'" + _unsend_sunday_checked + "'," +

                      "N'" + _sunday_start_time + "'," +

                      "N'" + _sunday_end_time + "'," +

                      isdelete + ");";

            // The statement is also left in the public sql field.
            return sql;
        }


        /// <summary>
        /// - 更新操作
        /// </summary>
        /// <returns>执行结果</returns>
        public virtual Int32 Update()
        {
            // num counts the SET assignments added. Zero means there is nothing to update, and the
            // method returns -1 without touching the database.
            Int32 num = 0;
            // sql is a public field, so after the call it still shows the last statement built,
            // even though the fields have been cleared.
            sql = "Update users set ";

            // When present, the key is also written back into itself in the SET list, with the
            // same value that the WHERE clause below matches.
            if (_users_key != null)
            {
                sql += "users_key=";
                sql += "N'" + _users_key + "',";
                num++;
            }

            // Each block adds one "column=N'value'," pair, with a trailing comma, only for a
            // non-null field. An empty string still counts and sets the column to N''.
            if (_first_name != null)
            {
                sql += "first_name=";
                sql += "N'" + _first_name + "',";
                num++;
            }

            // The pairs are added in a fixed column order that matches the field order, which
            // keeps the generated statement predictable.
            if (_last_name != null)
            {
                sql += "last_name=";
                sql += "N'" + _last_name + "',";
                num++;
            }

            if (_disaplay_name != null)
            {
                sql += "disaplay_name=";
                sql += "N'" + _disaplay_name + "',";
                num++;
            }

            if (_employee_id != null)
            {
                sql += "employee_id=";
                sql += "N'" + _employee_id + "',";
                num++;
            }

            if (_title != null)
            {
                sql += "title=";
                sql += "N'" + _title + "',";
                num++;
            }

            if (_domain_login_id != null)
            {
                sql += "domain_login_id=";
                sql += "N'" + _domain_login_id + "',";
                num++;
            }

            if (_system_login_id != null)
            {
                sql += "system_login_id=";
                sql += "N'" + _system_login_id + "',";
                num++;
            }

            if (_status != null)
            {
                sql += "status=";
                sql += "N'" + _status + "',";
                num++;
            }

            if (_vip_checked != null)
            {
                sql += "vip_checked=";
                sql += "N'" + _vip_checked + "',";
                num++;
            }

            if (_manager_checked != null)
            {
                sql += "manager_checked=";
                sql += "N'" + _manager_checked + "',";
                num++;
            }

            if (_description != null)
            {
                sql += "description=";
                sql += "N'" + _description + "',";
                num++;
            }

            // login_password is written as stored, as N'...' text, like every other column.
            if (_login_password != null)
            {
                sql += "login_password=";
                sql += "N'" + _login_password + "',";
                num++;
            }

            if (_org_key != null)
            {
                sql += "org_key=";
                sql += "N'" + _org_key + "',";
                num++;
            }

            if (_company_name != null)
            {
                sql += "company_name=";
                sql += "N'" + _company_name + "',";
                num++;
            }

            if (_department_name != null)
            {
                sql += "department_name=";
                sql += "N'" + _department_name + "',";
                num++;
            }

            if (_company_address != null)
            {
                sql += "company_address=";
                sql += "N'" + _company_address + "',";
                num++;
            }

            if (_fax != null)
            {
                sql += "fax=";
                sql += "N'" + _fax + "',";
                num++;
            }

            if (_email != null)
            {
                sql += "email=";
                sql += "N'" + _email + "',";
                num++;
            }

            if (_telephone != null)
            {
                sql += "telephone=";
                sql += "N'" + _telephone + "',";
                num++;
            }

            if (_mobile_phone != null)
            {
                sql += "mobile_phone=";
                sql += "N'" + _mobile_phone + "',";
                num++;
            }

            if (_msn_account != null)
            {
                sql += "msn_account=";
                sql += "N'" + _msn_account + "',";
                num++;
            }

            if (_icq_account != null)
            {
                sql += "icq_account=";
                sql += "N'" + _icq_account + "',";
                num++;
            }

            if (_manager != null)
            {
                sql += "manager=";
                sql += "N'" + _manager + "',";
                num++;
            }

            if (_technician_checked != null)
            {
                sql += "technician_checked=";
                sql += "N'" + _technician_checked + "',";
                num++;
            }

            if (_agent_org_key != null)
            {
                sql += "agent_org_key=";
                sql += "N'" + _agent_org_key + "',";
                num++;
            }

            if (_agent_user_key != null)
            {
                sql += "agent_user_key=";
                sql += "N'" + _agent_user_key + "',";
                num++;
            }

            if (_ldap != null)
            {
                sql += "ldap=";
                sql += "N'" + _ldap + "',";
                num++;
            }

            if (_user_field1 != null)
            {
                sql += "user_field1=";
                sql += "N'" + _user_field1 + "',";
                num++;
            }

            if (_user_field2 != null)
            {
                sql += "user_field2=";
                sql += "N'" + _user_field2 + "',";
                num++;
            }

            if (_user_field3 != null)
            {
                sql += "user_field3=";
                sql += "N'" + _user_field3 + "',";
                num++;
            }

            if (_user_field4 != null)
            {
                sql += "user_field4=";
                sql += "N'" + _user_field4 + "',";
                num++;
            }

            if (_user_field5 != null)
            {
                sql += "user_field5=";
                sql += "N'" + _user_field5 + "',";
                num++;
            }

            // The weekday fields each get their own block, so any subset of the 21 flag and time
            // columns can be updated in one statement.
            if (_unsend_monday_checked != null)
            {
                sql += "unsend_monday_checked=";
                sql += "N'" + _unsend_monday_checked + "',";
                num++;
            }

            if (_monday_start_time != null)
            {
                sql += "monday_start_time=";
                sql += "N'" + _monday_start_time + "',";
                num++;
            }

            if (_monday_end_time != null)
            {
                sql += "monday_end_time=";
                sql += "N'" + _monday_end_time + "',";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                sql += "unsend_tuesday_checked=";
                sql += "N'" + _unsend_tuesday_checked + "',";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                sql += "tuesday_start_time=";
                sql += "N'" + _tuesday_start_time + "',";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                sql += "tuesday_end_time=";
                sql += "N'" + _tuesday_end_time + "',";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                sql += "unsend_wednesday_checked=";
                sql += "N'" + _unsend_wednesday_checked + "',";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                sql += "wednesday_start_time=";
                sql += "N'" + _wednesday_start_time + "',";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                sql += "wednesday_end_time=";
                sql += "N'" + _wednesday_end_time + "',";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                sql += "unsend_thursday_checked=";
                sql += "N'" + _unsend_thursday_checked + "',";
                num++;
            }

            if (_thursday_start_time != null)
            {
                sql += "thursday_start_time=";
                sql += "N'" + _thursday_start_time + "',";
                num++;
            }

            if (_thursday_end_time != null)
            {
                sql += "thursday_end_time=";
                sql += "N'" + _thursday_end_time + "',";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                sql += "unsend_friday_checked=";
                sql += "N'" + _unsend_friday_checked + "',";
                num++;
            }

            if (_friday_start_time != null)
            {
                sql += "friday_start_time=";
                sql += "N'" + _friday_start_time + "',";
                num++;
            }

            if (_friday_end_time != null)
            {
                sql += "friday_end_time=";
                sql += "N'" + _friday_end_time + "',";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                sql += "unsend_saturday_checked=";
                sql += "N'" + _unsend_saturday_checked + "',";
                num++;
            }

            if (_saturday_start_time != null)
            {
                sql += "saturday_start_time=";
                sql += "N'" + _saturday_start_time + "',";
                num++;
            }

            if (_saturday_end_time != null)
            {
                sql += "saturday_end_time=";
                sql += "N'" + _saturday_end_time + "',";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                sql += "unsend_sunday_checked=";
                sql += "N'" + _unsend_sunday_checked + "',";
                num++;
            }

            if (_sunday_start_time != null)
            {
                sql += "sunday_start_time=";
                sql += "N'" + _sunday_start_time + "',";
                num++;
            }

            // sunday_end_time is the last text column. Only isdelete can follow it in the SET
            // list.
            if (_sunday_end_time != null)
            {
                sql += "sunday_end_time=";
                sql += "N'" + _sunday_end_time + "',";
                num++;
            }

            // isdelete is written without quotes because it is numeric, and only when it differs
            // from the -1 marker. A 0 set explicitly is still written.
            if (_isdelete != -1)
            {
                sql += "isdelete=";
                sql += _isdelete + ",";
                num++;
            }

            // Every pair ends in a comma, so the last character is dropped. For example "Update
            // users set first_name=N'abc',isdelete=1," becomes "Update users set
            // first_name=N'abc',isdelete=1".
            if (num >= 1)
                sql = sql.Substring(0, sql.Length - 1);

            // Both the success path and the empty case sit inside the try, so any exception from
            // the adapter becomes -1.
            try
            {
                if (num >= 1)
                {
                    // The key is matched as plain '...' text, unlike the N'...' used in SET. If
                    // _users_key is null the clause becomes users_key = '' .
                    sql += "  where users_key = '" + _users_key + "' ;";
                    // Clearing happens before the call, so the fields are reset even when
                    // ExecuteNonQuery throws.
                    this.ClearFields();
                    // The adapter's ExecuteNonQuery result is returned directly. Unlike Insert,
                    // nothing is stored in result.
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no field set the update is refused. In debug mode a log entry without
                    // an inner exception is written.
                    if (DB.DebugMode && DB.SmartProductDBType != 0)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Users failed ").LogTextError();
                    // -1 is also what the catch returns, so the caller cannot tell a refused
                    // update from a failed one.
                    return -1;
                }
            }
            catch (Exception e)
            {
                // The catch logs under the same condition as the other methods and does not
                // rethrow.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Users failed ").LogTextError(e);
                // The fields are already cleared if the exception came from ExecuteNonQuery.
                return -1;
            }
        }

        /// <summary>
        /// Builds the same UPDATE text as Update without running it or clearing fields. When no
        /// field is set, both the comma trim and the WHERE clause are skipped, so it returns the
        /// bare "Update users set " prefix rather than an empty string. Callers need to check for
        /// that before running it.
        /// </summary>
        public virtual String GetUpdateSQL()
        {
            // num decides both the trim and whether a WHERE clause is appended below.
            Int32 num = 0;
            // The statement is built in the public sql field, replacing whatever it held before.
            sql = "Update users set ";

            // The same key-in-SET behaviour as Update: a set key is written back into itself.
            if (_users_key != null)
            {
                sql += "users_key=";
                sql += "N'" + _users_key + "',";
                num++;
            }

            // The field order of the blocks matches Update's, so both methods produce the same
            // text for the same fields.
            if (_first_name != null)
            {
                sql += "first_name=";
                sql += "N'" + _first_name + "',";
                num++;
            }

            if (_last_name != null)
            {
                sql += "last_name=";
                sql += "N'" + _last_name + "',";
                num++;
            }

            if (_disaplay_name != null)
            {
                sql += "disaplay_name=";
                sql += "N'" + _disaplay_name + "',";
                num++;
            }

            if (_employee_id != null)
            {
                sql += "employee_id=";
                sql += "N'" + _employee_id + "',";
                num++;
            }

            if (_title != null)
            {
                sql += "title=";
                sql += "N'" + _title + "',";
                num++;
            }

            if (_domain_login_id != null)
            {
                sql += "domain_login_id=";
                sql += "N'" + _domain_login_id + "',";
                num++;
            }

            if (_system_login_id != null)
            {
                sql += "system_login_id=";
                sql += "N'" + _system_login_id + "',";
                num++;
            }

            if (_status != null)
            {
                sql += "status=";
                sql += "N'" + _status + "',";
                num++;
            }

            if (_vip_checked != null)
            {
                sql += "vip_checked=";
                sql += "N'" + _vip_checked + "',";
                num++;
            }

            if (_manager_checked != null)
            {
                sql += "manager_checked=";
                sql += "N'" + _manager_checked + "',";
                num++;
            }

            if (_description != null)
            {
                sql += "description=";
                sql += "N'" + _description + "',";
                num++;
            }

            // The password column is included only when set, as in Update.
            if (_login_password != null)
            {
                sql += "login_password=";
                sql += "N'" + _login_password + "',";
                num++;
            }

            if (_org_key != null)
            {
                sql += "org_key=";
                sql += "N'" + _org_key + "',";
                num++;
            }

            if (_company_name != null)
            {
                sql += "company_name=";
                sql += "N'" + _company_name + "',";
                num++;
            }

            if (_department_name != null)
            {
                sql += "department_name=";
                sql += "N'" + _department_name + "',";
                num++;
            }

            if (_company_address != null)
            {
                sql += "company_address=";
                sql += "N'" + _company_address + "',";
                num++;
            }

            if (_fax != null)
            {
                sql += "fax=";
                sql += "N'" + _fax + "',";
                num++;
            }

            if (_email != null)
            {
                sql += "email=";
                sql += "N'" + _email + "',";
                num++;
            }

            if (_telephone != null)
            {
                sql += "telephone=";
                sql += "N'" + _telephone + "',";
                num++;
            }

            if (_mobile_phone != null)
            {
                sql += "mobile_phone=";
                sql += "N'" + _mobile_phone + "',";
                num++;
            }

            if (_msn_account != null)
            {
                sql += "msn_account=";
                sql += "N'" + _msn_account + "',";
                num++;
            }

            if (_icq_account != null)
            {
                sql += "icq_account=";
                sql += "N'" + _icq_account + "',";
                num++;
            }

            if (_manager != null)
            {
                sql += "manager=";
                sql += "N'" + _manager + "',";
                num++;
            }

            if (_technician_checked != null)
            {
                sql += "technician_checked=";
                sql += "N'" + _technician_checked + "',";
                num++;
            }

            if (_agent_org_key != null)
            {
                sql += "agent_org_key=";
                sql += "N'" + _agent_org_key + "',";
                num++;
            }

            if (_agent_user_key != null)
            {
                sql += "agent_user_key=";
                sql += "N'" + _agent_user_key + "',";
                num++;
            }

            if (_ldap != null)
            {
                sql += "ldap=";
                sql += "N'" + _ldap + "',";
                num++;
            }

            if (_user_field1 != null)
            {
                sql += "user_field1=";
                sql += "N'" + _user_field1 + "',";
                num++;
            }

            if (_user_field2 != null)
            {
                sql += "user_field2=";
                sql += "N'" + _user_field2 + "',";
                num++;
            }

            if (_user_field3 != null)
            {
                sql += "user_field3=";
                sql += "N'" + _user_field3 + "',";
                num++;
            }

            if (_user_field4 != null)
            {
                sql += "user_field4=";
                sql += "N'" + _user_field4 + "',";
                num++;
            }

            if (_user_field5 != null)
            {
                sql += "user_field5=";
                sql += "N'" + _user_field5 + "',";
                num++;
            }

            // The Monday fields start the weekday blocks, which run Monday to Sunday.
            if (_unsend_monday_checked != null)
            {
                sql += "unsend_monday_checked=";
                sql += "N'" + _unsend_monday_checked + "',";
                num++;
            }

            if (_monday_start_time != null)
            {
                sql += "monday_start_time=";
                sql += "N'" + _monday_start_time + "',";
                num++;
            }

            if (_monday_end_time != null)
            {
                sql += "monday_end_time=";
                sql += "N'" + _monday_end_time + "',";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                sql += "unsend_tuesday_checked=";
                sql += "N'" + _unsend_tuesday_checked + "',";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                sql += "tuesday_start_time=";
                sql += "N'" + _tuesday_start_time + "',";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                sql += "tuesday_end_time=";
                sql += "N'" + _tuesday_end_time + "',";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                sql += "unsend_wednesday_checked=";
                sql += "N'" + _unsend_wednesday_checked + "',";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                sql += "wednesday_start_time=";
                sql += "N'" + _wednesday_start_time + "',";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                sql += "wednesday_end_time=";
                sql += "N'" + _wednesday_end_time + "',";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                sql += "unsend_thursday_checked=";
                sql += "N'" + _unsend_thursday_checked + "',";
                num++;
            }

            if (_thursday_start_time != null)
            {
                sql += "thursday_start_time=";
                sql += "N'" + _thursday_start_time + "',";
                num++;
            }

            if (_thursday_end_time != null)
            {
                sql += "thursday_end_time=";
                sql += "N'" + _thursday_end_time + "',";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                sql += "unsend_friday_checked=";
                sql += "N'" + _unsend_friday_checked + "',";
                num++;
            }

            if (_friday_start_time != null)
            {
                sql += "friday_start_time=";
                sql += "N'" + _friday_start_time + "',";
                num++;
            }

            if (_friday_end_time != null)
            {
                sql += "friday_end_time=";
                sql += "N'" + _friday_end_time + "',";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                sql += "unsend_saturday_checked=";
                sql += "N'" + _unsend_saturday_checked + "',";
                num++;
            }

            if (_saturday_start_time != null)
            {
                sql += "saturday_start_time=";
                sql += "N'" + _saturday_start_time + "',";
                num++;
            }

            if (_saturday_end_time != null)
            {
                sql += "saturday_end_time=";
                sql += "N'" + _saturday_end_time + "',";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                sql += "unsend_sunday_checked=";
                sql += "N'" + _unsend_sunday_checked + "',";
                num++;
            }

            if (_sunday_start_time != null)
            {
                sql += "sunday_start_time=";
                sql += "N'" + _sunday_start_time + "',";
                num++;
            }

            if (_sunday_end_time != null)
            {
                sql += "sunday_end_time=";
                sql += "N'" + _sunday_end_time + "',";
                num++;
            }

            // The isdelete rule is the same as Update's: it is included, unquoted, only when not
            // -1.
            if (_isdelete != -1)
            {
                sql += "isdelete=";
                sql += _isdelete + ",";
                num++;
            }

            // Only one character is removed, the comma after the last pair.
            if (num >= 1)
                sql = sql.Substring(0, sql.Length - 1);

            // Three spaces precede the semicolon here, unlike Update's single space. The statement
            // is otherwise the same.
            if (num >= 1)
                sql += "  where users_key = '" + _users_key + "'   ;";
            // No fields are cleared, so the object can go on to build an INSERT or run Update with
            // the same values.
            return sql;
        }

        /// <summary>
        /// - 删除操作
        /// </summary>
        /// <returns>执行结果</returns>
        public virtual Int32 Delete()
        {
            // num counts conditions. With none the method refuses to run, so an empty object never
            // deletes every row.
            Int32 num = 0;
            // where collects conditions, each prefixed with " And  ". getWhereString later removes
            // the first And, so the list reads col=... And col=... .
            String where = String.Empty;
            // There is no soft delete here: this is a real DELETE, even though the table has an
            // isdelete column.
            sql = "Delete From users ";
            // A set key alone is enough to target one row. Every other non-null field narrows the
            // match further, since all conditions are joined with And.
            if (_users_key != null)
            {
                where += " And  users_key=";

                where += "N'" + _users_key + "'";
                num++;
            }

            // Conditions are exact equality matches on the stored text; nothing here supports
            // partial matches.
            if (_first_name != null)
            {
                where += " And  first_name=";

                where += "N'" + _first_name + "'";
                num++;
            }

            if (_last_name != null)
            {
                where += " And  last_name=";

                where += "N'" + _last_name + "'";
                num++;
            }

            if (_disaplay_name != null)
            {
                where += " And  disaplay_name=";

                where += "N'" + _disaplay_name + "'";
                num++;
            }

            if (_employee_id != null)
            {
                where += " And  employee_id=";

                where += "N'" + _employee_id + "'";
                num++;
            }

            if (_title != null)
            {
                where += " And  title=";

                where += "N'" + _title + "'";
                num++;
            }

            if (_domain_login_id != null)
            {
                where += " And  domain_login_id=";

                where += "N'" + _domain_login_id + "'";
                num++;
            }

            if (_system_login_id != null)
            {
                where += " And  system_login_id=";

                where += "N'" + _system_login_id + "'";
                num++;
            }

            if (_status != null)
            {
                where += " And  status=";

                where += "N'" + _status + "'";
                num++;
            }

            if (_vip_checked != null)
            {
                where += " And  vip_checked=";

                where += "N'" + _vip_checked + "'";
                num++;
            }

            if (_manager_checked != null)
            {
                where += " And  manager_checked=";

                where += "N'" + _manager_checked + "'";
                num++;
            }

            if (_description != null)
            {
                where += " And  description=";

                where += "N'" + _description + "'";
                num++;
            }

            // A set password adds one more equality condition on login_password.
            if (_login_password != null)
            {
                where += " And  login_password=";

                where += "N'" + _login_password + "'";
                num++;
            }

            if (_org_key != null)
            {
                where += " And  org_key=";

                where += "N'" + _org_key + "'";
                num++;
            }

            if (_company_name != null)
            {
                where += " And  company_name=";

                where += "N'" + _company_name + "'";
                num++;
            }

            if (_department_name != null)
            {
                where += " And  department_name=";

                where += "N'" + _department_name + "'";
                num++;
            }

            if (_company_address != null)
            {
                where += " And  company_address=";

                where += "N'" + _company_address + "'";
                num++;
            }

            if (_fax != null)
            {
                where += " And  fax=";

                where += "N'" + _fax + "'";
                num++;
            }

            if (_email != null)
            {
                where += " And  email=";

                where += "N'" + _email + "'";
                num++;
            }

            if (_telephone != null)
            {
                where += " And  telephone=";

                where += "N'" + _telephone + "'";
                num++;
            }

            if (_mobile_phone != null)
            {
                where += " And  mobile_phone=";

                where += "N'" + _mobile_phone + "'";
                num++;
            }

            if (_msn_account != null)
            {
                where += " And  msn_account=";

                where += "N'" + _msn_account + "'";
                num++;
            }

            if (_icq_account != null)
            {
                where += " And  icq_account=";

                where += "N'" + _icq_account + "'";
                num++;
            }

            if (_manager != null)
            {
                where += " And  manager=";

                where += "N'" + _manager + "'";
                num++;
            }

            if (_technician_checked != null)
            {
                where += " And  technician_checked=";

                where += "N'" + _technician_checked + "'";
                num++;
            }

            if (_agent_org_key != null)
            {
                where += " And  agent_org_key=";

                where += "N'" + _agent_org_key + "'";
                num++;
            }

            if (_agent_user_key != null)
            {
                where += " And  agent_user_key=";

                where += "N'" + _agent_user_key + "'";
                num++;
            }

            if (_ldap != null)
            {
                where += " And  ldap=";

                where += "N'" + _ldap + "'";
                num++;
            }

            if (_user_field1 != null)
            {
                where += " And  user_field1=";

                where += "N'" + _user_field1 + "'";
                num++;
            }

            if (_user_field2 != null)
            {
                where += " And  user_field2=";

                where += "N'" + _user_field2 + "'";
                num++;
            }

            if (_user_field3 != null)
            {
                where += " And  user_field3=";

                where += "N'" + _user_field3 + "'";
                num++;
            }

            if (_user_field4 != null)
            {
                where += " And  user_field4=";

                where += "N'" + _user_field4 + "'";
                num++;
            }

            if (_user_field5 != null)
            {
                where += " And  user_field5=";

                where += "N'" + _user_field5 + "'";
                num++;
            }

            // The weekday conditions follow the same pattern: each field is optional and is
            // matched exactly.
            if (_unsend_monday_checked != null)
            {
                where += " And  unsend_monday_checked=";

                where += "N'" + _unsend_monday_checked + "'";
                num++;
            }

            if (_monday_start_time != null)
            {
                where += " And  monday_start_time=";

                where += "N'" + _monday_start_time + "'";
                num++;
            }

            if (_monday_end_time != null)
            {
                where += " And  monday_end_time=";

                where += "N'" + _monday_end_time + "'";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                where += " And  unsend_tuesday_checked=";

                where += "N'" + _unsend_tuesday_checked + "'";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                where += " And  tuesday_start_time=";

                where += "N'" + _tuesday_start_time + "'";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                where += " And  tuesday_end_time=";

                where += "N'" + _tuesday_end_time + "'";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                where += " And  unsend_wednesday_checked=";

                where += "N'" + _unsend_wednesday_checked + "'";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                where += " And  wednesday_start_time=";

                where += "N'" + _wednesday_start_time + "'";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                where += " And  wednesday_end_time=";

                where += "N'" + _wednesday_end_time + "'";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                where += " And  unsend_thursday_checked=";

                where += "N'" + _unsend_thursday_checked + "'";
                num++;
            }

            if (_thursday_start_time != null)
            {
                where += " And  thursday_start_time=";

                where += "N'" + _thursday_start_time + "'";
                num++;
            }

            if (_thursday_end_time != null)
            {
                where += " And  thursday_end_time=";

                where += "N'" + _thursday_end_time + "'";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                where += " And  unsend_friday_checked=";

                where += "N'" + _unsend_friday_checked + "'";
                num++;
            }

            if (_friday_start_time != null)
            {
                where += " And  friday_start_time=";

                where += "N'" + _friday_start_time + "'";
                num++;
            }

            if (_friday_end_time != null)
            {
                where += " And  friday_end_time=";

                where += "N'" + _friday_end_time + "'";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                where += " And  unsend_saturday_checked=";

                where += "N'" + _unsend_saturday_checked + "'";
                num++;
            }

            if (_saturday_start_time != null)
            {
                where += " And  saturday_start_time=";

                where += "N'" + _saturday_start_time + "'";
                num++;
            }

            if (_saturday_end_time != null)
            {
                where += " And  saturday_end_time=";

                where += "N'" + _saturday_end_time + "'";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                where += " And  unsend_sunday_checked=";

                where += "N'" + _unsend_sunday_checked + "'";
                num++;
            }

            if (_sunday_start_time != null)
            {
                where += " And  sunday_start_time=";

                where += "N'" + _sunday_start_time + "'";
                num++;
            }

            if (_sunday_end_time != null)
            {
                where += " And  sunday_end_time=";

                where += "N'" + _sunday_end_time + "'";
                num++;
            }

            // isdelete is compared unquoted. Because -1 is the unset marker, this object cannot
            // match rows on isdelete = -1.
            if (_isdelete != -1)
            {
                where += " And  isdelete=";

                where += _isdelete;
                num++;
            }

            // The try covers only execution and logging; building the conditions cannot throw.
            try
            {
                // For example, key "k1" and isdelete 0 give " And  users_key=N'k1' And
                // isdelete=0", which becomes "   users_key=N'k1' And  isdelete=0".
                if (num >= 1)
                {
                    where = getWhereString(where);
                    // The statement ends with a semicolon after the condition.
                    sql += " where " + where + ";";
                    // The fields are cleared before execution, as in Insert and Update.
                    this.ClearFields();
                    // The adapter's return value is passed straight to the caller.
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // No conditions means -1 and no statement runs. In debug mode a log entry is
                    // written.
                    if (DB.DebugMode && DB.SmartProductDBType != 0)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Delete Users failed ").LogTextError();
                    // This refusal keeps an empty object from producing "Delete From users" with
                    // no WHERE clause.
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the adapter are logged in debug mode and turned into -1.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Delete Users failed ").LogTextError(e);
                // The fields are already cleared at this point if the failure came from the delete
                // itself.
                return -1;
            }
        }

        /// <summary>
        /// Builds the same DELETE as Delete without running it or clearing fields. It returns an
        /// empty string when no condition is set, so a caller can test the result with a length
        /// check.
        /// </summary>
        public virtual String GetDeleteSQL()
        {
            // num counts the conditions, as in Delete.
            Int32 num = 0;
            String where = String.Empty;
            // The prefix is replaced below by String.Empty if no condition is found.
            sql = "Delete From users ";
            // The key condition comes first whenever the key is set.
            if (_users_key != null)
            {
                where += " And  users_key=";

                where += "N'" + _users_key + "'";
                num++;
            }

            if (_first_name != null)
            {
                where += " And  first_name=";

                where += "N'" + _first_name + "'";
                num++;
            }

            if (_last_name != null)
            {
                where += " And  last_name=";

                where += "N'" + _last_name + "'";
                num++;
            }

            if (_disaplay_name != null)
            {
                where += " And  disaplay_name=";

                where += "N'" + _disaplay_name + "'";
                num++;
            }

            if (_employee_id != null)
            {
                where += " And  employee_id=";

                where += "N'" + _employee_id + "'";
                num++;
            }

            if (_title != null)
            {
                where += " And  title=";

                where += "N'" + _title + "'";
                num++;
            }

            if (_domain_login_id != null)
            {
                where += " And  domain_login_id=";

                where += "N'" + _domain_login_id + "'";
                num++;
            }

            if (_system_login_id != null)
            {
                where += " And  system_login_id=";

                where += "N'" + _system_login_id + "'";
                num++;
            }

            if (_status != null)
            {
                where += " And  status=";

                where += "N'" + _status + "'";
                num++;
            }

            if (_vip_checked != null)
            {
                where += " And  vip_checked=";

                where += "N'" + _vip_checked + "'";
                num++;
            }

            if (_manager_checked != null)
            {
                where += " And  manager_checked=";

                where += "N'" + _manager_checked + "'";
                num++;
            }

            if (_description != null)
            {
                where += " And  description=";

                where += "N'" + _description + "'";
                num++;
            }

            if (_login_password != null)
            {
                where += " And  login_password=";

                where += "N'" + _login_password + "'";
                num++;
            }

            if (_org_key != null)
            {
                where += " And  org_key=";

                where += "N'" + _org_key + "'";
                num++;
            }

            if (_company_name != null)
            {
                where += " And  company_name=";

                where += "N'" + _company_name + "'";
                num++;
            }

            if (_department_name != null)
            {
                where += " And  department_name=";

                where += "N'" + _department_name + "'";
                num++;
            }

            if (_company_address != null)
            {
                where += " And  company_address=";

                where += "N'" + _company_address + "'";
                num++;
            }

            if (_fax != null)
            {
                where += " And  fax=";

                where += "N'" + _fax + "'";
                num++;
            }

            if (_email != null)
            {
                where += " And  email=";

                where += "N'" + _email + "'";
                num++;
            }

            if (_telephone != null)
            {
                where += " And  telephone=";

                where += "N'" + _telephone + "'";
                num++;
            }

            if (_mobile_phone != null)
            {
                where += " And  mobile_phone=";

                where += "N'" + _mobile_phone + "'";
                num++;
            }

            if (_msn_account != null)
            {
                where += " And  msn_account=";

                where += "N'" + _msn_account + "'";
                num++;
            }

            if (_icq_account != null)
            {
                where += " And  icq_account=";

                where += "N'" + _icq_account + "'";
                num++;
            }

            if (_manager != null)
            {
                where += " And  manager=";

                where += "N'" + _manager + "'";
                num++;
            }

            if (_technician_checked != null)
            {
                where += " And  technician_checked=";

                where += "N'" + _technician_checked + "'";
                num++;
            }

            if (_agent_org_key != null)
            {
                where += " And  agent_org_key=";

                where += "N'" + _agent_org_key + "'";
                num++;
            }

            if (_agent_user_key != null)
            {
                where += " And  agent_user_key=";

                where += "N'" + _agent_user_key + "'";
                num++;
            }

            if (_ldap != null)
            {
                where += " And  ldap=";

                where += "N'" + _ldap + "'";
                num++;
            }

            if (_user_field1 != null)
            {
                where += " And  user_field1=";

                where += "N'" + _user_field1 + "'";
                num++;
            }

            if (_user_field2 != null)
            {
                where += " And  user_field2=";

                where += "N'" + _user_field2 + "'";
                num++;
            }

            if (_user_field3 != null)
            {
                where += " And  user_field3=";

                where += "N'" + _user_field3 + "'";
                num++;
            }

            if (_user_field4 != null)
            {
                where += " And  user_field4=";

                where += "N'" + _user_field4 + "'";
                num++;
            }

            if (_user_field5 != null)
            {
                where += " And  user_field5=";

                where += "N'" + _user_field5 + "'";
                num++;
            }

            if (_unsend_monday_checked != null)
            {
                where += " And  unsend_monday_checked=";

                where += "N'" + _unsend_monday_checked + "'";
                num++;
            }

            if (_monday_start_time != null)
            {
                where += " And  monday_start_time=";

                where += "N'" + _monday_start_time + "'";
                num++;
            }

            if (_monday_end_time != null)
            {
                where += " And  monday_end_time=";

                where += "N'" + _monday_end_time + "'";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                where += " And  unsend_tuesday_checked=";

                where += "N'" + _unsend_tuesday_checked + "'";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                where += " And  tuesday_start_time=";

                where += "N'" + _tuesday_start_time + "'";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                where += " And  tuesday_end_time=";

                where += "N'" + _tuesday_end_time + "'";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                where += " And  unsend_wednesday_checked=";

                where += "N'" + _unsend_wednesday_checked + "'";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                where += " And  wednesday_start_time=";

                where += "N'" + _wednesday_start_time + "'";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                where += " And  wednesday_end_time=";

                where += "N'" + _wednesday_end_time + "'";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                where += " And  unsend_thursday_checked=";

                where += "N'" + _unsend_thursday_checked + "'";
                num++;
            }

            if (_thursday_start_time != null)
            {
                where += " And  thursday_start_time=";

                where += "N'" + _thursday_start_time + "'";
                num++;
            }

            if (_thursday_end_time != null)
            {
                where += " And  thursday_end_time=";

                where += "N'" + _thursday_end_time + "'";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                where += " And  unsend_friday_checked=";

                where += "N'" + _unsend_friday_checked + "'";
                num++;
            }

            if (_friday_start_time != null)
            {
                where += " And  friday_start_time=";

                where += "N'" + _friday_start_time + "'";
                num++;
            }

            if (_friday_end_time != null)
            {
                where += " And  friday_end_time=";

                where += "N'" + _friday_end_time + "'";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                where += " And  unsend_saturday_checked=";

                where += "N'" + _unsend_saturday_checked + "'";
                num++;
            }

            if (_saturday_start_time != null)
            {
                where += " And  saturday_start_time=";

                where += "N'" + _saturday_start_time + "'";
                num++;
            }

            if (_saturday_end_time != null)
            {
                where += " And  saturday_end_time=";

                where += "N'" + _saturday_end_time + "'";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                where += " And  unsend_sunday_checked=";

                where += "N'" + _unsend_sunday_checked + "'";
                num++;
            }

            if (_sunday_start_time != null)
            {
                where += " And  sunday_start_time=";

                where += "N'" + _sunday_start_time + "'";
                num++;
            }

            if (_sunday_end_time != null)
            {
                where += " And  sunday_end_time=";

                where += "N'" + _sunday_end_time + "'";
                num++;
            }

            // isdelete is included only when not -1, unquoted.
            if (_isdelete != -1)
            {
                where += " And  isdelete=";

                where += _isdelete;
                num++;
            }

            // At least one condition guarantees that the "=" getWhereString searches for is
            // present.
            if (num >= 1)
            {
                where = getWhereString(where);
                // The same text Delete would run, ending with a semicolon.
                sql += " where " + where + ";";
            }
            else
                sql = String.Empty;
            // This is either a complete DELETE statement or an empty string; it is never a DELETE
            // without a WHERE clause.
            return sql;
        }

        /// <summary>
        /// - 检索操作
        /// </summary>
        /// <returns>检索结果</returns>
        public virtual DataTable Search()
        {
            // num counts the conditions taken from non-null fields; zero means no WHERE clause and
            // every row is selected.
            Int32 num = 0;
            String where = String.Empty;
            String getstr = String.Empty;
            // Condition replaces the column list word for word, for example "Count(*) as Count"
            // gives one row with one column. The default selects every users column.
            if (Condition.Length > 0)
            {
                // The missing trailing space after users does no harm, because the WHERE and ORDER
                // BY parts each start with a space.
                getstr = "Select " + Condition + " From users";
            }
            else
            {
                getstr = "Select users.*  From users ";
            }
            // The key condition is first when set; with only the key set the search returns at
            // most the rows with that key.
            if (_users_key != null)
            {
                where += " And  users_key=";

                where += "N'" + _users_key + "'";
                num++;
            }

            // Each non-null field adds one exact-match And condition, the same scheme Delete uses.
            if (_first_name != null)
            {
                where += " And  first_name=";

                where += "N'" + _first_name + "'";
                num++;
            }

            if (_last_name != null)
            {
                where += " And  last_name=";

                where += "N'" + _last_name + "'";
                num++;
            }

            if (_disaplay_name != null)
            {
                where += " And  disaplay_name=";

                where += "N'" + _disaplay_name + "'";
                num++;
            }

            if (_employee_id != null)
            {
                where += " And  employee_id=";

                where += "N'" + _employee_id + "'";
                num++;
            }

            if (_title != null)
            {
                where += " And  title=";

                where += "N'" + _title + "'";
                num++;
            }

            if (_domain_login_id != null)
            {
                where += " And  domain_login_id=";

                where += "N'" + _domain_login_id + "'";
                num++;
            }

            if (_system_login_id != null)
            {
                where += " And  system_login_id=";

                where += "N'" + _system_login_id + "'";
                num++;
            }

            if (_status != null)
            {
                where += " And  status=";

                where += "N'" + _status + "'";
                num++;
            }

            if (_vip_checked != null)
            {
                where += " And  vip_checked=";

                where += "N'" + _vip_checked + "'";
                num++;
            }

            if (_manager_checked != null)
            {
                where += " And  manager_checked=";

                where += "N'" + _manager_checked + "'";
                num++;
            }

            if (_description != null)
            {
                where += " And  description=";

                where += "N'" + _description + "'";
                num++;
            }

            // A set password adds an equality condition on login_password.
            if (_login_password != null)
            {
                where += " And  login_password=";

                where += "N'" + _login_password + "'";
                num++;
            }

            if (_org_key != null)
            {
                where += " And  org_key=";

                where += "N'" + _org_key + "'";
                num++;
            }

            if (_company_name != null)
            {
                where += " And  company_name=";

                where += "N'" + _company_name + "'";
                num++;
            }

            if (_department_name != null)
            {
                where += " And  department_name=";

                where += "N'" + _department_name + "'";
                num++;
            }

            if (_company_address != null)
            {
                where += " And  company_address=";

                where += "N'" + _company_address + "'";
                num++;
            }

            if (_fax != null)
            {
                where += " And  fax=";

                where += "N'" + _fax + "'";
                num++;
            }

            if (_email != null)
            {
                where += " And  email=";

                where += "N'" + _email + "'";
                num++;
            }

            if (_telephone != null)
            {
                where += " And  telephone=";

                where += "N'" + _telephone + "'";
                num++;
            }

            if (_mobile_phone != null)
            {
                where += " And  mobile_phone=";

                where += "N'" + _mobile_phone + "'";
                num++;
            }

            if (_msn_account != null)
            {
                where += " And  msn_account=";

                where += "N'" + _msn_account + "'";
                num++;
            }

            if (_icq_account != null)
            {
                where += " And  icq_account=";

                where += "N'" + _icq_account + "'";
                num++;
            }

            if (_manager != null)
            {
                where += " And  manager=";

                where += "N'" + _manager + "'";
                num++;
            }

            if (_technician_checked != null)
            {
                where += " And  technician_checked=";

                where += "N'" + _technician_checked + "'";
                num++;
            }

            if (_agent_org_key != null)
            {
                where += " And  agent_org_key=";

                where += "N'" + _agent_org_key + "'";
                num++;
            }

            if (_agent_user_key != null)
            {
                where += " And  agent_user_key=";

                where += "N'" + _agent_user_key + "'";
                num++;
            }

            if (_ldap != null)
            {
                where += " And  ldap=";

                where += "N'" + _ldap + "'";
                num++;
            }

            if (_user_field1 != null)
            {
                where += " And  user_field1=";

                where += "N'" + _user_field1 + "'";
                num++;
            }

            if (_user_field2 != null)
            {
                where += " And  user_field2=";

                where += "N'" + _user_field2 + "'";
                num++;
            }

            if (_user_field3 != null)
            {
                where += " And  user_field3=";

                where += "N'" + _user_field3 + "'";
                num++;
            }

            if (_user_field4 != null)
            {
                where += " And  user_field4=";

                where += "N'" + _user_field4 + "'";
                num++;
            }

            if (_user_field5 != null)
            {
                where += " And  user_field5=";

                where += "N'" + _user_field5 + "'";
                num++;
            }

            // The weekday blocks follow the same pattern as the other fields.
            if (_unsend_monday_checked != null)
            {
                where += " And  unsend_monday_checked=";

                where += "N'" + _unsend_monday_checked + "'";
                num++;
            }

            if (_monday_start_time != null)
            {
                where += " And  monday_start_time=";

                where += "N'" + _monday_start_time + "'";
                num++;
            }

            if (_monday_end_time != null)
            {
                where += " And  monday_end_time=";

                where += "N'" + _monday_end_time + "'";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                where += " And  unsend_tuesday_checked=";

                where += "N'" + _unsend_tuesday_checked + "'";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                where += " And  tuesday_start_time=";

                where += "N'" + _tuesday_start_time + "'";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                where += " And  tuesday_end_time=";

                where += "N'" + _tuesday_end_time + "'";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                where += " And  unsend_wednesday_checked=";

                where += "N'" + _unsend_wednesday_checked + "'";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                where += " And  wednesday_start_time=";

                where += "N'" + _wednesday_start_time + "'";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                where += " And  wednesday_end_time=";

                where += "N'" + _wednesday_end_time + "'";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                where += " And  unsend_thursday_checked=";

                where += "N'" + _unsend_thursday_checked + "'";
                num++;
            }

            if (_thursday_start_time != null)
            {
                where += " And  thursday_start_time=";

                where += "N'" + _thursday_start_time + "'";
                num++;
            }

            if (_thursday_end_time != null)
            {
                where += " And  thursday_end_time=";

                where += "N'" + _thursday_end_time + "'";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                where += " And  unsend_friday_checked=";

                where += "N'" + _unsend_friday_checked + "'";
                num++;
            }

            if (_friday_start_time != null)
            {
                where += " And  friday_start_time=";

                where += "N'" + _friday_start_time + "'";
                num++;
            }

            if (_friday_end_time != null)
            {
                where += " And  friday_end_time=";

                where += "N'" + _friday_end_time + "'";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                where += " And  unsend_saturday_checked=";

                where += "N'" + _unsend_saturday_checked + "'";
                num++;
            }

            if (_saturday_start_time != null)
            {
                where += " And  saturday_start_time=";

                where += "N'" + _saturday_start_time + "'";
                num++;
            }

            if (_saturday_end_time != null)
            {
                where += " And  saturday_end_time=";

                where += "N'" + _saturday_end_time + "'";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                where += " And  unsend_sunday_checked=";

                where += "N'" + _unsend_sunday_checked + "'";
                num++;
            }

            if (_sunday_start_time != null)
            {
                where += " And  sunday_start_time=";

                where += "N'" + _sunday_start_time + "'";
                num++;
            }

            if (_sunday_end_time != null)
            {
                where += " And  sunday_end_time=";

                where += "N'" + _sunday_end_time + "'";
                num++;
            }

            // isdelete is matched only when it is not -1. To find rows with isdelete 0, set it to
            // 0 explicitly.
            if (_isdelete != -1)
            {
                where += " And  isdelete=";

                where += _isdelete;
                num++;
            }

            // getWhereString removes only the first " And", so the remaining conditions stay
            // joined.
            if (num >= 1)
            {
                where = getWhereString(where);
                // A trailing space is kept so the ORDER BY below still parses.
                getstr += " where " + where + " ";
            }

            // OrderBy is appended word for word after the optional WHERE, for example "last_name
            // ASC".
            if (OrderBy.Length > 0)
            {
                getstr += " order by " + OrderBy;
            }

            try
            {
                // Fields are cleared after the query text is built but before it runs, so this
                // call uses up the search criteria. A second Search with no new settings matches
                // all rows, unless a single-row result was bound.
                ClearFields();
                // The adapter is given the table name, the query and the existing sdt. This method
                // then reads sdt's rows, so results are expected in the table the object already
                // owns.
                DB.GetDataTable("Users", getstr, sdt);
                // Only a single-row result is loaded back into the fields. With zero or several
                // rows the fields stay cleared, and callers use BindRow or data.
                if (sdt.Rows.Count == 1)
                    BindRow(0);
            }
            catch (Exception e)
            {
                // Exceptions are swallowed: sdt is returned as it stands, and no error value
                // signals the failure.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Users failed ").LogTextError(e);
            }
            // This is the object's own table, not a copy. Changes made by the caller show up in
            // recordCount and BindRow.
            return sdt;
        }

        /// <summary>
        /// - 绑定指定行指定对象属性值
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public virtual void BindRow(Int32 i)
        {
            // Clearing first means the fields afterwards reflect only this row, including
            // isdelete, which goes back to -1 before being read.
            ClearFields();
            // DataRow's indexer returns DBNull.Value, not null, for a database NULL, so this check
            // passes for every existing column and DBNull becomes "" through ToString(). A column
            // name missing from sdt throws ArgumentException, so sdt must carry every column
            // listed here, as NewTable and a users.* query do.
            if (sdt.Rows[i]["users_key"] != null)
            {
                // The loaded value passes through ReplaceInputedString, the same call the setter
                // uses.
                _users_key = utt.ReplaceInputedString(sdt.Rows[i]["users_key"].ToString());
            }

            // After binding, every text field is non-null, so a following Update writes all 54
            // text columns back, including the empty ones.
            if (sdt.Rows[i]["first_name"] != null)
            {
                _first_name = utt.ReplaceInputedString(sdt.Rows[i]["first_name"].ToString());
            }

            if (sdt.Rows[i]["last_name"] != null)
            {
                _last_name = utt.ReplaceInputedString(sdt.Rows[i]["last_name"].ToString());
            }

            if (sdt.Rows[i]["disaplay_name"] != null)
            {
                _disaplay_name = utt.ReplaceInputedString(sdt.Rows[i]["disaplay_name"].ToString());
            }

            if (sdt.Rows[i]["employee_id"] != null)
            {
                _employee_id = utt.ReplaceInputedString(sdt.Rows[i]["employee_id"].ToString());
            }

            if (sdt.Rows[i]["title"] != null)
            {
                _title = utt.ReplaceInputedString(sdt.Rows[i]["title"].ToString());
            }

            if (sdt.Rows[i]["domain_login_id"] != null)
            {
                _domain_login_id = utt.ReplaceInputedString(sdt.Rows[i]["domain_login_id"].ToString());
            }

            if (sdt.Rows[i]["system_login_id"] != null)
            {
                _system_login_id = utt.ReplaceInputedString(sdt.Rows[i]["system_login_id"].ToString());
            }

            if (sdt.Rows[i]["status"] != null)
            {
                _status = utt.ReplaceInputedString(sdt.Rows[i]["status"].ToString());
            }

            if (sdt.Rows[i]["vip_checked"] != null)
            {
                _vip_checked = utt.ReplaceInputedString(sdt.Rows[i]["vip_checked"].ToString());
            }

            if (sdt.Rows[i]["manager_checked"] != null)
            {
                _manager_checked = utt.ReplaceInputedString(sdt.Rows[i]["manager_checked"].ToString());
            }

            if (sdt.Rows[i]["description"] != null)
            {
                _description = utt.ReplaceInputedString(sdt.Rows[i]["description"].ToString());
            }

            // The password column is loaded like every other text column.
            if (sdt.Rows[i]["login_password"] != null)
            {
                _login_password = utt.ReplaceInputedString(sdt.Rows[i]["login_password"].ToString());
            }

            if (sdt.Rows[i]["org_key"] != null)
            {
                _org_key = utt.ReplaceInputedString(sdt.Rows[i]["org_key"].ToString());
            }

            if (sdt.Rows[i]["company_name"] != null)
            {
                _company_name = utt.ReplaceInputedString(sdt.Rows[i]["company_name"].ToString());
            }

            if (sdt.Rows[i]["department_name"] != null)
            {
                _department_name = utt.ReplaceInputedString(sdt.Rows[i]["department_name"].ToString());
            }

            if (sdt.Rows[i]["company_address"] != null)
            {
                _company_address = utt.ReplaceInputedString(sdt.Rows[i]["company_address"].ToString());
            }

            if (sdt.Rows[i]["fax"] != null)
            {
                _fax = utt.ReplaceInputedString(sdt.Rows[i]["fax"].ToString());
            }

            if (sdt.Rows[i]["email"] != null)
            {
                _email = utt.ReplaceInputedString(sdt.Rows[i]["email"].ToString());
            }

            if (sdt.Rows[i]["telephone"] != null)
            {
                _telephone = utt.ReplaceInputedString(sdt.Rows[i]["telephone"].ToString());
            }

            if (sdt.Rows[i]["mobile_phone"] != null)
            {
                _mobile_phone = utt.ReplaceInputedString(sdt.Rows[i]["mobile_phone"].ToString());
            }

            if (sdt.Rows[i]["msn_account"] != null)
            {
                _msn_account = utt.ReplaceInputedString(sdt.Rows[i]["msn_account"].ToString());
            }

            if (sdt.Rows[i]["icq_account"] != null)
            {
                _icq_account = utt.ReplaceInputedString(sdt.Rows[i]["icq_account"].ToString());
            }

            if (sdt.Rows[i]["manager"] != null)
            {
                _manager = utt.ReplaceInputedString(sdt.Rows[i]["manager"].ToString());
            }

            if (sdt.Rows[i]["technician_checked"] != null)
            {
                _technician_checked = utt.ReplaceInputedString(sdt.Rows[i]["technician_checked"].ToString());
            }

            if (sdt.Rows[i]["agent_org_key"] != null)
            {
                _agent_org_key = utt.ReplaceInputedString(sdt.Rows[i]["agent_org_key"].ToString());
            }

            if (sdt.Rows[i]["agent_user_key"] != null)
            {
                _agent_user_key = utt.ReplaceInputedString(sdt.Rows[i]["agent_user_key"].ToString());
            }

            if (sdt.Rows[i]["ldap"] != null)
            {
                _ldap = utt.ReplaceInputedString(sdt.Rows[i]["ldap"].ToString());
            }

            if (sdt.Rows[i]["user_field1"] != null)
            {
                _user_field1 = utt.ReplaceInputedString(sdt.Rows[i]["user_field1"].ToString());
            }

            if (sdt.Rows[i]["user_field2"] != null)
            {
                _user_field2 = utt.ReplaceInputedString(sdt.Rows[i]["user_field2"].ToString());
            }

            if (sdt.Rows[i]["user_field3"] != null)
            {
                _user_field3 = utt.ReplaceInputedString(sdt.Rows[i]["user_field3"].ToString());
            }

            if (sdt.Rows[i]["user_field4"] != null)
            {
                _user_field4 = utt.ReplaceInputedString(sdt.Rows[i]["user_field4"].ToString());
            }

            if (sdt.Rows[i]["user_field5"] != null)
            {
                _user_field5 = utt.ReplaceInputedString(sdt.Rows[i]["user_field5"].ToString());
            }

            // The weekday fields are loaded in the same Monday-to-Sunday order as in the other
            // lists.
            if (sdt.Rows[i]["unsend_monday_checked"] != null)
            {
                _unsend_monday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_monday_checked"].ToString());
            }

            if (sdt.Rows[i]["monday_start_time"] != null)
            {
                _monday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["monday_start_time"].ToString());
            }

            if (sdt.Rows[i]["monday_end_time"] != null)
            {
                _monday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["monday_end_time"].ToString());
            }

            if (sdt.Rows[i]["unsend_tuesday_checked"] != null)
            {
                _unsend_tuesday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_tuesday_checked"].ToString());
            }

            if (sdt.Rows[i]["tuesday_start_time"] != null)
            {
                _tuesday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["tuesday_start_time"].ToString());
            }

            if (sdt.Rows[i]["tuesday_end_time"] != null)
            {
                _tuesday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["tuesday_end_time"].ToString());
            }

            if (sdt.Rows[i]["unsend_wednesday_checked"] != null)
            {
                _unsend_wednesday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_wednesday_checked"].ToString());
            }

            if (sdt.Rows[i]["wednesday_start_time"] != null)
            {
                _wednesday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["wednesday_start_time"].ToString());
            }

            if (sdt.Rows[i]["wednesday_end_time"] != null)
            {
                _wednesday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["wednesday_end_time"].ToString());
            }

            if (sdt.Rows[i]["unsend_thursday_checked"] != null)
            {
                _unsend_thursday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_thursday_checked"].ToString());
            }

            if (sdt.Rows[i]["thursday_start_time"] != null)
            {
                _thursday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["thursday_start_time"].ToString());
            }

            if (sdt.Rows[i]["thursday_end_time"] != null)
            {
                _thursday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["thursday_end_time"].ToString());
            }

            if (sdt.Rows[i]["unsend_friday_checked"] != null)
            {
                _unsend_friday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_friday_checked"].ToString());
            }

            if (sdt.Rows[i]["friday_start_time"] != null)
            {
                _friday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["friday_start_time"].ToString());
            }

            if (sdt.Rows[i]["friday_end_time"] != null)
            {
                _friday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["friday_end_time"].ToString());
            }

            if (sdt.Rows[i]["unsend_saturday_checked"] != null)
            {
                _unsend_saturday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_saturday_checked"].ToString());
            }

            if (sdt.Rows[i]["saturday_start_time"] != null)
            {
                _saturday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["saturday_start_time"].ToString());
            }

            if (sdt.Rows[i]["saturday_end_time"] != null)
            {
                _saturday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["saturday_end_time"].ToString());
            }

            if (sdt.Rows[i]["unsend_sunday_checked"] != null)
            {
                _unsend_sunday_checked = utt.ReplaceInputedString(sdt.Rows[i]["unsend_sunday_checked"].ToString());
            }

            if (sdt.Rows[i]["sunday_start_time"] != null)
            {
                _sunday_start_time = utt.ReplaceInputedString(sdt.Rows[i]["sunday_start_time"].ToString());
            }

            if (sdt.Rows[i]["sunday_end_time"] != null)
            {
                _sunday_end_time = utt.ReplaceInputedString(sdt.Rows[i]["sunday_end_time"].ToString());
            }

            // isdelete needs its own handling because its backing field is an Int32.
            if (sdt.Rows[i]["isdelete"] != null)
            {
                // The conversion failing is expected for some inputs, so it sits in its own try.
                try
                {
                    // A decimal value such as 1.00 becomes "1" and then 1. A DBNull gives "",
                    // which Convert.ToInt32 rejects with FormatException. In a culture whose
                    // decimal separator is a comma, "1,00" is not stripped, and that also ends in
                    // the catch.
                    _isdelete = Convert.ToInt32(sdt.Rows[i]["isdelete"].ToString().Replace(".00", ""));
                }
                catch (Exception)
                {
                    // Every conversion failure gives 0, so a NULL or non-integer isdelete is bound
                    // as 0 rather than as the -1 unset marker.
                    _isdelete = 0;
                }
            }
        }

        /// <summary>
        /// - 插入或更新操作
        /// </summary>
        /// <returns>执行结果</returns>
        public virtual Int32 InsertUpdate(String users_key)
        {
            // ret holds the row count from the existence check and stays 0 if the check fails.
            Int32 ret = 0;
            // A null or empty key goes straight to Insert, which generates a GUID.
            if (users_key == null || users_key.Length == 0)
            {
                return Insert();
            }
            String testsql = "";
            // The existence check depends on the provider name. The Oracle client uses rownum <=
            // 1, and any other provider uses TOP 1.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                // Single quotes are doubled in this check query, so a key such as a'b is looked up
                // as 'a''b'. With rownum <= 1 the count is 0 or 1.
                testsql = " select COUNT(*) from users where users_key = '" + users_key.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                // TOP 1 applies to the single aggregate row, so COUNT(*) still returns the full
                // number of matching rows.
                testsql = " select  TOP 1 COUNT(*) from users where users_key = '" + users_key.Replace("'", "''") + "' ";
            }
            try
            {
                // A failing query leaves ret at 0, so any error in the check falls through to
                // Insert.
                ret = Convert.ToInt32(DB.ExecuteScalar(testsql));
            }
            catch (Exception)
            {
            }
            // Any positive count selects Update, so a key found more than once is still treated as
            // existing.
            if (ret == 0)
            {
                // The key is set after the check and replaces any _users_key set earlier. The
                // other fields the caller set stay in place for the insert.
                _users_key = utt.ReplaceInputedString(users_key);
                // Insert keeps this key, because it is non-empty, and clears the fields.
                return Insert();
            }
            else
            {
                // The same assignment is made on the update path so that Update's WHERE clause
                // matches this key.
                _users_key = utt.ReplaceInputedString(users_key);
                // Update also writes the key back into users_key, together with every other
                // non-null field.
                return Update();
            }
        }

        /// <summary>
        /// Makes the same insert-or-update decision as InsertUpdate but returns the statement text.
        /// It still queries the database for the existence check, and it does not clear the fields.
        /// </summary>
        public virtual String GetInsertUpdateSql(String users_key)
        {
            Int32 ret = 0;
            // An empty key returns GetInsertSQL's text, which contains a newly generated GUID.
            if (users_key == null || users_key.Length == 0)
            {
                return GetInsertSQL();
            }
            String testsql = "";
            // The provider split is the same as in InsertUpdate.
            if (DB.ProviderName == "System.Data.OracleClient")
            {
                testsql = " select COUNT(*) from users where users_key = '" + users_key.Replace("'", "''") + "' and rownum <= 1 ";
            }
            else
            {
                testsql = " select  TOP 1 COUNT(*) from users where users_key = '" + users_key.Replace("'", "''") + "' ";
            }
            try
            {
                // Errors in the check are swallowed, so the method falls back to returning INSERT
                // text.
                ret = Convert.ToInt32(DB.ExecuteScalar(testsql));
            }
            catch (Exception)
            {
            }
            // A count of 0 produces INSERT text, and anything else produces UPDATE text.
            if (ret == 0)
            {
                // The key is stored before the text is built, so it appears in the returned
                // statement.
                _users_key = utt.ReplaceInputedString(users_key);
                return GetInsertSQL();
            }
            else
            {
                _users_key = utt.ReplaceInputedString(users_key);
                // With only the key set, GetUpdateSQL still produces a valid statement, because
                // the key itself counts as one SET pair.
                return GetUpdateSQL();
            }
        }

        /// <summary>
        /// - 清空对象属性
        /// </summary>
        public virtual void ClearFields()
        {
            // Every column field goes back to null, the "not given" state read by all the SQL
            // builders.
            _users_key = null;
            _first_name = null;
            _last_name = null;
            _disaplay_name = null;
            _employee_id = null;
            _title = null;
            _domain_login_id = null;
            _system_login_id = null;
            _status = null;
            _vip_checked = null;
            _manager_checked = null;
            _description = null;
            _login_password = null;
            _org_key = null;
            _company_name = null;
            _department_name = null;
            _company_address = null;
            _fax = null;
            _email = null;
            _telephone = null;
            _mobile_phone = null;
            _msn_account = null;
            _icq_account = null;
            _manager = null;
            _technician_checked = null;
            _agent_org_key = null;
            _agent_user_key = null;
            _ldap = null;
            _user_field1 = null;
            _user_field2 = null;
            _user_field3 = null;
            _user_field4 = null;
            _user_field5 = null;
            _unsend_monday_checked = null;
            _monday_start_time = null;
            _monday_end_time = null;
            _unsend_tuesday_checked = null;
            _tuesday_start_time = null;
            _tuesday_end_time = null;
            _unsend_wednesday_checked = null;
            _wednesday_start_time = null;
            _wednesday_end_time = null;
            _unsend_thursday_checked = null;
            _thursday_start_time = null;
            _thursday_end_time = null;
            _unsend_friday_checked = null;
            _friday_start_time = null;
            _friday_end_time = null;
            _unsend_saturday_checked = null;
            _saturday_start_time = null;
            _saturday_end_time = null;
            _unsend_sunday_checked = null;
            _sunday_start_time = null;
            _sunday_end_time = null;
            // isdelete returns to the -1 marker. sdt, sql, Condition, OrderBy and result are left
            // as they are, so a Condition or OrderBy set once applies to every later search.
            _isdelete = -1;
        }

        /// <summary>
        /// - 只设置主键,用于删除
        /// </summary>
        public virtual void setKey(String key)
        {
            // Unlike the users_key setter, a null argument clears the key. Other fields are not
            // touched, so for a key-only delete the object should be cleared first.
            _users_key = key == null ? null : utt.ReplaceInputedString(key);
        }


        /// <summary>
        /// - 绑定指定记录
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual Int32 BindRow(String columnName, String value)
        {
            // Clearing happens before the lookup, so the fields end up empty when no row matches.
            ClearFields();

            // -1 means no row matched or sdt is null; 0 means a row was bound.
            Int32 bindState = -1;
            Int32 i = 0;
            // With a null sdt the fields have already been cleared, and the method returns -1.
            if (sdt == null)
                return bindState;
            // The scan stops at the first row whose column text equals value exactly, using
            // case-sensitive string comparison. Later duplicates are ignored.
            for (i = 0; i < sdt.Rows.Count; i++)
            {
                // ToString() turns DBNull into "", so the value "" finds the first row where the
                // column is NULL or empty. A missing column name throws, because no catch
                // surrounds this loop.
                if (sdt.Rows[i][columnName].ToString() == value)
                {
                    // BindRow(i) clears again and loads that row, which needs all the NewTable
                    // column names in sdt.
                    this.BindRow(i);
                    bindState = 0;
                    break;
                }
            }
            return bindState;
        }

        /// <summary>
        /// - 根据条件更新
        /// </summary>
        /// <param name="Where"></param>
        /// <returns></returns>
        public virtual Int32 Update(String Where)
        {
            // num counts the SET pairs, exactly as in Update().
            Int32 num = 0;
            // The SET list is built from non-null fields in the same order as Update().
            sql = "update users set ";

            // A set key is written into users_key here. With a custom Where this can change the
            // key of every matched row.
            if (_users_key != null)
            {
                sql += "users_key=";
                sql += "N'" + _users_key + "',";
                num++;
            }

            if (_first_name != null)
            {
                sql += "first_name=";
                sql += "N'" + _first_name + "',";
                num++;
            }

            if (_last_name != null)
            {
                sql += "last_name=";
                sql += "N'" + _last_name + "',";
                num++;
            }

            if (_disaplay_name != null)
            {
                sql += "disaplay_name=";
                sql += "N'" + _disaplay_name + "',";
                num++;
            }

            if (_employee_id != null)
            {
                sql += "employee_id=";
                sql += "N'" + _employee_id + "',";
                num++;
            }

            if (_title != null)
            {
                sql += "title=";
                sql += "N'" + _title + "',";
                num++;
            }

            if (_domain_login_id != null)
            {
                sql += "domain_login_id=";
                sql += "N'" + _domain_login_id + "',";
                num++;
            }

            if (_system_login_id != null)
            {
                sql += "system_login_id=";
                sql += "N'" + _system_login_id + "',";
                num++;
            }

            if (_status != null)
            {
                sql += "status=";
                sql += "N'" + _status + "',";
                num++;
            }

            if (_vip_checked != null)
            {
                sql += "vip_checked=";
                sql += "N'" + _vip_checked + "',";
                num++;
            }

            if (_manager_checked != null)
            {
                sql += "manager_checked=";
                sql += "N'" + _manager_checked + "',";
                num++;
            }

            if (_description != null)
            {
                sql += "description=";
                sql += "N'" + _description + "',";
                num++;
            }

            // The password column is included when set, as in the other update builders.
            if (_login_password != null)
            {
                sql += "login_password=";
                sql += "N'" + _login_password + "',";
                num++;
            }

            if (_org_key != null)
            {
                sql += "org_key=";
                sql += "N'" + _org_key + "',";
                num++;
            }

            if (_company_name != null)
            {
                sql += "company_name=";
                sql += "N'" + _company_name + "',";
                num++;
            }

            if (_department_name != null)
            {
                sql += "department_name=";
                sql += "N'" + _department_name + "',";
                num++;
            }

            if (_company_address != null)
            {
                sql += "company_address=";
                sql += "N'" + _company_address + "',";
                num++;
            }

            if (_fax != null)
            {
                sql += "fax=";
                sql += "N'" + _fax + "',";
                num++;
            }

            if (_email != null)
            {
                sql += "email=";
                sql += "N'" + _email + "',";
                num++;
            }

            if (_telephone != null)
            {
                sql += "telephone=";
                sql += "N'" + _telephone + "',";
                num++;
            }

            if (_mobile_phone != null)
            {
                sql += "mobile_phone=";
                sql += "N'" + _mobile_phone + "',";
                num++;
            }

            if (_msn_account != null)
            {
                sql += "msn_account=";
                sql += "N'" + _msn_account + "',";
                num++;
            }

            if (_icq_account != null)
            {
                sql += "icq_account=";
                sql += "N'" + _icq_account + "',";
                num++;
            }

            if (_manager != null)
            {
                sql += "manager=";
                sql += "N'" + _manager + "',";
                num++;
            }

            if (_technician_checked != null)
            {
                sql += "technician_checked=";
                sql += "N'" + _technician_checked + "',";
                num++;
            }

            if (_agent_org_key != null)
            {
                sql += "agent_org_key=";
                sql += "N'" + _agent_org_key + "',";
                num++;
            }

            if (_agent_user_key != null)
            {
                sql += "agent_user_key=";
                sql += "N'" + _agent_user_key + "',";
                num++;
            }

            if (_ldap != null)
            {
                sql += "ldap=";
                sql += "N'" + _ldap + "',";
                num++;
            }

            if (_user_field1 != null)
            {
                sql += "user_field1=";
                sql += "N'" + _user_field1 + "',";
                num++;
            }

            if (_user_field2 != null)
            {
                sql += "user_field2=";
                sql += "N'" + _user_field2 + "',";
                num++;
            }

            if (_user_field3 != null)
            {
                sql += "user_field3=";
                sql += "N'" + _user_field3 + "',";
                num++;
            }

            if (_user_field4 != null)
            {
                sql += "user_field4=";
                sql += "N'" + _user_field4 + "',";
                num++;
            }

            if (_user_field5 != null)
            {
                sql += "user_field5=";
                sql += "N'" + _user_field5 + "',";
                num++;
            }

            if (_unsend_monday_checked != null)
            {
                sql += "unsend_monday_checked=";
                sql += "N'" + _unsend_monday_checked + "',";
                num++;
            }

            if (_monday_start_time != null)
            {
                sql += "monday_start_time=";
                sql += "N'" + _monday_start_time + "',";
                num++;
            }

            if (_monday_end_time != null)
            {
                sql += "monday_end_time=";
                sql += "N'" + _monday_end_time + "',";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                sql += "unsend_tuesday_checked=";
                sql += "N'" + _unsend_tuesday_checked + "',";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                sql += "tuesday_start_time=";
                sql += "N'" + _tuesday_start_time + "',";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                sql += "tuesday_end_time=";
                sql += "N'" + _tuesday_end_time + "',";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                sql += "unsend_wednesday_checked=";
                sql += "N'" + _unsend_wednesday_checked + "',";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                sql += "wednesday_start_time=";
                sql += "N'" + _wednesday_start_time + "',";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                sql += "wednesday_end_time=";
                sql += "N'" + _wednesday_end_time + "',";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                sql += "unsend_thursday_checked=";
                sql += "N'" + _unsend_thursday_checked + "',";
                num++;
            }

            if (_thursday_start_time != null)
            {
                sql += "thursday_start_time=";
                sql += "N'" + _thursday_start_time + "',";
                num++;
            }

            if (_thursday_end_time != null)
            {
                sql += "thursday_end_time=";
                sql += "N'" + _thursday_end_time + "',";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                sql += "unsend_friday_checked=";
                sql += "N'" + _unsend_friday_checked + "',";
                num++;
            }

            if (_friday_start_time != null)
            {
                sql += "friday_start_time=";
                sql += "N'" + _friday_start_time + "',";
                num++;
            }

            if (_friday_end_time != null)
            {
                sql += "friday_end_time=";
                sql += "N'" + _friday_end_time + "',";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                sql += "unsend_saturday_checked=";
                sql += "N'" + _unsend_saturday_checked + "',";
                num++;
            }

            if (_saturday_start_time != null)
            {
                sql += "saturday_start_time=";
                sql += "N'" + _saturday_start_time + "',";
                num++;
            }

            if (_saturday_end_time != null)
            {
                sql += "saturday_end_time=";
                sql += "N'" + _saturday_end_time + "',";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                sql += "unsend_sunday_checked=";
                sql += "N'" + _unsend_sunday_checked + "',";
                num++;
            }

            if (_sunday_start_time != null)
            {
                sql += "sunday_start_time=";
                sql += "N'" + _sunday_start_time + "',";
                num++;
            }

            if (_sunday_end_time != null)
            {
                sql += "sunday_end_time=";
                sql += "N'" + _sunday_end_time + "',";
                num++;
            }

            // isdelete is written unquoted, and only when it is not -1.
            if (_isdelete != -1)
            {
                sql += "isdelete=";
                sql += _isdelete + ",";
                num++;
            }

            // The trailing comma of the last pair is removed.
            if (num >= 1)
                sql = sql.Substring(0, sql.Length - 1);
            try
            {
                if (num >= 1)
                {
                    // A non-null Where is appended word for word, with no semicolon. An empty
                    // Where leaves the statement ending in " where ".
                    if (Where != null)
                    {
                        sql += " where " + Where;
                    }
                    else
                    {
                        // A null Where falls back to the key clause used by Update(), including
                        // the '' case for a null key.
                        sql += "  where users_key = '" + _users_key + "' ;";
                    }
                    // Clearing happens before execution, as in the other update methods.
                    this.ClearFields();
                    // The adapter's result is returned unchanged.
                    return DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // With no SET pairs, -1 is returned and, in debug mode, logged.
                    if (DB.DebugMode && DB.SmartProductDBType != 0)
                        new BelbeTraSystem.ExecuteSQLCommandException(" Update Users failed ").LogTextError();
                    return -1;
                }
            }
            catch (Exception e)
            {
                // Any exception from the adapter is logged in debug mode and turned into -1.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Users failed ").LogTextError(e);
                return -1;
            }
        }

        /// <summary>
        /// - 实现按照需求返回记录数
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="iRow"></param>
        /// <returns></returns>
        public virtual Result ResultCount(String columnName, Int32 iRow)
        {
            // Key null and Execute 0 are what the caller gets when the query fails or returns
            // fewer than iRow+1 rows.
            _result = new Result();
            _result.Key = null;
            _result.Execute = 0;
            // num counts the conditions, as in Search.
            Int32 num = 0;
            String where = String.Empty;
            String tmpSql = String.Empty;
            // Condition is ignored here: the query always selects users.* .
            tmpSql = "select users.*  from users ";
            // The same exact-match conditions as Search are built from the non-null fields.
            if (_users_key != null)
            {
                where += " And  users_key=";
                where += "N'" + _users_key + "'";
                num++;
            }

            if (_first_name != null)
            {
                where += " And  first_name=";
                where += "N'" + _first_name + "'";
                num++;
            }

            if (_last_name != null)
            {
                where += " And  last_name=";
                where += "N'" + _last_name + "'";
                num++;
            }

            if (_disaplay_name != null)
            {
                where += " And  disaplay_name=";
                where += "N'" + _disaplay_name + "'";
                num++;
            }

            if (_employee_id != null)
            {
                where += " And  employee_id=";
                where += "N'" + _employee_id + "'";
                num++;
            }

            if (_title != null)
            {
                where += " And  title=";
                where += "N'" + _title + "'";
                num++;
            }

            if (_domain_login_id != null)
            {
                where += " And  domain_login_id=";
                where += "N'" + _domain_login_id + "'";
                num++;
            }

            if (_system_login_id != null)
            {
                where += " And  system_login_id=";
                where += "N'" + _system_login_id + "'";
                num++;
            }

            if (_status != null)
            {
                where += " And  status=";
                where += "N'" + _status + "'";
                num++;
            }

            if (_vip_checked != null)
            {
                where += " And  vip_checked=";
                where += "N'" + _vip_checked + "'";
                num++;
            }

            if (_manager_checked != null)
            {
                where += " And  manager_checked=";
                where += "N'" + _manager_checked + "'";
                num++;
            }

            if (_description != null)
            {
                where += " And  description=";
                where += "N'" + _description + "'";
                num++;
            }

            // A set password adds an equality condition.
            if (_login_password != null)
            {
                where += " And  login_password=";
                where += "N'" + _login_password + "'";
                num++;
            }

            if (_org_key != null)
            {
                where += " And  org_key=";
                where += "N'" + _org_key + "'";
                num++;
            }

            if (_company_name != null)
            {
                where += " And  company_name=";
                where += "N'" + _company_name + "'";
                num++;
            }

            if (_department_name != null)
            {
                where += " And  department_name=";
                where += "N'" + _department_name + "'";
                num++;
            }

            if (_company_address != null)
            {
                where += " And  company_address=";
                where += "N'" + _company_address + "'";
                num++;
            }

            if (_fax != null)
            {
                where += " And  fax=";
                where += "N'" + _fax + "'";
                num++;
            }

            if (_email != null)
            {
                where += " And  email=";
                where += "N'" + _email + "'";
                num++;
            }

            if (_telephone != null)
            {
                where += " And  telephone=";
                where += "N'" + _telephone + "'";
                num++;
            }

            if (_mobile_phone != null)
            {
                where += " And  mobile_phone=";
                where += "N'" + _mobile_phone + "'";
                num++;
            }

            if (_msn_account != null)
            {
                where += " And  msn_account=";
                where += "N'" + _msn_account + "'";
                num++;
            }

            if (_icq_account != null)
            {
                where += " And  icq_account=";
                where += "N'" + _icq_account + "'";
                num++;
            }

            if (_manager != null)
            {
                where += " And  manager=";
                where += "N'" + _manager + "'";
                num++;
            }

            if (_technician_checked != null)
            {
                where += " And  technician_checked=";
                where += "N'" + _technician_checked + "'";
                num++;
            }

            if (_agent_org_key != null)
            {
                where += " And  agent_org_key=";
                where += "N'" + _agent_org_key + "'";
                num++;
            }

            if (_agent_user_key != null)
            {
                where += " And  agent_user_key=";
                where += "N'" + _agent_user_key + "'";
                num++;
            }

            if (_ldap != null)
            {
                where += " And  ldap=";
                where += "N'" + _ldap + "'";
                num++;
            }

            if (_user_field1 != null)
            {
                where += " And  user_field1=";
                where += "N'" + _user_field1 + "'";
                num++;
            }

            if (_user_field2 != null)
            {
                where += " And  user_field2=";
                where += "N'" + _user_field2 + "'";
                num++;
            }

            if (_user_field3 != null)
            {
                where += " And  user_field3=";
                where += "N'" + _user_field3 + "'";
                num++;
            }

            if (_user_field4 != null)
            {
                where += " And  user_field4=";
                where += "N'" + _user_field4 + "'";
                num++;
            }

            if (_user_field5 != null)
            {
                where += " And  user_field5=";
                where += "N'" + _user_field5 + "'";
                num++;
            }

            if (_unsend_monday_checked != null)
            {
                where += " And  unsend_monday_checked=";
                where += "N'" + _unsend_monday_checked + "'";
                num++;
            }

            if (_monday_start_time != null)
            {
                where += " And  monday_start_time=";
                where += "N'" + _monday_start_time + "'";
                num++;
            }

            if (_monday_end_time != null)
            {
                where += " And  monday_end_time=";
                where += "N'" + _monday_end_time + "'";
                num++;
            }

            if (_unsend_tuesday_checked != null)
            {
                where += " And  unsend_tuesday_checked=";
                where += "N'" + _unsend_tuesday_checked + "'";
                num++;
            }

            if (_tuesday_start_time != null)
            {
                where += " And  tuesday_start_time=";
                where += "N'" + _tuesday_start_time + "'";
                num++;
            }

            if (_tuesday_end_time != null)
            {
                where += " And  tuesday_end_time=";
                where += "N'" + _tuesday_end_time + "'";
                num++;
            }

            if (_unsend_wednesday_checked != null)
            {
                where += " And  unsend_wednesday_checked=";
                where += "N'" + _unsend_wednesday_checked + "'";
                num++;
            }

            if (_wednesday_start_time != null)
            {
                where += " And  wednesday_start_time=";
                where += "N'" + _wednesday_start_time + "'";
                num++;
            }

            if (_wednesday_end_time != null)
            {
                where += " And  wednesday_end_time=";
                where += "N'" + _wednesday_end_time + "'";
                num++;
            }

            if (_unsend_thursday_checked != null)
            {
                where += " And  unsend_thursday_checked=";
                where += "N'" + _unsend_thursday_checked + "'";
                num++;
            }

            if (_thursday_start_time != null)
            {
                where += " And  thursday_start_time=";
                where += "N'" + _thursday_start_time + "'";
                num++;
            }

            if (_thursday_end_time != null)
            {
                where += " And  thursday_end_time=";
                where += "N'" + _thursday_end_time + "'";
                num++;
            }

            if (_unsend_friday_checked != null)
            {
                where += " And  unsend_friday_checked=";
                where += "N'" + _unsend_friday_checked + "'";
                num++;
            }

            if (_friday_start_time != null)
            {
                where += " And  friday_start_time=";
                where += "N'" + _friday_start_time + "'";
                num++;
            }

            if (_friday_end_time != null)
            {
                where += " And  friday_end_time=";
                where += "N'" + _friday_end_time + "'";
                num++;
            }

            if (_unsend_saturday_checked != null)
            {
                where += " And  unsend_saturday_checked=";
                where += "N'" + _unsend_saturday_checked + "'";
                num++;
            }

            if (_saturday_start_time != null)
            {
                where += " And  saturday_start_time=";
                where += "N'" + _saturday_start_time + "'";
                num++;
            }

            if (_saturday_end_time != null)
            {
                where += " And  saturday_end_time=";
                where += "N'" + _saturday_end_time + "'";
                num++;
            }

            if (_unsend_sunday_checked != null)
            {
                where += " And  unsend_sunday_checked=";
                where += "N'" + _unsend_sunday_checked + "'";
                num++;
            }

            if (_sunday_start_time != null)
            {
                where += " And  sunday_start_time=";
                where += "N'" + _sunday_start_time + "'";
                num++;
            }

            if (_sunday_end_time != null)
            {
                where += " And  sunday_end_time=";
                where += "N'" + _sunday_end_time + "'";
                num++;
            }

            // isdelete is matched only when set to something other than -1.
            if (_isdelete != -1)
            {
                where += " And  isdelete=";
                where += _isdelete;
                num++;
            }

            // With no conditions every row is fetched, and Execute becomes the table's total row
            // count.
            if (num >= 1)
            {
                where = getWhereString(where);
                tmpSql += " where " + where + " ";
            }
            // OrderBy decides which row sits at index iRow, so it affects Key but not Execute.
            if (OrderBy.Length > 0)
            {
                tmpSql += " order by " + OrderBy;
            }
            try
            {
                // sdt is reused as the target, so recordCount and data reflect this query
                // afterwards. The fields are not cleared, unlike in Search.
                DB.GetDataTable("users", tmpSql, sdt);
                // iRow is zero-based. With 3 rows, iRow 2 passes (3 >= 3) and Execute becomes 3,
                // while iRow 3 fails and Execute stays 0.
                if (sdt.Rows.Count >= iRow + 1)
                {
                    // Execute holds the total row count, not a 1 or a 0.
                    _result.Execute = sdt.Rows.Count;
                    // The DataRow indexer never returns null, so Key is always set when the row
                    // exists, and a NULL cell gives Key "". A columnName not in the result throws
                    // and is caught below, leaving Execute set and Key null.
                    if (sdt.Rows[iRow][columnName] != null)
                    {
                        _result.Key = sdt.Rows[iRow][columnName].ToString();
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged in debug mode only. The Result still goes back to the
                // caller.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Count Users failed ").LogTextError(e);
            }
            // The same object is kept in the public _result field and is what the result property
            // returns.
            return _result;
        }

        /// <summary>
        /// - 求和操作
        /// </summary>
        /// <param name="columnName"></param>
        /// <param name="Where"></param>
        /// <returns></returns>
        public virtual Int32 Sum(String columnName, String Where)
        {
            // retInt stays 0 when the query fails.
            Int32 retInt = 0;
            // A missing column name returns 0 without running a query.
            if (columnName == null || columnName.Length == 0)
            {
                return 0;
            }
            // columnName and Where are spliced in word for word. A null or empty Where leaves the
            // statement ending in "where ", and the resulting error ends in 0.
            String testsql = " select sum(" + columnName + ") from users where " + Where;
            try
            {
                // Convert.ToInt32 rounds a fractional sum to the nearest even integer, for example
                // 2.5 to 2 and 3.5 to 4. If the adapter returns DBNull for a NULL sum, the
                // conversion throws, and the method returns 0.
                retInt = Convert.ToInt32(DB.ExecuteScalar(testsql));
            }
            catch (Exception)
            {
            }
            // 0 therefore means either a real zero or a failure; the two cannot be told apart.
            return retInt;
        }

        /// <summary>
        /// - 记录数操作
        /// </summary>
        /// <param name="Where"></param>
        /// <returns></returns>
        public virtual Int32 RecordCount(String Where)
        {
            // retInt stays 0 when the count query fails.
            Int32 retInt = 0;
            // An empty condition returns 0 instead of counting all rows. A condition such as "1=1"
            // counts every row.
            if (Where == null || Where.Length == 0)
            {
                return 0;
            }
            // Where is spliced in word for word after "where".
            String testsql = " select count(*) from users where " + Where;
            try
            {
                // COUNT(*) always returns one integer row, so the conversion normally succeeds.
                retInt = Convert.ToInt32(DB.ExecuteScalar(testsql));
            }
            catch (Exception)
            {
            }
            // 0 can mean no rows or a failed query.
            return retInt;
        }

        /// <summary>
        /// - 根据条件更新
        /// </summary>
        /// <param name="Conditions"></param>
        /// <param name="Where"></param>
        /// <returns></returns>
        public virtual Int32 Update(String Conditions, String Where)
        {
            // retInt carries either the adapter's result or -1.
            Int32 retInt = 0;
            try
            {
                // Only the exact empty string is rejected with -1. For example, Conditions
                // "status=N'x'" and Where "org_key='o1'" give "update users set status=N'x' where
                // org_key='o1'".
                if (Conditions != "")
                {
                    // Both arguments are used word for word; neither the object's fields nor
                    // ReplaceInputedString play any part.
                    sql = "update users set " + Conditions + " where " + Where;
                    // The object's fields take no part in this statement, yet they are cleared
                    // before it runs.
                    this.ClearFields();
                    // The adapter's return value is passed back unchanged.
                    retInt = DB.ExecuteNonQuery(sql);
                }
                else
                {
                    // An empty assignment list gives -1 without a database call or log entry.
                    retInt = -1;
                }

            }
            catch (Exception e)
            {
                // Failures are logged in debug mode and turned into -1.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Update Users failed ").LogTextError(e);

                // -1 signals both a rejected call and a failed one.
                retInt = -1;
            }
            // The statement that ran or failed remains in sql.
            return retInt;
        }

        /// <summary>
        /// - 根据条件检索数据
        /// </summary>
        /// <param name="Where"></param>
        /// <returns></returns>
        public virtual DataTable Search(String Where)
        {
            // Condition replaces the column list, as in Search().
            if (Condition.Length > 0)
            {
                sql = "select " + Condition + " from users";
            }
            else
            {
                sql = "select users.*  from users ";
            }
            // Only an exactly empty Where omits the clause; Where is otherwise used word for word.
            if (Where != "")
            {
                sql += " where " + Where + " ";
            }
            // OrderBy is appended after the optional WHERE.
            if (OrderBy.Length > 0)
            {
                sql += " order by " + OrderBy;
            }
            try
            {
                // The fields are cleared even though this search does not use them.
                this.ClearFields();
                // Here sdt is replaced by the table the adapter returns, unlike Search(), which
                // passes its existing sdt to the adapter. The new table's columns come from the
                // query, not from NewTable.
                sdt = DB.GetDataTable(sql);
                // A single-row result is bound into the fields, which requires every column
                // BindRow reads; with a narrower Condition that throws and is caught below.
                if (sdt.Rows.Count == 1)
                    BindRow(0);
            }
            catch (Exception e)
            {
                // After an exception sdt keeps the table from before the call, and the fields stay
                // cleared.
                if (DB.DebugMode && DB.SmartProductDBType != 0)
                    new BelbeTraSystem.ExecuteSQLCommandException(" Search Users failed ").LogTextError(e);
            }
            // This returns the table now held in sdt, which data and recordCount also expose.
            return sdt;
        }

        /// <summary>
        /// - 取得对象所要求的数据集NewTable
        /// </summary>
        /// <returns></returns>
        public virtual DataTable NewTable()
        {
            // Defines 55 columns in the same order as the INSERT list: 54 text columns, then
            // isdelete. The table has no rows; it fixes the column names that BindRow indexes.
            DataTable dataset = new DataTable();
            DataColumn dc = new DataColumn("users_key");
            // Every text column, including the weekday start and end times, is typed String, so no
            // time format is checked at this level.
            dc.DataType = typeof(String);
            // Columns must be added in the same order as the SQL column lists so that positional
            // use of the table matches.
            dataset.Columns.Add(dc);
            dc = new DataColumn("first_name");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("last_name");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("disaplay_name");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("employee_id");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("title");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("domain_login_id");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("system_login_id");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("status");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("vip_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("manager_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("description");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            // The password column is typed String like the others.
            dc = new DataColumn("login_password");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("org_key");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("company_name");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("department_name");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("company_address");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("fax");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("email");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("telephone");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("mobile_phone");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("msn_account");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("icq_account");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("manager");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("technician_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("agent_org_key");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("agent_user_key");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("ldap");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("user_field1");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("user_field2");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("user_field3");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("user_field4");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("user_field5");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            // The weekday columns start here: a flag, a start time and an end time for each day
            // from Monday to Sunday.
            dc = new DataColumn("unsend_monday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("monday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("monday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("unsend_tuesday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("tuesday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("tuesday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("unsend_wednesday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("wednesday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("wednesday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("unsend_thursday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("thursday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("thursday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("unsend_friday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("friday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("friday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("unsend_saturday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("saturday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("saturday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("unsend_sunday_checked");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("sunday_start_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            dc = new DataColumn("sunday_end_time");
            dc.DataType = typeof(String);
            dataset.Columns.Add(dc);
            // isdelete is the only numeric column.
            dc = new DataColumn("isdelete");
            // BindRow reads it back through ToString and Convert.ToInt32.
            dc.DataType = typeof(Int32);
            dataset.Columns.Add(dc);
            // Each call returns a new, empty table, so the constructor and data never share a
            // table with each other.
            return dataset;
        }
        #endregion

        #region 自定义

        /// <summary>
        /// Removes only the leading "And" from the " And  a=... And  b=..." list.
        /// StringBuilder.Replace is limited to the range from 0 up to the first "=", which lies
        /// inside the first condition's column name. For example, " And  users_key=N'k1' And
        /// isdelete=0" becomes "   users_key=N'k1' And  isdelete=0". Every caller passes at least
        /// one condition, so "=" is always found.
        /// </summary>
        private String getWhereString(String Where)
        {
            // The builder starts from the whole string so that text after the replaced range is
            // kept unchanged.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(Where);
            // The match is case-sensitive, and no column name contains "And", so only the prefix
            // of the first condition is affected; the leading spaces left behind do no harm in
            // SQL.
            return sb.Replace("And", "", 0, Where.IndexOf("=")).ToString();
        }
        #endregion
    }
}
