using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTra.Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BelbeTra.BLL
{
    public class helpdesk_3rd_party_providerService : BaseService
    {
        public helpdesk_3rd_party_providerService()
        {
        }
        public DataTable Gethelpdesk_3rd_party_providers()
        {
            string mSql = @"select h3pv_key, h3pv_id,h3pv_name,h3pv_tel,h3pv_fax,h3pv_address,h3pv_email
		                    ,h3pv_web,h3pv_paid_type,h3pv_desccription from helpdesk_3rd_party_provider 
                            where ISNULL(isdelete,0) = 0";
            // Soft-deleted vendors, and those with a NULL isdelete flag treated as 0, are hidden.
            return conn.GetDataTable(mSql);
        }
        public DataTable Gethelpdesk_3rd_party_provider(string h3PvKey)
        {
            SqlCommand mCmd = new SqlCommand(@"select h3pv_key, h3pv_id,h3pv_name,h3pv_tel,h3pv_fax,h3pv_address,h3pv_email
		                    ,h3pv_web,h3pv_paid_type,h3pv_desccription from helpdesk_3rd_party_provider 
                            where ISNULL(isdelete,0) = 0 and h3pv_key = @hePvKey");
            mCmd.AddParameter("@hePvKey", h3PvKey);
            return conn.GetDataTable(mCmd);
        }
        public int Insert(helpdesk_3rd_party_provider provider, Trans transact)
        {
            SqlCommand mCmd = new SqlCommand(@"insert into helpdesk_3rd_party_provider(h3pv_key, h3pv_id,h3pv_name,h3pv_tel,h3pv_fax,h3pv_address,h3pv_email
		                    ,h3pv_web,h3pv_paid_type,h3pv_desccription,isdelete) values(@pvKey,@pvId,@pvName,@pvTel,
                            @pvFax,@pvAddress,@pvEmail,@pvWeb,@pvPaidType,@pvDesccription,@isDelete)");
            mCmd.AddParameter("@pvKey", provider.H3pvKey);
            mCmd.AddParameter("@pvId", provider.H3pvId);
            mCmd.AddParameter("@pvName", provider.H3pvName);
            mCmd.AddParameter("@pvTel", provider.H3pvTel);
            mCmd.AddParameter("@pvFax", provider.H3pvFax);
            mCmd.AddParameter("@pvAddress", provider.H3pvAddress);
            mCmd.AddParameter("@pvEmail", provider.H3pvEmail);
            mCmd.AddParameter("@pvWeb", provider.H3pvWeb);
            mCmd.AddParameter("@pvPaidType", provider.H3pvPaidType);
            mCmd.AddParameter("@pvDesccription", provider.H3pvDesccription);
            mCmd.AddParameter("@isDelete", provider.IsDelete);
            return conn.ExecuteNonQuery(mCmd, transact);
        }
        /// <summary>
        /// A soft-deleted vendor is not updated, and the method then returns 0. The key is never
        /// changed.
        /// </summary>
        public int Update(helpdesk_3rd_party_provider provider, Trans transact)
        {
            SqlCommand mCmd = new SqlCommand(@"update helpdesk_3rd_party_provider set h3pv_id=@pvId,h3pv_name=@pvName,h3pv_tel=@pvTel,
                            h3pv_fax=@pvFax,h3pv_address=@pvAddress,h3pv_email=@pvEmail,h3pv_web=@pvWeb,
		                    h3pv_paid_type=@pvPaidType,h3pv_desccription=@pvDesccription where ISNULL(isdelete,0) = 0
                            and h3pv_key=@pvKey");
            mCmd.AddParameter("@pvId", provider.H3pvId);
            mCmd.AddParameter("@pvName", provider.H3pvName);
            mCmd.AddParameter("@pvTel", provider.H3pvTel);
            mCmd.AddParameter("@pvFax", provider.H3pvFax);
            mCmd.AddParameter("@pvAddress", provider.H3pvAddress);
            mCmd.AddParameter("@pvEmail", provider.H3pvEmail);
            mCmd.AddParameter("@pvWeb", provider.H3pvWeb);
            mCmd.AddParameter("@pvPaidType", provider.H3pvPaidType);
            mCmd.AddParameter("@pvDesccription", provider.H3pvDesccription);
            mCmd.AddParameter("@pvKey", provider.H3pvKey);
            return conn.ExecuteNonQuery(mCmd, transact);
        }
        /// <summary>
        /// Soft delete that returns the total number of rows flagged across all keys. An empty list
        /// returns 0.
        /// </summary>
        public int Delete(List<object> key, Trans transact)
        {
            string mSql = "update helpdesk_3rd_party_provider set isdelete=1 where h3pv_key = @pvKey";
            SqlCommand mCmd = null;

            int Result = 0;

            foreach (object mkey in key)
            {
                mCmd = new SqlCommand(mSql);
                string mkeys = mkey.ToString();
                mCmd.AddParameter("@pvKey", mkeys);
                Result += conn.ExecuteNonQuery(mCmd, transact);
            }

            return Result;
        }
        /// <summary>
        /// Counts other live vendors with the same name or id. A blank name or id never counts as a
        /// match.
        /// </summary>
        public int GetCount(string pvKey,string pvId,string pvName)
        {
            string mSql = @"select count(*) from helpdesk_3rd_party_provider where ((h3pv_name <> '' and h3pv_name = @pvName) or 
                            (h3pv_id <> '' and h3pv_id = @pvId)) and ISNULL(isdelete,0) = 0 ";
            // An empty pvKey means a new record with nothing to exclude. Otherwise the record
            // itself is left out of the count, so saving it unchanged does not count as a
            // duplicate.
            if (pvKey != "")
            {
                mSql += @" and h3pv_key <> @pvKey";
            }
            SqlCommand mCmd = new SqlCommand(mSql);
            mCmd.AddParameter("@pvId", pvId);
            mCmd.AddParameter("@pvName", pvName);
            if (pvKey != "")
            {
                mCmd.AddParameter("@pvKey", pvKey);
            }
            // SQL Server returns count(*) as int, so the cast holds.
            return (int)conn.GetScalar(mCmd);
        }



    }
}
