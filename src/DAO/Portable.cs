/*
 * Holds one portable-device record as three string fields, plus a DataTable whose three-column
 * schema comes from NewTable. Each property setter passes its value through
 * Utility.ReplaceInputedString, which doubles single quotes, and ignores null. Each getter returns
 * an empty string while its field is unset. The table is built in the constructor and exposed
 * through the data property, and the adapter passed to the constructor is kept for the DBAdapter
 * property.
 */
using System;
using System.Data;
using BelbeTraSystem.Data;
namespace BelbeTra.BLL.DAO
{
    ///<summary>
    ///显示便携设备信息数据类
    ///</summary>
    public class Portable : IData
    {
        private DBAdapter DB = null;
        /// <summary>
        /// The constructor sets this to 3, and NewTable also defines three columns.
        /// </summary>
        public int Count = 0;
        private DataTable sdt = null;
        public Result _result;
        public string sql = string.Empty;
        public string OrderBy = string.Empty;
        public string Condition = string.Empty;
        private string _serial;
        private string _computer_guid;
        private string _portable_name;
        private Utility utt = new Utility();
        #region 构造函数
        public Portable(DBAdapter db)
        {
            Count = 3;
            DB = db;
            // Building the table here lets the data getter hand back one stored instance, so rows
            // added through it persist on this object.
            sdt = NewTable();
        }
        #endregion
        #region 成员方法
        public virtual void setKey(String key)
        {
            // This writes the key straight into the field, so unlike the serial setter it does not
            // double single quotes.
            this._serial = key;
        }
        //统计列
        public virtual Result ResultCount(string columnName, int iRow)
        {
            return new Result();
        }
        public virtual int RecordCount(string Where)
        {
            return 0;
        }
        public virtual int Insert()
        {
            return 0;
        }
        public virtual int Delete()
        {
            return 0;
        }
        public virtual int Update()
        {
            return 0;
        }

        #endregion
        #region 属性
        public virtual string serial
        {
            get
            {
                // An unset serial reads as an empty string rather than null, so callers can
                // concatenate it without a null check.
                if(_serial != null )
                {
                    return _serial;
                }
                return "";
            }
            set
            {
                if(value != null)
                {
                    // For example, "Ram'ram" is stored as "Ram''ram"; a null value leaves the
                    // previous serial unchanged.
                    _serial = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string computer_guid
        {
            get
            {
                if(_computer_guid != null )
                {
                    return _computer_guid;
                }
                return "";
            }
            set
            {
                if(value != null)
                {
                    _computer_guid = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string portable_name
        {
            get
            {
                if(_portable_name != null )
                {
                    return _portable_name;
                }
                return "";
            }
            set
            {
                if(value != null)
                {
                    _portable_name = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual DataTable data
        {
            get
            {
                if(sdt != null)
                {
                    return sdt;
                }
                // If data was set to null, each read returns a new empty table that is not stored,
                // so rows added to it are lost.
                return NewTable();
            }
            set
            {
                sdt = value;
            }
        }
        public virtual DBAdapter DBAdapter
        {
            get
            {
                return DB;
            }
        }
        public virtual Result result
        {
            get
            {
                return _result;
            }
        }
        public virtual System.Data.DataTable NewTable()
        {
            System.Data.DataTable o = new DataTable();
            System.Data.DataColumn oSerial = new System.Data.DataColumn("serial");
            oSerial.DataType = typeof( string );
            o.Columns.Add( oSerial );
            System.Data.DataColumn oComputer_guid = new System.Data.DataColumn("computer_guid");
            oComputer_guid.DataType = typeof( string );
            o.Columns.Add( oComputer_guid );
            // This column is named "name", not "portable_name", so code moving values between the
            // property and a row must use "name".
            System.Data.DataColumn oName = new System.Data.DataColumn("name");
            oName.DataType = typeof( string );
            o.Columns.Add( oName );
            return o;
        }
        #endregion
    }
}
