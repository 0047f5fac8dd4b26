/*
 * Holds one organization record as twelve string fields plus a delete flag, each behind a property
 * that never returns null. Every string getter returns "" when its backing field is null. Every
 * string setter ignores a null value and stores anything else only after passing it through
 * Utility.ReplaceInputedString. isdelete keeps -1 in its field to mean "not set" and reports that
 * as 0. ClearFields puts every field back into this unset state so the instance can hold another
 * record. The backing fields are public, so writing them directly skips both the null check and
 * the input filtering.
 */
using BelbeTraSystem;
using BelbeTraSystem.Data;
using log4net;
using BelbeTraLibrary.Data;
namespace BelbeTra.BLL.DAO
{
	/// <summary>
    /// 資產組織
	/// </summary>
    public class Organization_group_class:BelbeTraLibrary.Data.IData
	{
        /// <summary>
        /// Public backing fields where null means "not set"; the property getters turn that into
        /// "", so only direct field reads can tell an unset value from an empty one.
        /// </summary>
        public string _org_key;
        public string _up_org_key;
        public string _org_name;
        public string _org_desc;
        public string _org_serial;
        public string _company_name;
        public string _department_name;
        public string _company_address;
        public string _company_tel;
        public string _company_fax;
        public string _serial_name;
        public string _org_pathkey;
        /// <summary>
        /// Shared by every string setter to filter incoming text before it is stored.
        /// </summary>
        private Utility utt = new Utility();
        /// <summary>
        /// -1 is the "not set" marker; the isdelete getter reports it as 0, so a caller reading the
        /// property cannot tell an unset flag from one set to 0.
        /// </summary>
        public int _isdelete = -1;

        public Organization_group_class()
		{
            
		}

        /// <summary>
        /// Same pattern as the other string properties: a null field reads as "", and a null
        /// assignment is ignored.
        /// </summary>
        public virtual string org_key
		{
			get
			{
                if (this._org_key != null)
                {
                    return _org_key;
                }
                else
                {
                    return "";
                }
			}
			set
			{
				// Because null is skipped, assigning null never clears a value. After org_key =
				// "A1" and then org_key = null, the earlier filtered value is still returned.
				// ClearFields or a direct field write is the only way back to null.
				if (value != null)
				{
					// Only the filtered text is kept, so reading the property may not return
					// exactly what was assigned.
					this._org_key = utt.ReplaceInputedString(value);
				}
			}
		}
        public virtual string up_org_key
        {
            get
            {
                if (this._up_org_key != null)
                {
                    return _up_org_key;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._up_org_key = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string org_name
        {
            get
            {
                if (this._org_name != null)
                {
                    return _org_name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._org_name = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string org_desc
        {
            get
            {
                if (this._org_desc != null)
                {
                    return _org_desc;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._org_desc = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string org_serial
        {
            get
            {
                if (this._org_serial != null)
                {
                    return _org_serial;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._org_serial = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string company_name
        {
            get
            {
                if (this._company_name != null)
                {
                    return _company_name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._company_name = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string department_name
        {
            get
            {
                if (this._department_name != null)
                {
                    return _department_name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._department_name = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string company_address
        {
            get
            {
                if (this._company_address != null)
                {
                    return _company_address;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._company_address = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string company_tel
        {
            get
            {
                if (this._company_tel != null)
                {
                    return _company_tel;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._company_tel = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string company_fax
        {
            get
            {
                if (this._company_fax != null)
                {
                    return _company_fax;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._company_fax = utt.ReplaceInputedString(value);
                }
            }
        }
        public virtual string serial_name
        {
            get
            {
                if (this._serial_name != null)
                {
                    return _serial_name;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._serial_name = utt.ReplaceInputedString(value);
                }
            }
        }
        /// <summary>
        /// Unlike the string properties, this one has no null concept; -1 plays that role in the
        /// backing field.
        /// </summary>
        public virtual int isdelete
        {
            get
            {
                // Only -1 is remapped; any other value, including other negatives such as -2, is
                // returned unchanged.
                if (this._isdelete != -1)
                {
                    return _isdelete;
                }
                else
                {
                    return 0;
                }
            }
            set
            {                
                    // Stored without filtering or range checks, so assigning -1 puts the flag back
                    // into the unset state and it then reads as 0.
                    this._isdelete = value;                
            }
        }
        /// <summary>
        /// Follows the same null-to-"" and filtered-setter rules as the other string properties.
        /// </summary>
        public virtual string org_pathkey
        {
            get
            {
                if (this._org_pathkey != null)
                {
                    return _org_pathkey;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                if (value != null)
                {
                    this._org_pathkey = utt.ReplaceInputedString(value);
                }
            }
        }
        
        /// <summary>
        /// Resets every backing field to its unset marker, so all string properties then read ""
        /// and isdelete reads 0. It is virtual, so a subclass that adds fields can extend the
        /// reset.
        /// </summary>
        public virtual void ClearFields()
        {
            this._org_key = null;
            this._up_org_key = null;
            this._org_name = null;
            this._org_desc = null;
            this._org_serial = null;
            this._company_name = null;
            this._department_name = null;
            this._company_address = null;
            this._company_tel = null;
            this._company_fax = null;
            this._serial_name = null;
            // Set to -1 rather than 0 so the field returns to "not set" instead of holding an
            // explicit value of 0.
            this._isdelete = -1;
            this._org_pathkey =null;
        }
	}
}
