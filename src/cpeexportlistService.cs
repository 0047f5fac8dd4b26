/*
 * Reads rows from cpe_export_list in three shapes. getExportList returns every row as a DataTable.
 * The two list methods filter on function_type, '0' for product and version fields and '1' for
 * kbid, and map each reader row onto an entity by matching column names to property names. Both
 * list methods look up column positions once, fill one entity per row, then cancel the command and
 * close the reader in finally.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using System.Reflection;
using System;
using BelbeTra.Entity;
using BelbeTraLibrary.ExtensionMethods;
using BelbeTra.DAL;
using BelbeTraLibrary;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System.Net.NetworkInformation;
using BelbeTraLibrary.Enums;
using BelbeTraLibrary.Commons;

namespace BelbeTra.BLL
{
    public class cpeexportlistService : BaseService
    {
        public cpeexportlistService() { }

        public DataTable getExportList()
        {
            DataTable DT = new DataTable();
            string sql = @"
SELECT serial, cpe_oid, cpe_oname, cpe_quantity, cpe_product, cpe_vendor, cpe_version, cpetitle, cpe23, 
       create_date, asset_type, export_type, author 
FROM cpe_export_list; ";

            // No function_type filter is applied, so rows of both kinds come back together.
            DT = conn.ExecuteDataTable(conn.GetSqlStringCommond(sql));
            return DT;
        }

        public List<cpeexportlist> getAssetsExportList()
        {
            string sql = @"
SELECT serial, cpe_oid, cpe_oname, cpe_quantity, cpe_product, cpe_vendor, cpe_version, cpetitle, cpe23, 
       create_date, asset_type, export_type, author 
FROM cpe_export_list
WHERE function_type = '0'; ";

            List<cpeexportlist> mlist = new List<cpeexportlist>();
            using (DbCommand mcmd = conn.GetSqlStringCommond(sql))
            {
                DbDataReader mDR = conn.ExecuteReader(mcmd);
                try
                {
                    // Property name to column ordinal, filled once before the read loop so that
                    // GetOrdinal is not called again for each row.
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] props = typeof(cpeexportlist).GetProperties();
                    Array.ForEach(props, p =>
                    {
                        try
                        {
                            // GetOrdinal throws when the result has no column of that name. The
                            // empty catch skips such a property, and it keeps its default value in
                            // every entity.
                            int idx = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, idx);
                        }
                        catch (Exception) { }
                    });
                    while (mDR.Read())
                    {
                        cpeexportlist mData = new cpeexportlist();
                        Array.ForEach(props, p =>
                        {
                            // Only properties with a matching column are set.
                            // Utility.SetPropertyInfoValue receives the raw reader value, DBNull
                            // included.
                            if (mDict.ContainsKey(p.Name))
                            {
                                object _value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, _value);
                            }
                        });
                        mlist.Add(mData);
                    }
                }
                finally
                {
                    // This runs even if mapping throws part way. The command is cancelled before
                    // the reader is closed so that rows not yet read are not fetched during the
                    // close. If ExecuteReader itself throws, this block is never reached and only
                    // the using disposes the command.
                    mcmd.Cancel();
                    mDR.Close();
                }
            }
            return mlist;
        }

        public List<cpeexportlist_kbid> getKBIDExportList()
        {
            // The same mapping as getAssetsExportList, but only function_type '1' rows and the
            // kbid column in place of the product fields.
            string sql = @"
SELECT serial, cpe_oid, cpe_oname, cpe_quantity, kbid, 
       create_date, asset_type, export_type, author 
FROM cpe_export_list
WHERE function_type = '1'; ";

            List<cpeexportlist_kbid> mlist = new List<cpeexportlist_kbid>();
            using (DbCommand mcmd = conn.GetSqlStringCommond(sql))
            {
                DbDataReader mDR = conn.ExecuteReader(mcmd);
                try
                {
                    Dictionary<string, int> mDict = new Dictionary<string, int>();
                    PropertyInfo[] props = typeof(cpeexportlist_kbid).GetProperties();
                    Array.ForEach(props, p =>
                    {
                        try
                        {
                            int idx = mDR.GetOrdinal(p.Name);
                            mDict.Add(p.Name, idx);
                        }
                        catch (Exception) { }
                    });
                    while (mDR.Read())
                    {
                        cpeexportlist_kbid mData = new cpeexportlist_kbid();
                        Array.ForEach(props, p =>
                        {
                            if (mDict.ContainsKey(p.Name))
                            {
                                object _value = mDR.GetValue(mDict[p.Name]);
                                Utility.SetPropertyInfoValue(p, mData, _value);
                            }
                        });
                        mlist.Add(mData);
                    }
                }
                finally
                {
                    mcmd.Cancel();
                    mDR.Close();
                }
            }
            return mlist;
        }
    }
}
