/*
 * Reads and writes Intel ME provisioning records and their per-computer detail rows through the
 * shared data access layer. Each service is obtained through its static create method. Every call
 * fetches its own DataAccessLayer from SQL.getDAL and uses its isMySQL flag to pick
 * dialect-specific SQL for GUID columns and dates. A provision row is written with a
 * caller-supplied serial, and detail rows point back to it through provision_key, which is also
 * the filter when details are read back. Null text columns come back as empty strings.
 */
using BelbeTra.DAL;
using BelbeTra.Entity;
using BelbeTraLibrary.Commons;
using BelbeTraSystem.Data;
using BelbeTraSystem.Struct;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Result = BelbeTraSystem.Struct.Result;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Service for the provision header table; the private constructor leaves create as the only
    /// way to get an instance.
    /// </summary>
    public class intel_me_provisionService : BaseService
    {
        /// <summary>
        /// 建立 Intel ME 佈建 service
        /// </summary>
        /// <returns>Intel ME 佈建 service</returns>
        public static intel_me_provisionService create()
        {
            return new intel_me_provisionService();
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        private intel_me_provisionService() { }

        /// <summary>
        /// Returns every provision row with no filter or paging. Each entity's modify_date is the
        /// pre-formatted text column modify_date1, not the raw date column that the query also
        /// selects.
        /// </summary>
        public List<intel_me_provision> GetAllList()
        {
            List<intel_me_provision> result = new List<intel_me_provision>();

            DataAccessLayer da = SQL.getDAL();

            string sql = string.Empty;
            // The helper builds the select expression for the serial GUID under the alias serial,
            // which the mapping below reads as a string.
            string serial = DataAccessLayer.GuidToStr(da.isMySQL, "serial", "serial");
            // Both dialects yield the same yyyy/MM/dd HH:mm:ss text. MySQL uses DATE_FORMAT with
            // %T. SQL Server joins style 111 (yyyy/mm/dd) and style 108 (hh:mi:ss) with a space.
            string create_date = da.isMySQL ? "DATE_FORMAT(modify_date, '%Y/%m/%d %T') AS modify_date1 " : "Convert(varchar(10), modify_date,111)+ ' ' + Convert(varchar(12),modify_date,108) AS modify_date1 ";

            sql = string.Format(@"SELECT {0},profile_fullname,md5,userid,modify_date,{1}
        FROM intel_me_provision; "
        , serial, create_date);
            sql = ConnectionManager.TransSQL(sql);

            // Each null column maps to string.Empty, so callers never see null text fields.
            return da.getTable(sql).AsEnumerable().Select(i => new intel_me_provision()
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                profile_fullname = i.IsNull("profile_fullname") ? string.Empty : i.Field<string>("profile_fullname"),
                md5 = i.IsNull("md5") ? string.Empty : i.Field<string>("md5"),
                userid = i.IsNull("userid") ? string.Empty : i.Field<string>("userid"),
                modify_date = i.IsNull("modify_date1") ? string.Empty : i.Field<string>("modify_date1"),
            }).ToList();
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="imp"></param>
        /// <returns></returns>
        public Result Insert(intel_me_provision imp)
        {
            DataAccessLayer da = SQL.getDAL();
            // The serial is turned into a GUID literal by the helper and placed in the SQL text
            // itself; the other values travel as parameters.
            string serial = DataAccessLayer.StrToGuid(da.isMySQL, imp.serial);
            // modify_date is stamped by the database with GETDATE() rather than taken from the
            // entity.
            string sql = string.Format(@"INSERT INTO intel_me_provision(serial,profile_base64,pwd_encoded,md5,profile_fullname,userid,modify_date) 
VALUES({0},@profile_base64,@pwd_encoded,@md5,@profile_fullname,@userid, GETDATE());", serial);

            DataAccessLayer.ParameterPrepareSql sqlParam = new DataAccessLayer.ParameterPrepareSql();
            sqlParam.sql = sql;
            // One inner list of five parameters, matching the five @ names in the statement above.
            sqlParam.ParametersWithAll = new List<List<DbParameter>>() { new List<DbParameter>() {
                    da.CreateParameter("profile_base64",imp.profile_base64),
                    da.CreateParameter("pwd_encoded",imp.pwd_encoded),
                    da.CreateParameter("md5",imp.md5),
                    da.CreateParameter("profile_fullname",imp.profile_fullname),
                    da.CreateParameter("userid",imp.userid)}};

            var sqlParams = new List<DataAccessLayer.ParameterPrepareSql>();
            sqlParams.Add(sqlParam);

            return da.ExecuteNoneQuery(sqlParams, false, false);

        }
    }

    /// <summary>
    /// Service for the detail rows that record, per computer, the send and provision outcome of one
    /// provision header.
    /// </summary>
    public class intel_me_provision_detailService : BaseService
    {
        /// <summary>
        /// 建立 Intel ME 佈建明細 service
        /// </summary>
        /// <returns>Intel ME 佈建明細 service</returns>
        public static intel_me_provision_detailService create()
        {
            return new intel_me_provision_detailService();
        }

        /// <summary>
        /// 初始化方法
        /// </summary>
        private intel_me_provision_detailService() { }

        /// <summary>
        /// Returns the details of one provision, selected by impd.provision_key, with the computer
        /// name joined in from belbetra.
        /// </summary>
        public List<intel_me_provision_detail> GetAllList(string provision_key)
        {
            List<intel_me_provision_detail> result = new List<intel_me_provision_detail>();

            DataAccessLayer da = SQL.getDAL();

            string sql = string.Empty;
            string serial = DataAccessLayer.GuidToStr(da.isMySQL, "impd.serial", "serial");
            // The key goes through the same helper that Insert uses for provision_key, so keys
            // written there compare equal here.
            string key = DataAccessLayer.StrToGuid(da.isMySQL, provision_key);

            // LEFT JOIN keeps detail rows whose computer is not found in belbetra. Their
            // computername becomes an empty string.
            sql = string.Format(@"SELECT {0},impd.send_status,impd.send_msg,impd.provision_status,st.computername
        FROM intel_me_provision_detail impd
LEFT JOIN belbetra st ON st.serial=impd.belbetra_serial
WHERE impd.provision_key={1};
 ", serial, key);
            sql = ConnectionManager.TransSQL(sql);

            return da.getTable(sql).AsEnumerable().Select(i => new intel_me_provision_detail()
            {
                serial = i.IsNull("serial") ? string.Empty : i.Field<string>("serial"),
                send_status = i.IsNull("send_status") ? string.Empty : i.Field<string>("send_status"),
                send_msg = i.IsNull("send_msg") ? string.Empty : i.Field<string>("send_msg"),
                provision_status = i.IsNull("provision_status") ? string.Empty : i.Field<string>("provision_status"),
                computername = i.IsNull("computername") ? string.Empty : i.Field<string>("computername"),
            }).ToList();
        }

        public Result Insert(intel_me_provision_detail impd)
        {
            DataAccessLayer da = SQL.getDAL();
            // The detail serial is generated by the database, UUID_TO_BIN(uuid()) on MySQL and
            // NEWID() otherwise, so any serial set on impd is ignored.
            string serial = da.isMySQL ? "UUID_TO_BIN(uuid())" : "NEWID()";
            string provision_key = DataAccessLayer.StrToGuid(da.isMySQL, impd.provision_key);
            // provision_status is not written here; only the send outcome columns are set at
            // insert time.
            string sql = string.Format(@"INSERT INTO intel_me_provision_detail(serial,provision_key,belbetra_serial,send_status,send_msg) VALUES({0},{1}
,@belbetra_serial,@send_status,@send_msg);", serial, provision_key);

            DataAccessLayer.ParameterPrepareSql sqlParam = new DataAccessLayer.ParameterPrepareSql();
            sqlParam.sql = sql;
            sqlParam.ParametersWithAll = new List<List<DbParameter>>() { new List<DbParameter>() {
                    da.CreateParameter("belbetra_serial",impd.belbetra_serial),
                    da.CreateParameter("send_status",impd.send_status),
                    da.CreateParameter("send_msg",impd.send_msg)}};

            var sqlParams = new List<DataAccessLayer.ParameterPrepareSql>();
            sqlParams.Add(sqlParam);

            return da.ExecuteNoneQuery(sqlParams, false, false);
        }
    }
}
