/*
 * Holds one memorybank record as plain fields with no database access: the same six columns as
 * Memorybank plus belbetra_serial. The public underscore fields can be assigned directly, which
 * skips ReplaceInputedString, while the properties filter values on the way in. A null field reads
 * as an empty string through its property, and ClearFields returns all seven fields to null.
 */
using System.Data.SqlClient;
using log4net;
using BelbeTra.DAL;
using BelbeTraLibrary;
using BelbeTraLibrary.Data;
using BelbeTraSystem;//日志构造体

namespace BelbeTra.BLL.DAO
{
	/// <summary>
	/// Memorybank_class 的摘要说明
	/// </summary>
	public class Memorybank_class : BelbeTraLibrary.Data.IData
        {
                #region 属性与应用关系
                /// <summary>
                /// serial : 
                /// ObjectName : serial
                /// Property : serial
                /// </summary>
                public string _serial;
                /// <summary>
                /// computer_guid : 
                /// ObjectName : computer_guid
                /// Property : computer_guid
                /// </summary>
                public string _computer_guid;
                /// <summary>
                /// memory_bank : 
                /// ObjectName : memory_bank
                /// Property : memory_bank
                /// </summary>
                public string _memory_bank;
                /// <summary>
                /// memory_type : 
                /// ObjectName : memory_type
                /// Property : memory_type
                /// </summary>
                public string _memory_type;
                /// <summary>
                /// memory_size : 
                /// ObjectName : memory_size
                /// Property : memory_size
                /// </summary>
                public string _memory_size;
                /// <summary>
                /// memory_speed : 
                /// ObjectName : memory_speed
                /// Property : memory_speed
                /// </summary>
                public string _memory_speed;
                /// <summary>
                /// belbetra_serial : 
                /// ObjectName : belbetra_serial
                /// Property : serial
                /// </summary>
                public string _belbetra_serial;
                /// <summary>
                /// Utility instance whose ReplaceInputedString filters each value assigned through
                /// a property; writes straight to the public fields skip it.
                /// </summary>
                Utility utt=new Utility();
                /// <summary>
                /// 构造函数
                /// </summary>
                public Memorybank_class()
                {
                }
                #endregion

                #region 属性
                /// <summary>
                /// serial : 
                /// ObjectName : serial
                /// Property : serial
                /// </summary>
                public virtual string serial 
                {
                        // Null reads as an empty string, so the property cannot tell a field that
                        // was never set from one holding an empty value.
                        get 
                        {
                                if (_serial!= null) 
                                {
                                        return _serial;
                                }    
                                return "";
                        }
                        set
                        {
                                // Null assignments are ignored; only ClearFields or a direct write
                                // of null to _serial makes it null again.
                                if (value!= null) 
                                {
                                        // Stores the filtered value, not the raw input.
                                        _serial = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// computer_guid : 
                /// ObjectName : computer_guid
                /// Property : computer_guid
                /// </summary>
                public virtual string computer_guid 
                {
                        // Same null-to-empty reading as serial.
                        get 
                        {
                                if (_computer_guid!= null) 
                                {
                                        return _computer_guid;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null, like every setter in this class.
                                if (value!= null) 
                                {
                                        _computer_guid = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_bank : 
                /// ObjectName : memory_bank
                /// Property : memory_bank
                /// </summary>
                public virtual string memory_bank 
                {
                        // An unset memory_bank reads as an empty string.
                        get 
                        {
                                if (_memory_bank!= null) 
                                {
                                        return _memory_bank;
                                }    
                                return "";
                        }
                        set
                        {
                                if (value!= null) 
                                {
                                        // Filtered before storing; a direct write to _memory_bank
                                        // would keep the raw text instead.
                                        _memory_bank = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_type : 
                /// ObjectName : memory_type
                /// Property : memory_type
                /// </summary>
                public virtual string memory_type 
                {
                        // An unset memory_type reads as an empty string.
                        get 
                        {
                                if (_memory_type!= null) 
                                {
                                        return _memory_type;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null; ClearFields is the way to unset it.
                                if (value!= null) 
                                {
                                        _memory_type = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_size : 
                /// ObjectName : memory_size
                /// Property : memory_size
                /// </summary>
                public virtual string memory_size 
                {
                        // memory_size is kept as text with no numeric check.
                        get 
                        {
                                if (_memory_size!= null) 
                                {
                                        return _memory_size;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null, as the other setters do.
                                if (value!= null) 
                                {
                                        _memory_size = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// memory_speed : 
                /// ObjectName : memory_speed
                /// Property : memory_speed
                /// </summary>
                public virtual string memory_speed 
                {
                        // An unset memory_speed reads as an empty string.
                        get 
                        {
                                if (_memory_speed!= null) 
                                {
                                        return _memory_speed;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null, as the other setters do.
                                if (value!= null) 
                                {
                                        _memory_speed = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// belbetra_serial : 
                /// ObjectName : belbetra_serial
                /// Property : serial
                /// </summary>
                public virtual string belbetra_serial 
                {
                        // Same null handling as the six column properties: null reads as an empty
                        // string.
                        get 
                        {
                                if (_belbetra_serial!= null) 
                                {
                                        return _belbetra_serial;
                                }    
                                return "";
                        }
                        set
                        {
                                // Ignores null and filters any other value through
                                // ReplaceInputedString before it is stored in _belbetra_serial.
                                if (value!= null) 
                                {
                                        _belbetra_serial = utt.ReplaceInputedString(value);
                                }
                        }
                }
                /// <summary>
                /// 清理属性字段
                /// </summary>
                public virtual void ClearFields()
                {
                        // Resets all seven fields, belbetra_serial included, to null, after which
                        // every property reads as an empty string.
                        _serial=null;
                        _computer_guid=null;
                        _memory_bank=null;
                        _memory_type=null;
                        _memory_size=null;
                        _memory_speed=null;
                        _belbetra_serial=null;
                }
                #endregion
        }
}
