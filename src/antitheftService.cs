/*
 * Reads and writes anti-theft records for individual computers and the trace log rows tied to
 * them. Each method builds one SQL statement, binds values through AddWithNotNullValue and runs it
 * on the inherited conn; reads return a DataTable, or an entity list made from it by ToList.
 * AddATList and UpdateATList build their column lists by reflection over antitheft, while the
 * by-row methods use fixed SQL that must match both the key and belbetra_serial. Deletion only
 * sets isdelete, and QueryATDT returns only rows whose isdelete is "0".
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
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
using Result = BelbeTraLibrary.Commons.Result;

namespace BelbeTra.BLL
{
    public class antitheftService : BaseService
    {
        public List<antitheft> QueryATList(string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // Each row of the table from QueryATDT becomes one antitheft entity; the user key,
            // group service and language arguments are only handed on.
            return QueryATDT(mUserKey, sgo, mLng).ToList<antitheft>();
        }

        public DataTable QueryATDT(string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // The correlated subquery puts the log's newest audit_datetime on each record row,
            // from DESC ordering cut to one row. {0} sits right after SELECT and {1} after ORDER
            // BY, and the two ConnectionManager fragments placed there are what limit the subquery
            // to that single row.
            string sql = @"
SELECT 
	at.antitheft_key,at.belbetra_serial,
	at.computer_guid, at.computername, at.os, at.organization_key, at.org_name, at.userkey
, at.disaplay_name, at.userid, at.telephone, at.email,
	at.lost_datetime, at.lost_reason, at.lost_memo, at.isfound,
	at.enable_at, at.trace_freq, at.enable_geolocation, at.enable_webcam, at.enable_lock
, at.enable_shutdown, at.enable_nicinfo, at.enable_alarm, at.enable_alertemail, at.enable_cmd
, at.cmd, at.enable_message, at.message_text,
    (SELECT{0} atl.audit_datetime FROM antitheft_log AS atl WHERE atl.antitheft_key = at.antitheft_key
ORDER BY atl.audit_datetime DESC{1}) AS audit_datetime
FROM antitheft AS at
WHERE at.isdelete = @isdelete
";
            SqlCommand mCMD = new SqlCommand(string.Format(sql, ConnectionManager.MSSQLTOP1, ConnectionManager.MYSQLTOP1));
            // The flag is bound as the string "0", so rows already marked deleted by
            // DelATListByRow are left out.
            mCMD.Parameters.AddWithNotNullValue("@isdelete", "0");
            DataTable dt = conn.GetDataTable(mCMD);
            return dt;
        }

        public int AddATList(antitheft mData, out string ErrMsg)
        {
            // These names must equal both antitheft property names and table columns, since each
            // one is used as the column and the parameter name. Including isdelete means a new row
            // takes its delete flag from mData.
            string[] mFields = new String[] {
"antitheft_key", "belbetra_serial", "computer_guid", "computername", "os", "organization_key", "org_name", "userkey", 
"disaplay_name", "userid", "telephone", "email",
"lost_datetime", "lost_reason", "lost_memo", "isfound",
"enable_at", "enable_geolocation", "enable_webcam", "enable_lock", "enable_shutdown", "enable_nicinfo", "enable_alarm", "enable_alertemail", "enable_cmd"
, "enable_message", "message_text", "isdelete"};
            List<PropertyInfo> prlist = new List<PropertyInfo>();
            // Properties are kept in GetProperties order, not in mFields order. The column list,
            // the value list and the parameters all come from this one prlist, so they stay
            // aligned whatever that order is.
            typeof(antitheft).GetProperties().ToList().ForEach(p => {
                if (mFields.Contains(p.Name)) prlist.Add(p);
            });

            string tmpsql = string.Empty;
            tmpsql = @"INSERT INTO antitheft";
            tmpsql += @" (";
            prlist.ForEach(p => {
                // Each pass appends "name,", and the TrimEnd below drops the last comma. With only
                // antitheft_key and os the result is "INSERT INTO antitheft (antitheft_key,os)
                // VALUES (@antitheft_key,@os)".
                tmpsql += string.Format("{0},", p.Name);
            });
            if (mFields.Length > 0) tmpsql = tmpsql.TrimEnd(',');
            tmpsql += @") VALUES (";
            prlist.ForEach(p => {
                tmpsql += string.Format("@{0},", p.Name);
            });
            if (mFields.Length > 0) tmpsql = tmpsql.TrimEnd(',');
            tmpsql += @")";

            SqlCommand mCMD = new SqlCommand(tmpsql);
            prlist.ForEach(p => {
                // Each value is read from mData by reflection under the same name as its
                // placeholder.
                mCMD.Parameters.AddWithNotNullValue(string.Format("@{0}", p.Name), p.GetValue(mData, null));
            });
            // ErrMsg takes the result's Value text and the method returns its iValue.
            Result mrs = conn.ExcuteSQLWithResult(mCMD);
            ErrMsg = mrs.Value;
            return mrs.iValue;
        }

        public int UpdateATList(antitheft mData, out string ErrMsg)
        {
            // This list matches the insert list except that isdelete is left out, so an update
            // keeps the row's delete flag. antitheft_key stays in the list and is set to the same
            // value the WHERE clause matches on.
            string[] mFields = new String[] {
"antitheft_key", "belbetra_serial", "computer_guid", "computername", "os", "organization_key", "org_name", "userkey", 
"disaplay_name", "userid", "telephone", "email",
"lost_datetime", "lost_reason", "lost_memo", "isfound",
"enable_at", "enable_geolocation", "enable_webcam", "enable_lock", "enable_shutdown", "enable_nicinfo", "enable_alarm", "enable_alertemail", "enable_cmd"
, "enable_message", "message_text"};
            List<PropertyInfo> prlist = new List<PropertyInfo>();
            typeof(antitheft).GetProperties().ToList().ForEach(p => {
                if (mFields.Contains(p.Name)) prlist.Add(p);
            });

            string tmpsql = string.Empty;
            tmpsql = @"UPDATE antitheft";
            tmpsql += @" SET";
            prlist.ForEach(p => {
                // With antitheft_key and os the statement reads "UPDATE antitheft SET
                // antitheft_key=@antitheft_key, os=@os WHERE antitheft_key = @antitheft_key".
                // Unlike the by-row methods, the match here is on the key alone.
                tmpsql += string.Format(" {0}=@{0},", p.Name);
            });
            if (mFields.Length > 0) tmpsql = tmpsql.TrimEnd(',');
            tmpsql += " WHERE antitheft_key = @antitheft_key";

            SqlCommand mCMD = new SqlCommand(tmpsql);
            prlist.ForEach(p => {
                mCMD.Parameters.AddWithNotNullValue(string.Format("@{0}", p.Name), p.GetValue(mData, null));
            });
            Result mrs = conn.ExcuteSQLWithResult(mCMD);
            ErrMsg = mrs.Value;
            return mrs.iValue;
        }

        /// <summary>
        /// Changes only the remote anti-theft settings and alert contents. Both the key and
        /// belbetra_serial must match, so a wrong serial updates no row and leaves the settings
        /// unchanged.
        /// </summary>
        public int UpdateATSetByRow(antitheft mData, out string ErrMsg)
        {
            string sql = @"
UPDATE antitheft
SET
    enable_at = @enable_at,
    trace_freq = @trace_freq,
    enable_geolocation = @enable_geolocation,
    enable_webcam = @enable_webcam,
    enable_lock = @enable_lock,
    enable_shutdown = @enable_shutdown,
    enable_nicinfo = @enable_nicinfo,
    enable_alarm = @enable_alarm,
    enable_alertemail = @enable_alertemail,
    alertemail = @alertemail,
    enable_cmd = @enable_cmd,
    cmd = @cmd,
    enable_message = @enable_message,
    message_text = @message_text
WHERE antitheft_key = @antitheft_key AND belbetra_serial = @belbetra_serial
";

            // SqlClient matches parameters by name, so the binding order below need not follow the
            // SET order.
            SqlCommand mCMD = new SqlCommand(sql);
            mCMD.Parameters.AddWithNotNullValue("@enable_at", mData.enable_at);
            mCMD.Parameters.AddWithNotNullValue("@trace_freq", mData.trace_freq);
            mCMD.Parameters.AddWithNotNullValue("@enable_geolocation", mData.enable_geolocation);
            mCMD.Parameters.AddWithNotNullValue("@enable_webcam", mData.enable_webcam);
            mCMD.Parameters.AddWithNotNullValue("@enable_lock", mData.enable_lock);
            mCMD.Parameters.AddWithNotNullValue("@enable_shutdown", mData.enable_shutdown);
            mCMD.Parameters.AddWithNotNullValue("@enable_nicinfo", mData.enable_nicinfo);
            mCMD.Parameters.AddWithNotNullValue("@enable_alarm", mData.enable_alarm);
            mCMD.Parameters.AddWithNotNullValue("@enable_alertemail", mData.enable_alertemail);
            mCMD.Parameters.AddWithNotNullValue("@alertemail", mData.alertemail);
            mCMD.Parameters.AddWithNotNullValue("@enable_cmd", mData.enable_cmd);
            mCMD.Parameters.AddWithNotNullValue("@cmd", mData.cmd);
            mCMD.Parameters.AddWithNotNullValue("@enable_message", mData.enable_message);
            mCMD.Parameters.AddWithNotNullValue("@message_text", mData.message_text);
            mCMD.Parameters.AddWithNotNullValue("@antitheft_key", mData.antitheft_key);
            mCMD.Parameters.AddWithNotNullValue("@belbetra_serial", mData.belbetra_serial);
            Result mrs = conn.ExcuteSQLWithResult(mCMD);
            ErrMsg = mrs.Value;
            return mrs.iValue;
        }

        /// <summary>
        /// Soft delete: the row stays in the table and only isdelete changes, to whatever
        /// mData.isdelete holds, so the caller must set it. The key and the serial must both match,
        /// or no row changes.
        /// </summary>
        public int DelATListByRow(antitheft mData, out string ErrMsg)
        {
            string sql = @"
UPDATE antitheft
SET
    isdelete = @isdelete
WHERE antitheft_key = @antitheft_key AND belbetra_serial = @belbetra_serial
";

            SqlCommand mCMD = new SqlCommand(sql);
            // This value is compared with "0" in QueryATDT, so setting any other value hides the
            // row from that listing.
            mCMD.Parameters.AddWithNotNullValue("@isdelete", mData.isdelete);
            mCMD.Parameters.AddWithNotNullValue("@antitheft_key", mData.antitheft_key);
            mCMD.Parameters.AddWithNotNullValue("@belbetra_serial", mData.belbetra_serial);
            Result mrs = conn.ExcuteSQLWithResult(mCMD);
            ErrMsg = mrs.Value;
            return mrs.iValue;
        }

        public List<antitheft_log> QueryATLList(antitheft mData, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // Each row from QueryATLDT becomes one antitheft_log entity, and the other arguments
            // are only handed on.
            return QueryATLDT(mData, mUserKey, sgo, mLng).ToList<antitheft_log>();
        }

        public DataTable QueryATLDT(antitheft mData, string mUserKey, security_group_organizationService sgo, Languages mLng)
        {
            // Only the key and serial are read from mData. webcamdata and mapdata come back
            // aliased with a leading underscore so they fill the _webcamdata and _mapdata
            // properties, the same _mapdata that UpdateMapDataByRow writes back.
            string sql = @"
SELECT 
	atl.antitheft_log_key, atl.antitheft_key, atl.computer_guid,
	atl.audit_datetime, atl.public_ip, atl.private_ip, 
	atl.ap_mac_address, atl.ap_ssid, atl.ap_ss, atl.accuracy, atl.latitude, atl.longitude,
	atl.webcamdata AS _webcamdata, atl.mapdata AS _mapdata, atl.belbetra_serial
FROM antitheft_log AS atl
WHERE atl.antitheft_key = @antitheft_key AND atl.belbetra_serial = @belbetra_serial
";
            SqlCommand mCMD = new SqlCommand(sql);
            mCMD.Parameters.AddWithNotNullValue("@antitheft_key", mData.antitheft_key);
            mCMD.Parameters.AddWithNotNullValue("@belbetra_serial", mData.belbetra_serial);
            DataTable dt = conn.GetDataTable(mCMD);
            return dt;
        }

        public int UpdateMapDataByRow(antitheft_log mData, out string ErrMsg)
        {
            // Only the location fields and map data of one log row are rewritten. The row is found
            // by its log key plus belbetra_serial, so a serial that doesn't belong to that log row
            // matches nothing.
            string sql = @"
UPDATE antitheft_log
SET
    accuracy = @accuracy,
    latitude = @latitude,
    longitude = @longitude,
    mapdata = @mapdata
WHERE antitheft_log_key = @antitheft_log_key AND belbetra_serial = @belbetra_serial
";

            SqlCommand mCMD = new SqlCommand(sql);
            mCMD.Parameters.AddWithNotNullValue("@accuracy", mData.accuracy);
            mCMD.Parameters.AddWithNotNullValue("@latitude", mData.latitude);
            mCMD.Parameters.AddWithNotNullValue("@longitude", mData.longitude);
            mCMD.Parameters.AddWithNotNullValue("@mapdata", mData._mapdata);
            mCMD.Parameters.AddWithNotNullValue("@antitheft_log_key", mData.antitheft_log_key);
            mCMD.Parameters.AddWithNotNullValue("@belbetra_serial", mData.belbetra_serial);
            Result mrs = conn.ExcuteSQLWithResult(mCMD);
            ErrMsg = mrs.Value;
            return mrs.iValue;
        }
    }
}
