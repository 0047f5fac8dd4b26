using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTraLibrary;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace BelbeTra.BLL
{
    public class h3pv_contactService : BaseService
    {
        public h3pv_contactService()
        {
        }
        /// <summary>
        /// Every contact is saved under pvKey, whatever vendor key the contact object carries. The
        /// method returns the total number of rows inserted.
        /// </summary>
        public int Insert(IList<BelbeTra.Entity.h3pv_contact> contacts, string pvKey, BelbeTra.DAL.Trans transact)
        {
            int num = 0;
            string mSql = @"insert into h3pv_contact(h3pv_contact_key,h3pv_contact_name,h3pv_contact_title,h3pv_contact_telephone,
                            h3pv_contact_ext,h3pv_contact_mobile_telephone,h3pv_contact_email,h3pv_key,isdelete) values(
                            @pvContactKey,@pvContactName,@pvContactTitle,@pvContactTelephone,@pvContactExt,@pvContactMobile,
                            @pvContactEmail,@h3pvKey,@pvIsDelete)";
            SqlCommand mCmd = null;
            foreach (var contact in contacts)
            {
                mCmd = new SqlCommand(mSql);
                mCmd.AddParameter("@pvContactKey", contact.H3pvContactKey);
                mCmd.AddParameter("@pvContactName", contact.H3pvContactName);
                mCmd.AddParameter("@pvContactTitle", contact.H3pvContactTitle);
                mCmd.AddParameter("@pvContactTelephone", contact.H3pvContactTelephone);
                mCmd.AddParameter("@pvContactExt", contact.H3pvContactExt);
                mCmd.AddParameter("@pvContactMobile", contact.H3pvContactMobileTelephone);
                mCmd.AddParameter("@pvContactEmail", contact.H3pvContactEmail);
                mCmd.AddParameter("@h3pvKey", pvKey);
                mCmd.AddParameter("@pvIsDelete", contact.IsDelete);
                num += conn.ExecuteNonQuery(mCmd, transact);
            }
            return num;
        }
        /// <summary>
        /// This removes rows physically, unlike Delete, which only flags them. Rows already flagged
        /// as deleted are kept.
        /// </summary>
        public int DeleteH3pvContact(string h3pvKey, BelbeTra.DAL.Trans transact)
        {
            SqlCommand mCmd = new SqlCommand(@"delete from h3pv_contact where ISNULL(isdelete,0) = 0 and h3pv_key = @h3pvKey");
            mCmd.AddParameter("@h3pvKey", h3pvKey);
            return conn.ExecuteNonQuery(mCmd, transact);
        }
        /// <summary>
        /// A NULL isdelete counts as not deleted, here and in the queries that follow.
        /// </summary>
        public DataTable GetH3pvContact(string h3pvKey)
        {
            SqlCommand mCmd = new SqlCommand(@"select h3pv_contact_key,h3pv_contact_name,h3pv_contact_title,h3pv_contact_telephone,
                            h3pv_contact_ext,h3pv_contact_mobile_telephone,h3pv_contact_email,h3pv_key,isdelete 
                        from h3pv_contact where ISNULL(isdelete,0) = 0 and h3pv_key = @hepvKey");
            mCmd.AddParameter("@hepvKey", h3pvKey);
            return conn.GetDataTable(mCmd);
        }
        public DataTable GetH3pvContactByKey(string contactKey)
        {
            SqlCommand mCmd = new SqlCommand(@"select h3pv_contact_key,h3pv_contact_name,h3pv_contact_title,h3pv_contact_telephone,
                            h3pv_contact_ext,h3pv_contact_mobile_telephone,h3pv_contact_email,h3pv_key,isdelete 
                        from h3pv_contact where ISNULL(isdelete,0) = 0 and h3pv_contact_key = @contactKey");
            mCmd.AddParameter("@contactKey", contactKey);
            return conn.GetDataTable(mCmd);
        }
        /// <summary>
        /// Flags every contact of each given vendor key as deleted. Result holds only the row count
        /// for the last key.
        /// </summary>
        public int Delete(List<object> key, Trans transact)
        {
            string mSql = "update h3pv_contact set isdelete=1 where h3pv_key = @pvKey";
            SqlCommand mCmd = null;

            int Result = 0;

            foreach (object mkey in key)
            {
                mCmd = new SqlCommand(mSql);
                string mkeys = mkey.ToString();
                mCmd.AddParameter("@pvKey", mkeys);
                Result = conn.ExecuteNonQuery(mCmd, transact);
            }

            return Result;
        }
    }
}
