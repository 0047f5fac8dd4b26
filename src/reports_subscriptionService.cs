/*
 * Stores, reads and removes report subscriptions by building SQL text and running it through the
 * data access layer from GetDAL. Insert and Save share one pattern: a lookup first finds or
 * creates the shared report row, then schedule, subscription, parameter and recipient statements
 * are added to one StringBuilder and sent in a single ExecuteNoneQuery call. The isMySQL flag
 * switches every GUID between UUID_TO_BIN/BIN_TO_UUID binary form and a plain quoted literal. Load
 * reads subscriptions with their schedule and report description. Delete removes a set of
 * subscriptions and any report rows that no other subscription still uses.
 */
using BelbeTra.Common;
using BelbeTra.DAL;
using BelbeTra.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace BelbeTra.BLL
{
    /// <summary>
    /// Each public method gets its own data access object from GetDAL and keeps no state between
    /// calls apart from what BaseService supplies, such as isMySQL.
    /// </summary>
    public class reports_subscriptionService : BaseService
    {
        /// <summary>
        /// Factory used in place of the constructor; it returns a new instance each time.
        /// </summary>
        public static reports_subscriptionService create()
        {
            return new reports_subscriptionService();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Hara becomes O''Hara. A null input returns null, which string.Format writes as empty
        /// text.
        /// </summary>
        private static string sqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Adds a new subscription and returns the result from ExecuteNoneQuery. Apart from the
        /// report lookup and its SELECT, nothing reaches the database until that final call. The
        /// caller must fill rs.serial and rs.subscription_report.serial beforehand.
        /// </summary>
        public BelbeTraSystem.Struct.Result Insert(reports_subscription rs)
        {
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            result.Value = String.Empty;

            StringBuilder sb = new StringBuilder();
            BelbeTraSystem.Data.DataAccessLayer dal = GetDAL();
            // Reports count as the same only when the name and all three SHA1 values match, so a
            // changed template or data file produces a new report row rather than changing the
            // shared one.
            string query = string.Format(@"select {3},report_name,rsr.report_frx_base64,rsr.report_xml_base64,rsr.report_frx_sha1,rsr.report_xml_sha1
,rsr.report_frxbase_base64,rsr.report_frxbase_sha1,reports_key
from reports_subscription_report rsr
where rsr.report_name='{0}' AND rsr.report_frx_sha1='{1}' and rsr.report_xml_sha1='{2}'
and rsr.report_frxbase_sha1='{4}';"
                , sqlEscape(rs.subscription_report.report_name), sqlEscape(rs.subscription_report.report_frx_sha1),
                sqlEscape(rs.subscription_report.report_xml_sha1), isMySQL ? "BIN_TO_UUID(rsr.serial) as serial" : "rsr.serial", sqlEscape(rs.subscription_report.report_frxbase_sha1));
            System.Data.DataTable dt = dal.getTable(query);
            // A match reuses the stored report. The caller's subscription_report gets the stored
            // serial and content, so the subscription row written later points at the existing
            // report and not at the caller's new serial.
            if (dt.Rows.Count > 0)
            {
                // On MySQL the serial comes back as text from BIN_TO_UUID and has to be parsed.
                // Otherwise the column is read directly as a Guid.
                rs.subscription_report.serial = isMySQL ? Guid.Parse(dt.Rows[0].Field<string>("serial")) : dt.Rows[0].Field<Guid>("serial");
                rs.subscription_report.report_name = dt.Rows[0].Field<string>("report_name");
                rs.subscription_report.report_frx_base64 = dt.Rows[0].Field<string>("report_frx_base64");
                rs.subscription_report.report_xml_base64 = dt.Rows[0].Field<string>("report_xml_base64");
                rs.subscription_report.report_frx_sha1 = dt.Rows[0].Field<string>("report_frx_sha1");
                rs.subscription_report.report_xml_sha1 = dt.Rows[0].Field<string>("report_xml_sha1");
                rs.subscription_report.report_frxbase_base64 = dt.Rows[0].Field<string>("report_frxbase_base64");
                rs.subscription_report.report_frxbase_sha1 = dt.Rows[0].Field<string>("report_frxbase_sha1");
                // Sets reports_key on the shared row only when it is stored empty and the caller
                // has one. A key that is already set is never replaced here.
                if (string.IsNullOrEmpty(dt.Rows[0].Field<string>("reports_key")) && !string.IsNullOrEmpty(rs.subscription_report.reports_key))
                {
                    sb.AppendFormat(@"update reports_subscription_report set reports_key=N'{0}' where serial={1};", sqlEscape(rs.subscription_report.reports_key)
                        , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.subscription_report.serial.ToString()) : string.Format("'{0}'", rs.subscription_report.serial.ToString()));
                }
            }
            else
            {
                // No match was found, so the report is stored under the caller's own
                // subscription_report.serial, together with all its base64 content and hashes.
                sb.AppendFormat(@"INSERT INTO reports_subscription_report
           ( serial 
           , report_name 
           , report_frx_base64 
           , report_xml_base64 
           , report_frx_sha1 
           , report_xml_sha1 
           , report_frxbase_base64
           , report_frxbase_sha1
           , reports_key)
     VALUES
           ({0}
           ,N'{1}'
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,N'{8}');"
            , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.subscription_report.serial.ToString()) : string.Format("'{0}'", rs.subscription_report.serial.ToString())
            , sqlEscape(rs.subscription_report.report_name), sqlEscape(rs.subscription_report.report_frx_base64), sqlEscape(rs.subscription_report.report_xml_base64),
            sqlEscape(rs.subscription_report.report_frx_sha1), sqlEscape(rs.subscription_report.report_xml_sha1), sqlEscape(rs.subscription_report.report_frxbase_base64),
            sqlEscape(rs.subscription_report.report_frxbase_sha1), sqlEscape(rs.subscription_report.reports_key));
            }
            // subscript_type picks exactly one schedule table, and that row shares the
            // subscription's serial. A value other than "0" to "3" writes no schedule row.
            switch (rs.subscript_type)
            {
                // "0" writes to reports_subscription_hour, with two numbers taken from h_intval_h
                // and h_intval_m.
                case "0":
                    sb.AppendFormat(@"INSERT INTO reports_subscription_hour
           ( serial 
           , h_intval_h 
           , h_intval_m )
     VALUES
           ({0}
           ,{1}
           ,{2});"
                    , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
                    , rs.h_intval_h, rs.h_intval_m);
                    break;

                case "1":
                    sb.AppendFormat(@"INSERT INTO reports_subscription_day
           ( serial 
           , d_type 
           , d_intval_d 
           , d_weekday )
     VALUES
           ({0}
           ,'{1}'
           ,{2}
           ,'{3}');"
                    , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
                    , sqlEscape(rs.d_type)
                    , rs.d_intval_d, sqlEscape(rs.d_weekday));
                    break;
                case "2":
                    sb.AppendFormat(@"INSERT INTO reports_subscription_week
           ( serial 
           , w_intval_w 
           , w_weekday )
     VALUES
           ({0}
           ,{1}
           ,'{2}');"
                    , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
                    , rs.w_intval_w, sqlEscape(rs.w_weekday));
                    break;
                case "3":
                    sb.AppendFormat(@"INSERT INTO reports_subscription_month
           ( serial 
           , m_months 
           , m_type 
           , m_days 
           , m_weeks 
           , m_weekday )
     VALUES
           ({0}
           ,'{1}'
           ,'{2}'
           ,'{3}'
           ,{4}
           ,'{5}');"
                    
                    , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
                    , sqlEscape(rs.m_months), sqlEscape(rs.m_type), sqlEscape(rs.m_days), rs.m_weeks, sqlEscape(rs.m_weekday));
                    break;
            }
            // Writes the main row. subscription_report_key uses subscription_report.serial, which
            // the lookup above may have replaced with the stored serial. function_type is always
            // 0, the value that Load and the delete helper filter on.
            sb.AppendFormat(@"INSERT INTO reports_subscription
           (serial
           ,subscription_report_key
           ,report_format
           ,sys_dbtype
           ,sys_db
           ,sys_Lang
           ,start_date
           , end_date 
           , is_disabled 
           , subscript_type 
           , start_time
           , memo
           , subscription_name
           , function_type)
     VALUES(
           {0}
           ,{1}
           ,N'{2}'
           ,N'{3}'
           ,N'{4}'
           ,N'{5}'
           ,'{6}'
           ,'{7}'
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,N'{11}'
           ,N'{12}'
           ,0
      );", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
            , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.subscription_report.serial.ToString()) : string.Format("'{0}'", rs.subscription_report.serial.ToString())
            , sqlEscape(rs.report_format)
            , sqlEscape(rs.sys_dbtype)
            , sqlEscape(rs.sys_db)
            , sqlEscape(rs.sys_Lang)
            , sqlEscape(rs.start_date)
            , sqlEscape(rs.end_date)
            , sqlEscape(rs.is_disabled)
            , sqlEscape(rs.subscript_type)
            , sqlEscape(rs.start_time)
            , rs.memo.Replace("'", "''")
            , rs.subscription_name.Replace("'", "''"));
            // Each parameter row gets a serial made by the database (UUID() or newid()) and is
            // linked through rs.serial. Its value is quoted by the inline Replace instead of
            // sqlEscape.
            foreach (reports_subscription_parameters item in rs.lstSubscriptParameters)
            {
                sb.AppendFormat(@"INSERT INTO reports_subscription_parameters
           ( serial 
           , subscription_key 
           , name 
           , value 
           , type )
     VALUES
           ({0}
           ,{1}
           ,N'{2}'
           ,N'{3}'
           ,N'{4}');"
                , isMySQL ? "UUID_TO_BIN(UUID())" : "newid()"
                , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
                , sqlEscape(item.name), item.value.Replace("'", "''"), sqlEscape(Convert.ToString(item.type)));
            }
            // Recipient rows link through each item's own subscription_key, not rs.serial. The
            // caller must therefore set that key to the new subscription's serial for Load-side
            // joins and Delete to find them.
            foreach (reports_subscription_recipient item in rs.lstRecipient)
            {
                sb.AppendFormat(@"INSERT INTO reports_subscription_recipient
           ( serial 
           , subscription_key 
           , users_key )
     VALUES
           ({0}
           ,{1}
           ,'{2}');"
                , isMySQL ? "UUID_TO_BIN(UUID())" : "newid()"
                , isMySQL ? string.Format("UUID_TO_BIN('{0}')", item.subscription_key.ToString()) : string.Format("'{0}'", item.subscription_key.ToString())
                , sqlEscape(Convert.ToString(item.users_key)));
            }
            // The whole batch runs as one command string, and its Result is returned unchanged.
            // The Error and Value defaults set above are discarded.
            result = dal.ExecuteNoneQuery(sb.ToString());
            return result;
        }

        /// <summary>
        /// Updates an existing subscription that has the serial rs.serial. Like Insert it batches
        /// statements, but unlike Insert it runs extra SELECTs on the spot to choose between UPDATE
        /// and INSERT for the schedule row.
        /// </summary>
        public BelbeTraSystem.Struct.Result Save(reports_subscription rs)
        {
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            result.Value = String.Empty;

            StringBuilder sb = new StringBuilder();
            BelbeTraSystem.Data.DataAccessLayer dal = GetDAL();
            // This is the same report matching as in Insert, on name plus three hashes. A matching
            // report's serial replaces the caller's, so an edited subscription can move to a
            // different shared report. The report it used before stays in place.
            string query = string.Format(@"select {3},report_name,report_frx_base64,report_xml_base64,report_frx_sha1,report_xml_sha1
,report_frxbase_base64,report_frxbase_sha1,reports_key
from reports_subscription_report where report_name='{0}' AND report_frx_sha1='{1}' and report_xml_sha1='{2}'
and report_frxbase_sha1='{4}';"
                , sqlEscape(rs.subscription_report.report_name), sqlEscape(rs.subscription_report.report_frx_sha1),
                sqlEscape(rs.subscription_report.report_xml_sha1), isMySQL ? "BIN_TO_UUID(serial) as serial" : "serial"
                , sqlEscape(rs.subscription_report.report_frxbase_sha1));
            System.Data.DataTable dt = dal.getTable(query);
            // The stored report's values overwrite the caller's subscription_report, exactly as in
            // Insert.
            if (dt.Rows.Count > 0)
            {
                rs.subscription_report.serial = isMySQL ? Guid.Parse(dt.Rows[0].Field<string>("serial")) : dt.Rows[0].Field<Guid>("serial");
                rs.subscription_report.report_name = dt.Rows[0].Field<string>("report_name");
                rs.subscription_report.report_frx_base64 = dt.Rows[0].Field<string>("report_frx_base64");
                rs.subscription_report.report_xml_base64 = dt.Rows[0].Field<string>("report_xml_base64");
                rs.subscription_report.report_frx_sha1 = dt.Rows[0].Field<string>("report_frx_sha1");
                rs.subscription_report.report_xml_sha1 = dt.Rows[0].Field<string>("report_xml_sha1");
                rs.subscription_report.report_frxbase_base64 = dt.Rows[0].Field<string>("report_frxbase_base64");
                rs.subscription_report.report_frxbase_sha1 = dt.Rows[0].Field<string>("report_frxbase_sha1");
                // Fills in an empty stored reports_key only, so an existing key is kept.
                if (string.IsNullOrEmpty(dt.Rows[0].Field<string>("reports_key")) && !string.IsNullOrEmpty(rs.subscription_report.reports_key))
                {
                    sb.AppendFormat(@"update reports_subscription_report set reports_key=N'{0}' where serial={1};", sqlEscape(rs.subscription_report.reports_key)
                        , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.subscription_report.serial.ToString()) : string.Format("'{0}'", rs.subscription_report.serial.ToString()));
                }
            }
            else
            {
                // A report that is new or has changed content is inserted under the caller's
                // subscription_report.serial.
                sb.AppendFormat(@"INSERT INTO reports_subscription_report
           ( serial 
           , report_name 
           , report_frx_base64 
           , report_xml_base64 
           , report_frx_sha1 
           , report_xml_sha1 
           , report_frxbase_base64
           , report_frxbase_sha1 
           , reports_key)
     VALUES
           ({0}
           ,N'{1}'
           ,'{2}'
           ,'{3}'
           ,'{4}'
           ,'{5}'
           ,'{6}'
           ,'{7}'
           ,N'{8}');"
        , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.subscription_report.serial.ToString()) : string.Format("'{0}'", rs.subscription_report.serial.ToString())
        , sqlEscape(rs.subscription_report.report_name), sqlEscape(rs.subscription_report.report_frx_base64), sqlEscape(rs.subscription_report.report_xml_base64),
        sqlEscape(rs.subscription_report.report_frx_sha1), sqlEscape(rs.subscription_report.report_xml_sha1), sqlEscape(rs.subscription_report.report_frxbase_base64),
        sqlEscape(rs.subscription_report.report_frxbase_sha1), sqlEscape(rs.subscription_report.reports_key)
                );
            }


            // Parameters are replaced, not merged. The delete comes first in the batch, so the
            // inserts that follow leave exactly the caller's list. An empty list clears all
            // parameters.
            sb.AppendFormat(@"DELETE FROM reports_subscription_parameters WHERE subscription_key={0};"
                , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()));
            foreach (reports_subscription_parameters item in rs.lstSubscriptParameters)
            {
                sb.AppendFormat(@"INSERT INTO reports_subscription_parameters
           ( serial 
           , subscription_key 
           , name 
           , value 
           , type )
     VALUES
           ({0}
           ,{1}
           ,N'{2}'
           ,N'{3}'
           ,N'{4}');"
                , isMySQL ? "UUID_TO_BIN(UUID())" : "newid()"
                , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
                , sqlEscape(item.name), item.value.Replace("'", "''"), sqlEscape(Convert.ToString(item.type)));
            }
            // Only the schedule table for the current subscript_type is written. For example,
            // changing type "0" to "2" writes the week table and leaves the hour row as it was.
            switch (rs.subscript_type)
            {
                case "0":
                    // This existence check runs at once, before the batch runs, so it sees the
                    // stored state from before this Save. It decides between UPDATE and INSERT,
                    // which keeps one schedule row per subscription.
                    if (dal.getTable(string.Format("SELECT * FROM reports_subscription_hour WHERE serial={0}", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()))).Rows.Count > 0)
                    {
                        // The hour row is found by the subscription serial, the same key the
                        // schedule tables use in Insert.
                        sb.AppendFormat(@"UPDATE reports_subscription_hour
   SET h_intval_h = {1}
      ,h_intval_m = {2}
 WHERE serial={0};", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()), rs.h_intval_h, rs.h_intval_m);
                    }
                    else
                    {
                        sb.AppendFormat("INSERT INTO reports_subscription_hour(serial,h_intval_h,h_intval_m) VALUES({0},{1},{2});"
                            , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()), rs.h_intval_h, rs.h_intval_m);
                    }

                    break;

                case "1":
                    // This works the same way as the hour case, for the day table with d_type,
                    // d_intval_d and d_weekday.
                    if (dal.getTable(string.Format("SELECT * FROM reports_subscription_day WHERE serial={0}", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()))).Rows.Count > 0)
                    {
                        sb.AppendFormat(@"UPDATE reports_subscription_day 
   SET  d_type  = '{1}'
      , d_intval_d  ={2}
      , d_weekday  = '{3}'
 WHERE serial ={0};", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()),
            sqlEscape(rs.d_type), rs.d_intval_d,
            sqlEscape(rs.d_weekday));
                    }
                    else
                    {
                        sb.AppendFormat("INSERT INTO reports_subscription_day(serial,d_type,d_intval_d,d_weekday) VALUES({0},'{1}',{2},'{3}');\r\n", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()),
                            sqlEscape(rs.d_type), rs.d_intval_d,
                            sqlEscape(rs.d_weekday));
                    }

                    break;
                case "2":
                    // Week schedule: the current check picks UPDATE or INSERT for w_intval_w and
                    // w_weekday.
                    if (dal.getTable(string.Format("SELECT * FROM reports_subscription_week WHERE serial={0}", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()))).Rows.Count > 0)
                    {
                        sb.AppendFormat(@"UPDATE reports_subscription_week 
   SET w_intval_w  = {1}
      , w_weekday  = '{2}'
 WHERE serial={0};", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()),
           rs.w_intval_w, sqlEscape(rs.w_weekday));
                    }
                    else
                    {
                        sb.AppendFormat(@"INSERT INTO reports_subscription_week(serial,w_intval_w,w_weekday) VALUES({0},{1},'{2}');"
                            , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()),
                            rs.w_intval_w, sqlEscape(rs.w_weekday));
                    }
                    break;
                case "3":
                    // Month schedule: m_weeks goes in unquoted as a number, and the other month
                    // fields are quoted text.
                    if (dal.getTable(string.Format("SELECT * FROM reports_subscription_month WHERE serial={0}", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()))).Rows.Count > 0)
                    {
                        sb.AppendFormat(@"UPDATE  reports_subscription_month 
   SET m_months  = '{1}'
      , m_type  = '{2}'
      , m_days  = '{3}'
      , m_weeks  = {4}
      , m_weekday  = '{5}'
 WHERE  serial  = {0};"
             , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
             , sqlEscape(rs.m_months), sqlEscape(rs.m_type), sqlEscape(rs.m_days), rs.m_weeks, sqlEscape(rs.m_weekday));
                    }
                    else
                    {
                        sb.AppendFormat(@"INSERT INTO reports_subscription_month(serial,m_months,m_type,m_days,m_weeks,m_weekday)
VALUES({0},'{1}','{2}','{3}',{4},'{5}');", isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
             , sqlEscape(rs.m_months), sqlEscape(rs.m_type), sqlEscape(rs.m_days), rs.m_weeks, sqlEscape(rs.m_weekday));
                    }
                    break;
            }
            // The main row is updated by serial. No check is made that it exists, so an unknown
            // serial leaves it unchanged while the child rows are still written. function_type is
            // reset to 0.
            sb.AppendFormat(@"UPDATE reports_subscription
   SET subscription_report_key  = {1}
      , report_format  = '{2}'
      , sys_dbtype  = '{3}'
      , sys_db  = '{4}'
      , sys_Lang  = '{5}'
      , start_date  = '{6}'
      , end_date  = '{7}'
      , is_disabled  ='{8}'
      , subscript_type  = '{9}'
      , start_time  = '{10}'
      , memo = N'{11}'
      , subscription_name= N'{12}'
      , function_type=0
 WHERE serial  = {0};"
             , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString())
             , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.subscription_report.serial.ToString()) : string.Format("'{0}'", rs.subscription_report.serial.ToString())
             , sqlEscape(rs.report_format)
                    , sqlEscape(rs.sys_dbtype)
                    , sqlEscape(rs.sys_db)
                    , sqlEscape(rs.sys_Lang)
                    , sqlEscape(rs.start_date)
                    , sqlEscape(rs.end_date)
                    , sqlEscape(rs.is_disabled)
                    , sqlEscape(rs.subscript_type)
                    , sqlEscape(rs.start_time)
                    , rs.memo.Replace("'", "''")
                    , rs.subscription_name.Replace("'", "''"));

            // Recipients are replaced the same way as parameters: all rows for this subscription
            // are deleted, then the caller's list is inserted.
            sb.AppendFormat("delete from reports_subscription_recipient where subscription_key={0};"
                , isMySQL ? string.Format("UUID_TO_BIN('{0}')", rs.serial.ToString()) : string.Format("'{0}'", rs.serial.ToString()));
            // The links again use item.subscription_key, so those keys must equal rs.serial.
            // Otherwise the rows just deleted are not the ones put back.
            foreach (reports_subscription_recipient item in rs.lstRecipient)
            {
                sb.AppendFormat(@"INSERT INTO reports_subscription_recipient
           ( serial 
           , subscription_key 
           , users_key )
     VALUES
           ({0}
           ,{1}
           ,'{2}');"
                , isMySQL ? "UUID_TO_BIN(UUID())" : "newid()"
                , isMySQL ? string.Format("UUID_TO_BIN('{0}')", item.subscription_key.ToString()) : string.Format("'{0}'", item.subscription_key.ToString())
                , sqlEscape(Convert.ToString(item.users_key)));
            }
            // Everything added since the report lookup, from the deletes to the final inserts,
            // runs in this one call.
            result = dal.ExecuteNoneQuery(sb.ToString());
            return result;
        }
        /// <summary>
        /// Returns every subscription with function_type null or 0, ordered by name. A non-empty
        /// serial narrows the result to that one subscription, giving zero or one item.
        /// </summary>
        public List<reports_subscription> Load(string serial)
        {
            BelbeTraSystem.Data.DataAccessLayer dal = GetDAL();
            List<reports_subscription> lstSubscription = new List<reports_subscription>();
            // LEFT JOINs keep a subscription even when its schedule tables, report or reports
            // entry are missing; those columns then come back NULL. The {2} slot holds the
            // optional serial filter, and 1=1 lets it begin with AND.
            string query = string.Format(@"SELECT {0},{1},rs.report_format,rs.sys_dbtype,rs.sys_db 
      , rs.sys_Lang,rs.start_date,rs.end_date,rs.is_disabled,rs.subscript_type,rs.start_time,rs.memo,rs.subscription_name
,rsh.h_intval_h,rsh.h_intval_m,rsd.d_type,rsd.d_intval_d,rsd.d_weekday,rsw.w_intval_w,rsw.w_weekday
,rsm.m_months,rsm.m_type,rsm.m_days,rsm.m_weeks,rsm.m_weekday,r.reports_description
FROM reports_subscription rs
LEFT JOIN reports_subscription_hour rsh ON rs.serial=rsh.serial
LEFT JOIN reports_subscription_day rsd ON rs.serial=rsd.serial
LEFT JOIN reports_subscription_week rsw ON rs.serial=rsw.serial
LEFT JOIN reports_subscription_month rsm ON rs.serial=rsm.serial
LEFT JOIN reports_subscription_report rsr ON rs.subscription_report_key=rsr.serial
LEFT JOIN reports r ON rsr.reports_key=r.reports_key
where 1=1 AND ISNULL(rs.function_type,0)=0 {2} 
ORDER BY rs.subscription_name"
            , isMySQL ? "BIN_TO_UUID(rs.serial) as serial" : "rs.serial"
            , isMySQL ? "BIN_TO_UUID(rs.subscription_report_key) as subscription_report_key" : "rs.subscription_report_key"
            , !string.IsNullOrEmpty(serial) ? string.Format("AND rs.serial={0}", isMySQL ? string.Format("UUID_TO_BIN('{0}') ", sqlEscape(serial)) : string.Format("'{0}'", sqlEscape(serial))) : string.Empty);
            // NULL columns are mapped to defaults. Text becomes empty, h_intval_h becomes 1,
            // d_type and m_type become "0", and the other numbers become 0. For example, a
            // week-type row, which has no hour row, still loads with h_intval_h 1 and h_intval_m
            // 0.
            lstSubscription = dal.getTable(query).AsEnumerable().Select(i => new reports_subscription()
            {
                serial = isMySQL ? Guid.Parse(i.Field<string>("serial")) : i.Field<Guid>("serial"),
                subscription_report_key = isMySQL ? Guid.Parse(i.Field<string>("subscription_report_key")) : i.Field<Guid>("subscription_report_key"),
                subscription_name = i.IsNull("subscription_name") ? String.Empty : i.Field<String>("subscription_name"),
                report_format = i.IsNull("report_format") ? String.Empty : i.Field<String>("report_format"),
                sys_dbtype = i.IsNull("sys_dbtype") ? String.Empty : i.Field<String>("sys_dbtype"),
                sys_db = i.IsNull("sys_db") ? String.Empty : i.Field<String>("sys_db"),
                sys_Lang = i.IsNull("sys_Lang") ? String.Empty : i.Field<String>("sys_Lang"),
                start_date = i.IsNull("start_date") ? String.Empty : i.Field<String>("start_date"),
                memo = i.IsNull("memo") ? String.Empty : i.Field<String>("memo"),
                end_date = i.IsNull("end_date") ? String.Empty : i.Field<String>("end_date"),
                is_disabled = i.IsNull("is_disabled") ? String.Empty : i.Field<String>("is_disabled"),
                subscript_type = i.IsNull("subscript_type") ? String.Empty : i.Field<String>("subscript_type"),
                start_time = i.IsNull("start_time") ? String.Empty : i.Field<String>("start_time"),
                h_intval_h = i.IsNull("h_intval_h") ? 1 : i.Field<int>("h_intval_h"),
                h_intval_m = i.IsNull("h_intval_m") ? 0 : i.Field<int>("h_intval_m"),
                d_type = i.IsNull("d_type") ? "0" : i.Field<String>("d_type"),
                d_intval_d = i.IsNull("d_intval_d") ? 0 : i.Field<int>("d_intval_d"),
                d_weekday = i.IsNull("d_weekday") ? String.Empty : i.Field<String>("d_weekday"),
                w_intval_w = i.IsNull("w_intval_w") ? 0 : i.Field<int>("w_intval_w"),
                w_weekday = i.IsNull("w_weekday") ? String.Empty : i.Field<String>("w_weekday"),
                m_months = i.IsNull("m_months") ? String.Empty : i.Field<String>("m_months"),
                m_type = i.IsNull("m_type") ? "0" : i.Field<String>("m_type"),
                m_days = i.IsNull("m_days") ? String.Empty : i.Field<String>("m_days"),
                m_weeks = i.IsNull("m_weeks") ? 0 : i.Field<int>("m_weeks"),
                m_weekday = i.IsNull("m_weekday") ? String.Empty : i.Field<String>("m_weekday"),
                reports_description = i.IsNull("reports_description") ?String.Empty : i.Field<String>("reports_description")
            }).ToList();


            // When nothing matches, the list is empty rather than null.
            return lstSubscription;
        }
        /// <summary>
        /// Adds a delete for report rows that only the subscriptions being deleted refer to. It
        /// runs its query at once, before any delete in the batch, so it sees every current
        /// reference.
        /// </summary>
        private void Set_reports_subscription_report_for_delete(List<string> lstSerial, StringBuilder sb)
        {
            BelbeTraSystem.Data.DataAccessLayer dal = GetDAL();
            // Loads serial and report key for each subscription with function_type 0, and matches
            // them in memory rather than in SQL.
            string query1 = string.Format(@"select {0},{1} from reports_subscription where ISNULL(function_type,0)=0 ",
                isMySQL ? "BIN_TO_UUID(serial) as serial" : "serial"
                , isMySQL ? "BIN_TO_UUID(subscription_report_key) as subscription_report_key" : "subscription_report_key");
            List<reports_subscription> lstAllReportSub = dal.getTable(query1).AsEnumerable().Select(i =>
            new reports_subscription()
            {
                serial = isMySQL ? Guid.Parse(i.Field<string>("serial")) : i.Field<Guid>("serial"),
                subscription_report_key = isMySQL ? Guid.Parse(i.Field<string>("subscription_report_key")) : i.Field<Guid>("subscription_report_key"),
            }).ToList();
            // Serials are compared as Guid.ToString() text, which is lowercase and hyphenated.
            // lstSerial entries in another case or format match nothing here, although the SQL
            // deletes in Delete may still remove those rows.
            List<Guid> lstSerialOfDelete = lstAllReportSub.Where(i => lstSerial.Contains(i.serial.ToString()))
                .Select(i => i.subscription_report_key).ToList();
            List<string> lstSerialOfDeleteResult = new List<string>();
            // A report is kept if any subscription outside lstSerial still uses it. Example: A and
            // B share report R1 and C uses R2. Deleting A and C removes R2, while R1 stays because
            // B remains.
            foreach (Guid item in lstSerialOfDelete)
            {
                // Two deleted subscriptions that share one report add its key twice. The repeat
                // only repeats a value inside the IN list.
                if (lstAllReportSub.Where(j => !lstSerial.Contains(j.serial.ToString()) && j.subscription_report_key == item).Select(j => j.serial).ToList().Count == 0)
                {
                    lstSerialOfDeleteResult.Add(item.ToString());
                }
            }
            if (lstSerialOfDeleteResult.Count > 0)
            {
                // The keys are joined into a quoted list, for example 'k1','k2'.
                string r_serials = string.Format("'{0}'", string.Join("','", lstSerialOfDeleteResult));
                if (isMySQL)
                {
                    // On MySQL each key is wrapped instead, for example
                    // UUID_TO_BIN('k1'),UUID_TO_BIN('k2'), to match binary serial columns.
                    r_serials = string.Format("UUID_TO_BIN('{0}')", string.Join("'),UUID_TO_BIN('", lstSerialOfDeleteResult));
                }
                sb.AppendFormat(@"delete from reports_subscription_report where serial in ({0});", r_serials);
            }
        }
        /// <summary>
        /// Deletes the given subscriptions and their schedule, parameter and recipient rows, plus
        /// reports left with no subscription, in one batch.
        /// </summary>
        public BelbeTraSystem.Struct.Result Delete(List<string> lstSerial)
        {
            BelbeTraSystem.Struct.Result result = new BelbeTraSystem.Struct.Result();
            result.Error = false;
            result.Value = String.Empty;
            StringBuilder sb = new StringBuilder();
            // The serial list is escaped and quoted the same way as in the helper. For two serials
            // a and b this gives 'a','b'.
            string serials = string.Format("'{0}'", string.Join("','", lstSerial.Select(sqlEscape)));
            if (isMySQL)
            {
                // On MySQL the same list becomes UUID_TO_BIN('a'),UUID_TO_BIN('b').
                serials = string.Format("UUID_TO_BIN('{0}')", string.Join("'),UUID_TO_BIN('", lstSerial.Select(sqlEscape)));
            }
            BelbeTraSystem.Data.DataAccessLayer dal = GetDAL();
            // This must run before the subscription deletes are added, both so that the report
            // delete comes first and so that its lookup sees references that still exist.
            Set_reports_subscription_report_for_delete(lstSerial, sb);
            // The main row and the four schedule tables are matched on serial, because schedule
            // rows share the subscription's serial.
            sb.AppendFormat(@"delete from reports_subscription where serial in ({0});", serials);
            sb.AppendFormat(@"delete from reports_subscription_hour where serial in ({0});", serials);
            sb.AppendFormat(@"delete from reports_subscription_day where serial in ({0});", serials);
            sb.AppendFormat(@"delete from reports_subscription_week where serial in ({0});", serials);
            sb.AppendFormat(@"delete from reports_subscription_month where serial in ({0});", serials);
            // Parameters and recipients are matched on subscription_key instead, which holds the
            // owning subscription's serial.
            sb.AppendFormat(@"delete from reports_subscription_parameters where subscription_key in ({0});", serials);
            sb.AppendFormat(@"delete from reports_subscription_recipient where subscription_key in ({0});", serials);
            // The whole list of deletes runs in one ExecuteNoneQuery call, and its Result is
            // returned.
            result = dal.ExecuteNoneQuery(sb.ToString());
            return result;
        }

        /// <summary>
        /// Returns true when another subscription already has this name once surrounding spaces are
        /// trimmed. The check covers every row regardless of function_type.
        /// </summary>
        public bool subscription_nameExist(string subscription_name, string currSerial, bool bEdit)
        {
            bool result = false;
            // When editing, the subscription's own serial is excluded so that keeping its own name
            // does not count as a clash. On MySQL the stored serial is turned into text with
            // BIN_TO_UUID to compare it with currSerial.
            string strEdit = bEdit ? string.Format(" AND {0}<>'{1}'", isMySQL ? "BIN_TO_UUID(serial)" : "serial", sqlEscape(currSerial)) : String.Empty;
            // Only the searched name is trimmed. A stored name with spaces around it matches only
            // if the database comparison ignores them.
            string query = string.Format("SELECT subscription_name FROM reports_subscription WHERE subscription_name='{0}' {1};"
                , sqlEscape(subscription_name.Trim()), strEdit);
            BelbeTraSystem.Data.DataAccessLayer dal = GetDAL();
            // Any row at all means the name is taken; the number of rows is not used further.
            if (dal.getTable(query).Rows.Count > 0)
            {
                result = true;
            }
            return result;
        }
    }
}
